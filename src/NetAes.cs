/*
 * Builds a string from one fixed nonce and a key, then pulls pieces out of it by splitting on A.
 * getStr appends the nonce and four more copies, each extending the one before with a bar and the
 * key. getVal1 and getVal2 return the first and second segments of that text after every AA pair
 * has been collapsed to a single A.
 */
using System.Text;
using UnityEngine;

public class NetAes : MonoBehaviour
{
    public static StringBuilder getStr()
    {
        StringBuilder str = new StringBuilder();
        string nonce_str = "placeholder_val1AAplaceholder_val2AAplaceholder_val3AAplaceholder_val4";
        str.Append(nonce_str);
        string key = getKEY();
        nonce_str = nonce_str + "|" + key;
        str.Append(nonce_str);
        nonce_str = nonce_str + "|" + key;
        str.Append(nonce_str);
        nonce_str = nonce_str + "|" + key;
        str.Append(nonce_str);
        nonce_str = nonce_str + "|" + key;
        str.Append(nonce_str);
        return str;
    }

    /// <summary>
    /// 动态密钥生成方法
    /// </summary>
    /// <returns></returns>
    private static string getKEY()
    {
        string kEY = "placeholder_key";
        return kEY;
    }
    public static string getVal1()
    {
        StringBuilder str = getStr();
        string[] split = str.ToString().Replace("AA", "A").Split('A');
        return split[0];
    }
    public static string getVal2()
    {
        StringBuilder str = getStr();
        string[] split = str.ToString().Replace("AA", "A").Split('A');
        return split[1];
    }
}
