// Stand-in for the Unity engine's runtime: the frame loop, the lifecycle callbacks, coroutines and invokes, mouse
// messages, destroying, copying and scene loading. Written from what the game's scripts rely on, not Unity's code.
// Its public members are the host's part (the example and the tests call them; the game's scripts do not).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each simulated frame lasts exactly this many seconds, while Unity's frame time varies
        /// with the real frame rate.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<(MonoBehaviour owner, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static int building, order;
        private static string sceneToLoad;
        private static AsyncOperation sceneOperation;

        internal static double time;
        internal static int frame;
        internal static string activeScene = "";
        internal static bool[] buttons = new bool[3], lastButtons = new bool[3];
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        internal static Vector3 mouse, lastMouse;
        private static readonly bool[] nextButtons = new bool[3];
        private static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        private static GameObject hover, nextHover;

        #region Host

        /// <summary>Exceptions and errors logged while the game ran.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>What Cursor.SetCursor last set, and whether Application.Quit was called.</summary>
        public static Texture2D CursorTexture { get; internal set; }
        public static bool QuitRequested { get; internal set; }

        /// <summary>A scene load is waiting for its frame's end or for its activation.</summary>
        public static bool SceneLoading => sceneToLoad != null || sceneOperation != null;

        public static Vector3 MousePosition { get; set; }

        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;

        public static void RegisterResource(string path, Object asset) => resources[path] = asset;

        /// <summary>Takes an object out of the scene, as a prefab: it gets no callbacks and is copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.asset = true;
            roots.Remove(gameObject);
            return gameObject;
        }

        public static void SetMouseButton(int button, bool down) => nextButtons[button] = down;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                nextKeys.Add(key);
            }
            else
            {
                nextKeys.Remove(key);
            }
        }

        /// <summary>The object under the mouse from the next frame on (null: none).</summary>
        public static void Hover(GameObject target) => nextHover = target;

        public static void Focus(bool focused)
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                Call(behaviour, "OnApplicationFocus", focused);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            time += FrameTime;
            ReadInput();
            SendMouseMessages();
            Pass(null);
            // FixedUpdate runs exactly once a frame here, just before Update, while Unity runs it
            // zero or more times a frame to keep its fixed timestep.
            Pass("FixedUpdate");
            Pass("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.done && routine.Due)
                {
                    routine.Step();
                }
            }
            routines.RemoveAll(routine => routine.done);
            foreach (var invoke in invokes.ToArray())
            {
                if (time >= invoke.time - 1e-9)
                {
                    invokes.Remove(invoke);
                    if (!invoke.owner.destroyed)
                    {
                        Call(invoke.owner, invoke.method);
                    }
                }
            }
            // OnGUI gets one call a frame here, while Unity calls it several times a frame, once
            // for layout and once for each GUI event.
            Pass("OnGUI");
            foreach (Object obj in destroyQueue.ToArray())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            if (sceneToLoad != null || (sceneOperation != null && sceneOperation.allowSceneActivation))
            {
                LoadScene();
            }
        }

        /// <summary>Destroys everything and forgets the scenes, resources, input and time, for a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                DestroyNow(root);
            }
            destroyQueue.Clear();
            routines.Clear();
            invokes.Clear();
            sceneBuilders.Clear();
            resources.Clear();
            Errors.Clear();
            SceneManager.Clear();
            sceneToLoad = null;
            sceneOperation = null;
            activeScene = "";
            time = 0;
            frame = 0;
            hover = nextHover = null;
            Array.Clear(nextButtons);
            nextKeys.Clear();
            ReadInput();
            ReadInput();
            CursorTexture = null;
            QuitRequested = false;
            Screen.fullScreen = false;
        }

        #endregion

        #region Lifecycle

        internal static object Create(Type type)
        {
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return constructor != null ? constructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static Component Attach(GameObject gameObject, Component component)
        {
            component.owner = gameObject;
            component.order = ++order;
            gameObject.components.Add(component);
            return component;
        }

        // Brings each behaviour under the object up to date with its object's state: Awake once when first active,
        // then OnEnable; OnDisable when it stops being active and enabled. No callback runs while a scene is built.
        internal static void Refresh(GameObject gameObject)
        {
            if (building > 0 || gameObject == null || IsAsset(gameObject))
            {
                return;
            }
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            Collect(gameObject, behaviours, false);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Apply(behaviour);
            }
        }

        private static void Apply(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed)
            {
                return;
            }
            if (behaviour.owner.activeInHierarchy && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            bool on = !behaviour.destroyed && behaviour.enabled && behaviour.owner.activeInHierarchy;
            if (on && !behaviour.onEnableCalled)
            {
                behaviour.onEnableCalled = true;
                Call(behaviour, "OnEnable");
            }
            else if (!on && behaviour.onEnableCalled)
            {
                behaviour.onEnableCalled = false;
                Call(behaviour, "OnDisable");
            }
            if (!behaviour.owner.activeInHierarchy)
            {
                StopCoroutines(behaviour);
            }
        }

        private static bool IsAsset(GameObject gameObject)
        {
            Transform transform = gameObject.transform;
            while (transform.parent != null)
            {
                transform = transform.parent;
            }
            return transform.gameObject.asset;
        }

        private static void Collect<T>(GameObject gameObject, List<T> found, bool activeOnly)
        {
            if (activeOnly && !gameObject.active)
            {
                return;
            }
            foreach (Component component in gameObject.components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in gameObject.transform.children)
            {
                Collect(child.gameObject, found, activeOnly);
            }
        }

        // The behaviours on active objects in the scene, in hierarchy order.
        private static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                Collect(root, behaviours, true);
            }
            return behaviours;
        }

        // Start once before the first update of an enabled behaviour, then the named callback (none: Start only).
        private static void Pass(string callback)
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.destroyed || !behaviour.enabled || !behaviour.owner.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    if (Call(behaviour, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(behaviour, routine);
                    }
                }
                if (callback != null && !behaviour.destroyed && behaviour.enabled && behaviour.owner.activeInHierarchy)
                {
                    Call(behaviour, callback);
                }
            }
        }

        // The most derived declaration first, private ones too, as the engine finds its callbacks.
        private static MethodInfo Find(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo found))
            {
                for (Type declaring = type; found == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
                {
                    foreach (MethodInfo method in declaring.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (method.Name == name && method.GetParameters().Length == parameters)
                        {
                            found = method;
                            break;
                        }
                    }
                }
                methods[(type, name, parameters)] = found;
            }
            return found;
        }

        // An exception in a callback is logged and the frame goes on, as in the engine.
        internal static object Call(MonoBehaviour behaviour, string name, params object[] arguments)
        {
            MethodInfo method = Find(behaviour.GetType(), name, arguments.Length);
            try
            {
                return method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                return null;
            }
        }

        internal static void SendMessage(GameObject gameObject, string name, object argument)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.enabled && !behaviour.destroyed)
                {
                    Call(behaviour, name, argument == null ? Array.Empty<object>() : new[] { argument });
                }
            }
        }

        #endregion

        #region Coroutines and invokes

        internal sealed class Routine
        {
            internal MonoBehaviour owner;
            internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            internal bool done;
            internal int resumeFrame;
            internal double resumeTime;
            internal Routine waitRoutine;
            internal AsyncOperation waitOperation;

            internal bool Due => frame >= resumeFrame && time >= resumeTime - 1e-9 && (waitRoutine == null || waitRoutine.done) && (waitOperation == null || waitOperation.isDone);

            // Runs to the next yield; a nested IEnumerator runs inside it.
            internal void Step()
            {
                waitRoutine = null;
                waitOperation = null;
                while (!done && stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    bool more;
                    try
                    {
                        more = top.MoveNext();
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                        break;
                    }
                    if (!more)
                    {
                        stack.Pop();
                        continue;
                    }
                    resumeFrame = frame + 1;
                    switch (top.Current)
                    {
                        case IEnumerator nested:
                            stack.Push(nested);
                            continue;
                        case WaitForSeconds wait:
                            resumeTime = time + wait.seconds;
                            break;
                        // WaitForSecondsRealtime is measured on the same simulated clock as
                        // WaitForSeconds here, while Unity measures it in unscaled real time.
                        case WaitForSecondsRealtime wait:
                            resumeTime = time + wait.seconds;
                            break;
                        case Coroutine coroutine:
                            waitRoutine = coroutine.routine;
                            break;
                        case AsyncOperation operation:
                            waitOperation = operation;
                            break;
                    }
                    return;
                }
                done = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator enumerator)
        {
            if (!owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.owner.name + "' is inactive!");
                return null;
            }
            Routine routine = new Routine { owner = owner };
            routine.stack.Push(enumerator);
            routines.Add(routine);
            routine.Step();
            return new Coroutine(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine routine in routines)
            {
                if (routine.owner == owner)
                {
                    routine.done = true;
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, time + delay));

        #endregion

        #region Input

        private static void ReadInput()
        {
            Array.Copy(buttons, lastButtons, buttons.Length);
            Array.Copy(nextButtons, buttons, buttons.Length);
            (lastKeys, keys) = (keys, lastKeys);
            keys.Clear();
            keys.UnionWith(nextKeys);
            lastMouse = mouse;
            mouse = MousePosition;
        }

        // OnMouseEnter, OnMouseOver, OnMouseExit to an object with an enabled collider; pointer events to UI handlers.
        private static void SendMouseMessages()
        {
            // The object under the mouse is whatever the host passed to Hover, not the result of a
            // raycast as in Unity. OnMouseDown, OnMouseUp, OnMouseDrag and OnMouseUpAsButton are
            // never sent here, though Unity sends them.
            GameObject previous = hover;
            hover = nextHover != null && nextHover.activeInHierarchy ? nextHover : null;
            PointerEventData pointer = new PointerEventData();
            if (previous != hover)
            {
                if (previous != null && !previous.destroyed)
                {
                    MouseMessage(previous, "OnMouseExit");
                    Pointer<IPointerExitHandler>(previous, handler => handler.OnPointerExit(pointer));
                }
                if (hover != null)
                {
                    MouseMessage(hover, "OnMouseEnter");
                    Pointer<IPointerEnterHandler>(hover, handler => handler.OnPointerEnter(pointer));
                }
            }
            if (hover != null)
            {
                MouseMessage(hover, "OnMouseOver");
                // Pointer down and up are sent for the left button only, while Unity's standalone
                // input module sends them for the right and middle buttons too. No pointer click
                // is sent.
                if (Input.GetMouseButtonDown(0))
                {
                    Pointer<IPointerDownHandler>(hover, handler => handler.OnPointerDown(pointer));
                }
                if (Input.GetMouseButtonUp(0))
                {
                    Pointer<IPointerUpHandler>(hover, handler => handler.OnPointerUp(pointer));
                }
            }
        }

        private static void MouseMessage(GameObject target, string message)
        {
            // Only a Collider2D counts here, while Unity also sends these messages to objects with
            // a 3D Collider.
            Collider2D collider = target.GetComponent<Collider2D>();
            if (collider != null && collider.enabled && target.activeInHierarchy)
            {
                SendMessage(target, message, null);
            }
        }

        private static void Pointer<T>(GameObject target, Action<T> send)
        {
            // Only handlers on the hovered object itself are called, while Unity's event system
            // goes up the parent chain to the first object that has such a handler.
            foreach (Component component in target.components.ToArray())
            {
                if (component is T handler && component is Behaviour behaviour && behaviour.enabled && !component.destroyed)
                {
                    try
                    {
                        send(handler);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
            }
        }

        #endregion

        #region Objects and scenes

        internal static void Destroy(Object obj)
        {
            if (obj != null && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            // Neither branch calls OnDestroy, which Unity calls on each destroyed behaviour that
            // had been awoken. Here a behaviour only gets OnDisable and loses its coroutines.
            if (obj is GameObject gameObject)
            {
                List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
                Collect(gameObject, behaviours, false);
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    Disable(behaviour);
                }
                Transform transform = gameObject.transform;
                if (transform.parent != null)
                {
                    transform.parent.children.Remove(transform);
                }
                roots.Remove(gameObject);
                MarkDestroyed(gameObject);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    Disable(behaviour);
                }
                component.owner.components.Remove(component);
            }
            obj.destroyed = true;
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.onEnableCalled)
            {
                behaviour.onEnableCalled = false;
                Call(behaviour, "OnDisable");
            }
            StopCoroutines(behaviour);
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
                if (component is Transform transform)
                {
                    foreach (Transform child in transform.children)
                    {
                        MarkDestroyed(child.gameObject);
                    }
                }
            }
        }

        internal static void Reparent(Transform transform, Transform parent)
        {
            if (transform.parent != null)
            {
                transform.parent.children.Remove(transform);
            }
            else
            {
                roots.Remove(transform.gameObject);
            }
            transform.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(transform);
            }
            else if (!transform.gameObject.asset)
            {
                roots.Add(transform.gameObject);
            }
            Refresh(transform.gameObject);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? (target as Component)?.gameObject;
            if (gameObject.transform.parent == null)
            {
                gameObject.kept = true;
            }
            else
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects.");
            }
        }

        // Copies the object, its children and components; references inside the copy point at the copies.
        internal static Object Instantiate(Object original)
        {
            if (!(original is GameObject source))
            {
                // Unity's Instantiate also takes a component: it copies that component's whole
                // GameObject and returns the matching component. Here anything but a GameObject
                // throws.
                throw new NotSupportedException("This engine stand-in copies GameObjects only.");
            }
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy;
            building++;
            try
            {
                copy = Clone(source, null, copies);
                foreach (KeyValuePair<Object, Object> pair in copies)
                {
                    if (pair.Key is Component)
                    {
                        CopySerialized(pair.Key, pair.Value, copies);
                    }
                }
            }
            finally
            {
                building--;
            }
            copy.name = source.name + "(Clone)";
            Refresh(copy);
            return copy;
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name) { active = source.active };
            if (parent != null)
            {
                Reparent(copy.transform, parent);
            }
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            for (int i = 1; i < source.components.Count; i++)
            {
                copies[source.components[i]] = Attach(copy, (Component)Create(source.components[i].GetType()));
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        private static bool IsSerializableClass(Type type) => type.IsClass && !type.IsAbstract && type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type);

        private static void CopySerialized(object source, object target, Dictionary<Object, Object> copies)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), copies));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj)
            {
                return copies.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            if (value is IList list && IsList(value.GetType()))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, copies));
                }
                return copy;
            }
            if (value != null && IsSerializableClass(value.GetType()))
            {
                object copy = Create(value.GetType());
                CopySerialized(value, copy, copies);
                return copy;
            }
            return value;
        }

        // Serialized strings, lists and [Serializable] classes are never null, as after the engine deserializes.
        internal static void FillSerialized(object target, int depth)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                object value = field.GetValue(target);
                Type type = field.FieldType;
                if (value == null)
                {
                    value = type == typeof(string) ? "" : IsList(type) || IsSerializableClass(type) ? Create(type) : null;
                    field.SetValue(target, value);
                }
                if (value != null && depth < 7 && IsSerializableClass(value.GetType()))
                {
                    FillSerialized(value, depth + 1);
                }
            }
        }

        // Components of the type in the scene and the kept objects, in hierarchy order.
        internal static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            foreach (GameObject root in roots)
            {
                Collect(root, found, !includeInactive);
            }
            return found.FindAll(type.IsInstanceOfType).ToArray();
        }

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build.");
            }
            else if (operation == null)
            {
                sceneToLoad = name;
            }
            else
            {
                operation.sceneName = name;
                sceneOperation = operation;
            }
        }

        // Destroys what is not kept, builds the new scene, wakes it in creation order, then tells sceneLoaded.
        private static void LoadScene()
        {
            AsyncOperation operation = sceneToLoad == null ? sceneOperation : null;
            string name = sceneToLoad ?? sceneOperation.sceneName;
            sceneToLoad = null;
            if (operation != null)
            {
                sceneOperation = null;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.kept)
                {
                    DestroyNow(root);
                }
            }
            activeScene = name;
            building++;
            try
            {
                sceneBuilders[name]();
            }
            finally
            {
                building--;
            }
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                Collect(root, behaviours, false);
            }
            behaviours.Sort((x, y) => x.order.CompareTo(y.order));
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Apply(behaviour);
            }
            if (operation != null)
            {
                operation.isDone = true;
                operation.progress = 1;
            }
            SceneManager.Loaded(name);
        }

        #endregion
    }
}
