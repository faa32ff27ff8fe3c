/*
 * Turns a string into Base64 DES ciphertext and back. It uses the provider's default CBC mode and
 * PKCS7 padding, with one fixed byte array as both key and IV, so Decrypt reverses output from
 * Encrypt under the same bytes. Null or empty input throws in both methods.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class myDESCryptography
{
    /// <summary>
    /// DES takes an 8-byte key and an 8-byte IV, and this one array is passed as both.
    /// </summary>
    private static byte[] bytes = Encoding.ASCII.GetBytes("CHANGEME");

    public static string Encrypt(string originalString)
    {
        if (string.IsNullOrEmpty(originalString))
        {
            throw new ArgumentNullException("The string which needs to be encrypted can not be null.");
        }
        using (DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider())
        using (MemoryStream memoryStream = new MemoryStream())
        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(bytes, bytes), CryptoStreamMode.Write))
        using (StreamWriter writer = new StreamWriter(cryptoStream))
        {
            writer.Write(originalString);
            writer.Flush();
            // FlushFinalBlock writes the padded last block; without it the ciphertext would be cut
            // short and Decrypt would fail.
            cryptoStream.FlushFinalBlock();
            writer.Flush();
            // GetBuffer returns the whole internal buffer, which can be longer than the data
            // written, so only Length bytes are encoded.
            return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
        }
    }

    public static string Decrypt(string cryptedString)
    {
        if (string.IsNullOrEmpty(cryptedString))
        {
            throw new ArgumentNullException("The string which needs to be decrypted can not be null.");
        }
        using (DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider())
        using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString)))
        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(bytes, bytes), CryptoStreamMode.Read))
        using (StreamReader reader = new StreamReader(cryptoStream))
        {
            // StreamReader and StreamWriter both default to UTF-8, so non-ASCII text round-trips.
            // Invalid Base64 throws FormatException, and a wrong key or damaged data usually
            // throws CryptographicException here.
            return reader.ReadToEnd();
        }
    }
}
