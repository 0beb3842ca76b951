// Stand-in for the Unity engine's 3D physics, trigger events only: Collider, BoxCollider and
// SphereCollider. Once a frame (on the first collider's engine tick) every pair of enabled colliders on
// active objects, at least one of them a trigger, that has started to overlap since the last step gets
// SendMessage("OnTriggerEnter", other collider) on both objects. Shapes ignore rotation: a box is
// axis-aligned (center and size scaled by the object's world scale), a sphere's radius takes the largest scale axis.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component, IEngineTick
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private Vector3 m_Center;

        private static int s_LastStep = -1;
        private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        /// <summary>Center of the shape in the object's local space.</summary>
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }

        /// <summary>World center of the shape.</summary>
        internal Vector3 WorldCenter { get { return transform.position + Vector3.Scale(m_Center, transform.lossyScale); } }
        /// <summary>World half extents of the shape's box.</summary>
        internal abstract Vector3 Extents { get; }

        void IEngineTick.EngineTick()
        {
            if (s_LastStep == Time.frameCount) return;
            s_LastStep = Time.frameCount;
            Step();
        }

        private static void Step()
        {
            List<Collider> all = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.m_Enabled) all.Add(c);
            var touching = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; ++i)
                for (int j = i + 1; j < all.Count; ++j)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.m_IsTrigger || b.m_IsTrigger) || a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    var pair = (a, b);
                    touching.Add(pair);
                    touching.Add((b, a));
                    if (!s_Touching.Contains(pair)) entered.Add(pair);
                }
            s_Touching = touching;
            foreach (var p in entered)
            {
                p.Item1.gameObject.SendMessage("OnTriggerEnter", p.Item2, SendMessageOptions.DontRequireReceiver);
                p.Item2.gameObject.SendMessage("OnTriggerEnter", p.Item1, SendMessageOptions.DontRequireReceiver);
            }
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 ca = a.WorldCenter, cb = b.WorldCenter;
            SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
            if (sa != null && sb != null)
            {
                float r = sa.Extents.x + sb.Extents.x;
                return (ca - cb).sqrMagnitude <= r * r;
            }
            if (sa != null || sb != null)
            {
                Collider box = sa != null ? b : a;
                Vector3 s = sa != null ? ca : cb, c = box.WorldCenter, e = box.Extents;
                Vector3 nearest = new Vector3(Mathf.Clamp(s.x, c.x - e.x, c.x + e.x), Mathf.Clamp(s.y, c.y - e.y, c.y + e.y), Mathf.Clamp(s.z, c.z - e.z, c.z + e.z));
                float r = (sa ?? sb).Extents.x;
                return (s - nearest).sqrMagnitude <= r * r;
            }
            Vector3 ea = a.Extents, eb = b.Extents;
            return Mathf.Abs(ca.x - cb.x) <= ea.x + eb.x && Mathf.Abs(ca.y - cb.y) <= ea.y + eb.y && Mathf.Abs(ca.z - cb.z) <= ea.z + eb.z;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Vector3 Extents
        {
            get { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(m_Size.x * s.x), Mathf.Abs(m_Size.y * s.y), Mathf.Abs(m_Size.z * s.z)) * 0.5f; }
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override Vector3 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Vector3(r, r, r);
            }
        }
    }
}
