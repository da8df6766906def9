/*
 * Editor asset holding the game's fixed counts: worlds, levels in total and per world, the maximum
 * star count, and the number of collectible objects and comics. The values are edited in the
 * inspector and read or changed through its properties.
 */
using UnityEngine;

/// <summary>
/// Adds a Settings entry to the editor's Create asset menu, which makes a new asset named
/// GameplaySettings by default.
/// </summary>
[CreateAssetMenu(fileName = "GameplaySettings", menuName = "Settings")]
public class GameplaySettings : ScriptableObject
{
    // settings fields
    [SerializeField]
    private int worldsCount;
    [SerializeField]
    private int levelsCount;
    [SerializeField]
    private int levelsInWorldCount;
    [SerializeField]
    private int maximumStarsCount;
    [SerializeField]
    private int objectsCount;
    [SerializeField]
    private int comicsCount;

    #region GETTERS AND SETTERS
    public int WorldsCount
    {
        get
        {
            return worldsCount;
        }

        set
        {
            worldsCount = value;
        }
    }

    public int LevelsCount
    {
        get
        {
            return levelsCount;
        }

        set
        {
            levelsCount = value;
        }
    }

    public int LevelsInWorldCount
    {
        get
        {
            return levelsInWorldCount;
        }

        set
        {
            levelsInWorldCount = value;
        }
    }

    public int MaximumStarsCount
    {
        get
        {
            return maximumStarsCount;
        }

        set
        {
            maximumStarsCount = value;
        }
    }

    public int ObjectsCount
    {
        get
        {
            return objectsCount;
        }

        set
        {
            objectsCount = value;
        }
    }

    public int ComicsCount
    {
        get
        {
            return comicsCount;
        }

        set
        {
            comicsCount = value;
        }
    }
    #endregion
}
