/*
 * Wraps PlayerPrefs behind one lazily created instance, with typed get and put calls by key.
 */
using UnityEngine;

/// <summary>
/// 本地存储（广告加载状态、流量分组等），存在 PlayerPrefs 中
/// </summary>
public class SharedPreUtils
{
    private static SharedPreUtils instance;

    public static SharedPreUtils GetInstance()
    {
        if (instance == null)
        {
            instance = new SharedPreUtils();
        }

        return instance;
    }

    public void putstring(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    //没有存过时返回null
    public string getstring(string key)
    {
        // HasKey is checked first so a missing key returns null, which callers can tell apart from
        // a stored empty string.
        if (!PlayerPrefs.HasKey(key))
        {
            return null;
        }
        return PlayerPrefs.GetString(key);
    }

    public void putInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public int getInt(string key, int defValue)
    {
        return PlayerPrefs.GetInt(key, defValue);
    }

    //bool 以 putInt 存成 0/1
    public bool getBool(string key, bool defValue)
    {
        // Any stored nonzero int reads as true, and the default becomes 1 or 0 before the lookup;
        // there is no putBool, so flags are written with putInt.
        return PlayerPrefs.GetInt(key, defValue ? 1 : 0) != 0;
    }

    public void putFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public float getFloat(string key, float defValue)
    {
        return PlayerPrefs.GetFloat(key, defValue);
    }

    public void remove(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
}
