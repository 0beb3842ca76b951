// Stand-in for the Unity engine's UnityEngine.UI controls: Selectable, Button, InputField, and
// UnityEngine.CanvasGroup (alpha, interactable, blocksRaycasts, honoured down the hierarchy).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        /// <summary>False makes the Selectables under this object non-interactable.</summary>
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        /// <summary>False lets raycasts pass through the graphics under this object.</summary>
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }

        /// <summary>Whether every enabled group on t and its parents allows interaction (or raycasts).</summary>
        internal static bool Allows(Transform t, bool raycasts)
        {
            for (; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !(raycasts ? g.m_BlocksRaycasts : g.m_Interactable)) return false;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }

        /// <summary>With no target graphic set, the Graphic on the same object is taken.</summary>
        protected override void Awake()
        {
            base.Awake();
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        /// <summary>Interactable, and no parent CanvasGroup turns interaction off.</summary>
        public virtual bool IsInteractable() { return m_Interactable && CanvasGroup.Allows(transform, false); }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>Invokes onClick, unless the button is inactive or not interactable.</summary>
        private void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    public class InputField : Selectable
    {
        [SerializeField] protected string m_Text = string.Empty;

        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }
}
