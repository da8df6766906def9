// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, Behaviour, MonoBehaviour,
// ScriptableObject): only what the game's scripts, the example host and the tests call. Written from those calls,
// not Unity's code. The lifecycle, coroutines and scenes behind these members are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; } = "";

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        /// <summary>
        /// Equals compares references only in this stub, so a destroyed object's Equals(null) is
        /// false, unlike Unity, where Equals treats a destroyed object as null just as == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.KeepOnLoad(target);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original);
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) => Engine.FindObjectsOfType(type, includeInactive);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, kept;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform as its first component, unlike Unity,
            // where a plain GameObject gets a Transform and only UI objects have a RectTransform;
            // so GetComponent<RectTransform>() finds one on any object in this stub.
            Engine.Attach(this, new RectTransform());
            Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found && !component.destroyed)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = Engine.Attach(this, (Component)Engine.Create(type));
            Engine.FillSerialized(component, 0);
            Engine.Refresh(this);
            return component;
        }

        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null);
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal int order;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;
        [SerializeField] private Quaternion m_Rotation = Quaternion.identity;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        // The last world position set, and what it was set against: read back unchanged (see position).
        private Vector3 setWorld, setLocal, setParentPosition, setParentScale;
        private bool hasSetWorld;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Quaternion rotation { get => m_Rotation; set => m_Rotation = value; }
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        // World position composes the parents' local positions and scales (rotation is kept, not composed).
        // A position that was set reads back exactly while nothing under it moved, as move loops compare them.
        public Vector3 position
        {
            get
            {
                if (parent == null)
                {
                    return localPosition;
                }
                Vector3 parentPosition = parent.position, parentScale = parent.lossyScale;
                if (hasSetWorld && setLocal.Equals(localPosition) && setParentPosition.Equals(parentPosition) && setParentScale.Equals(parentScale))
                {
                    return setWorld;
                }
                return parentPosition + Vector3.Scale(parentScale, localPosition);
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                setParentPosition = parent.position;
                setParentScale = parent.lossyScale;
                Vector3 offset = value - setParentPosition;
                localPosition = new Vector3(offset.x / setParentScale.x, offset.y / setParentScale.y, offset.z / setParentScale.z);
                setWorld = value;
                setLocal = localPosition;
                hasSetWorld = true;
            }
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Engine.Reparent(this, newParent);
            if (worldPositionStays)
            {
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
                position = worldPosition;
            }
        }

        // A copy, so that children may be destroyed or moved while iterating.
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }

    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta;
        [SerializeField] private Vector2 m_AnchoredPosition;

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        /// <summary>
        /// anchoredPosition and sizeDelta are plain stored values in this stub and never move or
        /// resize the transform, unlike Unity, where setting anchoredPosition changes the object's
        /// position.
        /// </summary>
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Disabled;

        public bool enabled
        {
            get => !m_Disabled;
            set
            {
                if (m_Disabled == value)
                {
                    m_Disabled = !value;
                    Engine.Refresh(owner);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Engine.Create(typeof(T));
            Engine.FillSerialized(instance, 0);
            return instance;
        }
    }
}
