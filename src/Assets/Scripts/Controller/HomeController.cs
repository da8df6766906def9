/*
 * Runs the home screen. Awake stores the shared instance. Start shows or hides each HomeObject
 * from the player's saved states, and if the static EnableLastLevelPage flag is set, turns to the
 * last page and clears the flag. OpenObject saves an object as open and shows it. OpenLevel splits
 * a level number counted across the whole game into a world and a level within it, and loads
 * Gameplay only when that level is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class HomeController : MonoBehaviour
{
    private static HomeController instance;
    private static bool enableLastLevelPage;
    [SerializeField]
    private PagesSwitcher pagesSwitcher;
    [SerializeField]
    private List<HomeObject> objects;

    #region GETTERS AND SETTERS
    public static HomeController Instance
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

    public static bool EnableLastLevelPage
    {
        get
        {
            return enableLastLevelPage;
        }

        set
        {
            enableLastLevelPage = value;
        }
    }

    public PagesSwitcher PagesSwitcher
    {
        get
        {
            return pagesSwitcher;
        }

        set
        {
            pagesSwitcher = value;
        }
    }

    public List<HomeObject> Objects
    {
        get
        {
            return objects;
        }

        set
        {
            objects = value;
        }
    }
    #endregion

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        List<bool> states = PlayerController.Instance.GetObjectsState();
        for (int i = 0; i < Objects.Count; i++)
        {
            // States are 0-based and MyIndex is 1-based, so MyIndex 3 reads states[2]. A MyIndex
            // of 0, or one past the list, throws.
            Objects[i].gameObject.SetActive(states[Objects[i].MyIndex - 1]);
        }

        if (EnableLastLevelPage)
        {
            PagesSwitcher.LastPage();
            // Clearing the flag means a later Start jumps to the last page again only if the flag
            // is set anew.
            EnableLastLevelPage = false;
        }
    }

    public void OpenObject(int index)
    {
        // The state is saved first. Every HomeObject with this index is shown, and objects with
        // other indexes are left as they are.
        PlayerController.Instance.SetObjectState(index, true);
        for (int i = 0; i < Objects.Count; i++)
        {
            if (Objects[i].MyIndex == index)
            {
                Objects[i].gameObject.SetActive(true);
            }
        }
    }

    // level: the level's number in the whole game, as the ids of LevelsData
    public void OpenLevel(int level)
    {
        // If LevelsInWorldCount were 20, level 25 gives world 24 / 20 + 1 = 2 and level 24 % 20 +
        // 1 = 5, while level 20 gives world 1, level 20.
        int world = (level - 1) / Game.LevelsInWorldCount + 1;
        int worldLevel = (level - 1) % Game.LevelsInWorldCount + 1;
        // For a closed level nothing changes and no scene loads.
        if (PlayerController.Instance.GetLevelState(world, worldLevel).IsOpen)
        {
            PlayerController.Instance.CurrentPlayerData.CurrentWorld = world;
            PlayerController.Instance.CurrentPlayerData.CurrentLevel = worldLevel;
            ScenesController.LoadSceneAsync(Scenes.Gameplay);
        }
    }
}
