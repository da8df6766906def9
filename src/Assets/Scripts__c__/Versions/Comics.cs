using UnityEngine;
using TMPro;
using System.Collections.Generic;

/// <summary>
/// Comic window. It shows frames one at a time with localized text and marks the comic as seen.
/// </summary>
public class Comics : Window
{
    // ============================= ### Fields and Properties ### =============================

    #region Inspector     

    [SerializeField] private int index; // индекс текущей миссии (по нему сопоставляются тексты)
    [SerializeField] private GameObject mainWindow; // главное окно с миссией
    [SerializeField] private List<GameObject> frames; // главные кадры миссии
    [SerializeField] private TextMeshProUGUI comicsText; // окошко с текстом

    #endregion

    #region Runtime

    [SerializeField] private int currentFrame; // текущий кадр миссии

    #endregion

    #region Getting/Setting

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public GameObject MainWindow
    {
        get { return mainWindow; }
        set { mainWindow = value; }
    }

    public List<GameObject> Frames
    {
        get { return frames; }
        set { frames = value; }
    }

    public TextMeshProUGUI ComicsText
    {
        get { return comicsText; }
        set { comicsText = value; }
    }

    public int CurrentFrame
    {
        get { return currentFrame; }
        set { currentFrame = value; }
    }

    #endregion

    // ============================= ### UnityMethods, IEnumerators ### =============================



    private void Start()
    {
        // The comic is marked achieved as soon as it starts, so closing it early still counts as
        // seen.
        EnableFrame(CurrentFrame);
        PlayerController.Instance.SetComicsState(Index, true);
    }

    // ============================= ### Other Methods ### =============================  

    /// <summary>
    /// Переход на следующий кадр, если максимум - закрываем комикс
    /// </summary>
    public void NextFrame()
    {
        // With 3 frames, indices 0..2 are shown and the third call closes the window. Earlier
        // frames are never switched off.
        CurrentFrame++;
        if (CurrentFrame < Frames.Count)
        {
            EnableFrame(CurrentFrame);
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Закрытие комикса с доп. условием на активность обучения
    /// </summary>
    public void Close()
    {
        // Not every scene has a tutorial controller, hence the null check.
        if (TutorialController.Instance != null)
            TutorialController.Instance.Reset();
        Destroy(MainWindow);
    }

    /// <summary>
    /// Включение кадра под номером value. Выводит текст, если есть
    /// </summary>
    /// <param name="value"></param>
    private void EnableFrame(int value)
    {
        Frames[value].SetActive(true);
        // The step number in the key is 1-based. For example, Index 2 and frame 0 give
        // "comics_2_step_1".
        ComicsText.text = Localizator.GetText("comics_" + Index.ToString() + "_step_" + (value + 1).ToString());
    }
}
