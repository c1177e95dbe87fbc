// Stands in for Unity: its objects, game objects and components, with the lifecycle that
// PlayerLoop runs. Only the members that the scripts, the example and the tests call are here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        static bool Alive(Object target)
        {
            return !ReferenceEquals(target, null) && !target.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return Alive(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            if (!Alive(x) || !Alive(y))
            {
                return !Alive(x) && !Alive(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object target && this == target;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Only a GameObject is destroyed here, and no OnDestroy runs; a component passed in is
        /// left as it is, unlike Unity, which removes that component and calls OnDestroy on the
        /// scripts it destroys.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                gameObject.Destroy();
            }
        }

        /// <summary>
        /// There are no scene loads, so the object is kept as it is.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _activeSelf = true;

        public string name { get; set; }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return _activeSelf; } }

        internal bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.m_Type0.IsInstanceOfType))
                {
                    AddComponent(required.m_Type0);
                }
            }
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform existing)
                {
                    return existing;
                }
                RectTransform rectTransform = new RectTransform();
                rectTransform.ReplaceTransform(transform);
                components[0] = rectTransform;
                rectTransform.gameObject = this;
                return rectTransform;
            }
            return Attach((Component)Activator.CreateInstance(type, true));
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // This stub never calls OnEnable or OnDisable, here or in SetActive, unlike Unity,
            // which calls them when a script is added to an active object and when its object is
            // activated or deactivated.
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.Register(behaviour);
                if (activeInHierarchy)
                {
                    PlayerLoop.Awake(behaviour);
                }
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The components of this object and of its active descendants.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            CollectInChildren(found);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found)
        {
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children.Where(child => child.gameObject.activeSelf))
            {
                child.gameObject.CollectInChildren(found);
            }
        }

        public void SetActive(bool value)
        {
            _activeSelf = value;
            if (activeInHierarchy)
            {
                WakeHierarchy();
            }
        }

        void WakeHierarchy()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken && !behaviour.destroyed)
                {
                    PlayerLoop.Awake(behaviour);
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.WakeHierarchy();
                }
            }
        }

        internal void Destroy()
        {
            destroyed = true;
            foreach (Component component in components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Destroy();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform _parent;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        /// <summary>
        /// The position in world space, stored as it is set.
        /// </summary>
        public Vector3 position { get; set; }

        /// <summary>
        /// Positions are kept in world space and nothing derives them from the parent, so moving or
        /// scaling a parent leaves its children's positions unchanged, unlike Unity, where they
        /// follow the parent.
        /// </summary>
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 parentScale = _parent == null ? new Vector3(1f, 1f, 1f) : _parent.lossyScale;
                return new Vector3(localScale.x * parentScale.x, localScale.y * parentScale.y, localScale.z * parentScale.z);
            }
        }

        internal void ReplaceTransform(Transform replaced)
        {
            _parent = replaced._parent;
            if (_parent != null)
            {
                _parent.children[_parent.children.IndexOf(replaced)] = this;
            }
            children = replaced.children;
            foreach (Transform child in children)
            {
                child._parent = this;
            }
            position = replaced.position;
            localScale = replaced.localScale;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
