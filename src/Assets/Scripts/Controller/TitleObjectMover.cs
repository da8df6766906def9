/*
 * Moves three title-scene layers toward positions taken from the mouse, which gives a layered
 * motion effect. Each frame, unless Game.AnyWindowActive is true, the cursor is mapped to a local
 * position for each layer. Each enabled layer then steps toward its position by at most its
 * sensitivity. The front layer moves toward the negated position, so it travels the opposite way
 * to the other two.
 */
using UnityEngine;

public class TitleObjectMover : MonoBehaviour
{
    // Objects on title scene
    [SerializeField]
    private GameObject backObject;
    [SerializeField]
    private GameObject midObject;
    [SerializeField]
    private GameObject frontObject;

    // Sensitivity values
    [SerializeField]
    private float sensitivityBack;
    [SerializeField]
    private float sensitivityMid;
    [SerializeField]
    private float sensitivityFront;
    
    // Access values
    [SerializeField]
    private bool enableBackMove;
    [SerializeField]
    private bool enableMidMove;
    [SerializeField]
    private bool enableFrontMove;

    #region GETTERS AND SETTERS
    public GameObject BackObject
    {
        get
        {
            return backObject;
        }

        set
        {
            backObject = value;
        }
    }

    public GameObject MidObject
    {
        get
        {
            return midObject;
        }

        set
        {
            midObject = value;
        }
    }

    public GameObject FrontObject
    {
        get
        {
            return frontObject;
        }

        set
        {
            frontObject = value;
        }
    }

    public float SensitivityBack
    {
        get
        {
            return sensitivityBack;
        }

        set
        {
            sensitivityBack = value;
        }
    }

    public float SensitivityMid
    {
        get
        {
            return sensitivityMid;
        }

        set
        {
            sensitivityMid = value;
        }
    }

    public float SensitivityFront
    {
        get
        {
            return sensitivityFront;
        }

        set
        {
            sensitivityFront = value;
        }
    }

    public bool EnableBackMove
    {
        get
        {
            return enableBackMove;
        }

        set
        {
            enableBackMove = value;
        }
    }

    public bool EnableMidMove
    {
        get
        {
            return enableMidMove;
        }

        set
        {
            enableMidMove = value;
        }
    }

    public bool EnableFrontMove
    {
        get
        {
            return enableFrontMove;
        }

        set
        {
            enableFrontMove = value;
        }
    }
    #endregion

    #region UPDATE METHODS
    /// <summary>
    /// Maps a screen x to the range -2..2 before clamping, using (x / width - 0.5) * 4. On a
    /// 1920-wide screen, x = 1440 gives (0.75 - 0.5) * 4 = 1. Limits wider than ±2 only bind when
    /// the cursor lies outside the screen.
    /// </summary>
    private float ClampX(float position, float min, float max)
    {
        position = (position / Screen.width - 0.5f) * 4;
        return Mathf.Clamp(position, min, max);
    }

    /// <summary>
    /// Applies the same mapping on the y axis, using Screen.height.
    /// </summary>
    private float ClampY(float position, float min, float max)
    {
        position = (position / Screen.height - 0.5f) * 4;
        return Mathf.Clamp(position, min, max);
    }

    private void Update()
    {
        if (!Game.AnyWindowActive)
        {
            Vector3 backPosition = new Vector3(ClampX(Input.mousePosition.x, -3, 3), ClampY(Input.mousePosition.y, -2.5f, 2.5f), 0);
            Vector3 midPosition = new Vector3(ClampX(Input.mousePosition.x, -1, 1), ClampY(Input.mousePosition.y, -2, 2), 0);
            // The front target is negated below, so its y range of -0.5..1 becomes -1..0.5 and its
            // x range stays symmetric.
            Vector3 frontPosition = new Vector3(ClampX(Input.mousePosition.x, -3.5f, 3.5f), ClampY(Input.mousePosition.y, - 0.5f, 1f), 0);
            if (EnableBackMove)
            {
                // MoveTowards caps the step at the sensitivity value each frame, so a larger
                // sensitivity follows the cursor faster. A sensitivity of zero holds the layer
                // still.
                BackObject.transform.localPosition = Vector3.MoveTowards(BackObject.transform.localPosition, backPosition, SensitivityBack);
            }
            if (EnableMidMove)
            {
                MidObject.transform.localPosition = Vector3.MoveTowards(MidObject.transform.localPosition, midPosition, SensitivityMid);
            }
            if (EnableFrontMove)
            {
                FrontObject.transform.localPosition = Vector3.MoveTowards(FrontObject.transform.localPosition, -frontPosition, SensitivityFront);
            }
        }
    }
    #endregion
}
