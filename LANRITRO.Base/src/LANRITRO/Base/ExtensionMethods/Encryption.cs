/*
 * Symmetric encryption helpers built on RijndaelManaged with its default settings (CBC mode, PKCS7
 * padding). The byte[] overloads push data through a CryptoStream into a MemoryStream. The string
 * overloads wrap them, turning text into UTF-16 bytes and ciphertext into Base64. GetRijndael
 * builds a new algorithm instance for every call, so calls share no state.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace LANRITRO.Base.ExtensionMethods
{
    public static class Encryption
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Encrypt(this byte[] bytes, byte[] key, byte[] initVector)
        {
            using (Rijndael rijndael = Encryption.GetRijndael(key, initVector))
            using (ICryptoTransform encryptor = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV))
            using (var ms = new MemoryStream())
            using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
            {
                cs.Write(bytes, 0, bytes.Length);
                // Closing the CryptoStream flushes the final padded block into ms; reading ms
                // before this would miss that block.
                cs.Close();
                return ms.ToArray();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Decrypt(this byte[] bytes, byte[] key, byte[] initVector)
        {
            using (Rijndael rijndael = Encryption.GetRijndael(key, initVector))
            using (ICryptoTransform decryptor = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV))
            using (var ms = new MemoryStream())
            using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
            {
                cs.Write(bytes, 0, bytes.Length);
                // Padding is checked when the last block is flushed here, so a wrong key or
                // damaged input can throw CryptographicException at this point.
                cs.Close();
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Both string overloads use Encoding.Unicode, so text encrypted here must be decrypted by
        /// the string Decrypt, not by a UTF-8 reader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Encrypt(this string value, byte[] key, byte[] initVector)
            => Convert.ToBase64String(Encoding.Unicode.GetBytes(value).Encrypt(key, initVector));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decrypt(this string value, byte[] key, byte[] initVector)
            => Encoding.Unicode.GetString(Convert.FromBase64String(value).Decrypt(key, initVector));

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Rijndael GetRijndael(byte[] key, byte[] initVector)
        {
            var rijndael = new RijndaelManaged();
            // A null key or IV keeps the value the instance generated for itself, which differs on
            // each call; a key that is not 16, 24 or 32 bytes throws on assignment.
            if (key != null) rijndael.Key = key;
            if (initVector != null) rijndael.IV = initVector;
            return rijndael;
        }
    }
}
