// Stand-in for the Unity engine's JsonUtility: serialized fields to and from JSON through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object p_object, bool p_pretty = false)
        {
            if (p_object == null) return "";
            MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = p_pretty })) Write(writer, p_object, p_object.GetType());
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string p_json) => (T)FromJson(p_json, typeof(T));
        public static object FromJson(string p_json, Type p_type)
        {
            // Any type is built and filled here, ScriptableObject through CreateInstance, where
            // Unity's FromJson rejects types derived from UnityEngine.Object and only
            // FromJsonOverwrite can fill them.
            object o = Engine.New(p_type);
            FromJsonOverwrite(p_json, o);
            return o;
        }

        public static void FromJsonOverwrite(string p_json, object p_object)
        {
            using (JsonDocument doc = JsonDocument.Parse(p_json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                Fill(doc.RootElement, p_object);
        }

        static Type Element(Type p_type)
        {
            if (p_type.IsArray) return p_type.GetElementType();
            return p_type.IsGenericType && p_type.GetGenericTypeDefinition() == typeof(List<>) ? p_type.GetGenericArguments()[0] : null;
        }

        static bool Supported(Type p_type, bool p_reading)
        {
            if (p_type.IsPrimitive || p_type.IsEnum || p_type == typeof(string)) return true;
            Type element = Element(p_type);
            if (element != null) return Supported(element, p_reading);
            // Fields holding a UnityEngine.Object are left out when writing, where Unity writes
            // them as an instanceID.
            if (typeof(Object).IsAssignableFrom(p_type)) return p_reading && !typeof(GameObject).IsAssignableFrom(p_type) && !typeof(Component).IsAssignableFrom(p_type);
            return p_type.IsValueType || Engine.IsPlainSerializable(p_type);
        }

        static void Write(Utf8JsonWriter p_writer, object p_value, Type p_type)
        {
            if (p_type == typeof(string)) p_writer.WriteStringValue((string)p_value ?? "");
            else if (p_type == typeof(bool)) p_writer.WriteBooleanValue((bool)p_value);
            else if (p_type == typeof(float)) p_writer.WriteNumberValue((float)p_value);
            else if (p_type == typeof(double)) p_writer.WriteNumberValue((double)p_value);
            else if (p_type.IsPrimitive || p_type.IsEnum) p_writer.WriteNumberValue(Convert.ToInt64(p_value));
            else if (Element(p_type) is Type element)
            {
                p_writer.WriteStartArray();
                if (p_value != null) foreach (object x in (IEnumerable)p_value) Write(p_writer, x, element);
                p_writer.WriteEndArray();
            }
            else
            {
                p_writer.WriteStartObject();
                p_value = p_value ?? Engine.New(p_type);
                foreach (FieldInfo f in Engine.Fields(p_type))
                {
                    if (!Supported(f.FieldType, false)) continue;
                    p_writer.WritePropertyName(f.Name);
                    Write(p_writer, f.GetValue(p_value), f.FieldType);
                }
                p_writer.WriteEndObject();
            }
        }

        static void Fill(JsonElement p_json, object p_object)
        {
            if (p_json.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in Engine.Fields(p_object.GetType()))
            {
                bool found = p_json.TryGetProperty(f.Name, out JsonElement v);
                foreach (FormerlySerializedAsAttribute a in f.GetCustomAttributes<FormerlySerializedAsAttribute>())
                    if (!found) found = p_json.TryGetProperty(a.oldName, out v);
                if (found && Supported(f.FieldType, true)) f.SetValue(p_object, Read(v, f.FieldType, f.GetValue(p_object)));
            }
            if (p_object is Object o && p_json.TryGetProperty("name", out JsonElement n) && n.ValueKind == JsonValueKind.String) o.name = n.GetString();
        }

        static object Read(JsonElement p_json, Type p_type, object p_current)
        {
            switch (p_json.ValueKind)
            {
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return p_json.GetBoolean();
                case JsonValueKind.String:
                    string s = p_json.GetString();
                    return p_type.IsEnum ? Enum.Parse(p_type, s) : Convert.ChangeType(s, p_type, CultureInfo.InvariantCulture);
                case JsonValueKind.Number:
                    if (p_type.IsEnum) return Enum.ToObject(p_type, p_json.GetInt64());
                    if (p_type == typeof(float) || p_type == typeof(double)) return Convert.ChangeType(p_json.GetDouble(), p_type);
                    return Convert.ChangeType(p_json.TryGetInt64(out long l) ? l : (long)p_json.GetDouble(), p_type);
                case JsonValueKind.Array:
                    Type element = Element(p_type);
                    IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (JsonElement x in p_json.EnumerateArray()) list.Add(Read(x, element, null));
                    if (!p_type.IsArray) return list;
                    Array array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                case JsonValueKind.Object:
                    object o = p_current == null || p_current is Object ? Engine.New(p_type) : p_current;
                    Fill(p_json, o);
                    return o;
            }
            return p_type.IsValueType ? p_current : null;
        }
    }
}
