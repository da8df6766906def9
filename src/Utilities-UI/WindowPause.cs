/*
 * Window variant that also pauses the music track while shown, resuming it when hidden or when
 * removed through its own Destroy.
 */
using UnityEngine;

public class WindowPause : Window
{
    private void OnEnable()
    {
        Game.AnyWindowActive = true;
        AudioController.PauseTrack();
    }
    private void OnDisable()
    {
        Game.AnyWindowActive = false;
        AudioController.ResumeTrack();
    }
    private void FixedUpdate()
    {
        Game.AnyWindowActive = true;
    }
    public new void Destroy()
    {
        AudioController.ResumeTrack();
        Destroy(this.gameObject);
    }
}
