using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The game's own additions to JSONObject. The server sends some numbers quoted, so ToInt and
/// ToFloat read a number or a string holding one. Like any member call, they throw on a missing
/// field (jo["x"] is null then); a value that holds no number throws FormatException.
/// </summary>
public static class JSONObjectExtend
{
    public static int ToInt(this JSONObject jo)
    {
        string s = NumberText(jo);
        if (long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long whole))
            return checked((int)whole);
        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
            return checked((int)Math.Truncate(d));
        throw new FormatException("not a number: " + jo);
    }

    public static float ToFloat(this JSONObject jo)
    {
        string s = NumberText(jo);
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
            return f;
        throw new FormatException("not a number: " + jo);
    }

    /// <summary>
    /// An object's fields as plain values (string, long, double, bool, null; nested objects and
    /// arrays as Dictionary and List), in field order, as TalkingData takes event parameters.
    /// </summary>
    public static Dictionary<string, object> ToDictionar(this JSONObject jo)
    {
        var dict = new Dictionary<string, object>();
        foreach (string key in jo.keys)
        {
            if (!dict.ContainsKey(key)) dict.Add(key, Plain(jo[key]));
        }
        return dict;
    }

    private static string NumberText(JSONObject jo)
    {
        if (jo.type != JSONObject.Type.NUMBER && jo.type != JSONObject.Type.STRING)
            throw new FormatException("not a number: " + jo);
        return jo.str.Trim();
    }

    private static object Plain(JSONObject v)
    {
        switch (v.type)
        {
            case JSONObject.Type.STRING: return v.str;
            case JSONObject.Type.BOOL: return v.b;
            case JSONObject.Type.NUMBER:
                if (long.TryParse(v.str, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long whole)) return whole;
                return double.Parse(v.str, NumberStyles.Float, CultureInfo.InvariantCulture);
            case JSONObject.Type.OBJECT: return v.ToDictionar();
            case JSONObject.Type.ARRAY:
                var items = new List<object>();
                foreach (JSONObject item in v.list) items.Add(Plain(item));
                return items;
            default: return null;
        }
    }
}
