/*
 * Base mover that steps an object's local position toward FinishPosition by Speed units each
 * frame, waits one second at the target, then destroys the object. HintObject hides Move with its
 * own world-space version.
 */
using System.Collections;
using UnityEngine;

public class MovingObject : MonoBehaviour
{
    [SerializeField]
    private Vector3 finishPosition;
    [SerializeField]
    private float speed;

    // Свойства
    public Vector3 FinishPosition
    {
        get
        {
            return finishPosition;
        }
        set
        {
            finishPosition = value;
        }
    }
    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
        }
    }

    // Методы
    public IEnumerator Move()
    {
        // MoveTowards returns the exact target once within one step, which ends the loop; Speed
        // must be positive or the object never arrives.
        while (this.gameObject.transform.localPosition != FinishPosition)
        {
            this.gameObject.transform.localPosition = Vector3.MoveTowards(this.gameObject.transform.localPosition, FinishPosition, Speed);
            yield return null;
        }
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }
}
