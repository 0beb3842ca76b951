// Stand-in for the Unity engine's UnityEngine.EventSystems: EventSystem (current, selection, raycast
// against the UI, ticking the input module), BaseInputModule and ExecuteEvents.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Routes pointer and selection input through the UI. The first enabled EventSystem in the
    /// static list is current; only its Update runs, choosing an input module and calling that
    /// module's Process. A module hit-tests the pointer with RaycastAll, moves hover state with
    /// HandlePointerExitAndEnter, and delivers events through ExecuteEvents. ExecuteEvents calls
    /// every matching handler component on a target, or on the first object up the parent chain
    /// that has one. Selection changes send a deselect to the old object before the select to the
    /// new one.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        private GameObject m_CurrentSelected;
        private BaseInputModule m_CurrentInputModule;

        /// <summary>The first enabled event system.</summary>
        public static EventSystem current { get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; } }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
        public BaseInputModule currentInputModule { get { return m_CurrentInputModule; } }

        protected override void OnEnable() { base.OnEnable(); s_EventSystems.Add(this); }
        protected override void OnDisable()
        {
            if (m_CurrentInputModule != null)
            {
                m_CurrentInputModule.DeactivateModule();
                m_CurrentInputModule = null;
            }
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        /// <summary>Sends a deselect to the old selection and a select to the new one.</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // Unlike Unity, this stub has no guard against a select or deselect handler calling
            // SetSelectedGameObject while a change is already running. Unity logs an error and
            // ignores such a nested call; here it simply runs.
            if (selected == m_CurrentSelected) return;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
        }

        /// <summary>
        /// Active graphics with raycastTarget whose screen rect holds the pointer, topmost (drawn last
        /// in hierarchy order) first; graphics under a CanvasGroup that does not block raycasts are skipped.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // This stub hit-tests every enabled, active Graphic under the scene roots against its
            // rect placed at its transform position, so rotation, scale and canvas settings play
            // no part. The index in hierarchy order serves as the depth. Unity, by contrast, asks
            // each active raycaster module and sorts their combined results.
            raycastResults.Clear();
            List<Graphic> drawn = new List<Graphic>();
            foreach (GameObject root in Engine.RootObjects) CollectGraphics(root.transform, drawn);
            Vector2 p = eventData.position;
            for (int i = drawn.Count - 1; i >= 0; --i)
            {
                Graphic g = drawn[i];
                RectTransform rt = g.rectTransform;
                if (!g.raycastTarget || rt == null || !CanvasGroup.Allows(g.transform, true)) continue;
                Rect r = rt.rect;
                Vector3 pos = rt.position;
                if (p.x < pos.x + r.xMin || p.x > pos.x + r.xMax || p.y < pos.y + r.yMin || p.y > pos.y + r.yMax) continue;
                RaycastResult hit = new RaycastResult();
                hit.gameObject = g.gameObject;
                hit.depth = i;
                hit.index = raycastResults.Count;
                hit.screenPosition = p;
                raycastResults.Add(hit);
            }
        }

        private static void CollectGraphics(Transform t, List<Graphic> drawn)
        {
            if (!t.gameObject.activeSelf) return;
            Graphic g = t.GetComponent<Graphic>();
            if (g != null && g.enabled) drawn.Add(g);
            for (int i = 0; i < t.childCount; ++i) CollectGraphics(t.GetChild(i), drawn);
        }

        /// <summary>
        /// Makes the first input module that wants to run current (or, with none, the first one),
        /// then lets the current module process the frame's input.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this) return;
            // Unlike Unity, this stub never calls an UpdateModule step on the modules before
            // choosing one. Unity ticks every module each frame, whether or not it is current.
            List<BaseInputModule> modules = new List<BaseInputModule>();
            foreach (BaseInputModule m in GetComponents<BaseInputModule>())
                if (m.IsActive() && m.IsModuleSupported()) modules.Add(m);
            BaseInputModule next = m_CurrentInputModule != null && !modules.Contains(m_CurrentInputModule) ? null : m_CurrentInputModule;
            foreach (BaseInputModule m in modules)
                if (m.ShouldActivateModule()) { next = m; break; }
            if (next == null && modules.Count > 0) next = modules[0];
            if (next != m_CurrentInputModule)
            {
                if (m_CurrentInputModule != null) m_CurrentInputModule.DeactivateModule();
                m_CurrentInputModule = next;
                if (next != null) next.ActivateModule();
                return;
            }
            if (m_CurrentInputModule != null) m_CurrentInputModule.Process();
        }
    }

    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour
    {
        [NonSerialized] protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();
        private EventSystem m_EventSystem;

        protected EventSystem eventSystem
        {
            get
            {
                if (m_EventSystem == null) m_EventSystem = GetComponent<EventSystem>();
                return m_EventSystem;
            }
        }

        public abstract void Process();
        public virtual bool IsModuleSupported() { return true; }
        public virtual bool ShouldActivateModule() { return enabled && gameObject.activeInHierarchy; }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }

        /// <summary>The first result that hit an object, or an empty result.</summary>
        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
        {
            foreach (RaycastResult r in candidates)
                if (r.gameObject != null) return r;
            return new RaycastResult();
        }

        private static GameObject FindCommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null) return null;
            for (Transform ta = a.transform; ta != null; ta = ta.parent)
                for (Transform tb = b.transform; tb != null; tb = tb.parent)
                    if (ta == tb) return ta.gameObject;
            return null;
        }

        /// <summary>
        /// Moves the pointer to a new target: exit events go to the objects it leaves (up to the
        /// common parent), enter events to those it now enters; with no target everything is exited.
        /// </summary>
        protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
        {
            if (newEnterTarget == null || currentPointerData.pointerEnter == null)
            {
                foreach (GameObject h in currentPointerData.hovered.ToArray())
                    ExecuteEvents.Execute(h, currentPointerData, ExecuteEvents.pointerExitHandler);
                currentPointerData.hovered.Clear();
                if (newEnterTarget == null)
                {
                    currentPointerData.pointerEnter = null;
                    return;
                }
            }
            if (currentPointerData.pointerEnter == newEnterTarget) return;

            GameObject commonRoot = FindCommonRoot(currentPointerData.pointerEnter, newEnterTarget);
            if (currentPointerData.pointerEnter != null)
            {
                for (Transform t = currentPointerData.pointerEnter.transform; t != null; t = t.parent)
                {
                    if (commonRoot != null && commonRoot.transform == t) break;
                    ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerExitHandler);
                    currentPointerData.hovered.Remove(t.gameObject);
                }
            }
            currentPointerData.pointerEnter = newEnterTarget;
            for (Transform t = newEnterTarget.transform; t != null && t.gameObject != commonRoot; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerEnterHandler);
                currentPointerData.hovered.Add(t.gameObject);
            }
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IScrollHandler> scrollHandler = (h, d) => h.OnScroll(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
        public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            T t = data as T;
            if (t == null) throw new ArgumentException("Invalid type: " + data.GetType() + " passed to event expecting " + typeof(T));
            return t;
        }

        /// <summary>
        /// Calls the handler on every component of the target that implements it (Behaviours only
        /// while active and enabled). Exceptions are logged. True if any handler was found.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            List<T> handlers = GetHandlers<T>(target);
            foreach (T h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        /// <summary>Executes on the first object, from root up through its parents, that handles the event.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            if (root == null) return null;
            for (Transform t = root.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }

        /// <summary>The first object, from root up through its parents, that would handle the event.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null) return null;
            for (Transform t = root.transform; t != null; t = t.parent)
                if (GetHandlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        private static List<T> GetHandlers<T>(GameObject go) where T : IEventSystemHandler
        {
            List<T> list = new List<T>();
            foreach (T h in go.GetComponents<T>())
            {
                Behaviour b = h as Behaviour;
                if (b == null || b.isActiveAndEnabled) list.Add(h);
            }
            return list;
        }
    }
}
