/*
 * Slides an object between a shown and a hidden local position when the mouse enters or leaves
 * this object's collider. Each mouse event stops any running slide and starts the opposite one
 * after its own delay, so the two directions do not fight. Showing is skipped while
 * Game.AnyWindowActive is set, but hiding always runs.
 */
using System.Collections;
using UnityEngine;

public class ObjectHider : MonoBehaviour
{
    [SerializeField]
    private GameObject mainObject;
    [SerializeField]
    private Vector3 activePosition;
    [SerializeField]
    private Vector3 disablePosition;
    [SerializeField]
    private float waitActiveTime = 0.25f;
    [SerializeField]
    private float waitDisableTime = 0.5f;

    // Свойства
    /// <summary>
    /// Объект, который будет скрываться
    /// </summary>
    public GameObject MainObject
    {
        get
        {
            return mainObject;
        }
        set
        {
            mainObject = value;
        }
    }
    /// <summary>
    /// Позиция активного положения
    /// </summary>
    public Vector3 ActivePosition
    {
        get
        {
            return activePosition;
        }
        set
        {
            activePosition = value;
        }
    }
    /// <summary>
    /// Позиция неактивного положения
    /// </summary>
    public Vector3 DisablePosition
    {
        get
        {
            return disablePosition;
        }
        set
        {
            disablePosition = value;
        }
    }
    /// <summary>
    /// Время через которое объект выдвигается
    /// </summary>
    public float WaitActiveTime
    {
        get
        {
            return waitActiveTime;
        }
        set
        {
            waitActiveTime = value;
        }
    }
    /// <summary>
    /// Вреся через которое объект задвигается
    /// </summary>
    public float WaitDisableTime
    {
        get
        {
            return waitDisableTime;
        }
        set
        {
            waitDisableTime = value;
        }
    }

    private void OnMouseEnter()
    {
        // Stopping first cancels a pending hide, so it cannot step the object against the new show
        // each frame.
        StopAllCoroutines();
        StartCoroutine(Actived(WaitActiveTime));
    }
    private void OnMouseExit()
    {
        StopAllCoroutines();
        StartCoroutine(Disable(WaitDisableTime));
    }

    // Методы
    private IEnumerator Actived(float waitTime = 0f)
    {
        // The window check runs once before the delay, so a window opened during the wait does not
        // stop the slide.
        if (Game.AnyWindowActive == false)
        {
            yield return new WaitForSeconds(waitTime);
            while (MainObject.transform.localPosition != ActivePosition)
            {
                // Fixed step of 10 local units per frame, regardless of frame time; e.g. a 50-unit
                // gap closes in 5 frames.
                MainObject.transform.localPosition = Vector3.MoveTowards(MainObject.transform.localPosition, ActivePosition, 10);
                yield return null;
            }
        }
    }
    private IEnumerator Disable(float waitTime = 0f)
    {
        yield return new WaitForSeconds(waitTime);
        while (MainObject.transform.localPosition != DisablePosition)
        {
            MainObject.transform.localPosition = Vector3.MoveTowards(MainObject.transform.localPosition, DisablePosition, 10);
            yield return null;
        }
    }
    /// <summary>
    /// Unlike the mouse handlers, these do not stop running coroutines, so a slide in the other
    /// direction can still be active.
    /// </summary>
    public void ActivedWithWaitTime(float value)
    {
        StartCoroutine(Actived(value));
    }
    public void DisableWithWaitTime(float value)
    {
        StartCoroutine(Disable(value));
    }
}
