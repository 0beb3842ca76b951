// Stand-in for the Unity engine's UnityEngine.Object: identity with "== null" after Destroy,
// Instantiate (clones a whole hierarchy and remaps references inside it), Destroy, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        readonly int m_InstanceId = ++s_NextId;
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.m_Name : m_Name; }
            set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value ?? ""; }
        }

        public int GetInstanceID() => m_InstanceId;
        public override int GetHashCode() => m_InstanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !IsNull(o);

        #region Destroy

        /// <summary>Destroys at the end of the frame (after the delay, in scaled time).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Engine.s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }
        public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }
        /// <summary>
        /// Does nothing in this stub; Unity marks the object so it survives a scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal virtual void DestroyNow() { m_Destroyed = true; }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        /// <summary>Components of the type on active game objects, in creation order.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            // Only components are searched, so asking for GameObject gives an empty array, while
            // Unity returns the active game objects. Results come in creation order, which Unity
            // does not promise.
            foreach (Component c in Engine.s_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
                    result.Add(c);
            return result.ToArray();
        }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object original) => Clone(original, null, false, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, new Pose(position, rotation));
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, new Pose(position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, new Pose(position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, new Pose(position, rotation));

        sealed class Pose { public Vector3 p; public Quaternion r; public Pose(Vector3 p, Quaternion r) { this.p = p; this.r = r; } }

        static Object Clone(Object original, Transform parent, bool worldStays, Pose pose)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original is GameObject g ? g : original is Component oc ? oc.gameObject : null;
            if (srcGo == null)
            {
                Object copy = (Object)NewInstance(original.GetType());
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneObject(srcGo, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
            foreach (var p in pairs) Engine.s_Components.Add(p.Value);
            root.m_Name = srcGo.m_Name + "(Clone)";

            // A root clone takes the original's world pose (or keeps its local one under a parent
            // when not in world space), then joins its parent as SetParent does.
            Transform t = root.transform, st = srcGo.transform;
            if (parent == null || worldStays) { t.m_LocalPosition = st.position; t.m_LocalRotation = st.rotation; }
            Engine.s_Roots.Add(root);
            if (parent != null) t.SetParent(parent, worldStays);
            if (pose != null) { t.position = pose.p; t.rotation = pose.r; }
            Engine.Propagate(root);
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = GameObject.CreateBare(src.m_Name, src.transform.GetType());
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, go.transform));
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)NewInstance(c.GetType());
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cc = CloneObject(child.gameObject, map, pairs);
                cc.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cc.transform);
            }
            return go;
        }

        internal static object NewInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Public and [SerializeField] instance fields of the type and its bases, as Unity serializes them.</summary>
        static List<FieldInfo> SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
            s_Fields[type] = list;
            return list;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !t.IsValueType) return false;
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object r) ? r : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                return na;
            }
            if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in l) nl.Add(CloneValue(e, map, depth));
                return nl;
            }
            if (depth > 7) return t.IsValueType ? v : null;
            if (t.IsValueType) { if (t.IsDefined(typeof(SerializableAttribute), false)) CopyFields(v, v, map, depth + 1); return v; }
            object copy = NewInstance(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        #endregion
    }
}
