/*
 * Holds game-wide settings in static fields so other classes can read them without a reference.
 * Platform and language come from a Game XML file, and the world, level, star, object and comics
 * counts are copied from a GameplaySettings asset. The instance Initialize passes its
 * inspector-assigned settings to the static Initialize and keeps this object across scene loads.
 * The static Initialize ends by setting LoaderController.Instance.GameReady, and until it runs the
 * counts stay at their default of 0. The object also creates a pause window from Resources when
 * the application loses focus and none exists.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public class Game : MonoBehaviour
{
    // ============================= ### Fields and Properties ### =============================      

    #region Inspector

    // Platform Settings

    [Header("Platform Settings")]
    private static string platform = "windows"; // платформа
    private static string language = "en"; // язык

    // Gameplay Settings

    [Header("Gameplay Settings")]
    [SerializeField] private GameplaySettings currentGameplaySettings; // настройки геймплея   

    #endregion

    #region Getting/Setting

    public static string Platform
    {
        get { return platform; }
        set { platform = value; }
    }

    public static string Language
    {
        get { return language; }
        set { language = value; }
    }

    public GameplaySettings CurrentGameplaySettings
    {
        get { return currentGameplaySettings; }
        set { currentGameplaySettings = value; }
    }

    // ===============================================

    private static int worldsCount; // кол-во миров
    private static int levelsCount; // кол-во уровней
    private static int levelsInWorldCount; // кол-во уровней в мире
    private static int maximumStarsCount; // кол-во звезд
    private static int objectsCount; // кол-во объектов в игре
    private static int comicsCount; // кол-во комиксов в игре

    public static int WorldsCount
    {
        get { return worldsCount; }
        set { worldsCount = value; }
    }

    public static int LevelsCount
    {
        get { return levelsCount; }
        set { levelsCount = value; }
    }

    public static int LevelsInWorldCount
    {
        get { return levelsInWorldCount; }
        set { levelsInWorldCount = value; }
    }

    public static int MaximumStarsCount
    {
        get { return maximumStarsCount; }
        set { maximumStarsCount = value; }
    }

    public static int ObjectsCount
    {
        get { return objectsCount; }
        set { objectsCount = value; }
    }

    public static int ComicsCount
    {
        get { return comicsCount; }
        set { comicsCount = value; }
    }

    // =========================================

    [Header("Other")]
    private static bool anyWindowActive = false; // активно ли окошко     

    /// <summary>
    /// Cell's mouse handlers read this flag and ignore all input while it is true.
    /// </summary>
    public static bool AnyWindowActive
    {
        get { return anyWindowActive; }
        set { anyWindowActive = value; }
    }

    private static GameObject pauseWindow; // окошко паузы

    public static GameObject PauseWindow
    {
        get { return pauseWindow; }
        set { pauseWindow = value; }
    }

    #endregion

    // ============================= ### UnityMethods, IEnumerators ### =============================

    public void Initialize()
    {
        Initialize(CurrentGameplaySettings);
        // Keeping the object across scene loads also keeps its focus handler running in every
        // later scene.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Плавно сворачивает игру, если окошка нет
    /// </summary>
    /// <param name="value"></param>
    void OnApplicationFocus(bool value)
    {
        // This runs only on focus loss. Unity's overloaded null check treats a destroyed window as
        // null, so a new window can be created after the previous one has been destroyed.
        if (!value && PauseWindow == null)
        {
            PauseWindow = (GameObject)Instantiate(Resources.Load("Pause Window"));
        }
    }

    // ============================= ### Other Methods ### =============================    

    /// <summary>
    /// Проводит инициализацию игры
    /// </summary>
    public static void Initialize(GameplaySettings settings)
    {
        // Настройки игры

        XmlDocument loadDoc = new XmlDocument();
        loadDoc.XmlResolver = null;
        // The path starts as the first candidate. The second location is used only when the first
        // file is missing, and if neither exists, Load fails on the first path and the catch takes
        // over.
        string path = Application.dataPath + "/Resources/Game.xml";
        if (File.Exists(Application.dataPath + "/Resources/Game.xml"))
        {
            path = Application.dataPath + "/Resources/Game.xml"; // если FJP
        }
        else if (File.Exists(Application.dataPath + "/../Data/Resources/Game.xml"))
        {
            path = Application.dataPath + "/../Data/Resources/Game.xml"; // если BuildGameEditor
        }

        try
        {
            // Any failure to read or parse the file falls back to the Game text asset in
            // Resources; an error during that fallback is not caught here.
            loadDoc.Load(path);
        }
        catch
        {
            TextAsset gameData = (TextAsset)Resources.Load("Game");
            loadDoc.LoadXml(gameData.text);            
        }    

        // The cast needs the document's first node to be the root element, so the file must not
        // begin with an XML declaration or a comment.
        XmlElement mainElement = (XmlElement)loadDoc.FirstChild;
        Platform = mainElement.GetAttribute("platform");
        Language = mainElement.GetAttribute("language");

        // Параметры геймплея

        WorldsCount = settings.WorldsCount;
        LevelsCount = settings.LevelsCount;
        LevelsInWorldCount = settings.LevelsInWorldCount;
        MaximumStarsCount = settings.MaximumStarsCount;
        ObjectsCount = settings.ObjectsCount;
        ComicsCount = settings.ComicsCount;

        // GameReady is set only after platform, language and every count are stored, so code
        // waiting on it sees them filled in.
        LoaderController.Instance.GameReady = true; // прогружаем
    }
}
