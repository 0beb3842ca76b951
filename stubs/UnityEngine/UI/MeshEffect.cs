// Stand-in for the Unity engine's UI mesh types: UIVertex, VertexHelper, IMeshModifier and
// BaseMeshEffect (the base of the game's LetterSpacing effect).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    /// <summary>A graphic's mesh while it is built: vertices and triangle indices.</summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }

        public void AddVert(UIVertex v) { m_Verts.Add(v); }
        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

        /// <summary>Four vertices (corners from min, clockwise) and two triangles.</summary>
        internal void AddQuad(Vector3 min, Vector3 max, Color32 color)
        {
            int i = m_Verts.Count;
            foreach (Vector3 p in new[] { min, new Vector3(min.x, max.y), max, new Vector3(max.x, min.y) })
                AddVert(new UIVertex { position = p, color = color });
            AddTriangle(i, i + 1, i + 2);
            AddTriangle(i + 2, i + 3, i);
        }

        /// <summary>The mesh as a flat stream, three vertices per triangle.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }

        /// <summary>Adds a flat stream of triangles, three vertices each.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            for (int i = 0; i + 2 < verts.Count; i += 3)
            {
                int n = m_Verts.Count;
                AddVert(verts[i]); AddVert(verts[i + 1]); AddVert(verts[i + 2]);
                AddTriangle(n, n + 1, n + 2);
            }
        }
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper vh);
    }

    /// <summary>An effect on the Graphic of its object, applied whenever that graphic rebuilds.</summary>
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public Graphic graphic { get { return GetComponent<Graphic>(); } }

        protected override void OnEnable() { base.OnEnable(); if (graphic != null) graphic.SetVerticesDirty(); }
        protected override void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); base.OnDisable(); }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
