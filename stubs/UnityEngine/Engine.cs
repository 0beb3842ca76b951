// Stand-in for the Unity engine's player loop (not Unity API): the frame loop and the hooks the
// headless player and the tests drive (Engine.Frame/Run/HoldKeys/QuitRequested/RootObjects), plus the
// lifecycle messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) sent by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Implemented by engine components that need a tick each frame (after coroutines, before LateUpdate).</summary>
    public interface IEngineTick { void EngineTick(); }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public static class Engine
    {
        /// <summary>Fixed frame step used by Frame().</summary>
        public static float FrameLength = 1f / 30f;

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        internal static readonly HashSet<KeyCode> s_HeldKeys = new HashSet<KeyCode>();

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>All live root objects, in creation order.</summary>
        public static IEnumerable<GameObject> RootObjects => s_Roots.ToArray();

        /// <summary>Keys held from now on (replaces the set); GetKeyDown = held now, not held last frame.</summary>
        public static void HoldKeys(params KeyCode[] keys)
        {
            s_HeldKeys.Clear();
            foreach (KeyCode k in keys) s_HeldKeys.Add(k);
        }

        /// <summary>Runs frames until that much unscaled time has run (ceil(seconds / FrameLength) frames).</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameLength - 1e-4);
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>One frame: time, Start, Update, coroutines, engine ticks, LateUpdate, pending destroys.</summary>
        public static void Frame()
        {
            Time.Advance(FrameLength);
            Input.Advance(s_HeldKeys);
            Component[] all = s_Components.ToArray();
            foreach (Component c in all)
                if (c is Behaviour b && !b.m_Started && b.m_Awoken && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    object r = Send(b, "Start");
                    if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
                }
            foreach (Component c in all)
                if (c is Behaviour b && b.m_Started && b.isActiveAndEnabled) Send(b, "Update");
            Coroutine.ResumeAll();
            foreach (Component c in all)
                if (c is IEngineTick t && !c.m_Destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
                {
                    try { t.EngineTick(); }
                    catch (Exception ex) { Debug.LogException(ex); }
                }
            foreach (Component c in all)
                if (c is Behaviour b && b.m_Started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            ProcessDestroys();
        }

        static void ProcessDestroys()
        {
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                var p = s_PendingDestroy[i];
                if (p.Value > Time.s_Time + 1e-4) continue;
                s_PendingDestroy.RemoveAt(i--);
                if (!p.Key.m_Destroyed) p.Key.DestroyNow();
            }
        }

        #region Lifecycle

        /// <summary>
        /// Brings every component of the subtree in line with its object's state: Awake once when first
        /// active, OnEnable/OnDisable when active-and-enabled changes, coroutines stopped when inactive.
        /// </summary>
        internal static void Propagate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                if (!c.m_Awoken && go.activeInHierarchy)
                {
                    c.m_Awoken = true;
                    if (c is Behaviour) Send(c, "Awake");
                }
                RefreshEnabled(c);
            }
            if (!go.activeInHierarchy)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (!child.m_Destroyed) Propagate(child.gameObject);
        }

        internal static void RefreshEnabled(Component c)
        {
            if (!(c is Behaviour b)) return;
            bool want = b.m_Awoken && b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy;
            if (want == b.m_EnabledState) return;
            b.m_EnabledState = want;
            Send(b, want ? "OnEnable" : "OnDisable");
        }

        #endregion

        #region Messages

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>The most derived method of that name taking at most one parameter, any access level.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool allowArg)
        {
            var key = new KeyValuePair<Type, string>(type, allowArg ? name + "/1" : name);
            if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.ContainsGenericParameters && mi.GetParameters().Length <= (allowArg ? 1 : 0)) { m = mi; break; }
            s_Methods[key] = m;
            return m;
        }

        /// <summary>Calls a message method if the component has one; exceptions are logged.</summary>
        internal static object Send(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name, false);
            return m == null ? null : Invoke(m, c, null);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception ex) { Debug.LogException(ex); return null; }
        }

        #endregion
    }
}
