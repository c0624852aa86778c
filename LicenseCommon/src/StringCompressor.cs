using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("LANRITRO.Tests")]

namespace LicenseCommon
{
    /// <summary>
    /// Packs text as Base64 of its compressed UTF-8 bytes, and back, with LANRITRO.Extensions.
    /// </summary>
    internal static class StringCompressor
    {
        public static string Compress(this string text)
        {
            return LANRITRO.Extensions.StringExtensions.Compress(text);
        }

        public static string Decompress(this string compressedText)
        {
            return LANRITRO.Extensions.StringExtensions.Decompress(compressedText);
        }
    }
}
