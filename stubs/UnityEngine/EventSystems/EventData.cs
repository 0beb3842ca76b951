// Stand-in for the Unity engine's UnityEngine.EventSystems event data: UIBehaviour, BaseEventData,
// PointerEventData, RaycastResult and the handler interfaces the game's input path uses.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components: lifecycle messages as overridable methods.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        /// <summary>Active in the hierarchy and enabled.</summary>
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        private bool m_Used;

        public BaseEventData(EventSystem eventSystem) { }

        public bool used { get { return m_Used; } }
        public void Use() { m_Used = true; }
        public void Reset() { m_Used = false; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        /// <summary>Screen position of the pointer, in pixels.</summary>
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 scrollDelta { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        /// <summary>The object the pointer entered last (see BaseInputModule.HandlePointerExitAndEnter).</summary>
        public GameObject pointerEnter { get; set; }
        /// <summary>Objects that received an enter event and no exit yet.</summary>
        public List<GameObject> hovered = new List<GameObject>();
    }

    /// <summary>One UI element under the pointer.</summary>
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        /// <summary>Place in the hit list (0 = topmost).</summary>
        public float index;
        /// <summary>Drawing order: higher is drawn later, on top.</summary>
        public int depth;
        public Vector2 screenPosition;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
}
