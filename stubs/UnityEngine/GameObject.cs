// Stand-in for the Unity engine's object model: GameObject, Component, Behaviour, MonoBehaviour
// and coroutines (Coroutine, YieldInstruction, WaitForSeconds), run by Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model on top of shared Engine lists. Each new object registers its
    /// transform and components there, and SetActive and destruction pass changes on through
    /// Engine.Propagate. AddComponent runs Awake and the enable step at once when the object is
    /// active in the hierarchy. Destroying an object sends OnDisable, then OnDestroy, to the whole
    /// subtree, unlinks it from its parent or from the root list, and marks every component
    /// destroyed. A coroutine steps synchronously to its first yield, and Coroutine.ResumeAll later
    /// continues those whose wait is over and whose owner is active.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal bool m_ActiveSelf = true;
        internal bool m_Dying;
        internal readonly List<Component> m_Components = new List<Component>();
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            m_Name = name ?? "";
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            SetTransform(rect ? new RectTransform() : new Transform());
            Engine.s_Components.Add(m_Transform);
            Engine.s_Roots.Add(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        GameObject(bool bare) { }

        /// <summary>An unregistered object with a fresh transform, for Instantiate.</summary>
        internal static GameObject CreateBare(string name, Type transformType)
        {
            var go = new GameObject(true) { m_Name = name };
            go.SetTransform((Transform)Activator.CreateInstance(transformType, true));
            return go;
        }

        void SetTransform(Transform t)
        {
            t.m_GameObject = this;
            m_Transform = t;
            if (m_Components.Count == 0) m_Components.Add(t); else m_Components[0] = t;
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string can be set as the tag here, whereas Unity throws when the tag is not defined
        /// in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Dying || m_Destroyed) return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.Propagate(this);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // This stub gives a primitive only an empty MeshFilter and a MeshRenderer. Unity also
            // assigns the primitive's mesh and adds a matching collider.
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Awake (and OnEnable) run at once when the object is active in the hierarchy, else on first activation.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) ReplaceTransform(new RectTransform());
                return m_Transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            var c = (Component)NewInstance(type);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.s_Components.Add(c);
            if (activeInHierarchy)
            {
                c.m_Awoken = true;
                if (c is Behaviour) Engine.Send(c, "Awake");
                Engine.RefreshEnabled(c);
            }
            return c;
        }

        void ReplaceTransform(Transform t)
        {
            Transform old = m_Transform;
            t.m_LocalPosition = old.m_LocalPosition; t.m_LocalRotation = old.m_LocalRotation; t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
            t.m_Children.AddRange(old.m_Children);
            foreach (Transform ch in t.m_Children) ch.m_Parent = t;
            old.m_Children.Clear();
            SetTransform(t);
            Engine.s_Components[Engine.s_Components.IndexOf(old)] = t;
            old.m_Destroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); Collect(this, l, false, true); return l.ToArray(); }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        /// <summary>Depth-first, this object first; inactive objects (and their subtrees) only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(this, l, includeInactive, false); return l.ToArray(); }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive, bool selfOnly)
        {
            if (!selfOnly && !includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && c is T t) list.Add(t);
            if (selfOnly) return;
            foreach (Transform child in go.m_Transform.m_Children)
                if (!child.m_Destroyed) Collect(child.gameObject, list, includeInactive, false);
        }

        /// <summary>This object, then its parents (inactive ones too).</summary>
        public T GetComponentInParent<T>()
        {
            // This stub walks up through inactive objects too. Unity's parameterless
            // GetComponentInParent, by contrast, skips components on inactive objects.
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                object c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)c;
            }
            return default(T);
        }

        #endregion

        #region Messages and search

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        /// <summary>Calls the method (no parameter, or one taking the value) on every MonoBehaviour of an active object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                    MethodInfo m = Engine.FindMethod(c.GetType(), methodName, true);
                    if (m == null) continue;
                    received = true;
                    object r = Engine.Invoke(m, c, m.GetParameters().Length == 1 ? new[] { value } : null);
                    if (r is IEnumerator e) mb.StartCoroutine(e);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>"a/b/c" walks the path from an active root; a plain name finds any active object of that name.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Engine.s_Roots)
                {
                    if (root.m_Name != parts[0] || !root.activeInHierarchy) continue;
                    Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject root in Engine.s_Roots)
            {
                GameObject found = FindActive(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.m_Name == name) return go;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                GameObject found = FindActive(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws. Among
            // several matches, the first active one in component registration order is returned.
            foreach (Component c in Engine.s_Components)
                if (c is Transform && !c.m_Destroyed && c.gameObject.tag == tag && c.gameObject.activeInHierarchy) return c.gameObject;
            return null;
        }

        #endregion

        /// <summary>OnDisable (if active), then OnDestroy, for the whole subtree; then the subtree leaves the scene.</summary>
        internal override void DestroyNow()
        {
            if (m_Dying) return;
            m_Dying = true;
            Engine.Propagate(this);
            SendDestroy(this);
            Transform p = m_Transform.m_Parent;
            if (p != null) p.m_Children.Remove(m_Transform); else Engine.s_Roots.Remove(this);
            m_Transform.m_Parent = null;
            MarkDestroyed(this);
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c.m_Awoken && !c.m_Destroyed && c is Behaviour) Engine.Send(c, "OnDestroy");
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) { child.gameObject.m_Dying = true; SendDestroy(child.gameObject); }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) { c.m_Destroyed = true; Engine.s_Components.Remove(c); }
            foreach (Transform child in go.m_Transform.m_Children) MarkDestroyed(child.gameObject);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string t) => m_GameObject.tag == t;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);

        /// <summary>Destroying a component: OnDisable if it was enabled, OnDestroy, then it leaves its object.</summary>
        internal override void DestroyNow()
        {
            if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'."); return; }
            if (this is Behaviour b && b.m_EnabledState) { b.m_EnabledState = false; Engine.Send(this, "OnDisable"); }
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
            if (m_Awoken && this is Behaviour) Engine.Send(this, "OnDestroy");
            m_Destroyed = true;
            m_GameObject.m_Components.Remove(this);
            Engine.s_Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        internal bool m_EnabledState, m_Started;

        /// <summary>Changing it sends OnEnable/OnDisable when the object is active.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; Engine.RefreshEnabled(this); }
        }
        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        /// <summary>Starts the named IEnumerator method (taking no argument, or the one given).</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, true);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!gameObject.activeInHierarchy) return Coroutine.Start(this, null, methodName);
            var routine = (IEnumerator)Engine.Invoke(m, this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return routine == null ? null : Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.s_Coroutines)
                if (c.m_Owner == this && c.m_Name == methodName) c.m_Done = true;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.s_Coroutines)
                if (c.m_Owner == this && c.m_Routine == routine) c.m_Done = true;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.m_Done = true; }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.s_Coroutines)
                if (c.m_Owner == this) c.m_Done = true;
        }

        #endregion

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    /// <summary>Waits that many seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// A running coroutine. It runs synchronously up to its first yield; then it is resumed after
    /// Update: `yield return null` next frame, WaitForSeconds when scaled time has run, a Coroutine
    /// when that one ends, an IEnumerator at once as a nested step of this one.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Name;
        internal bool m_Done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        int m_WaitFrame;
        double m_WaitUntil;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner != null ? owner.name : "null") + "' is inactive!");
                return null;
            }
            if (routine == null) return null;
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Name = name };
            c.m_Stack.Push(routine);
            Engine.s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        void Step()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); m_Done = true; return; }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count > 0) continue;
                    Finish();
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator inner) { m_Stack.Push(inner); continue; }
                if (y is Coroutine co && co.m_Done) continue;
                m_Wait = y;
                m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) m_WaitUntil = Time.s_Time + w.m_Seconds;
                return;
            }
        }

        /// <summary>Ends naturally: coroutines waiting on this one go on at once.</summary>
        void Finish()
        {
            m_Done = true;
            foreach (Coroutine c in Engine.s_Coroutines.ToArray())
                if (!c.m_Done && c.m_Wait == this && c.m_Owner != null && c.m_Owner.gameObject.activeInHierarchy) c.Step();
        }

        bool Ready
        {
            get
            {
                if (m_Wait is Coroutine co) return co.m_Done;
                if (Time.frameCount <= m_WaitFrame) return false;
                return !(m_Wait is WaitForSeconds) || Time.s_Time >= m_WaitUntil - 1e-4;
            }
        }

        internal static void ResumeAll()
        {
            foreach (Coroutine c in Engine.s_Coroutines.ToArray())
                if (!c.m_Done && c.Ready && c.m_Owner != null && c.m_Owner.gameObject.activeInHierarchy) c.Step();
            Engine.s_Coroutines.RemoveAll(c => c.m_Done);
        }
    }
}
