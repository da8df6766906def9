/*
 * Starts the game's systems in the loader scene and waits for them. Start initializes them one
 * after another in a fixed order. Update checks five ready flags every frame; they stay false
 * until set through their properties, and once all five are true it loads the Title scene.
 */
using UnityEngine;

public class LoaderController : MonoBehaviour
{
    #region Variables

    private static LoaderController instance;

    [SerializeField]
    private Game game;

    [SerializeField]
    private LoadingScreen loadingScreen;

    [SerializeField]
    private SplashScreenController splashScreenController;

    [SerializeField]
    private bool gameReady;

    [SerializeField]
    private bool playerReady;

    [SerializeField]
    private bool optionsReady;

    [SerializeField]
    private bool loadingScreenReady;

    [SerializeField]
    private bool splashScreenReady;

    #endregion

    #region Properties

    /// <summary>
    /// Set in Awake; the ready flags can be set through this instance.
    /// </summary>
    public static LoaderController Instance { get { return instance; } set { instance = value; } }

    public Game Game { get { return game; } set { game = value; } }

    public LoadingScreen LoadingScreen { get { return loadingScreen; } set { loadingScreen = value; } }

    public SplashScreenController SplashScreenController { get { return splashScreenController; } set { splashScreenController = value; } }

    public bool GameReady { get { return gameReady; } set { gameReady = value; } }

    public bool PlayerReady { get { return playerReady; } set { playerReady = value; } }

    public bool OptionsReady { get { return optionsReady; } set { optionsReady = value; } }

    public bool LoadingScreenReady { get { return loadingScreenReady; } set { loadingScreenReady = value; } }

    public bool SplashScreenReady { get { return splashScreenReady; } set { splashScreenReady = value; } }

    #endregion

    #region Methods

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        this.Game.Initialize();

        Localizator.Initialize();

        PlayerController.Instance.Initialize();

        Options.Instance.Initialize();

        this.LoadingScreen.Initialize();

        this.SplashScreenController.Initialize();
    }

    private void Update()
    {
        // Disabling the component first stops Update, so Title is requested only once even though
        // the asynchronous load finishes on a later frame.
        if (this.GameReady && this.PlayerReady && this.OptionsReady && this.LoadingScreenReady && this.SplashScreenReady)
        {
            this.enabled = false;

            ScenesController.LoadSceneAsync(Scenes.Title);
        }
    }
    #endregion
}
