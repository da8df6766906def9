/*
 * Keeps the list of player profiles, saves them as JSON in a "Players" file under
 * Application.persistentDataPath, and drives the profile-selection, create and delete windows. One
 * instance registers itself and is kept across scene loads. Initialize loads the file; when there
 * is no file, or the file holds no players, it waits for the Title scene and then opens the create
 * window. Selecting, creating or deleting a profile rewrites the file and redraws a fixed set of
 * profile slots, matched to Players by index. The remaining methods read and change the current
 * profile's levels, currency and collectibles, and the setters save the whole list after each
 * change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach this object through Instance.
    /// </summary>
    private static PlayerController instance;

    [Space]
    [Header("Players Data")]
    [SerializeField]
    private List<PlayerData> players;
    [Space]
    [SerializeField]
    private PlayerData defaultPlayerData;
    [Space]
    [SerializeField]
    private PlayerData currentPlayerData;

    [Space]
    [Header("Static Components")]
    [SerializeField]
    private GameObject playersWindow;
    [Space]
    [SerializeField]
    private MultipleButtonState playerCreateButton;
    [Space]
    [SerializeField]
    private List<GameObject> playersButtons;
    [Space]
    [SerializeField]
    private List<TMP_Text> playersNamesTexts;
    [Space]
    [SerializeField]
    private List<Image> playersBorders;
    [Space]
    [SerializeField]
    private Sprite selectBorder;
    [SerializeField]
    private Sprite normalBorder;

    [Space]
    [SerializeField]
    private GameObject createPlayerWindow;
    [SerializeField]
    private InputField playerNameInputField;
    [SerializeField]
    private MultipleButtonState playerCreateWindowButton;
    [SerializeField]
    private MultipleButtonState playerCancelCreateWindowButton;
    [SerializeField]
    private GameObject existPlayerTextObject;

    [Space]
    [SerializeField]
    private GameObject deletePlayerWindow;

    #region GETTERS AND SETTERS
    public static PlayerController Instance
    {
        get
        {
            return instance;
        }

        set
        {
            instance = value;
        }
    }

    public List<PlayerData> Players
    {
        get
        {
            return players;
        }

        set
        {
            players = value;
        }
    }

    public PlayerData DefaultPlayerData
    {
        get
        {
            return defaultPlayerData;
        }

        set
        {
            defaultPlayerData = value;
        }
    }

    public PlayerData CurrentPlayerData
    {
        get
        {
            return currentPlayerData;
        }

        set
        {
            currentPlayerData = value;
        }
    }

    public GameObject PlayersWindow
    {
        get
        {
            return playersWindow;
        }

        set
        {
            playersWindow = value;
        }
    }

    public MultipleButtonState PlayerCreateButton
    {
        get
        {
            return playerCreateButton;
        }

        set
        {
            playerCreateButton = value;
        }
    }

    public List<GameObject> PlayersButtons
    {
        get
        {
            return playersButtons;
        }

        set
        {
            playersButtons = value;
        }
    }

    public List<TMP_Text> PlayersNamesTexts
    {
        get
        {
            return playersNamesTexts;
        }

        set
        {
            playersNamesTexts = value;
        }
    }

    public List<Image> PlayersBorders
    {
        get
        {
            return playersBorders;
        }

        set
        {
            playersBorders = value;
        }
    }

    public Sprite SelectBorder
    {
        get
        {
            return selectBorder;
        }

        set
        {
            selectBorder = value;
        }
    }

    public Sprite NormalBorder
    {
        get
        {
            return normalBorder;
        }

        set
        {
            normalBorder = value;
        }
    }

    public GameObject CreatePlayerWindow
    {
        get
        {
            return createPlayerWindow;
        }

        set
        {
            createPlayerWindow = value;
        }
    }

    public InputField PlayerNameInputField
    {
        get
        {
            return playerNameInputField;
        }

        set
        {
            playerNameInputField = value;
        }
    }

    public MultipleButtonState PlayerCreateWindowButton
    {
        get
        {
            return playerCreateWindowButton;
        }

        set
        {
            playerCreateWindowButton = value;
        }
    }

    public MultipleButtonState PlayerCancelCreateWindowButton
    {
        get
        {
            return playerCancelCreateWindowButton;
        }

        set
        {
            playerCancelCreateWindowButton = value;
        }
    }

    public GameObject ExistPlayerTextObject
    {
        get
        {
            return existPlayerTextObject;
        }

        set
        {
            existPlayerTextObject = value;
        }
    }

    public GameObject DeletePlayerWindow
    {
        get
        {
            return deletePlayerWindow;
        }

        set
        {
            deletePlayerWindow = value;
        }
    }
    #endregion

    #region SAVE AND LOAD
    private void Awake()
    {
        // Registers the singleton and keeps this object alive across scene loads, so it can still
        // receive sceneLoaded after the scene that created it has unloaded.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Loads saved profiles if the file exists. With no file, or a file holding an empty list, it
    /// subscribes OnSceneLoaded so the create-player window opens once the Title scene loads.
    /// PlayerReady is set in every case, after any load has finished.
    /// </summary>
    public void Initialize()
    {
        // check existed any data file
        if (File.Exists(Application.persistentDataPath + "/Players"))
        {
            // load json
            LoadData();
            // if no player exists -> open create player window
            if (Players.Count <= 0)
            {
                // listen load scene 
                SceneManager.sceneLoaded += OnSceneLoaded;
            }
        }
        else
        {
            // listen load scene 
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        LoaderController.Instance.PlayerReady = true;
    }

    public void LoadData()
    {
        DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(List<PlayerData>));
        // FileMode.Open throws if the file is missing, and Initialize checks File.Exists before
        // calling this.
        using (FileStream stream = new FileStream(Application.persistentDataPath + "/Players", FileMode.Open, FileAccess.Read))
        {
            Players = (List<PlayerData>)deserializer.ReadObject(stream);
        }

        // The first profile flagged IsSelected becomes current. If no profile is flagged,
        // CurrentPlayerData keeps whatever it held before.
        for (int i = 0; i < Players.Count; i++)
        {
            if (Players[i].IsSelected)
            {
                CurrentPlayerData = Players[i];
                return;
            }
        }
    }

    public void SaveData()
    {
        try
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(List<PlayerData>));
            // FileMode.Create replaces any existing file, so each save writes the whole list from
            // scratch.
            using (FileStream stream = new FileStream(Application.persistentDataPath + "/Players", FileMode.Create, FileAccess.Write))
            {
                serializer.WriteObject(stream, Players);
            }
        }
        catch (Exception exception)
        {
            // Failures are logged rather than thrown, so callers go on with the in-memory data
            // even when the file was not written.
            Debug.LogError(exception.Message);
        }
    }
    #endregion

    /// <summary>
    /// Builds a fresh profile for the given name and makes it current; a name already in Players is
    /// ignored. Levels get ids 1 to Game.LevelsCount with only id 1 open. For example, LevelsCount
    /// 30 gives ids 1..30 with ids 2..30 closed. Comics and objects get ids counting up from 1,
    /// none achieved. SelectPlayer then clears IsSelected on every other profile.
    /// </summary>
    public void CreatePlayer(string name)
    {
        if (!ContainsPlayer(name))
        {
            PlayerData playerData = new PlayerData();
            playerData.Name = name;
            playerData.IsSelected = true;
            playerData.LevelsData.Add(new LevelData(1, true, 0));
            for (int i = 1; i < Game.LevelsCount; i++)
            {
                playerData.LevelsData.Add(new LevelData(i + 1, false, 0));
            }

            playerData.MusicVolume = 0.5f;
            playerData.SoundVolume = 0.5f;

            playerData.IsFullscreen = true;
            playerData.IsCustomCursor = true;

            playerData.DifficultyMode = Difficulty.None;
            playerData.SelectedTextureIndex = 0;

            playerData.CurrentWorld = 1;
            playerData.CurrentLevel = 1;

            playerData.IsTutorialActive = true;

            playerData.CurrencyQuantity = 0;

            for (int i = 0; i < Game.ComicsCount; i++)
            {
                playerData.ComicsStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.ObjectsCount; i++)
            {
                playerData.ObjectsStates.Add(new AchievedObject(i + 1, false));
            }

            Players.Add(playerData);

            SelectPlayer(name);

            SaveData();
            ResetPlayersButtons();
        }
    }

    /// <summary>
    /// Uses the same defaults as CreatePlayer(string), with three differences. The name comes from
    /// the input field, fullscreen follows the current Screen.fullScreen, and the create window
    /// closes after a successful create. A duplicate name leaves the window open and changes
    /// nothing.
    /// </summary>
    public void CreatePlayer()
    {
        string name = PlayerNameInputField.text;
        if (!ContainsPlayer(name))
        {
            PlayerData playerData = new PlayerData();
            playerData.Name = name;
            playerData.IsSelected = true;
            playerData.LevelsData.Add(new LevelData(1, true, 0));
            for (int i = 1; i < Game.LevelsCount; i++)
            {
                playerData.LevelsData.Add(new LevelData(i + 1, false, 0));
            }

            playerData.MusicVolume = 0.5f;
            playerData.SoundVolume = 0.5f;

            playerData.IsFullscreen = Screen.fullScreen;
            playerData.IsCustomCursor = true;

            playerData.DifficultyMode = Difficulty.None;
            playerData.SelectedTextureIndex = 0;

            playerData.CurrentWorld = 1;
            playerData.CurrentLevel = 1;

            playerData.IsTutorialActive = true;

            playerData.CurrencyQuantity = 0;

            for (int i = 0; i < Game.ComicsCount; i++)
            {
                playerData.ComicsStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.ObjectsCount; i++)
            {
                playerData.ObjectsStates.Add(new AchievedObject(i + 1, false));
            }

            Players.Add(playerData);

            SelectPlayer(name);

            SaveData();
            ResetPlayersButtons();

            EnableCreatePlayerWindow(false);
        }
    }

    /// <summary>
    /// Removes the current profile. If others remain, the first becomes current and SelectPlayer
    /// saves. If none remain, the empty list is saved and the create window opens with its cancel
    /// button disabled, while CurrentPlayerData still points at the removed profile.
    /// </summary>
    public void DeletePlayer()
    {
        Players.Remove(CurrentPlayerData);
        if (Players.Count > 0)
        {
            SelectPlayer(Players[0].Name);
        }
        else
        {
            SaveData();
            EnableCreatePlayerWindow(true);
        }
        ResetPlayersButtons();

        EnableDeletePlayerWindow(false);
    }

    #region PLAYERS WINDOW METHODS
    /// <summary>
    /// Flags every profile whose Name equals name and clears the rest, comparing with ordinal,
    /// case-sensitive string equality. If nothing matches, every flag is cleared and
    /// CurrentPlayerData is unchanged. It then saves, redraws the slots and resets Options. The
    /// title greeting is refreshed only when a TitleController has registered itself.
    /// </summary>
    public void SelectPlayer(string name)
    {
        for (int i = 0; i < Players.Count; i++)
        {
            if (Players[i].Name == name)
            {
                Players[i].IsSelected = true;
                CurrentPlayerData = Players[i];
            }
            else
            {
                Players[i].IsSelected = false;
            }
        }
        SaveData();
        ResetPlayersButtons();
        Options.Instance.Reset();

        if (TitleController.Instance != null)
        {
            TitleController.Instance.ResetWelcomeText();
        }
    }

    /// <summary>
    /// Index-based variant: it clears all flags, then flags Players[index]. Any exception, such as
    /// an index outside 0..Count-1, is swallowed, so the call returns without an error.
    /// </summary>
    public void SelectPlayer(int index)
    {
        try
        {
            for (int i = 0; i < Players.Count; i++)
            {
                Players[i].IsSelected = false;
            }
            Players[index].IsSelected = true;
            CurrentPlayerData = Players[index];
            SaveData();
            ResetPlayersButtons();
            Options.Instance.Reset();

            if (TitleController.Instance != null)
            {
                TitleController.Instance.ResetWelcomeText();
            }
        }
        catch { }       
    }

    public bool ContainsPlayer(string name)
    {
        for (int i = 0; i < Players.Count; i++)
        {
            if (Players[i].Name == name)
            {              
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs as the name field changes. A name already in use shows the warning and disables Create.
    /// Otherwise Create is enabled only when the text holds a character other than ' '. For
    /// example, "" and "   " disable it, while " Ann" enables it. Only the space character counts
    /// as blank.
    /// </summary>
    public void PlayerNameInputFieldChange(string value)
    {
        if (!ContainsPlayer(value))
        {
            ExistPlayerTextObject.SetActive(false);

            
            bool containsTextChar = false;

            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] != ' ')
                {
                    containsTextChar = true;
                    break;
                }
            }

            if (value == "" || value == " " || !containsTextChar)
            {
                PlayerCreateWindowButton.Disabled();
            }
            else
            {
                PlayerCreateWindowButton.Enabled();
            }
        }
        else
        {
            ExistPlayerTextObject.SetActive(true);

            PlayerCreateWindowButton.Disabled();
        }
    }

    /// <summary>
    /// Hides every slot, then shows and labels one slot per profile in list order. Players must
    /// hold no more entries than PlayersButtons and PlayersNamesTexts.
    /// </summary>
    private void ResetPlayersButtons()
    {
        for (int i = 0; i < PlayersButtons.Count; i++)
        {
            PlayersButtons[i].SetActive(false);
        }

        for (int i = 0; i < Players.Count; i++)
        {   
            PlayersButtons[i].SetActive(true);
            PlayersNamesTexts[i].text = Players[i].Name;
        }

        if (Players.Count >= PlayersButtons.Count)
        {
            PlayerCreateButton.Disabled();
        }
        else
        {
            PlayerCreateButton.Enabled();
        }

        MarkSelectPlayer();
    }

    /// <summary>
    /// Marks a slot by comparing its label text with the current profile's name. PlayersBorders
    /// drives the loop, so PlayersNamesTexts needs at least as many entries.
    /// </summary>
    private void MarkSelectPlayer()
    {
        for (int i = 0; i < PlayersBorders.Count; i++)
        {
            if (PlayersNamesTexts[i].text == CurrentPlayerData.Name)
            {
                PlayersBorders[i].sprite = SelectBorder;
            }
            else
            {
                PlayersBorders[i].sprite = NormalBorder;
            }
        }
    }
    #endregion

    #region CREATE PLAYER WINDOW METHODS
    /// <summary>
    /// Clears and focuses the field, then waits one frame before writing the localized default name
    /// and moving the caret past its last character.
    /// </summary>
    IEnumerator InitializePlayerCreateDefaultName()
    {
        PlayerNameInputField.text = "";
        PlayerNameInputField.ActivateInputField();
        yield return null;
        PlayerNameInputField.text = Localizator.GetText("profile_default_name");
        PlayerNameInputField.caretPosition = PlayerNameInputField.text.Length;
    }
    #endregion

    #region PLAYER WINDOWS METHODS
    public void EnablePlayersWindow(bool value)
    {
        PlayersWindow.SetActive(value);
        if (value)
        {
            ResetPlayersButtons();
        }
    }

    /// <summary>
    /// StartCoroutine runs InitializePlayerCreateDefaultName up to its first yield straight away.
    /// As a result, the duplicate check below sees the cleared empty text, not the default name.
    /// Cancel is disabled while Players is empty.
    /// </summary>
    public void EnableCreatePlayerWindow(bool value)
    {
        // create player default name
        CreatePlayerWindow.SetActive(value);
        StartCoroutine(InitializePlayerCreateDefaultName());
        if (ContainsPlayer(PlayerNameInputField.text))
        {
            PlayerCreateWindowButton.Disabled();
            ExistPlayerTextObject.SetActive(true);
        }
        else
        {
            PlayerCreateWindowButton.Enabled();
            ExistPlayerTextObject.SetActive(false);
        }

        if (Players.Count <= 0)
        {
            PlayerCancelCreateWindowButton.Disabled();
        }
        else
        {
            PlayerCancelCreateWindowButton.Enabled();
        }
    }

    public void EnableDeletePlayerWindow(bool value)
    {
        DeletePlayerWindow.SetActive(value);
    }
    #endregion

    /// <summary>
    /// Waits for the Title scene, opens the create window there, and then unsubscribes so this runs
    /// only once. Loads of other scenes leave the subscription in place.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (ScenesController.GetActiveSceneName() == Scenes.Title)
        {
            EnableCreatePlayerWindow(true);

            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    #region CREATE NEW LEVEL VALUES
    /// <summary>
    /// Advances the current profile's level within its current world. If that level was closed,
    /// SetLevelState opens it and saves; otherwise the plain save below runs.
    /// </summary>
    public void OpenNextLevel()
    {
        CurrentPlayerData.CurrentLevel++;
        if (!GetLevelState(CurrentPlayerData.CurrentWorld, CurrentPlayerData.CurrentLevel).IsOpen)
        {
            SetLevelState(CurrentPlayerData.CurrentWorld, CurrentPlayerData.CurrentLevel, true);
            return;
        }
        SaveData();
    }
    #endregion

    #region CURRENCY METHODS
    public void AddCurrency(int value)
    {
        CurrentPlayerData.CurrencyQuantity += value;
        SaveData();
    }

    /// <summary>
    /// No limit is applied, so the quantity goes below zero when more is removed than is held.
    /// </summary>
    public void RemoveCurrency(int value)
    {
        CurrentPlayerData.CurrencyQuantity -= value;
        SaveData();
    }
    #endregion

    #region GETTERS AND SETTERS METHODS
    /// <summary>
    /// Finds the entry by Id, not by position, sets it and saves. An unknown id changes nothing and
    /// skips the save.
    /// </summary>
    public void SetComicsState(int id, bool value)
    {
        for (int i = 0; i < CurrentPlayerData.ComicsStates.Count; i++)
        {
            if (CurrentPlayerData.ComicsStates[i].Id == id)
            {
                CurrentPlayerData.ComicsStates[i].Achieved = value;
                SaveData();
                return;
            }
        }
    }

    public void SetObjectState(int id, bool value)
    {
        for (int i = 0; i < CurrentPlayerData.ObjectsStates.Count; i++)
        {
            if (CurrentPlayerData.ObjectsStates[i].Id == id)
            {
                CurrentPlayerData.ObjectsStates[i].Achieved = value;
                SaveData();
                return;
            }
        }
    }

    /// <summary>
    /// Levels are stored under a flat id: (world - 1) * Game.LevelsInWorldCount + level. With 10
    /// levels per world, world 2 level 3 is id 13. An id not found in LevelsData changes nothing.
    /// </summary>
    public void SetLevelState(int world, int level, bool isOpen)
    {
        int index = (world - 1) * Game.LevelsInWorldCount + level;
        for (int i = 0; i < CurrentPlayerData.LevelsData.Count; i++)
        {
            if (CurrentPlayerData.LevelsData[i].Id == index)
            {
                CurrentPlayerData.LevelsData[i].IsOpen = isOpen;
                SaveData();
                return;
            }
        }
    }

    public void SetLevelState(int world, int level, bool isOpen, int starsCount)
    {
        int index = (world - 1) * Game.LevelsInWorldCount + level;
        for (int i = 0; i < CurrentPlayerData.LevelsData.Count; i++)
        {
            if (CurrentPlayerData.LevelsData[i].Id == index)
            {
                CurrentPlayerData.LevelsData[i].IsOpen = isOpen;
                // Keeps the best result. A stored 2 with a new 1 stays 2, and a new 3 becomes 3.
                // IsOpen is overwritten either way.
                CurrentPlayerData.LevelsData[i].StarsCount = starsCount > CurrentPlayerData.LevelsData[i].StarsCount ? starsCount : CurrentPlayerData.LevelsData[i].StarsCount;
                SaveData();
                return;
            }
        }
    }
    #endregion

    #region GETTERS AND SETTERS METHODS
    /// <summary>
    /// Returns null when no entry has that id; GetObjectState behaves the same way.
    /// </summary>
    public AchievedObject GetComicsState(int id)
    {
        for (int i = 0; i < CurrentPlayerData.ComicsStates.Count; i++)
        {
            if (CurrentPlayerData.ComicsStates[i].Id == id)
            {
                return CurrentPlayerData.ComicsStates[i];
            }
        }
        return null;
    }

    public AchievedObject GetObjectState(int id)
    {
        for (int i = 0; i < CurrentPlayerData.ObjectsStates.Count; i++)
        {
            if (CurrentPlayerData.ObjectsStates[i].Id == id)
            {
                return CurrentPlayerData.ObjectsStates[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the Achieved flags in the order of ObjectsStates, which CreatePlayer builds as ids
    /// 1, 2, 3 and so on.
    /// </summary>
    public List<bool> GetObjectsState()
    {
        List<bool> states = new List<bool>();

        for (int i = 0; i < CurrentPlayerData.ObjectsStates.Count; i++)
        {
            states.Add(CurrentPlayerData.ObjectsStates[i].Achieved);
        }

        return states;
    }

    /// <summary>
    /// Returns how many entries at the start of the list are open. With levels 1-5 open and 6
    /// closed it returns 5, and if all are open it returns the count. Entries after the first
    /// closed one are not looked at.
    /// </summary>
    public int GetMaxOpenLevel()
    {
        for (int i = 0; i < CurrentPlayerData.LevelsData.Count; i++)
        {
            if (!CurrentPlayerData.LevelsData[i].IsOpen)
            {
                return i;
            }
        }
        return CurrentPlayerData.LevelsData.Count;
    }

    /// <summary>
    /// Uses the same scan as GetMaxOpenLevel, but stops at the first entry with no stars.
    /// </summary>
    public int GetMaxCompleteLevel()
    {
        for (int i = 0; i < CurrentPlayerData.LevelsData.Count; i++)
        {
            if (CurrentPlayerData.LevelsData[i].StarsCount <= 0)
            {
                return i;
            }
        }
        return CurrentPlayerData.LevelsData.Count;
    }

    /// <summary>
    /// Turns the open-level count into a 1-based world. With 10 levels per world, 10 open gives
    /// 9/10 + 1 = 1 and 11 open gives 2. Zero open gives -1/10, which C# truncates to 0, so the
    /// result is world 1.
    /// </summary>
    public int GetMaxOpenWorld()
    {
        return (GetMaxOpenLevel() - 1) / Game.LevelsInWorldCount + 1;
    }

    /// <summary>
    /// Uses the same flat id as SetLevelState and returns null for an id not found in LevelsData.
    /// </summary>
    public LevelData GetLevelState(int world, int level)
    {
        int index = (world - 1) * Game.LevelsInWorldCount + level;
        for (int i = 0; i < CurrentPlayerData.LevelsData.Count; i++)
        {
            if (CurrentPlayerData.LevelsData[i].Id == index)
            {
                return CurrentPlayerData.LevelsData[i];
            }
        }
        return null;
    }
    #endregion
}
