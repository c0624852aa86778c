using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Text;

[assembly: InternalsVisibleTo("LANRITRO.Tests")]

namespace LicenseCommon
{
    /// <summary>
    /// Packs text as Base64 of its gzipped UTF-8 bytes, and back.
    /// </summary>
    internal static class StringCompressor
    {
        public static string Compress(this string text)
        {
            using (var compressed = new MemoryStream())
            {
                // The gzip stream is closed before ToArray, so its last block and footer are written.
                using (var zip = new GZipStream(compressed, CompressionMode.Compress, true))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    zip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(compressed.ToArray());
            }
        }

        public static string Decompress(this string compressedText)
        {
            using (var zip = new GZipStream(new MemoryStream(Convert.FromBase64String(compressedText)), CompressionMode.Decompress))
            using (var reader = new StreamReader(zip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
