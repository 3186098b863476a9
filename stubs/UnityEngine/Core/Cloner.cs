// Stands in for Unity's Instantiate: a deep copy of a GameObject hierarchy (or of a single object) with its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Fields copied: for the scripts, what Unity serializes (public or [SerializeField], not [NonSerialized],
    // of a serializable type); for the stand-in's own types, every field not marked [NonSerialized].
    // References to objects inside the copied hierarchy are re-pointed to their copies.
    internal sealed class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_self = typeof(Object).Assembly;
        readonly Dictionary<object, object> m_map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Cloner c = new Cloner();
            GameObject rootGo = original as GameObject;
            if ((object)rootGo == null && original is Component)
            {
                rootGo = ((Component)original).m_gameObject;
            }
            if ((object)rootGo == null)
            {
                Object copy = (Object)c.CloneObject(original);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    Messages.Send(copy, "Awake");
                    Messages.Send(copy, "OnEnable");
                }
                return copy;
            }
            World.BeginBuild();
            try
            {
                GameObject clone = c.CloneTree(rootGo);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(c.m_map))
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        c.CopyFields(pair.Key, pair.Value);
                    }
                }
                clone.name = rootGo.name + "(Clone)";
                Transform t = clone.m_transform;
                if ((object)parent != null)
                {
                    t.SetParent(parent, false);
                    if (worldPositionStays)
                    {
                        t.position = rootGo.m_transform.position;
                        t.localScale = rootGo.m_transform.lossyScale;
                        Vector3 ps = parent.lossyScale;
                        t.localScale = new Vector3(Div(t.m_localScale.x, ps.x), Div(t.m_localScale.y, ps.y), Div(t.m_localScale.z, ps.z));
                    }
                }
                else
                {
                    t.m_localPosition = rootGo.m_transform.position;
                    t.m_localScale = rootGo.m_transform.lossyScale;
                }
                return (Object)c.m_map[original];
            }
            finally
            {
                World.EndBuild();
            }
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        GameObject CloneTree(GameObject src)
        {
            GameObject go = new GameObject(true);
            go.name = src.name;
            go.m_active = src.m_active;
            go.m_tag = src.m_tag;
            go.hideFlags = src.hideFlags;
            m_map[src] = go;
            Transform st = src.m_transform;
            Transform t = (Transform)Activator.CreateInstance(st.GetType(), true);
            t.m_gameObject = go;
            go.m_transform = t;
            go.m_components.Add(t);
            m_map[st] = t;
            CopyFields(st, t);
            World.Register(go);
            World.RegisterComponent(t);
            foreach (Component sc in src.m_components)
            {
                if (sc is Transform || sc.m_destroyed)
                {
                    continue;
                }
                Component c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.m_gameObject = go;
                go.m_components.Add(c);
                World.RegisterComponent(c);
                m_map[sc] = c;
            }
            foreach (Transform child in st.m_children)
            {
                GameObject cc = CloneTree(child.m_gameObject);
                cc.m_transform.m_parent = t;
                t.m_children.Add(cc.m_transform);
            }
            return go;
        }

        object CloneObject(object src)
        {
            Type type = src.GetType();
            object copy;
            try
            {
                copy = Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                copy = RuntimeHelpers.GetUninitializedObject(type);
            }
            m_map[src] = copy;
            CopyFields(src, copy);
            return copy;
        }

        void CopyFields(object src, object dst)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (ShouldCopy(f))
                    {
                        f.SetValue(dst, CloneValue(f.GetValue(src)));
                    }
                }
            }
        }

        static bool ShouldCopy(FieldInfo f)
        {
            if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (f.DeclaringType.Assembly == s_self)
            {
                return true;
            }
            if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
            {
                return false;
            }
            return IsSerializable(f.FieldType, 0);
        }

        static bool IsSerializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == s_self)
            {
                return true;
            }
            // Nested containers pass here when the innermost element is simple: for an int[][] or
            // List<List<int>> field, the int at depth 2 is accepted before this depth check runs,
            // so the field is copied, while Unity's serializer skips nested containers.
            if (depth > 1 || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object))
            {
                return false;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), depth + 1);
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0], depth + 1);
            }
            return IsSerializableAttr(t);
        }

        static bool IsSerializableAttr(Type t) { return (t.Attributes & TypeAttributes.Serializable) != 0; }

        object CloneValue(object v)
        {
            // A null field of a serializable class type stays null in the copy here; Unity's
            // serializer gives such a field a new default instance.
            if (v == null)
            {
                return null;
            }
            object mapped;
            // Through m_map, two fields that hold one plain object share a single copy, and cycles
            // close on the copies; Unity's serializer stores such objects inline, so each field
            // gets its own copy.
            if (!(v is ValueType) && m_map.TryGetValue(v, out mapped))
            {
                return mapped;
            }
            if (v is Object || v is string || v is Type)
            {
                return v;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum)
            {
                return v;
            }
            Delegate d = v as Delegate;
            if (d != null)
            {
                return CloneDelegate(d);
            }
            if (t.IsValueType)
            {
                if (t.Assembly == s_self || t.Assembly == typeof(object).Assembly)
                {
                    return v;
                }
                object boxed = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, boxed);
                return boxed;
            }
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1)
                {
                    return v;
                }
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                m_map[v] = copy;
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CloneValue(a.GetValue(i)), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                m_map[v] = list;
                foreach (object item in (IList)v)
                {
                    list.Add(CloneValue(item));
                }
                return list;
            }
            if (t.Assembly == s_self || (IsSerializableAttr(t) && t.Assembly != typeof(object).Assembly))
            {
                return CloneObject(v);
            }
            return v;
        }

        // A listener on an object of the copied hierarchy now calls the copy.
        object CloneDelegate(Delegate d)
        {
            Delegate result = null;
            foreach (Delegate one in d.GetInvocationList())
            {
                Delegate part = one;
                object mapped;
                if (one.Target != null && m_map.TryGetValue(one.Target, out mapped))
                {
                    part = Delegate.CreateDelegate(one.GetType(), mapped, one.Method);
                }
                result = Delegate.Combine(result, part);
            }
            return result;
        }
    }
}
