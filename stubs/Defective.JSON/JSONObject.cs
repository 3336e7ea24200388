// Replacement for the Defective.JSON library (stubs/Defective.JSON), which no registry serves: a
// small working JSONObject written from its callers in this code base. Parsing is handed to
// System.Text.Json; the tree is built from what it reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Defective.JSON
{
    public class JSONObject
    {
        public enum Type { Null, String, Number, Object, Array, Bool }

        public delegate void FieldNotFound(string name);

        public Type type;
        /// <summary>
        /// The entries of an array, or the values of an object in the order of keys.
        /// </summary>
        public List<JSONObject> list;
        public List<string> keys;
        private string stringValue;
        private bool boolValue;
        // Numbers keep an integer and a float view; isInteger tells whether the integer one is exact.
        private bool isInteger;
        private long longValue;
        private float numberValue;

        public JSONObject() : this(Type.Object) { }

        public JSONObject(Type type)
        {
            Init(type);
        }

        /// <summary>
        /// Text that is not JSON is logged and gives a null object.
        /// </summary>
        public JSONObject(string json)
        {
            try
            {
                using JsonDocument document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
                Read(document.RootElement);
            }
            catch (JsonException e)
            {
                Debug.LogError($"JSONObject: cannot parse \"{json}\": {e.Message}");
                Init(Type.Null);
            }
        }

        private void Init(Type type)
        {
            this.type = type;
            list = type == Type.Object || type == Type.Array ? new List<JSONObject>() : null;
            keys = type == Type.Object ? new List<string>() : null;
        }

        private void Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Init(Type.Object);
                    foreach (JsonProperty property in element.EnumerateObject())
                        AddField(property.Name, Child(property.Value));
                    break;
                case JsonValueKind.Array:
                    Init(Type.Array);
                    foreach (JsonElement item in element.EnumerateArray())
                        Add(Child(item));
                    break;
                case JsonValueKind.String:
                    type = Type.String;
                    stringValue = element.GetString();
                    break;
                case JsonValueKind.Number:
                    type = Type.Number;
                    isInteger = element.TryGetInt64(out longValue);
                    numberValue = isInteger ? longValue : (float)element.GetDouble();
                    break;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    type = Type.Bool;
                    boolValue = element.GetBoolean();
                    break;
                default:
                    Init(Type.Null);
                    break;
            }
        }

        /// <summary>
        /// A JSON null inside an array or object is kept as a null entry, so lengths hold.
        /// </summary>
        private static JSONObject Child(JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.Null)
                return null;
            JSONObject child = new JSONObject(Type.Null);
            child.Read(element);
            return child;
        }

        public int count => list?.Count ?? 0;
        public bool isArray => type == Type.Array;
        public bool isObject => type == Type.Object;
        public int intValue => isInteger ? (int)longValue : (int)numberValue;
        public float floatValue => numberValue;

        public JSONObject this[int index] => list[index];

        public JSONObject this[string index]
        {
            get
            {
                int i = keys?.IndexOf(index) ?? -1;
                return i < 0 ? null : list[i];
            }
        }

        /// <summary>
        /// This stub needs an array already; here a Null object has no list and throws. The
        /// library's Add first turns any receiver that is not an array into an array.
        /// </summary>
        public void Add(JSONObject jsonObject) => list.Add(jsonObject);

        /// <summary>
        /// This stub needs an object already; on a Null or array receiver keys is null and the call
        /// throws. The library's AddField first turns such a receiver into an object.
        /// </summary>
        public void AddField(string name, JSONObject jsonObject)
        {
            keys.Add(name);
            list.Add(jsonObject);
        }

        public void AddField(string name, string value) => AddField(name, new JSONObject(Type.String) { stringValue = value });
        public void AddField(string name, int value) => AddField(name, (long)value);
        public void AddField(string name, long value) => AddField(name, new JSONObject(Type.Number) { isInteger = true, longValue = value, numberValue = value });
        public void AddField(string name, float value) => AddField(name, new JSONObject(Type.Number) { numberValue = value });

        public bool HasField(string name) => keys != null && keys.Contains(name);

        public JSONObject GetField(string name) => this[name];

        /// <summary>
        /// Sets field when name holds a value of the kind (any kind when kind is null).
        /// </summary>
        private bool Try<T>(string name, Type? kind, Func<JSONObject, T> read, ref T field)
        {
            JSONObject found = this[name];
            if (found == null || (kind != null && found.type != kind))
                return false;
            field = read(found);
            return true;
        }

        private bool TryOr<T>(string name, Type? kind, Func<JSONObject, T> read, out T field, T fallback)
        {
            field = fallback;
            return Try(name, kind, read, ref field);
        }

        private static bool Report(bool found, string name, FieldNotFound fail)
        {
            if (!found)
                fail?.Invoke(name);
            return found;
        }

        private bool TryColor(string name, ref Color field)
        {
            string html = null;
            if (!Try(name, Type.String, j => j.stringValue, ref html) || !ColorUtility.TryParseHtmlString(html, out Color color))
                return false;
            field = color;
            return true;
        }

        public bool GetField(ref bool field, string name, FieldNotFound fail = null) => Report(Try(name, Type.Bool, j => j.boolValue, ref field), name, fail);
        public bool GetField(ref int field, string name, FieldNotFound fail = null) => Report(Try(name, Type.Number, j => j.intValue, ref field), name, fail);
        public bool GetField(ref float field, string name, FieldNotFound fail = null) => Report(Try(name, Type.Number, j => j.floatValue, ref field), name, fail);
        public bool GetField(ref string field, string name, FieldNotFound fail = null) => Report(Try(name, Type.String, j => j.stringValue, ref field), name, fail);
        public bool GetField(ref JSONObject field, string name, FieldNotFound fail = null) => Report(Try(name, null, j => j, ref field), name, fail);
        public bool GetField(ref Color field, string name, FieldNotFound fail = null) => Report(TryColor(name, ref field), name, fail);

        public bool GetField(ref bool field, string name, bool fallback) => TryOr(name, Type.Bool, j => j.boolValue, out field, fallback);
        public bool GetField(out int field, string name, int fallback) => TryOr(name, Type.Number, j => j.intValue, out field, fallback);
        public bool GetField(ref long field, string name, long fallback) => TryOr(name, Type.Number, j => j.isInteger ? j.longValue : (long)j.numberValue, out field, fallback);
        public bool GetField(ref float field, string name, float fallback) => TryOr(name, Type.Number, j => j.floatValue, out field, fallback);
        public bool GetField(out string field, string name, string fallback) => TryOr(name, Type.String, j => j.stringValue, out field, fallback);
        public bool GetField(out JSONObject field, string name, JSONObject fallback) => TryOr(name, null, j => j, out field, fallback);
        public bool GetField(ref int[] field, string name, int[] fallback) => TryOr(name, Type.Array, j => j.list.Select(entry => entry?.intValue ?? 0).ToArray(), out field, fallback);
        public bool GetField(ref string[] field, string name, string[] fallback) => TryOr(name, Type.Array, j => j.list.Select(entry => entry?.stringValue).ToArray(), out field, fallback);

        public bool GetField(ref Color field, string name, Color fallback)
        {
            field = fallback;
            return TryColor(name, ref field);
        }

        /// <summary>
        /// Compact JSON text.
        /// </summary>
        public override string ToString()
        {
            switch (type)
            {
                case Type.Object:
                    return "{" + string.Join(",", keys.Select((key, i) => JsonSerializer.Serialize(key) + ":" + Text(list[i]))) + "}";
                case Type.Array:
                    return "[" + string.Join(",", list.Select(Text)) + "]";
                case Type.String:
                    return JsonSerializer.Serialize(stringValue);
                case Type.Number:
                    return isInteger ? longValue.ToString(CultureInfo.InvariantCulture) : numberValue.ToString("R", CultureInfo.InvariantCulture);
                case Type.Bool:
                    return boolValue ? "true" : "false";
                default:
                    return "null";
            }
        }

        private static string Text(JSONObject value) => value == null ? "null" : value.ToString();
    }
}
