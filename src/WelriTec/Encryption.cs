/*
 * Converts strings and byte arrays to and from DES ciphertext using one fixed key and IV held in
 * static fields. Every public method first calls init, which builds the shared encryptor and
 * decryptor once and reuses them for later calls. String methods pass through UTF-8 and Base64,
 * while the byte and stream methods work on raw bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WelriTec
{
    public sealed class Encryption
    {
        private static byte[] _key = { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };
        private static byte[] _IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
        /// <summary>
        /// Created by init on first use, so each public method must call init before reading these.
        /// </summary>
        private static ICryptoTransform decryptor;
        private static ICryptoTransform encryptor;
        private static bool initDone = false;

        private Encryption() { }

        private static void init()
        {
            if (initDone) return;

            DESCryptoServiceProvider encrypter = new DESCryptoServiceProvider();
            decryptor = encrypter.CreateDecryptor(_key, _IV);
            encryptor = encrypter.CreateEncryptor(_key, _IV);

            initDone = true;
        }

        public static string Decrypt(string data)
        {
            init();
            // Expects Base64 of bytes made by Encrypt(string); FlushFinalBlock writes the last
            // padded block into ms before it is read.
            byte[] srctext = Convert.FromBase64String(data);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write);
            cs.Write(srctext, 0, srctext.Length);
            cs.FlushFinalBlock();
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static string Encrypt(string data)
        {
            init();
            byte[] src = Encoding.UTF8.GetBytes(data);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
            cs.Write(src, 0, src.Length);
            cs.FlushFinalBlock();
            return Convert.ToBase64String(ms.ToArray());
        }

        public static Stream Decrypt(byte[] input)
        {
            init();
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write);
            cs.Write(input, 0, input.Length);
            cs.FlushFinalBlock();
            // Rewinds so the caller reads the plaintext from its start.
            ms.Position = 0;
            return ms;
        }

        public static Stream Decrypt(Stream ms)
        {
            init();
            // In write mode, bytes the caller writes into the returned stream are decrypted and
            // passed on to ms.
            CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write);

            return cs;
        }

        public static Byte[] Encrypt(Byte[] input)
        {
            init();
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
            cs.Write(input, 0, input.Length);
            cs.FlushFinalBlock();
            return ms.ToArray();
        }
    }
}
