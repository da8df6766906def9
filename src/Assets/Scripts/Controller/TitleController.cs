/*
 * Runs the Title scene. It registers a static instance, shows the current profile's greeting, and
 * opens the exit, difficulty, options and profile windows. Play goes straight to the Home scene
 * once a difficulty is chosen; otherwise it opens the difficulty window, whose paired toggles pass
 * the choice to Options. It also switches the Spine character to a looping Idle animation after
 * its Start animation completes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;
using Spine;

public class TitleController : MonoBehaviour
{
    private static TitleController instance;
    [SerializeField]
    private GameObject exitWindow;
    [SerializeField]
    private GameObject difficultyWindow;
    [SerializeField]
    private Toggle casualModeToggle;
    [SerializeField]
    private Toggle advancedModeToggle;
    [SerializeField]
    private TextMeshProUGUI difficultyDiscriptionText;
    [SerializeField]
    private TextMeshProUGUI welcomeText;
    [Space]
    [SerializeField]
    private SkeletonAnimation skeletonAnimation;

    #region GETTERS AND SETTERS
    public static TitleController Instance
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

    public GameObject ExitWindow
    {
        get
        {
            return exitWindow;
        }

        set
        {
            exitWindow = value;
        }
    }

    public GameObject DifficultyWindow
    {
        get
        {
            return difficultyWindow;
        }

        set
        {
            difficultyWindow = value;
        }
    }

    public Toggle CasualModeToggle
    {
        get
        {
            return casualModeToggle;
        }

        set
        {
            casualModeToggle = value;
        }
    }

    public Toggle AdvancedModeToggle
    {
        get
        {
            return advancedModeToggle;
        }

        set
        {
            advancedModeToggle = value;
        }
    }

    public TextMeshProUGUI DifficultyDiscriptionText
    {
        get
        {
            return difficultyDiscriptionText;
        }

        set
        {
            difficultyDiscriptionText = value;
        }
    }

    public TextMeshProUGUI WelcomeText
    {
        get
        {
            return welcomeText;
        }

        set
        {
            welcomeText = value;
        }
    }

    public SkeletonAnimation SkeletonAnimation
    {
        get
        {
            return skeletonAnimation;
        }

        set
        {
            skeletonAnimation = value;
        }
    }
    #endregion

    #region UNITY FUNCTIONS
    /// <summary>
    /// Sets the greeting in Awake, which needs PlayerController.Instance and its CurrentPlayerData
    /// to exist already.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        ResetWelcomeText();
    }

    private void Start()
    {
        // Complete fires for each finished animation; ListenAnimationComplete reacts only to the
        // one named Start.
        SkeletonAnimation.AnimationState.Complete += ListenAnimationComplete;
    }
    #endregion

    #region WINDOWS METHODS
    public void Play()
    {
        if (Options.Instance.DifficultyMode == Difficulty.None)
        {
            EnableDifficultyWindow(true);
        }
        else
        {
            ScenesController.LoadSceneAsync(Scenes.Home);
        }
    }

    public void EnableOptions()
    {
        Options.Instance.EnableOptionsWindow(true);
    }

    public void EnableProfile()
    {
        PlayerController.Instance.EnablePlayersWindow(true);
    }

    public void EnableExitWindow(bool value)
    {
        ExitWindow.SetActive(value);
    }

    /// <summary>
    /// Opening the window with no difficulty chosen pre-selects Casual, both on the toggle and in
    /// the current profile. Closing it saves the profiles so the choice is kept.
    /// </summary>
    public void EnableDifficultyWindow(bool value)
    {
        if (value)
        {
            if (Options.Instance.DifficultyMode == Difficulty.None)
            {
                CasualModeToggle.isOn = true;
                PlayerController.Instance.CurrentPlayerData.DifficultyMode = Difficulty.Casual;
            }
        }
        else
        {
            PlayerController.Instance.SaveData();
        }
        DifficultyWindow.SetActive(value);
    }

    /// <summary>
    /// The two toggles are kept opposite: turning one on turns the other off. Only the toggle being
    /// switched on passes its mode to Options and updates the description text.
    /// </summary>
    public void CasualModeValueChange(bool value)
    {
        if (value)
        {
            Options.Instance.CasualModeValueChange(true);
            DifficultyDiscriptionText.text = Localizator.GetText("options_casual_discription_txt");
        }
        AdvancedModeToggle.isOn = !value;
    }
    public void AdvancedModeValueChange(bool value)
    {
        if (value)
        {
            Options.Instance.AdvancedModeValueChange(true);
            DifficultyDiscriptionText.text = Localizator.GetText("options_advanced_discription_txt");
        }
        CasualModeToggle.isOn = !value;
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Fills the localized greeting by passing the "%s" token and the current profile's name to
    /// Localizator.GetRegexText.
    /// </summary>
    public void ResetWelcomeText()
    {
        WelcomeText.text = Localizator.GetRegexText("title_player_welcome_txt", "%s", PlayerController.Instance.CurrentPlayerData.Name);
    }
    #endregion

    #region ANIMATION
    /// <summary>
    /// When the Start animation finishes, track 0 switches to Idle with looping on, so the intro
    /// plays only once per run of Start.
    /// </summary>
    private void ListenAnimationComplete(TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name == "Start")
        {
            SkeletonAnimation.AnimationState.SetAnimation(0, "Idle", true);
        }
    }
    #endregion
}
