/*
 * Holds the player's settings (music and sound volume, fullscreen, custom cursor, difficulty mode
 * and cell texture) and keeps three things in step: the option widgets, the live engine state and
 * PlayerController's CurrentPlayerData. Initialize fills everything from the current player's
 * data, or from fixed defaults when no player exists, and then tells LoaderController that options
 * are ready. Reset reapplies the stored player data to the widgets. The value-change handlers
 * write every edit straight into CurrentPlayerData. Saving happens only when the options window
 * closes or when Update sees the real fullscreen state drift from the stored one.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    /// <summary>
    /// Single shared instance, assigned in Awake; the last Options to wake replaces any earlier
    /// one.
    /// </summary>
    private static Options instance;

    [SerializeField]
    private GameObject optionsWindow;
    [SerializeField]
    private GameObject authorsWindow;
    [SerializeField]
    private GameObject difficultyWindow;

    /// <summary>
    /// Volume on a 0 to 1 scale, while the sliders run ten times larger (0.5 here matches slider
    /// position 5).
    /// </summary>
    [SerializeField]
    private float musicVolume;
    [SerializeField]
    private float soundVolume;
    [SerializeField]
    private bool enableFullScreen;
    [SerializeField]
    private bool enableGameCursor;
    [SerializeField]
    private Difficulty difficultyMode;

    [SerializeField]
    private Slider musicSlider;
    [SerializeField]
    private Slider soundSlider;
    [SerializeField]
    private Toggle fullScreenToggle;
    [SerializeField]
    private Toggle gameCursorToggle;
    [SerializeField]
    private Toggle casualModeToggle;
    [SerializeField]
    private Toggle advancedModeToggle;
    [SerializeField]
    private TextMeshProUGUI difficultyDiscriptionText;

    /// <summary>
    /// Index into cellTexturesCheckmarks of the chosen cell texture; it must stay within that
    /// list's bounds.
    /// </summary>
    [SerializeField]
    private int textureSelect;
    [SerializeField]
    private List<GameObject> cellTexturesCheckmarks;

    public static Options Instance { get => instance; set => instance = value; }

    public GameObject OptionsWindow { get => optionsWindow; set => optionsWindow = value; }
    public GameObject AuthorsWindow { get => authorsWindow; set => authorsWindow = value; }
    public GameObject DifficultyWindow { get => difficultyWindow; set => difficultyWindow = value; }

    public float MusicVolume { get => musicVolume; set => musicVolume = value; }
    public float SoundVolume { get => soundVolume; set => soundVolume = value; }

    public bool EnableFullScreen
    {
        get => enableFullScreen;
        // Pushes the value to Screen.fullScreen at once, so assigning the property changes the
        // window mode as well as the stored flag.
        set
        {
            enableFullScreen = value;
            Screen.fullScreen = value;
        }
    }
    public bool EnableGameCursor
    {
        get => enableGameCursor;
        set
        {
            enableGameCursor = value;
            // On: the software cursor uses the "Cursor" texture from Resources, with its hotspot
            // at the texture's top-left corner (Vector2.zero). Off: passing null restores the
            // system default cursor.
            if (value)
            {
                Cursor.SetCursor(Resources.Load<Texture2D>("Cursor"), Vector2.zero, CursorMode.ForceSoftware);
            }
            else
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
        }
    }

    public Difficulty DifficultyMode { get => difficultyMode; set => difficultyMode = value; }

    public Slider MusicSlider { get => musicSlider; set => musicSlider = value; }
    public Slider SoundSlider { get => soundSlider; set => soundSlider = value; }
    public Toggle FullScreenToggle { get => fullScreenToggle; set => fullScreenToggle = value; }
    public Toggle GameCursorToggle { get => gameCursorToggle; set => gameCursorToggle = value; }
    public Toggle CasualModeToggle { get => casualModeToggle; set => casualModeToggle = value; }
    public Toggle AdvancedModeToggle { get => advancedModeToggle; set => advancedModeToggle = value; }

    public TextMeshProUGUI DifficultyDiscriptionText { get => difficultyDiscriptionText; set => difficultyDiscriptionText = value; }

    public int TextureSelect { get => textureSelect; set => textureSelect = value; }
    public List<GameObject> CellTexturesCheckmarks { get => cellTexturesCheckmarks; set => cellTexturesCheckmarks = value; }

    private void Awake()
    {
        Instance = this;
        // Keeps this object alive across scene loads, so the settings and Instance survive scene
        // changes.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Reads PlayerController.Instance, so PlayerController must be set up before this runs.
    /// </summary>
    public void Initialize()
    {
        if(PlayerController.Instance.Players.Count > 0)
        {
            // Slider position is the stored volume times ten, so a stored 0.7 puts the slider at
            // 7.
            MusicSlider.value = PlayerController.Instance.CurrentPlayerData.MusicVolume * 10f;
            SoundSlider.value = PlayerController.Instance.CurrentPlayerData.SoundVolume * 10f;
            FullScreenToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
            GameCursorToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;

            // The backing properties are set separately from the widgets, so they hold the stored
            // values even without relying on the widgets' callbacks.
            MusicVolume = PlayerController.Instance.CurrentPlayerData.MusicVolume;
            SoundVolume = PlayerController.Instance.CurrentPlayerData.SoundVolume;
            EnableFullScreen = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
            EnableGameCursor = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;
            DifficultyMode = PlayerController.Instance.CurrentPlayerData.DifficultyMode;

            // SelectTexure also saves the index back to player data and plays a click sound, so
            // loading settings makes a click too.
            SelectTexure(PlayerController.Instance.CurrentPlayerData.SelectedTextureIndex);

            switch (DifficultyMode)
            {
                case Difficulty.Casual:
                    CasualModeToggle.isOn = true;
                    AdvancedModeToggle.isOn = false;
                    break;
                case Difficulty.Advenced:
                    CasualModeToggle.isOn = false;
                    AdvancedModeToggle.isOn = true;
                    break;
                // Any mode other than Casual or Advenced is normalised to None, with both mode
                // toggles off.
                default:
                    CasualModeToggle.isOn = false;
                    AdvancedModeToggle.isOn = false;
                    DifficultyMode = Difficulty.None;
                    break;
            }
        }
        else
        {
            // Defaults with no player: the sliders at 5 match the 0.5 volumes set just below.
            MusicSlider.value = 5;
            SoundSlider.value = 5;
            FullScreenToggle.isOn = true;
            GameCursorToggle.isOn = true;

            MusicVolume = 0.5f;
            SoundVolume = 0.5f;
            EnableFullScreen = true;
            EnableGameCursor = true;
            DifficultyMode = Difficulty.None;

            SelectTexure(0);

            switch (DifficultyMode)
            {
                case Difficulty.Casual:
                    CasualModeToggle.isOn = true;
                    AdvancedModeToggle.isOn = false;
                    break;
                case Difficulty.Advenced:
                    CasualModeToggle.isOn = false;
                    AdvancedModeToggle.isOn = true;
                    break;
                default:
                    CasualModeToggle.isOn = false;
                    AdvancedModeToggle.isOn = false;
                    DifficultyMode = Difficulty.None;
                    break;
            }
        }

        // Marks options as ready for the loader; both branches reach this line.
        LoaderController.Instance.OptionsReady = true;
    }

    /// <summary>
    /// Unlike Initialize, there is no check for an empty player list here, so CurrentPlayerData
    /// must exist.
    /// </summary>
    public void Reset()
    {
        MusicSlider.value = PlayerController.Instance.CurrentPlayerData.MusicVolume * 10f;
        SoundSlider.value = PlayerController.Instance.CurrentPlayerData.SoundVolume * 10f;
        FullScreenToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
        GameCursorToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;

        MusicVolume = PlayerController.Instance.CurrentPlayerData.MusicVolume;
        SoundVolume = PlayerController.Instance.CurrentPlayerData.SoundVolume;
        EnableFullScreen = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
        EnableGameCursor = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;
        DifficultyMode = PlayerController.Instance.CurrentPlayerData.DifficultyMode;

        SelectTexure(PlayerController.Instance.CurrentPlayerData.SelectedTextureIndex);

        switch (DifficultyMode)
        {
            case Difficulty.Casual:
                CasualModeToggle.isOn = true;
                AdvancedModeToggle.isOn = false;
                break;
            case Difficulty.Advenced:
                CasualModeToggle.isOn = false;
                AdvancedModeToggle.isOn = true;
                break;
            default:
                CasualModeToggle.isOn = false;
                AdvancedModeToggle.isOn = false;
                DifficultyMode = Difficulty.None;
                break;
        }
    }

    #region Public Functions
    public void MusicValueChange(float value)
    {
        // Turns the slider position back into a 0 to 1 volume (slider 7 gives 0.7) and stores it
        // in player data, then Refresh applies it to the audio.
        MusicVolume = value / 10;
        PlayerController.Instance.CurrentPlayerData.MusicVolume = value / 10;
        AudioController.Refresh();
    }

    public void SoundValueChange(float value)
    {
        SoundVolume = value / 10;
        PlayerController.Instance.CurrentPlayerData.SoundVolume = value / 10;
        AudioController.Refresh();
    }

    /// <summary>
    /// Changes the window mode through EnableFullScreen and records the choice; it is only written
    /// to disk later, by SaveData.
    /// </summary>
    public void FullScreenValueChange(bool value)
    {
        EnableFullScreen = value;
        PlayerController.Instance.CurrentPlayerData.IsFullscreen = value;
        AudioController.PlaySound(AudioKey.Click);
    }

    public void GameCursorValueChange(bool value)
    {
        EnableGameCursor = value;
        PlayerController.Instance.CurrentPlayerData.IsCustomCursor = value;
        AudioController.PlaySound(AudioKey.Click);
    }

    public void CasualModeValueChange(bool value)
    {
        // Only the toggle being switched on sets the mode, description and player data; switching
        // it off just flips the other toggle.
        if (value)
        {
            DifficultyMode = Difficulty.Casual;

            DifficultyDiscriptionText.text = Localizator.GetText("options_casual_discription_txt");
            PlayerController.Instance.CurrentPlayerData.DifficultyMode = Difficulty.Casual;

            // Instance is null when no gameplay controller exists; when it does, CheckNumbers runs
            // at once under the new mode.
            if (GameplayController.Instance != null)
            {
                GameplayController.Instance.CheckNumbers();
            }
        }
        // Keeps the two mode toggles opposite: casual on clears advanced, and casual off turns
        // advanced on.
        AdvancedModeToggle.isOn = !value;
    }

    public void AdvancedModeValueChange(bool value)
    {
        if (value)
        {
            DifficultyMode = Difficulty.Advenced;

            DifficultyDiscriptionText.text = Localizator.GetText("options_advanced_discription_txt");
            PlayerController.Instance.CurrentPlayerData.DifficultyMode = Difficulty.Advenced;

            if (GameplayController.Instance != null)
            { 
                GameplayController.Instance.CheckNumbers();
            }
        }
        // Same opposite pairing as in CasualModeValueChange, seen from the advanced toggle.
        CasualModeToggle.isOn = !value;
    }

    public void SelectTexure(int value)
    {
        // Hides every checkmark first, so exactly one shows afterwards; a value outside 0 to
        // Count-1 makes the indexer below throw after the checkmarks are already cleared.
        for(int i = 0; i < CellTexturesCheckmarks.Count; i++)
        {
            CellTexturesCheckmarks[i].SetActive(false);
        }
        TextureSelect = value;
        PlayerController.Instance.CurrentPlayerData.SelectedTextureIndex = value;
        CellTexturesCheckmarks[value].SetActive(true);

        AudioController.PlaySound(AudioKey.Click);

        try
        {
            // Applies the texture to the board only while a gameplay controller exists.
            if (GameplayController.Instance != null)
            {
                GameplayController.Instance.SetCellTexture();
            }
        }
        catch { }
    }

    public void PlaySound()
    {
        AudioController.PlaySound(AudioKey.Click);
    }

    public void EnableOptionsWindow(bool value)
    {
        OptionsWindow.SetActive(value);
        // Closing the window is the point where edited settings are saved to disk and audio is
        // refreshed.
        if(value == false)
        {
            PlayerController.Instance.SaveData();
            AudioController.Refresh();
        }
        else
        {
            // On opening, reads the real screen state, so the toggle shows fullscreen changes made
            // outside this window.
            EnableFullScreen = Screen.fullScreen;
            FullScreenToggle.isOn = Screen.fullScreen;
        }
    }

    public void EnableAuthorsWindow(bool value)
    {
        AuthorsWindow.SetActive(value);
    }

    public void EnableDifficultyWindow(bool value)
    {
        if (value == true)
        {            
            // With no mode chosen yet, casual is switched on as the starting choice; otherwise the
            // current mode's description text is shown.
            if(DifficultyMode == Difficulty.None)
            {
                CasualModeToggle.isOn = true;
            }
            else if (DifficultyMode == Difficulty.Casual)
            {
                DifficultyDiscriptionText.text = Localizator.GetText("options_casual_discription_txt");
            }
            else if (DifficultyMode == Difficulty.Advenced)
            {
                DifficultyDiscriptionText.text = Localizator.GetText("options_advanced_discription_txt");
            }
        }
        // The content is filled in before the window is activated, so it appears with the right
        // state.
        DifficultyWindow.SetActive(value);
    }
    #endregion

    private void Update()
    {
        // Picks up fullscreen changes made outside the toggle and saves them as soon as they
        // differ from the stored flag.
        if(Screen.fullScreen != PlayerController.Instance.CurrentPlayerData.IsFullscreen)
        {
            PlayerController.Instance.CurrentPlayerData.IsFullscreen = Screen.fullScreen;
            PlayerController.Instance.SaveData();
        }
    }

    private void FixedUpdate()
    {
        // While the options window is visible, keeps the toggle matched to Screen.fullScreen on
        // every fixed step.
        if (OptionsWindow.activeInHierarchy)
        {
            EnableFullScreen = Screen.fullScreen;
            FullScreenToggle.isOn = Screen.fullScreen;
        }
    }
}
