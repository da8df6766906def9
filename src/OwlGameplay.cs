/*
 * Tilts a head transform with vertical mouse movement each frame. MoveY accumulates the scaled
 * Mouse Y axis, is held to the range -5 to 10, and is applied negated as the z angle.
 */
using UnityEngine;

public class OwlGameplay : MonoBehaviour
{
    [SerializeField]
    private Transform head;
    [SerializeField]
    private float sensitivity;

    [HideInInspector]
    private float moveY;
    [HideInInspector]
    private float moveX;

    // Свойства
    public Transform Head
    {
        get
        {
            return head;
        }
        set
        {
            head = value;
        }
    }
    public float Sensitivity
    {
        get
        {
            return sensitivity;
        }
        set
        {
            sensitivity = value;
        }
    }
    public float MoveY
    {
        get
        {
            return moveY;
        }
        set
        {
            moveY = value;
        }
    }
    public float MoveX
    {
        get
        {
            return moveX;
        }
        set
        {
            moveX = value;
        }
    }

    // Методы
    private float ClampAngle(float angle, float min, float max)
    {
        // Wraps by at most one turn and then clamps; with the -5 to 10 range used here, the clamp
        // decides the result.
        if (angle < -360f)
        {
            angle += 360f;
        }

        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }
    private void Update()
    {
        // Example: starting at 0, axis 0.5 with sensitivity 4 makes MoveY -2, and the head is set
        // to a z angle of +2.
        MoveY -= Input.GetAxis("Mouse Y") * Sensitivity;
        MoveY = ClampAngle(MoveY, -5, 10);
        Head.rotation = Quaternion.Euler(0, 0, -MoveY);
    }
}
