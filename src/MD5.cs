/*
 * Returns the MD5 digest of a string's UTF-8 bytes as 32 lower-case hexadecimal characters.
 */
using System;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public static class MD5 
{
    public static string Get(string strToEncrypt)
    {
        var ue = new System.Text.UTF8Encoding();

        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        var md5 = new MD5CryptoServiceProvider();

        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hashed bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Pads each byte to two digits, e.g. 10 gives "a" and then "0a". The 16 bytes give 32
            // characters, so the final PadLeft changes nothing.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

    public static string UserCryptoStr
    {
        get
        {
            // The new StringBuilder is empty, so each read hashes the same input and returns the
            // same digest.
            return GetHashData(new StringBuilder().ToString());
        }
    }

    public static string GetHashData(string pw)
    {
        return Get(pw);
    }
} // end class
