// Stand-in for Unity's JsonUtility (engine; not rebuilt): maps JSON keys onto public and [SerializeField] fields by
// exact name (engine value types also by their public properties); Object-typed fields take a Resources path string.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Dictionary<string, FieldInfo>> s_fields = new Dictionary<Type, Dictionary<string, FieldInfo>>();

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // A ScriptableObject type gets a new instance from ScriptableObject.CreateInstance and
            // is then filled here; Unity's FromJson throws for MonoBehaviour and ScriptableObject
            // types and only fills them through FromJsonOverwrite.
            object obj = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : New(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            if (doc.RootElement.ValueKind == JsonValueKind.Object) Fill(objectToOverwrite, doc.RootElement);
        }

        static object New(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? (t.IsValueType ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t))
                : Activator.CreateInstance(t, true);

        static Dictionary<string, FieldInfo> FieldsOf(Type type)
        {
            if (s_fields.TryGetValue(type, out var d)) return d;
            d = new Dictionary<string, FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                    if (!d.ContainsKey(f.Name) && Engine.IsSerializedField(f)) d[f.Name] = f;
            return s_fields[type] = d;
        }

        static void Fill(object obj, JsonElement el)
        {
            var type = obj.GetType();
            var fields = FieldsOf(type);
            foreach (var p in el.EnumerateObject())
            {
                if (fields.TryGetValue(p.Name, out var f))
                {
                    var cur = f.GetValue(obj);
                    f.SetValue(obj, Read(p.Value, f.FieldType, cur));
                }
                else if (type.Assembly == Engine.StubAssembly)
                {
                    var prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                    if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
                        prop.SetValue(obj, Read(p.Value, prop.PropertyType, prop.CanRead ? prop.GetValue(obj) : null));
                }
            }
        }

        static object Read(JsonElement v, Type t, object current)
        {
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.Null ? null : v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (t.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.String) return Enum.Parse(t, v.GetString(), true);
                return Enum.ToObject(t, v.ValueKind == JsonValueKind.Number ? (long)v.GetDouble() : 0L);
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                double d = v.ValueKind == JsonValueKind.Number ? v.GetDouble()
                         : v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture)
                         : v.ValueKind == JsonValueKind.True ? 1 : 0;
                if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return Convert.ChangeType(d, t);
                return Convert.ChangeType(Math.Round(d), t);
            }
            if (typeof(Object).IsAssignableFrom(t))
                return v.ValueKind == JsonValueKind.String ? Resources.Load(v.GetString(), t) : null;
            if (t.IsArray)
            {
                if (v.ValueKind != JsonValueKind.Array) return current;
                var et = t.GetElementType();
                var a = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (var e in v.EnumerateArray()) a.SetValue(Read(e, et, null), i++);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (v.ValueKind != JsonValueKind.Array) return current;
                var et = t.GetGenericArguments()[0];
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in v.EnumerateArray()) l.Add(Read(e, et, null));
                return l;
            }
            if (v.ValueKind != JsonValueKind.Object) return current ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
            object target = current ?? New(t);
            if (t.IsValueType) { object box = target; Fill(box, v); return box; }
            Fill(target, v);
            return target;
        }

        // Engine value types written by these properties only (the others derive from them).
        static readonly Dictionary<Type, string[]> s_props = new Dictionary<Type, string[]>
        {
            [typeof(Rect)] = new[] { "x", "y", "width", "height" },
            [typeof(Bounds)] = new[] { "center", "extents" },
            [typeof(Keyframe)] = new[] { "time", "value", "inTangent", "outTangent" },
            [typeof(AnimationCurve)] = new[] { "keys" },
            [typeof(Gradient)] = new[] { "colorKeys", "alphaKeys", "mode" },
        };

        static void Write(Utf8JsonWriter w, object v, Type t, int depth)
        {
            switch (v)
            {
                case null when typeof(Object).IsAssignableFrom(t) || t == typeof(string): w.WriteNullValue(); return;
                case null when t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)): w.WriteStartArray(); w.WriteEndArray(); return;
                case null: w.WriteStartObject(); w.WriteEndObject(); return;
                case string s: w.WriteStringValue(s); return;
                case bool b: w.WriteBooleanValue(b); return;
                case Enum e: w.WriteNumberValue(Convert.ToInt64(e)); return;
                case float f: w.WriteNumberValue(float.IsFinite(f) ? f : 0f); return;
                case double d: w.WriteNumberValue(double.IsFinite(d) ? d : 0d); return;
                // An Object reference below the top level is written as its Resources path or,
                // failing that, its name; Unity writes Object references as an object holding
                // their instance ID.
                case Object o when depth > 0: if (o == null) w.WriteNullValue(); else w.WriteStringValue(Resources.PathOf(o) ?? o.name); return;
            }
            if (t.IsPrimitive || v is decimal) { w.WriteNumberValue(Convert.ToDecimal(v)); return; }
            if (v is IList list && (t.IsArray || t.IsGenericType))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                foreach (var e in list) Write(w, e, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            w.WriteStartObject();
            if (depth < 10)
            {
                var fields = FieldsOf(v.GetType());
                foreach (var f in fields.Values) { w.WritePropertyName(f.Name); Write(w, f.GetValue(v), f.FieldType, depth + 1); }
                if (v.GetType().Assembly == Engine.StubAssembly && fields.Count == 0)
                {
                    s_props.TryGetValue(v.GetType(), out var only);
                    foreach (var p in v.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                        if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && (only == null || Array.IndexOf(only, p.Name) >= 0))
                        { w.WritePropertyName(p.Name); Write(w, p.GetValue(v), p.PropertyType, depth + 1); }
                }
            }
            w.WriteEndObject();
        }
    }
}
