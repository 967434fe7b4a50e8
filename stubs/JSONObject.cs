// Stand-in for the JSONObject script that the Unity project held: the game's JSON reader and writer.
// Written from its callers in src/, with only the members they use. A value is null, a string, a
// number, a bool, an object (fields kept in the order they were read or added) or an array.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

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
            read = new Reader(json).ReadDocument();
        }
        catch (FormatException e)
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

    private sealed class Reader
    {
        private readonly string _s;
        private int _at;

        public Reader(string s)
        {
            _s = s;
            if (_s.Length > 0 && _s[0] == '\uFEFF') _at = 1; // a byte-order mark left by a text file
        }

        public JSONObject ReadDocument()
        {
            JSONObject value = ReadValue();
            SkipSpace();
            if (_at < _s.Length) throw Error("text after the value");
            return value;
        }

        private FormatException Error(string what) => new FormatException(what + " at " + _at);

        private void SkipSpace()
        {
            while (_at < _s.Length && (_s[_at] == ' ' || _s[_at] == '\t' || _s[_at] == '\n' || _s[_at] == '\r')) _at++;
        }

        private JSONObject ReadValue()
        {
            SkipSpace();
            if (_at >= _s.Length) throw Error("missing value");
            char c = _s[_at];
            switch (c)
            {
                case '{': return ReadObject();
                case '[': return ReadArray();
                case '"': return new JSONObject(Type.STRING, ReadString());
                case 't': ReadWord("true"); return new JSONObject(Type.BOOL, null, true);
                case 'f': ReadWord("false"); return new JSONObject(Type.BOOL, null, false);
                case 'n': ReadWord("null"); return new JSONObject(Type.NULL);
                default:
                    if (c == '-' || (c >= '0' && c <= '9')) return ReadNumber();
                    throw Error("unexpected '" + c + "'");
            }
        }

        private void ReadWord(string word)
        {
            if (string.CompareOrdinal(_s, _at, word, 0, word.Length) != 0) throw Error("expected " + word);
            _at += word.Length;
        }

        private JSONObject ReadObject()
        {
            var obj = new JSONObject();
            _at++; // '{'
            SkipSpace();
            if (_at < _s.Length && _s[_at] == '}') { _at++; return obj; }
            while (true)
            {
                SkipSpace();
                if (_at >= _s.Length || _s[_at] != '"') throw Error("expected a field name");
                string key = ReadString();
                SkipSpace();
                if (_at >= _s.Length || _s[_at] != ':') throw Error("expected ':'");
                _at++;
                obj.Append(key, ReadValue());
                SkipSpace();
                if (_at >= _s.Length) throw Error("unclosed object");
                if (_s[_at] == ',') { _at++; continue; }
                if (_s[_at] == '}') { _at++; return obj; }
                throw Error("expected ',' or '}'");
            }
        }

        private JSONObject ReadArray()
        {
            var arr = new JSONObject(Type.ARRAY);
            _at++; // '['
            SkipSpace();
            if (_at < _s.Length && _s[_at] == ']') { _at++; return arr; }
            while (true)
            {
                arr._items.Add(ReadValue());
                SkipSpace();
                if (_at >= _s.Length) throw Error("unclosed array");
                if (_s[_at] == ',') { _at++; continue; }
                if (_s[_at] == ']') { _at++; return arr; }
                throw Error("expected ',' or ']'");
            }
        }

        private string ReadString()
        {
            _at++; // opening quote
            var sb = new StringBuilder();
            while (true)
            {
                if (_at >= _s.Length) throw Error("unclosed string");
                char c = _s[_at++];
                if (c == '"') return sb.ToString();
                if (c < ' ') throw Error("control character in a string");
                if (c != '\\') { sb.Append(c); continue; }
                if (_at >= _s.Length) throw Error("unclosed string");
                char e = _s[_at++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        if (_at + 4 > _s.Length
                            || !int.TryParse(_s.AsSpan(_at, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int code))
                            throw Error("bad \\u escape");
                        sb.Append((char)code); // a surrogate pair arrives as two escapes, one half each
                        _at += 4;
                        break;
                    default: throw Error("bad escape \\" + e);
                }
            }
        }

        private JSONObject ReadNumber()
        {
            int start = _at;
            if (_s[_at] == '-') _at++;
            if (_at < _s.Length && _s[_at] == '0') _at++;
            else if (!Digits()) throw Error("bad number");
            bool whole = true;
            if (_at < _s.Length && _s[_at] == '.')
            {
                _at++;
                whole = false;
                if (!Digits()) throw Error("bad number");
            }
            if (_at < _s.Length && (_s[_at] == 'e' || _s[_at] == 'E'))
            {
                _at++;
                whole = false;
                if (_at < _s.Length && (_s[_at] == '+' || _s[_at] == '-')) _at++;
                if (!Digits()) throw Error("bad number");
            }
            string text = _s.Substring(start, _at - start);
            // Kept as a canonical text: a whole number as written (if it fits a long), otherwise the
            // shortest text that reads back as the same double.
            if (whole && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long n))
                return Number(n.ToString(CultureInfo.InvariantCulture));
            double d = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (double.IsInfinity(d)) throw Error("number out of range");
            return Number(d.ToString("R", CultureInfo.InvariantCulture));
        }

        private bool Digits()
        {
            int start = _at;
            while (_at < _s.Length && _s[_at] >= '0' && _s[_at] <= '9') _at++;
            return _at > start;
        }
    }
}
