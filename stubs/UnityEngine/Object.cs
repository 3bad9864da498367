// Stand-in for the Unity engine: not Unity's code. Objects, GameObjects, components and transforms,
// with the members the project calls, written from those callers.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        static int lastId;
        string objectName = string.Empty;
        internal bool destroyed;
        internal readonly int instanceId = ++lastId;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Gives the bare name, unlike Unity, which appends the type in parentheses.
            return name;
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            EngineLoop.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>The root GameObject of the target survives scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component c)
            {
                go = c.gameObject;
            }
            if (go != null)
            {
                // A child object marks its root here, whereas Unity warns and does nothing for an
                // object that is not a root.
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        /// <summary>Copies a prefab or scene object, its whole hierarchy and components, into the scene.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)EngineLoop.Clone(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in EngineLoop.LiveComponents(typeof(T), false))
            {
                return (T)(Object)c;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Component c in EngineLoop.LiveComponents(typeof(T), false))
            {
                found.Add((T)(Object)c);
            }
            return found.ToArray();
        }
    }

    /// <summary>
    /// A scene object: a name, tag, layer, active flag, a Transform and a list of components.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool prefabAsset;
        internal bool active = true;
        readonly Transform ownTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
            EngineLoop.Register(this);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = ownTransform.parent;
                return active && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        /// <summary>True for a prefab asset and everything under it: never updated, never found.</summary>
        internal bool IsPrefab
        {
            get { return ownTransform.root.gameObject.prefabAsset; }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            List<GameObject> before = EngineLoop.HierarchyActive(this);
            active = value;
            EngineLoop.ActiveChanged(this, before);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)EngineLoop.AddComponent(this, typeof(T));
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.LiveObjects(true))
            {
                // Compares the whole name only, unlike Unity, which also accepts a slash-separated
                // hierarchy path.
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined gives an empty array in this stub, unlike Unity, which
            // throws a UnityException.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in EngineLoop.LiveObjects(true))
            {
                if (go.tag == tag)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }

    /// <summary>
    /// Anything attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string other)
        {
            return owner.tag == other;
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    /// <summary>
    /// A component that can be switched on and off.
    /// </summary>
    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (value)
                {
                    EngineLoop.ComponentEnabled(this);
                }
            }
        }
    }

    /// <summary>
    /// Position and rotation, kept relative to the parent so children follow it.
    /// </summary>
    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get
            {
                // Only the parent's position and rotation apply here, with no scale, unlike Unity,
                // which also applies the parent's scale to the local position.
                return parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * localPos;
            }
            set
            {
                localPos = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
            }
        }

        public Quaternion rotation
        {
            get
            {
                return parentTransform == null ? localRot : parentTransform.rotation * localRot;
            }
            set
            {
                localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
            }
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        internal Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPos = position;
                Quaternion worldRot = rotation;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = worldPos;
                rotation = worldRot;
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void Rotate(Vector3 eulers)
        {
            localRot = localRot * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude < 1e-10f)
            {
                return;
            }
            float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
            float pitch = -Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg;
            rotation = Quaternion.Euler(pitch, yaw, 0f);
        }
    }
}
