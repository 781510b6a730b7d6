// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, coroutines and the attributes the game uses. The lifecycle and the frame loop
// live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// Unity's Equals treats a destroyed object as equal to null, just as == does. This
        /// override compares references only, so a destroyed object's Equals(null) gives false
        /// here.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }

        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original); }

        /// <summary>There is one scene, so nothing is ever unloaded.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>Live components of type T on objects active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            // The constraint here is Component, where Unity's method accepts any Object type.
            List<T> found = new List<T>();
            foreach (Component c in Engine.components.ToArray())
                if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy)
                    found.Add(t);
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal bool active = true;
        /// <summary>Loaded from Resources: no lifecycle runs on it until it is instantiated.</summary>
        internal bool asset;
        internal List<Component> components = new List<Component>();
        readonly Transform trans;
        public int layer;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            trans = new Transform();
            trans.go = this;
            components.Add(trans);
            if (!asset)
                Engine.objects.Add(this);
        }

        public Transform transform { get { return trans; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && active && (trans.parentTransform == null || trans.parentTransform.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in req.types)
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
            Component c = Attach(type);
            if (!asset)
                Engine.components.Add(c);
            if (c is Behaviour b)
                Engine.Sync(b);
            return c;
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (g.destroyed || !includeInactive && !g.activeInHierarchy)
                return;
            foreach (Component c in g.components)
                if (c is T t && !c.destroyed)
                    found.Add(t);
            foreach (Transform child in g.trans.children)
                Collect(child.gameObject, includeInactive, found);
        }

        /// <summary>An active object by its path from a root, such as "UI Root/UICamera".</summary>
        public static GameObject Find(string path)
        {
            // Only root objects can match the first name in the path. A plain name such as
            // "UICamera" finds nothing when that object has a parent, whereas Unity's Find with no
            // slash matches an active object of that name at any depth.
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject g in Engine.objects)
            {
                if (g.destroyed || g.trans.parentTransform != null || g.name != parts[0])
                    continue;
                Transform t = parts.Length > 1 ? g.trans.Find(parts[1]) : g.trans;
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awoken, started, live;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                Engine.Sync(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, routine, null); }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, null, routine); }

        public void StopAllCoroutines() { Engine.StopRoutines(this); }

        /// <summary>The stand-in has no Invoke, so there is never a pending call to cancel.</summary>
        public void CancelInvoke() { }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done, endOfFrame;
        internal int frame;
        internal double time;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type[] types;

        public RequireComponent(Type type) { types = new[] { type }; }
        public RequireComponent(Type type, Type type2) { types = new[] { type, type2 }; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
