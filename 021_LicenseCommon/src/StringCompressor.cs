namespace LicenseCommon
{
    /// <summary>
    /// Both methods return null for any input.
    /// </summary>
    internal static class StringCompressor
    {
        public static string Compress(this string text)
        {
            return null;
        }

        public static string Decompress(this string compressedText)
        {
            return null;
        }
    }
}
