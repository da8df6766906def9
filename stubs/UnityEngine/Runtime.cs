// Stand-in for the Unity engine's services and small components (Time, Input, Screen, Cursor, Application, Debug,
// Resources, assets, audio, animator, collider, camera, GUI, yield instructions, inspector attributes): only what the
// game's scripts, the example host and the tests call. Written from those calls, not Unity's code. Nothing is drawn
// or heard: a renderer and a sound device are not rebuilt, their state is kept for the host to read.
using System;
using System.IO;
using SkiaSharp;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        public static int frameCount => Engine.frame;
    }

    public enum KeyCode { None, Space, F1, Keypad0, Keypad1, Keypad2, Keypad3, Keypad9 }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mouse;
        public static bool anyKeyDown => !Engine.lastKeys.IsSupersetOf(Engine.keys) || GetMouseButtonDown(0) || GetMouseButtonDown(1) || GetMouseButtonDown(2);

        public static bool GetMouseButton(int button) => Engine.buttons[button];
        public static bool GetMouseButtonDown(int button) => Engine.buttons[button] && !Engine.lastButtons[button];
        public static bool GetMouseButtonUp(int button) => !Engine.buttons[button] && Engine.lastButtons[button];
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key) && !Engine.lastKeys.Contains(key);

        // The mouse's move in this frame, in tenths of a pixel, as the engine's default mouse axis.
        public static float GetAxis(string axisName) => axisName == "Mouse Y" ? (Engine.mouse.y - Engine.lastMouse.y) * 0.1f : 0;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, whereas Unity reports the size of the actual window
        /// or display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static bool fullScreen { get; set; }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Engine.CursorTexture = texture;
    }

    public static class Application
    {
        private static string persistentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "DefaultCompany", productName);

        public static string productName => "Program";

        /// <summary>The Assets folder beside the program; a host or a test may point it elsewhere.</summary>
        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");

        /// <summary>Under the user's config folder, as the engine's Linux player; made if missing; a host may set it.</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(persistentPath).FullName;
            set => persistentPath = value;
        }

        public static void Quit() => Engine.QuitRequested = true;
    }

    // Messages go to the player log in persistentDataPath; errors also to standard error and Engine.Errors.
    public static class Debug
    {
        public static void Log(object message) => Write(message);
        public static void LogWarning(object message) => Write(message);

        public static void LogError(object message)
        {
            Engine.Errors.Add(message.ToString());
            Console.Error.WriteLine(message);
            Write(message);
        }

        public static void LogException(Exception exception) => LogError(exception);

        private static void Write(object message) => File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + Environment.NewLine);
    }

    public static class Resources
    {
        // An object the host registered under the path, else the file of that name under dataPath/Resources:
        // an image as a Texture2D, anything else as a TextAsset.
        public static Object Load(string path)
        {
            if (Engine.resources.TryGetValue(path, out Object registered))
            {
                return registered;
            }
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
                    {
                        string extension = Path.GetExtension(file).ToLowerInvariant();
                        return extension == ".png" || extension == ".jpg" ? Texture2D.Decode(file) : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                    }
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        /// <summary>
        /// Returns an operation that is already done, whereas Unity unloads in the background and
        /// completes the operation later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
        public override string ToString() => text;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public int width { get; }
        public int height { get; }

        // Decodes the image file with SkiaSharp; its size is what the game reads.
        internal static Texture2D Decode(string path)
        {
            using SKBitmap bitmap = SKBitmap.Decode(path);
            return bitmap == null ? null : new Texture2D(bitmap.Width, bitmap.Height) { name = Path.GetFileNameWithoutExtension(path) };
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// Pivot and pixelsPerUnit are ignored here; in Unity they set the sprite's origin and its
        /// size in world units.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    // Loads a local file at once: file:/// followed by the path.
    public class WWW : IDisposable
    {
        private readonly string path;

        public WWW(string url) { path = url.StartsWith("file:///") ? url.Substring("file:///".Length) : url; }

        public Texture2D texture => Texture2D.Decode(path);

        public void Dispose() { }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept, whereas Unity makes a clip with the given samples, channels and
        /// frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp(value, 0, 1); }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
    }

    public class Animator : Behaviour
    {
        [SerializeField] private string m_State = "";

        public void Play(string stateName) => m_State = stateName;
    }

    public class Collider2D : Behaviour { }

    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5;

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
    }

    public class SpriteRenderer : Behaviour
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    [Serializable]
    public class GUIStyle { }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the label during OnGUI.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Engine.Routine routine;

        internal Coroutine(Engine.Routine routine) { this.routine = routine; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public float progress { get; internal set; } = 0.9f;
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
