/*
 * Serializable progress record for one level: its id, whether it is open and its star count, with
 * a copy constructor.
 */
using UnityEngine;

[System.Serializable()]
public class LevelData
{
    // ============================= ### Fields and Properties ### =============================

    #region Inspector

    [SerializeField] private int id; // id уровня
    [SerializeField] private bool isOpen; // открыт ли
    [SerializeField] private int starsCount; // кол-во звезд

    #endregion

    #region Getting/Setting

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public bool IsOpen
    {
        get { return isOpen; }
        set { isOpen = value; }
    }

    public int StarsCount
    {
        get { return starsCount; }
        set { starsCount = value; }
    }

    #endregion

    // ============================= ### Constructors ### =============================

    public LevelData()
    {
      
    }

    public LevelData(int id, bool isOpen, int starsCount)
    {
        Id = id;
        IsOpen = isOpen;
        StarsCount = starsCount;
    }

    /// <summary>
    /// All three fields are value types, so the copy is independent of the source and later changes
    /// to either record do not affect the other; a null argument throws.
    /// </summary>
    public LevelData(LevelData value)
    {
        Id = value.id;
        IsOpen = value.IsOpen;
        StarsCount = value.StarsCount;
    }
}
