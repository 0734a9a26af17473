/*
 * Encrypts and decrypts strings and byte arrays with AES in ECB mode, using either the key string
 * configured on the singleton or one supplied by the caller. Strings are encoded as UTF-16 before
 * encryption and returned as Base64, and Decryption reverses both steps. Decryption only reads
 * back text encrypted with the same key as the singleton's.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class CryptoSystem : Singleton<CryptoSystem>
{
    public string m_keyLocal;

    public static string KeyLocal
    {
        get
        {
            return Instance.m_keyLocal;
        }
    }

    /// <summary>
    /// The key is the UTF-8 bytes of the key string, which must come to 16, 24 or 32 bytes or the
    /// assignment throws; assigning Key also resets KeySize to match that length.
    /// </summary>
    private static Aes CreateAes()
    {
        Aes aes = new AesCryptoServiceProvider();

        aes.KeySize = 256;
        aes.Mode = CipherMode.ECB;
        aes.Key = System.Text.Encoding.UTF8.GetBytes(KeyLocal);

        return aes;
    }

    private static Aes CreateAesWithKey(string p_key)
    {
        Aes aes = new AesCryptoServiceProvider();

        aes.KeySize = 256;
        aes.Mode = CipherMode.ECB;
        aes.Key = System.Text.Encoding.UTF8.GetBytes(p_key);

        return aes;
    }

    public static string Encryption(string p_text)
    {
        byte[] clear = Encoding.Unicode.GetBytes(p_text);
        byte[] cipheredBytes = EncryptionBytes(clear);
        return System.Convert.ToBase64String(cipheredBytes);
    }

    public static byte[] EncryptionBytes(byte[] p_input)
    {
        using Aes aes = CreateAes();

        using ICryptoTransform encryptor = aes.CreateEncryptor();
        // TransformFinalBlock pads and encrypts the whole input in a single call.
        return encryptor.TransformFinalBlock(p_input, 0, p_input.Length);
    }

    public static string EncryptionWithKey(string p_text, string p_key)
    {
        byte[] clear = Encoding.Unicode.GetBytes(p_text);

        using Aes aes = CreateAesWithKey(p_key);
        
        using ICryptoTransform encryptor = aes.CreateEncryptor();
        return System.Convert.ToBase64String(encryptor.TransformFinalBlock(clear, 0, clear.Length));
    }

    /// <summary>
    /// Throws on input that is not valid Base64; ciphertext made with a different key typically
    /// fails the padding check when decrypted.
    /// </summary>
    public static string Decryption(string cypherText)
    {
        byte[] encrypted = System.Convert.FromBase64String(cypherText);
        return Encoding.Unicode.GetString(DecryptionBytes(encrypted));
    }

    public static byte[] DecryptionBytes(byte[] p_input)
    {
        using Aes aes = CreateAes();

        using ICryptoTransform decryptor = aes.CreateDecryptor();
        return decryptor.TransformFinalBlock(p_input, 0, p_input.Length);
    }
}
