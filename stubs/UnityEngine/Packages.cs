// Stand-in for the packages the game's scripts use besides the engine: scene management (UnityEngine.SceneManagement),
// TextMeshPro (TMPro) and Spine's runtime (Spine, Spine.Unity). Only what the scripts, the example host and the tests
// call; written from those calls, not the packages' code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    // The host registers a builder per scene name (Engine.RegisterScene); loads happen at the end of the frame.
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName, null);

        // Waits at progress 0.9 while allowSceneActivation is false.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.RequestScene(sceneName, operation);
            return operation;
        }

        internal static void Loaded(string name)
        {
            foreach (Delegate handler in sceneLoaded?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try
                {
                    ((UnityAction<Scene, LoadSceneMode>)handler)(new Scene { name = name }, LoadSceneMode.Single);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        internal static void Clear() => sceneLoaded = null;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private float m_fontSize = 36;
        [SerializeField] private float m_fontSizeMax = 72;

        public string text { get => m_text; set => m_text = value ?? ""; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public float fontSizeMax { get => m_fontSizeMax; set => m_fontSizeMax = value; }

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}

namespace Spine
{
    public class Animation
    {
        public Animation(string name) { Name = name; }

        public string Name { get; }
    }

    public class TrackEntry
    {
        internal bool loop, completed;
        internal int frame;

        public Animation Animation { get; internal set; }
    }

    // A track that does not loop completes on the frame after it was set, and tells Complete.
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public event TrackEntryDelegate Complete;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return tracks[trackIndex] = new TrackEntry { Animation = new Animation(animationName), loop = loop, frame = Time.frameCount };
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;

        internal void Update()
        {
            foreach (TrackEntry entry in new List<TrackEntry>(tracks.Values))
            {
                if (!entry.loop && !entry.completed && entry.frame < Time.frameCount)
                {
                    entry.completed = true;
                    Complete?.Invoke(entry);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();

        private void Update() => AnimationState.Update();
    }
}
