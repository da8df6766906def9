/*
 * Serializable record of one player profile: name, selection flag, per-level progress, options,
 * current and last position, currency, and the comics and object unlock lists, each exposed
 * through a plain property. Only CurrentWorld and CurrentLevel do work on assignment. Each first
 * copies the old value into its last-value field. CurrentWorld then clamps to 1..Game.WorldsCount,
 * and CurrentLevel rolls over into the next world once it passes the per-world level count. Both
 * bounds come from Game's static counts, so Game.Initialize has to have run before either setter
 * is used.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable()]
public class PlayerData
{
    // ============================= ### Fields and Properties ### =============================

    #region Inspector

    // Main

    [SerializeField] private string name; // имя
    [Space()]
    [SerializeField] private bool isSelected; // активный профиль
    [Space()]
    [Header("Levels")]
    [SerializeField] private List<LevelData> levelsData = new List<LevelData>(); // данные об уровнях

    // Options 

    [Space()]
    [Header("Options")]
    [SerializeField] private float musicVolume; // громкость музыки
    [SerializeField] private float soundVolume; // громкость звука
    [SerializeField] private bool isFullscreen; // активен ли полноэкранный режим
    [SerializeField] private bool isCustomCursor; // активен ли собственный курсор
    [SerializeField] private Difficulty difficultyMode; // тип сложности
    [SerializeField] private int selectedTextureIndex; // выбранная текстура

    // Player Parameters

    [Space()]
    [Header("Player Parameters")]
    [SerializeField] private int currentWorld; // текущий мир
    [SerializeField] private int currentLevel; // текущий уровень
    [SerializeField] private int lastWorld; // последний мир
    [SerializeField] private int lastLevel; // последний уровень
    [SerializeField] private bool isTutorialActive; // активен ли режим обучения
    [SerializeField] private int currencyQuantity; // кол-во монеток

    // Comics Parameters

    [Space()]
    [Header("Comics Parameters")]
    [SerializeField] private List<AchievedObject> comicsStates = new List<AchievedObject>(); // открытые комиксы

    // Objects Parameters

    [Space()]
    [Header("Objects Parameters")]
    [SerializeField] private List<AchievedObject> objectsStates = new List<AchievedObject>(); // открытые объекты

    #endregion

    #region Getting/Setting

    // Main

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public bool IsSelected
    {
        get { return isSelected; }
        set { isSelected = value; }
    }

    public List<LevelData> LevelsData
    {
        get { return levelsData; }
        set { levelsData = value; }
    }

    // Options

    public float MusicVolume
    {
        get { return musicVolume; }
        set { musicVolume = value; }
    }

    public float SoundVolume
    {
        get { return soundVolume; }
        set { soundVolume = value; }
    }

    public bool IsFullscreen
    {
        get { return isFullscreen; }
        set { isFullscreen = value; }
    }

    public bool IsCustomCursor
    {
        get { return isCustomCursor; }
        set { isCustomCursor = value; }
    }

    public Difficulty DifficultyMode
    {
        get { return difficultyMode; }
        set { difficultyMode = value; }
    }

    public int SelectedTextureIndex
    {
        get { return selectedTextureIndex; }
        set { selectedTextureIndex = value; }
    }

    // Player Parameters

    public int CurrentWorld
    {
        get { return currentWorld; }
        set
        {
            // The old value is saved before clamping, so LastWorld holds the previous world even
            // when the new value is clamped back to the same number.
            lastWorld = currentWorld;
            currentWorld = value;
            // Example with 3 worlds: assigning 5 stores 3, assigning 0 stores 1, and assigning 2
            // stores 2.
            if (currentWorld > Game.WorldsCount)
            {
                currentWorld = Game.WorldsCount;
            }
            if (currentWorld < 1)
            {
                currentWorld = 1;
            }
        }
    }

    public int CurrentLevel
    {
        get { return currentLevel; }
        set
        {
            lastLevel = currentLevel;
            currentLevel = value;
            // The per-world limit is LevelsCount / WorldsCount with integer division; for example,
            // 30 levels in 3 worlds gives 10, so assigning 11 moves to the next world and sets the
            // level to 1. Only values above the limit roll over; zero or negative values are
            // stored as given.
            if (currentLevel > Game.LevelsCount / Game.WorldsCount)
            {
                // Going through the CurrentWorld setter also updates lastWorld and clamps the
                // world. From the last world, the level still resets to 1 while the world stays at
                // the maximum.
                CurrentWorld++;
                currentLevel = 1;
            }
        }
    }

    public int LastWorld
    {
        get { return lastWorld; }
        set { lastWorld = value; }
    }

    public int LastLevel
    {
        get { return lastLevel; }
        set { lastLevel = value; }
    }

    public bool IsTutorialActive
    {
        get { return isTutorialActive; }
        set { isTutorialActive = value; }
    }

    public int CurrencyQuantity
    {
        get { return currencyQuantity; }
        set { currencyQuantity = value; }
    }

    // Comics Parameters

    public List<AchievedObject> ComicsStates
    {
        get { return comicsStates; }
        set { comicsStates = value; }
    }

    // Objects Parameters

    public List<AchievedObject> ObjectsStates
    {
        get { return objectsStates; }
        set { objectsStates = value; }
    }

    #endregion
}
