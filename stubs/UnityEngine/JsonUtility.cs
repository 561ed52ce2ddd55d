// Stand-in for UnityEngine.JsonUtility: reads JSON into, and writes JSON from, the fields Unity's
// serializer uses (public or [SerializeField] fields of primitives, strings, enums, arrays, lists and
// [Serializable] types).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            using var doc = JsonDocument.Parse(json);
            // A top-level JSON array or plain value is read here as well. Unity's FromJson needs
            // an object at the top and throws an ArgumentException otherwise.
            return Read(doc.RootElement, type);
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : Write(obj, obj.GetType()).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });

        static JsonNode Write(object v, Type t)
        {
            // A null array, list or serializable class is written as JSON null here. Unity's
            // serializer keeps no nulls for these and writes an empty array or an object of
            // default field values instead.
            if (v == null) return t == typeof(string) ? JsonValue.Create("") : null;
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt32(v));
            if (v is bool b) return JsonValue.Create(b);
            if (v is string s) return JsonValue.Create(s);
            if (v is float f) return JsonValue.Create(f);
            if (v is double d) return JsonValue.Create(d);
            if (t.IsPrimitive) return JsonValue.Create(Convert.ToInt64(v));
            if (v is IList items)
            {
                var element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var array = new JsonArray();
                foreach (var item in items) array.Add(Write(item, element));
                return array;
            }
            var node = new JsonObject();
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var fi in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((fi.IsPublic || fi.GetCustomAttribute<SerializeField>() != null) && !fi.IsNotSerialized)
                        node[fi.Name] = Write(fi.GetValue(v), fi.FieldType);
            return node;
        }

        static object Read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt32());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t);
            if (t.IsArray)
            {
                var items = new List<object>();
                foreach (var item in e.EnumerateArray()) items.Add(Read(item, t.GetElementType()));
                var array = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in e.EnumerateArray()) list.Add(Read(item, t.GetGenericArguments()[0]));
                return list;
            }
            // Unity runs the default constructor where there is one, else leaves the fields zeroed.
            object obj = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && !f.IsNotSerialized && e.TryGetProperty(f.Name, out var v))
                        f.SetValue(obj, Read(v, f.FieldType));
            return obj;
        }
    }
}
