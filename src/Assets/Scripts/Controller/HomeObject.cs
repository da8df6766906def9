/*
 * Holds one serialized number that HomeController matches against 1-based saved states and unlock
 * indexes.
 */
using UnityEngine;

public class HomeObject : MonoBehaviour
{
    [SerializeField]
    private int myIndex;

    #region GETTERS AND SETTERS
    public int MyIndex
    {
        get
        {
            return myIndex;
        }

        set
        {
            myIndex = value;
        }
    }
    #endregion
}
