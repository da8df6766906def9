/*
 * Raises the shared Game.AnyWindowActive flag while enabled and clears it on disable; FixedUpdate
 * raises it again, so another window closing cannot leave it false.
 */
using UnityEngine;

public class Window : MonoBehaviour
{
    private void OnEnable()
    {
        Game.AnyWindowActive = true;
    }
    private void OnDisable()
    {
        Game.AnyWindowActive = false;
    }
    private void FixedUpdate()
    {
        Game.AnyWindowActive = true;
    }
    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
