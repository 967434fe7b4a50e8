// Stand-in for the JSONObject script that the Unity project held: the game's JSON reader and writer.
// Written from its callers in src/, with only the members they use. A value is null, a string, a
// number, a bool, an object (fields kept in the order they were read or added) or an array. Text is
// read with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, BOOL, OBJECT, ARRAY }

    public Type type { get; private set; }

    private string _text;                                     // STRING: the value; NUMBER: its JSON text
    private bool _bool;                                       // BOOL
    private readonly List<string> _names = new List<string>(); // OBJECT: field names, parallel to _items
    private readonly List<JSONObject> _items = new List<JSONObject>(); // OBJECT: values; ARRAY: elements

    /// <summary>An empty object, ready for AddField.</summary>
    public JSONObject()
    {
        type = Type.OBJECT;
    }

    /// <summary>Reads JSON text. Empty or malformed text gives a null value (IsNull).</summary>
    public JSONObject(string json)
    {
        type = Type.NULL;
        if (string.IsNullOrWhiteSpace(json)) return;
        JSONObject read;
        try
        {
            // A byte-order mark left by a text file is skipped.
            using (JsonDocument doc = JsonDocument.Parse(json.TrimStart('\uFEFF')))
                read = Read(doc.RootElement);
        }
        catch (Exception e) when (e is JsonException || e is FormatException)
        {
            Console.Error.WriteLine("JSONObject: not valid JSON (" + e.Message + "): " + json);
            return;
        }
        type = read.type;
        _text = read._text;
        _bool = read._bool;
        _names.AddRange(read._names);
        _items.AddRange(read._items);
    }

    private JSONObject(Type type, string text = null, bool flag = false)
    {
        this.type = type;
        _text = text;
        _bool = flag;
    }

    private static JSONObject Number(string jsonText) => new JSONObject(Type.NUMBER, jsonText);

    // ---- reading values ----

    /// <summary>The first field with this name, or null when the object has none (or this is no object).</summary>
    public JSONObject this[string key]
    {
        get
        {
            if (type != Type.OBJECT) return null;
            int at = _names.IndexOf(key);
            return at < 0 ? null : _items[at];
        }
    }

    /// <summary>The element at index (an object's index-th field value).</summary>
    public JSONObject this[int index] => _items[index];

    public bool IsNull => type == Type.NULL;

    /// <summary>A string's value; a number's or bool's JSON text; null for null, objects and arrays.</summary>
    public string str
    {
        get
        {
            switch (type)
            {
                case Type.STRING:
                case Type.NUMBER: return _text;
                case Type.BOOL: return _bool ? "true" : "false";
                default: return null;
            }
        }
    }

    /// <summary>A number, or a string holding one, as a whole number (fractions cut off); else 0.</summary>
    public long i
    {
        get
        {
            if (type != Type.NUMBER && type != Type.STRING) return 0;
            string s = _text.Trim();
            if (long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long whole)) return whole;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return (long)d;
            return 0;
        }
    }

    /// <summary>A number, or a string holding one, as a float; else 0.</summary>
    public float f
    {
        get
        {
            if (type != Type.NUMBER && type != Type.STRING) return 0;
            return float.TryParse(_text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0;
        }
    }

    /// <summary>A bool's value; false for anything else.</summary>
    public bool b => type == Type.BOOL && _bool;

    /// <summary>(bool)jo reads the value as b does; a missing field (null) reads false.</summary>
    public static explicit operator bool(JSONObject jo) => jo != null && jo.b;

    /// <summary>Number of fields of an object or elements of an array; 0 otherwise.</summary>
    public int Count => type == Type.OBJECT || type == Type.ARRAY ? _items.Count : 0;

    /// <summary>An object's field names in order (a copy); empty for anything else.</summary>
    public List<string> keys => type == Type.OBJECT ? new List<string>(_names) : new List<string>();

    /// <summary>An array's elements, or an object's field values, in order (a copy); empty for anything else.</summary>
    public List<JSONObject> list => new List<JSONObject>(_items);

    public bool HasField(string key) => type == Type.OBJECT && _names.Contains(key);

    // ---- building objects ----

    // A field is appended even when the name is already there (callers RemoveField first to replace).
    public void AddField(string key, JSONObject value) => Append(key, value ?? new JSONObject(Type.NULL));
    public void AddField(string key, string value) => Append(key, value == null ? new JSONObject(Type.NULL) : new JSONObject(Type.STRING, value));
    public void AddField(string key, int value) => Append(key, Number(value.ToString(CultureInfo.InvariantCulture)));
    public void AddField(string key, long value) => Append(key, Number(value.ToString(CultureInfo.InvariantCulture)));
    public void AddField(string key, bool value) => Append(key, new JSONObject(Type.BOOL, null, value));

    private void Append(string key, JSONObject value)
    {
        if (type == Type.NULL) type = Type.OBJECT; // a null value becomes an object when given a field
        if (type != Type.OBJECT) throw new InvalidOperationException("JSONObject: AddField on a " + type + " value");
        _names.Add(key);
        _items.Add(value);
    }

    /// <summary>Removes every field with this name.</summary>
    public void RemoveField(string key)
    {
        if (type != Type.OBJECT) return;
        for (int at = _names.Count - 1; at >= 0; at--)
        {
            if (_names[at] != key) continue;
            _names.RemoveAt(at);
            _items.RemoveAt(at);
        }
    }

    // ---- writing ----

    /// <summary>Compact JSON text; a string value prints quoted and escaped.</summary>
    public override string ToString()
    {
        var sb = new StringBuilder();
        Write(sb);
        return sb.ToString();
    }

    private void Write(StringBuilder sb)
    {
        switch (type)
        {
            case Type.NULL: sb.Append("null"); break;
            case Type.BOOL: sb.Append(_bool ? "true" : "false"); break;
            case Type.NUMBER: sb.Append(_text); break;
            case Type.STRING: WriteString(sb, _text); break;
            case Type.ARRAY:
                sb.Append('[');
                for (int at = 0; at < _items.Count; at++)
                {
                    if (at > 0) sb.Append(',');
                    _items[at].Write(sb);
                }
                sb.Append(']');
                break;
            case Type.OBJECT:
                sb.Append('{');
                for (int at = 0; at < _items.Count; at++)
                {
                    if (at > 0) sb.Append(',');
                    WriteString(sb, _names[at]);
                    sb.Append(':');
                    _items[at].Write(sb);
                }
                sb.Append('}');
                break;
        }
    }

    private static void WriteString(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                default:
                    if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }

    // ---- reading text ----

    /// <summary>A value read by System.Text.Json, in this class's form.</summary>
    private static JSONObject Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var obj = new JSONObject();
                foreach (JsonProperty field in e.EnumerateObject()) obj.Append(field.Name, Read(field.Value));
                return obj;
            case JsonValueKind.Array:
                var arr = new JSONObject(Type.ARRAY);
                foreach (JsonElement item in e.EnumerateArray()) arr._items.Add(Read(item));
                return arr;
            case JsonValueKind.String: return new JSONObject(Type.STRING, e.GetString());
            case JsonValueKind.True: return new JSONObject(Type.BOOL, null, true);
            case JsonValueKind.False: return new JSONObject(Type.BOOL, null, false);
            case JsonValueKind.Number:
                // Kept as a canonical text: a whole number as written (if it fits a long), otherwise the
                // shortest text that reads back as the same double.
                if (e.TryGetInt64(out long n)) return Number(n.ToString(CultureInfo.InvariantCulture));
                double d = double.Parse(e.GetRawText(), NumberStyles.Float, CultureInfo.InvariantCulture);
                if (double.IsInfinity(d)) throw new FormatException("number out of range: " + e.GetRawText());
                return Number(d.ToString("R", CultureInfo.InvariantCulture));
            default: return new JSONObject(Type.NULL);
        }
    }
}
