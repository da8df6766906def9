/*
 * Scales its object up to 1.1 while the mouse is over it and back to 1 when the mouse leaves;
 * Pulsate is an endless grow-and-shrink loop. Each mouse event stops all running coroutines first,
 * which also ends Pulsate.
 */
using System.Collections;
using UnityEngine;

public class WindowSelect : MonoBehaviour
{
    public IEnumerator Scale()
    {
        // MoveTowards measures the diagonal distance, about 0.173 from 1 to 1.1 on all axes, so
        // growing at 0.01 per frame takes 18 frames while Normalize at 0.1 takes 2.
        while (this.gameObject.transform.localScale != new Vector3(1.1f, 1.1f, 1.1f))
        {
            this.gameObject.transform.localScale = Vector3.MoveTowards(this.gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), 0.01f);
            yield return null;
        }
    }
    public IEnumerator Normalize()
    {
        while (this.gameObject.transform.localScale != new Vector3(1f, 1f, 1f))
        {
            this.gameObject.transform.localScale = Vector3.MoveTowards(this.gameObject.transform.localScale, new Vector3(1f, 1f, 1f), 0.1f);
            yield return null;
        }
    }
    public IEnumerator Pulsate()
    {
        // Flips direction when the scale lands exactly on an end; each sweep takes 7 frames at
        // 0.025 per step over the 0.173 diagonal, and the loop never ends by itself.
        var growing = true;
        while (true)
        {
            if (growing)
            {
                if (this.gameObject.transform.localScale != new Vector3(1.1f, 1.1f, 1.1f))
                {
                    this.gameObject.transform.localScale = Vector3.MoveTowards(this.gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), 0.025f);
                }
                else
                {
                    growing = false;
                }
            }
            else
            {
                if (this.gameObject.transform.localScale != new Vector3(1f, 1f, 1f))
                {
                    this.gameObject.transform.localScale = Vector3.MoveTowards(this.gameObject.transform.localScale, new Vector3(1f, 1f, 1f), 0.025f);
                }
                else
                {
                    growing = true;
                }
            }
            yield return null;
        }
    }
    public void OnMouseEnter()
    {
        // Анимация
        StopAllCoroutines();
        StartCoroutine(Scale());
    }
    public void OnMouseExit()
    {
        StopAllCoroutines();
        StartCoroutine(Normalize());

    }
}
