/*
 * Computes MD5 hex digests and encrypts strings with RijndaelManaged. The key is the 16-byte MD5
 * of a passphrase, which with the default 128-bit block, CBC mode and PKCS7 padding amounts to
 * AES-128. Each encryption draws a fresh random IV and returns Base64 of the IV followed by the
 * ciphertext. Decryption reads those first 16 bytes back as the IV, so only DecryptString with the
 * same passphrase can read the output. The one-argument overloads use the shared static
 * Secret_key, and the two-argument ones take the passphrase from the caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace TabStripApp.Classes
{
    class Security
    {
        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters; "x2" pads each byte
        /// to two digits, so 0x0A becomes "0a" and not "a". A null argument throws from GetBytes.
        /// </summary>
        public static string GetMD5(string plaintext)
        {
            string result = "";
            // MD5 message-digest algorithm is a widely used cryptographic hash function with a 128-bit hash value
            MD5 CryptoHashMD5 = new MD5CryptoServiceProvider();
            byte[] b_plaintext = Encoding.UTF8.GetBytes(plaintext);
            b_plaintext = CryptoHashMD5.ComputeHash(b_plaintext);
            foreach (byte b in b_plaintext) result += b.ToString("x2");
            return result;
        }

        /// <summary>
        /// Public and mutable: assigning it changes the key for the one-argument overloads, and
        /// strings encrypted before the change no longer decrypt with them.
        /// </summary>
        public static string Secret_key = "<secret-key>";
        public static string EncryptString(string Value)
        {
            RijndaelManaged Key = new RijndaelManaged();
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            // MD5 yields 16 bytes for any passphrase length; that is a valid Rijndael key size and
            // selects a 128-bit key.
            byte[] KeyBytes = HashProvider.ComputeHash(Encoding.UTF8.GetBytes(Secret_key));
            HashProvider.Clear();
            Key.Key = KeyBytes;
            // A new random IV per call makes the same input encrypt differently each time; it is
            // written to the stream first so decryption can recover it.
            Key.GenerateIV();
            byte[] IV = Key.IV;
            MemoryStream MemStream = new MemoryStream();
            MemStream.Write(IV, 0, IV.Length);
            CryptoStream cryptoStream = new CryptoStream(MemStream, Key.CreateEncryptor(), CryptoStreamMode.Write);
            byte[] Text = Encoding.UTF8.GetBytes(Value);
            cryptoStream.Write(Text, 0, Text.Length);
            // FlushFinalBlock writes the last padded block, which reading the MemoryStream earlier
            // would miss. Example: 5 UTF-8 bytes pad to one 16-byte block, so 16 IV + 16 cipher
            // bytes = 32 bytes, or 44 Base64 characters.
            cryptoStream.FlushFinalBlock();
            byte[] CryptoText = MemStream.ToArray();
            cryptoStream.Close();
            Key.Clear();
            return Convert.ToBase64String(CryptoText);
        }
        public static string DecryptString(string Value)
        {
            RijndaelManaged Key = new RijndaelManaged();
            // Named KeySize, but it is the IV length, matching the 16-byte block size used when
            // encrypting.
            int KeySize = 16;
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            byte[] KeyBytes = HashProvider.ComputeHash(Encoding.UTF8.GetBytes(Secret_key));
            HashProvider.Clear();
            // Input that is not valid Base64 throws FormatException here; a wrong key or altered
            // data usually fails later on padding with a CryptographicException.
            byte[] CryptoText = Convert.FromBase64String(Value);
            MemoryStream MemStream = new MemoryStream(CryptoText);
            byte[] IV = new byte[KeySize];
            MemStream.Read(IV, 0, KeySize);
            Key.IV = IV;
            Key.Key = KeyBytes;
            CryptoStream cryptoStream = new CryptoStream(MemStream, Key.CreateDecryptor(), CryptoStreamMode.Read);
            // Padding makes the ciphertext longer than the plaintext, so total length minus the IV
            // leaves room. In the 32-byte example the buffer is 16 bytes, DecryptedCount is 5, and
            // that count limits the decoded string.
            byte[] Text = new byte[MemStream.Length - KeySize];
            int DecryptedCount = cryptoStream.Read(Text, 0, Text.Length);
            cryptoStream.Close();
            Key.Clear();
            return Encoding.UTF8.GetString(Text, 0, DecryptedCount);
        }


        /// <summary>
        /// Same steps and output layout as the one-argument version, but the key is the MD5 of SK,
        /// so DecryptString must be given the identical SK.
        /// </summary>
        public static string EncryptString(string Value, string SK)
        {
            RijndaelManaged Key = new RijndaelManaged();
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            byte[] KeyBytes = HashProvider.ComputeHash(Encoding.UTF8.GetBytes(SK));
            HashProvider.Clear();
            Key.Key = KeyBytes;
            Key.GenerateIV();
            byte[] IV = Key.IV;
            MemoryStream MemStream = new MemoryStream();
            MemStream.Write(IV, 0, IV.Length);
            CryptoStream cryptoStream = new CryptoStream(MemStream, Key.CreateEncryptor(), CryptoStreamMode.Write);
            byte[] Text = Encoding.UTF8.GetBytes(Value);
            cryptoStream.Write(Text, 0, Text.Length);
            cryptoStream.FlushFinalBlock();
            byte[] CryptoText = MemStream.ToArray();
            cryptoStream.Close();
            Key.Clear();
            return Convert.ToBase64String(CryptoText);
        }
        public static string DecryptString(string Value, string SK)
        {
            RijndaelManaged Key = new RijndaelManaged();
            int KeySize = 16;
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            byte[] KeyBytes = HashProvider.ComputeHash(Encoding.UTF8.GetBytes(SK));
            HashProvider.Clear();
            byte[] CryptoText = Convert.FromBase64String(Value);
            MemoryStream MemStream = new MemoryStream(CryptoText);
            byte[] IV = new byte[KeySize];
            MemStream.Read(IV, 0, KeySize);
            Key.IV = IV;
            Key.Key = KeyBytes;
            CryptoStream cryptoStream = new CryptoStream(MemStream, Key.CreateDecryptor(), CryptoStreamMode.Read);
            byte[] Text = new byte[MemStream.Length - KeySize];
            int DecryptedCount = cryptoStream.Read(Text, 0, Text.Length);
            cryptoStream.Close();
            Key.Clear();
            return Encoding.UTF8.GetString(Text, 0, DecryptedCount);
        }

    }
}
