/*
 * Plays music and one-shot sounds through two AudioSources on an object that outlives scene loads.
 * Awake stores the shared instance. Start applies the volumes from Options and starts the music.
 * The static methods play a sound by key, reapply the volumes, or pause and resume the music.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    #region Variables

    private static AudioController instance;

    [SerializeField]
    private AudioSource musicSource;

    [SerializeField]
    private AudioSource soundSource;

    // one clip for each AudioKey, in its order
    [SerializeField]
    private List<AudioClip> sounds;

    #endregion

    #region Properties

    public static AudioController Instance { get { return instance; } set { instance = value; } }

    public AudioSource MusicSource { get { return musicSource; } set { musicSource = value; } }

    public AudioSource SoundSource { get { return soundSource; } set { soundSource = value; } }

    public List<AudioClip> Sounds { get { return sounds; } set { sounds = value; } }

    #endregion

    #region Methods

    private void Awake()
    {
        Instance = this;

        // The object outlives scene loads, so the static methods keep working after the scene that
        // made it is gone.
        DontDestroyOnLoad(this.gameObject);
    }

    private void Start()
    {
        Refresh();

        this.MusicSource.Play();
    }

    public static void PlaySound(AudioKey key)
    {
        // The key's numeric value is its index in Sounds. Each call swaps the clip on the single
        // sound source, which cuts off any sound still playing.
        Instance.SoundSource.clip = Instance.Sounds[(int)key];

        Instance.SoundSource.Play();
    }

    /// <summary>
    /// Volumes change only when this runs, so call it after Options changes.
    /// </summary>
    public static void Refresh()
    {
        Instance.MusicSource.volume = Options.Instance.MusicVolume;

        Instance.SoundSource.volume = Options.Instance.SoundVolume;
    }

    public static void PauseTrack()
    {
        Instance.MusicSource.Pause();
    }

    public static void ResumeTrack()
    {
        Instance.MusicSource.UnPause();
    }
    #endregion
}
