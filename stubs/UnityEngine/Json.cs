// Stand-in for Unity's JsonUtility: public fields (and [SerializeField] ones) of the type read from JSON through
// System.Text.Json; nested classes count only when [Serializable], as in Unity; missing keys keep their defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using (var doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                // For a type derived from UnityEngine.Object this stub builds an instance with
                // Activator, unlike Unity's FromJson, which rejects such types with an
                // ArgumentException.
                object target = Activator.CreateInstance(type, true);
                Populate(target, doc.RootElement);
                return target;
            }
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (var doc = JsonDocument.Parse(json)) Populate(objectToOverwrite, doc.RootElement);
        }

        static void Populate(object target, JsonElement obj)
        {
            foreach (var f in Serialization.Fields(target.GetType(), typeof(object)))
            {
                if (!Serialization.IsSerialized(f) || !obj.TryGetProperty(f.Name, out var v)) continue;
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
            }
        }

        static object Read(JsonElement v, Type t, object current)
        {
            if (t == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? null : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (t.IsPrimitive || t.IsEnum)
            {
                double d = v.ValueKind == JsonValueKind.Number ? v.GetDouble()
                    : v.ValueKind == JsonValueKind.String && double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var p) ? p : 0;
                if (t.IsEnum) return Enum.ToObject(t, (long)d);
                if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(d, t);
                return Convert.ChangeType(Math.Truncate(d), t);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (var x in v.EnumerateArray()) list.Add(Read(x, e, null));
                if (!t.IsArray) return list;
                var arr = Array.CreateInstance(e, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (v.ValueKind != JsonValueKind.Object) return current ?? Activator.CreateInstance(t, true);
            object o = current ?? Activator.CreateInstance(t, true);
            Populate(o, v);
            return o;
        }
    }
}
