/*
 * Serializable condition for showing one comic: its world, level and prefab. Enable is true only
 * when World equals GetMaxOpenWorld, Level equals one more than GetMaxCompleteLevel, and the comic
 * whose index is on the prefab's Comics component is not yet achieved.
 */
using UnityEngine;

[System.Serializable()]
public class ComicsSettings
{
    // ============================= ### Fields and Properties ### =============================

    #region Inspector

    [SerializeField] private int world; // мир
    [SerializeField] private int level; // уровень
    [SerializeField] private GameObject mainObject; // главный префаб комикса

    #endregion

    #region Getting/Setting

    public int World
    {
        get { return world; }
        set { world = value; }
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public GameObject MainObject
    {
        get { return mainObject; }
        set { mainObject = value; }
    }

    #endregion
    // ============================= ### Other Methods ### =============================  

    /// <summary>
    /// Проверяет можно ли активировать комикс
    /// </summary>
    /// <returns></returns>
    public bool Enable()
    {
        int maxWorld = PlayerController.Instance.GetMaxOpenWorld();
        // Example: if GetMaxOpenWorld returns 2 and GetMaxCompleteLevel returns 4, only an entry
        // with world 2 and level 5 can qualify.
        int maxLevel = PlayerController.Instance.GetMaxCompleteLevel() + 1;

        // The && chain short-circuits, so the prefab's Comics component and the comic state are
        // read only when both world and level match.
        return World == maxWorld && Level == maxLevel && PlayerController.Instance.GetComicsState(MainObject.GetComponent<Comics>().Index).Achieved==false;
    }
}
