/*
 * Debug shortcut handler that is kept only when a file named Cheats exists in the application data
 * folder; otherwise it destroys itself at Awake. When kept, it persists across scene loads and
 * maps numeric keypad keys to changes in player progress, with different key sets in the Home and
 * Gameplay scenes. Holding F1 draws the help text on screen.
 */
using UnityEngine;

public class Cheats : MonoBehaviour
{
    [SerializeField]
    [TextArea(10, 4)]
    private string cheatsHelpText;
    [SerializeField]
    private GUIStyle textStyle;

    public string CheatsHelpText
    {
        get
        {
            return cheatsHelpText;
        }
        set
        {
            cheatsHelpText = value;
        }
    }
    public GUIStyle TextStyle
    {
        get
        {
            return textStyle;
        }
        set
        {
            textStyle = value;
        }
    }

    private void Awake()
    {
        // The file check runs once; DontDestroyOnLoad is applied only when it passes.
        if (System.IO.File.Exists(Application.dataPath + "/Cheats"))
        {
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Debug.Log("Step 1, path = " + Application.dataPath + "/Cheats");
            Destroy(this.gameObject);
        }
    }
    private void Update()
    {
        // In Home, each action reloads the active scene so the screen shows the changed data; key
        // 9 deletes the profile and loads Title instead.
        if (ScenesController.GetActiveSceneName() == Scenes.Home)
        {
            if (Input.GetKeyDown(KeyCode.Keypad0))
            {
                OpenTheLastOpenLevel();
                ScenesController.LoadScene(ScenesController.GetActiveSceneName());
            }
            else if (Input.GetKeyDown(KeyCode.Keypad1))
            {
                OpenAllLevels();
                ScenesController.LoadScene(ScenesController.GetActiveSceneName());
            }
            else if (Input.GetKeyDown(KeyCode.Keypad2))
            {
                AddMoney();
                ScenesController.LoadScene(ScenesController.GetActiveSceneName());
            }
            else if (Input.GetKeyDown(KeyCode.Keypad3))
            {
                AddAllObjects();
                ScenesController.LoadScene(ScenesController.GetActiveSceneName());
            }
            else if (Input.GetKeyDown(KeyCode.Keypad9))
            {
                DeleteCurrentProfile();
                ScenesController.LoadScene(Scenes.Title);
            }
        }
        else if (ScenesController.GetActiveSceneName() == Scenes.Gameplay)
        {
            // In Gameplay, key 0 is checked independently, while key 9 is checked only in a frame
            // where key 2 was not pressed. No scene reload follows added money here.
            if (Input.GetKeyDown(KeyCode.Keypad0))
            {
                PassCurrentLevel();
            }
            if (Input.GetKeyDown(KeyCode.Keypad2))
            {

                AddMoney();
            }
            else if (Input.GetKeyDown(KeyCode.Keypad9))
            {
                DeleteCurrentProfile();
                ScenesController.LoadScene(Scenes.Title);
            }
        }
    }
    private void OpenTheLastOpenLevel()
    {
        // Turns the highest open level number into an index within the highest open world.
        // Example: with LevelsInWorldCount 20, world 2 and max level 27 give level 7, which is
        // then passed to SetLevelState with true and 3 before OpenNextLevel runs.
        PlayerController.Instance.CurrentPlayerData.CurrentWorld = PlayerController.Instance.GetMaxOpenWorld();
        PlayerController.Instance.CurrentPlayerData.CurrentLevel = (PlayerController.Instance.GetMaxOpenLevel() - (Game.LevelsInWorldCount * (PlayerController.Instance.CurrentPlayerData.CurrentWorld - 1)));
        PlayerController.Instance.SetLevelState(PlayerController.Instance.CurrentPlayerData.CurrentWorld, PlayerController.Instance.CurrentPlayerData.CurrentLevel, true, 3);
        PlayerController.Instance.OpenNextLevel();
    }
    private void OpenAllLevels()
    {
        // Each level entry is opened and given 3 stars, then the current level and world are set
        // from the maximums and the data is saved.
        for (int i = 0; i < PlayerController.Instance.CurrentPlayerData.LevelsData.Count; i++)
        {
            PlayerController.Instance.CurrentPlayerData.LevelsData[i].IsOpen = true;
            PlayerController.Instance.CurrentPlayerData.LevelsData[i].StarsCount = 3;
        }
        PlayerController.Instance.CurrentPlayerData.CurrentLevel = PlayerController.Instance.GetMaxOpenLevel();
        PlayerController.Instance.CurrentPlayerData.CurrentWorld = PlayerController.Instance.GetMaxOpenWorld();
        PlayerController.Instance.SaveData();
    }
    private void PassCurrentLevel()
    {
        if (GameplayController.Instance != null)
        {
            // Any exception from PassLevel is discarded, so the key press keeps only the effects
            // that ran before the throw.
            try
            {
                GameplayController.Instance.PassLevel();
            }
            catch { }
        }
    }
    private void AddMoney()
    {
        // Each press adds a fixed 5000 currency.
        PlayerController.Instance.AddCurrency(5000);
    }
    private void AddAllObjects()
    {
        if (HomeController.Instance != null)
        {
            // Objects are opened by their MyIndex; an exception stops the loop, keeping the
            // objects opened before it.
            try
            {
                for (int i = 0; i < HomeController.Instance.Objects.Count; i++)
                {
                    HomeController.Instance.OpenObject(HomeController.Instance.Objects[i].MyIndex);
                }
            }
            catch { }
        }
    }
    private void DeleteCurrentProfile()
    {
        PlayerController.Instance.DeletePlayer();
    }
    private void OnGUI()
    {
        if (Input.GetKey(KeyCode.F1))
        {
            // Drawn on every GUI pass while F1 is held, in a 400 by 500 box near the top-left
            // corner.
            GUI.Label(new Rect(10, 10, 400, 500), CheatsHelpText, TextStyle);
        }
    }
}
