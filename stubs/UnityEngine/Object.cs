// Stand-in for UnityEngine.Object: identity, destroyed-equals-null, Destroy, Instantiate with
// references inside the cloned tree remapped, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        [NonSerialized] internal int instanceId = nextId++;
        [NonSerialized] internal bool destroyed;
        string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => instanceId;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0) EngineLoop.Schedule(Time.time + t, () => Destroy(obj));
            else EngineLoop.QueueDestroy(obj);
        }
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object makes its whole root tree persistent here, with no message, while
            // Unity applies DontDestroyOnLoad only to root objects and logs a warning for any
            // other.
            if (go != null) EngineLoop.MakePersistent(go.transform.root.gameObject);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)EngineLoop.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineLoop.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)EngineLoop.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)EngineLoop.Clone(original, parent, false, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => EngineLoop.FindObjects(type, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => EngineLoop.FindObjects(typeof(T), false).Cast<T>().ToArray();
    }

    /// <summary>How Instantiate copies one object's fields into its clone, as Unity's serializer would.</summary>
    internal static class CloneCopier
    {
        static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        // Engine stand-in types keep all their state; the game's types keep what Unity serializes.
        static bool Copied(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly) return false;
            if (f.DeclaringType.Assembly == EngineAssembly) return true;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return Serializable(f.FieldType);
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.Assembly == EngineAssembly || t.IsSerializable;
        }

        public static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType()))
                if (Copied(f)) f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
        }

        public static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return o is not null && map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
            if (v is Array a)
            {
                var c = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(CloneValue(e, map, depth + 1));
                return list;
            }
            if (v is Events.UnityEventBase ev) return ev.CloneFor(map);
            if (typeof(Delegate).IsAssignableFrom(t)) return null;
            if (t.IsValueType && t.Assembly == EngineAssembly) return v;
            if (!t.IsSerializable && t.Assembly != EngineAssembly) return t.IsValueType ? v : null;
            if (t.IsValueType && !Fields(t).Any(f => !f.FieldType.IsValueType || f.FieldType.IsGenericType)) return v;
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            // Nested objects get every field not marked NonSerialized, private and readonly ones
            // included, while Unity copies only the public or SerializeField fields that Copied
            // allows at the top level. The copy is made without running a constructor, so its
            // NonSerialized fields stay zero or null instead of taking their initializer values.
            foreach (var f in Fields(t)) if (!f.IsNotSerialized) f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
