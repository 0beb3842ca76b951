// Stand-in for the Unity engine's UnityEngine.UI graphics: Graphic, MaskableGraphic, Image, RawImage,
// Text (and TextAnchor). Nothing is drawn: each graphic keeps its state and, when marked dirty,
// rebuilds its mesh once per frame and passes it through the IMeshModifier components (BaseMeshEffect).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour, IEngineTick
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        private bool m_VertsDirty;
        private VertexHelper m_Mesh;

        public virtual Color color
        {
            get { return m_Color; }
            set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); }
        }

        /// <summary>Whether EventSystem.RaycastAll can hit this graphic.</summary>
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        /// <summary>The mesh is rebuilt on this frame's engine tick.</summary>
        public virtual void SetVerticesDirty() { m_VertsDirty = true; }
        public virtual void SetAllDirty() { SetVerticesDirty(); }

        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }

        /// <summary>Default mesh: one quad over the rect.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = rectTransform != null ? rectTransform.rect : new Rect();
            vh.AddQuad(new Vector3(r.xMin, r.yMin), new Vector3(r.xMax, r.yMax), color);
        }

        void IEngineTick.EngineTick()
        {
            if (!m_VertsDirty) return;
            m_VertsDirty = false;
            if (m_Mesh == null) m_Mesh = new VertexHelper();
            OnPopulateMesh(m_Mesh);
            foreach (IMeshModifier modifier in GetComponents<IMeshModifier>()) modifier.ModifyMesh(m_Mesh);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
        public Type type { get { return m_Type; } set { m_Type = value; SetVerticesDirty(); } }
        public FillMethod fillMethod { get { return m_FillMethod; } set { m_FillMethod = value; SetVerticesDirty(); } }
        /// <summary>Shown part of a Filled image, kept in 0..1.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; SetAllDirty(); } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public virtual string text
        {
            get { return m_Text; }
            set { value = value ?? string.Empty; if (m_Text == value) return; m_Text = value; SetVerticesDirty(); }
        }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; SetVerticesDirty(); } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; SetVerticesDirty(); } }

        /// <summary>
        /// One quad per character, line breaks included (as the engine's text generator of that
        /// time does), half the font size wide, one font size per line, from the rect's top left.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = rectTransform != null ? rectTransform.rect : new Rect();
            float w = m_FontSize * 0.5f, x = r.xMin, y = r.yMax;
            foreach (char ch in m_Text)
            {
                vh.AddQuad(new Vector3(x, y - m_FontSize), new Vector3(x + w, y), color);
                x += w;
                if (ch == '\n') { x = r.xMin; y -= m_FontSize; }
            }
        }
    }
}
