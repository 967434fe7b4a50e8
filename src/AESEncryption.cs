/*
 * Encrypts and decrypts strings with AES-128 in CBC mode with PKCS7 padding, using the key and IV
 * from the two private properties. Ciphertext is carried as Base64 text. Both directions build the
 * key bytes the same way, so AESDecrypt reverses AESEncrypt. The returnNull overloads only decide
 * whether a null result is passed through or replaced by an empty string. The class derives from
 * MonoBehaviour, but every member is static.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public class AESEncryption : MonoBehaviour {

    private static string Key
    {
        get
        {
            return "YOUR_AES_KEY_HERE";

        }
    }

    private static string IV
    {
        get
        {
            return "0000000000000000";
        }
    }


    public static string AESEncrypt(string plainStr)
    {
        RijndaelManaged aes_alg = new RijndaelManaged();

        //设置cipher格式AES-128-CBC
        aes_alg.Mode = CipherMode.CBC;
        aes_alg.Padding = PaddingMode.PKCS7;
        aes_alg.KeySize = 128;
        aes_alg.BlockSize = 128;

        //设置key
        byte[] keyBuffer = System.Text.Encoding.UTF8.GetBytes(Key);
        // The key is always 16 bytes. Longer UTF-8 input is cut, and shorter input leaves trailing
        // zero bytes, e.g. a 20-byte key keeps bytes 0–15, and a 10-byte key is followed by 6 zero
        // bytes.
        byte[] keyContent = new byte[16];
        int num = keyBuffer.Length;
        if (num > keyContent.Length)
        {
            num = keyContent.Length;
        }
        
        Array.Copy(keyBuffer, keyContent, num);
        aes_alg.Key = keyContent;
        //设置iv
        byte[] ivBuffer = System.Text.Encoding.UTF8.GetBytes(IV);
        byte[] iv = new byte[16];
        num = ivBuffer.Length;
        // Array.Copy throws if the IV's UTF-8 bytes exceed 16.
        Array.Copy(ivBuffer, iv, num);
        aes_alg.IV = iv;

        ICryptoTransform encryptor = aes_alg.CreateEncryptor();

        byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(plainStr);

        // The whole input is padded and encrypted in one call. For example, 20 bytes of text pad
        // to 32 bytes of ciphertext, which becomes 44 Base64 characters; input already a multiple
        // of 16 gains a full extra block.
        byte[] resultArray = encryptor.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        //转换为base64编码输出
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string AESEncrypt(string plainStr, bool returnNull)
    {
        string encryptstr = AESEncrypt(plainStr);
        if (returnNull)
        {
            return encryptstr;
        }

        // When returnNull is false, a null result becomes an empty string.
        return encryptstr != null ? encryptstr : string.Empty;
    }

    public static string AESDecrypt(string text)
    {
        RijndaelManaged rijndaelCipher = new RijndaelManaged();

        //设置cipher格式AES-128-CBC
        rijndaelCipher.Mode = CipherMode.CBC;
        rijndaelCipher.Padding = PaddingMode.PKCS7;

        rijndaelCipher.KeySize = 128;
        rijndaelCipher.BlockSize = 128;

        // Input that is not valid Base64 throws FormatException here. Wrong padding after
        // decryption throws CryptographicException.
        byte[] encryptedData = Convert.FromBase64String(text);
        byte[] keyBuffer = System.Text.Encoding.UTF8.GetBytes(Key);
        byte[] keyContent = new byte[16];
        int num = keyBuffer.Length;
        if (num > keyContent.Length)
        {
            num = keyContent.Length;
        }

        Array.Copy(keyBuffer, keyContent, num);

        //设置key
        rijndaelCipher.Key = keyContent;

        //设置iv
        byte[] ivBuffer = System.Text.Encoding.UTF8.GetBytes(IV);
        // The IV bytes are used here as they are, so the IV string must encode to exactly 16
        // bytes, or setting it throws.
        rijndaelCipher.IV = ivBuffer;

        byte[] plainText = rijndaelCipher.CreateDecryptor().TransformFinalBlock(encryptedData, 0, encryptedData.Length);
        string content = System.Text.Encoding.UTF8.GetString(plainText);

        // Trailing NUL characters are removed from the decoded text.
        return content.TrimEnd('\0');
    }

    public static string AESDecrypt(string encryptStr, bool returnNull)
    {
        string decryptstr = AESDecrypt(encryptStr);
        if (returnNull)
        {
            return decryptstr;
        }

        return decryptstr != null ? decryptstr : string.Empty;
    }
}
