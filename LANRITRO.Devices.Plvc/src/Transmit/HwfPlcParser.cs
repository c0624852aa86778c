using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace LANRITRO.Devices.Plvc.Transmit
{
    /// <summary>
    /// Reads the header of a PLC binary: the program text in bytes 8 to 39, the resource text in
    /// bytes 40 to 71 (ASCII, ended by the first zero byte), and the creation time at byte 104 as
    /// seconds since 1970-01-01 UTC (four bytes, low byte first), the place where a download
    /// stamps its time.
    /// </summary>
    public static class HwfPlcParser
    {
        public static readonly uint IndexTextProgram = 8;
        public static readonly uint IndexTextResource = 40;
        public static readonly uint IndexTextEnd = 72;
        public static readonly uint IndexDateTimePlcCreation = 104;

        /// <summary>
        /// True when the data fit the given length limits, their length is a multiple of divisor,
        /// and each given index holds its byte; a null limit is not checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static bool IsValidPlcData(byte[] bytes, Nullable<uint> minlength, Nullable<uint> maxlength, Nullable<uint> divisor, params Tuple<uint, byte>[] indexByteValues)
        {
            if (bytes == null)
                return false;
            if (minlength != null && bytes.Length < minlength)
                return false;
            if (maxlength != null && bytes.Length > maxlength)
                return false;
            if (divisor != null && divisor > 0 && bytes.Length % divisor != 0)
                return false;
            return indexByteValues == null || indexByteValues.All(p => p.Item1 < bytes.Length && bytes[p.Item1] == p.Item2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static string GetTextProgram(byte[] bytes)
        {
            return GetText(bytes, IndexTextProgram, IndexTextResource);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static string GetTextResource(byte[] bytes)
        {
            return GetText(bytes, IndexTextResource, IndexTextEnd);
        }

        /// <summary>
        /// Null when the data are too short or hold no time (0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static Nullable<DateTime> GetDateTimePlcCreation(byte[] bytes)
        {
            byte[] time = GetBytes(bytes, IndexDateTimePlcCreation, IndexDateTimePlcCreation + 4);
            if (time == null || time.Length < 4)
                return null;
            uint seconds = BitConverter.ToUInt32(BitConverter.IsLittleEndian ? time : time.Reverse().ToArray(), 0);
            return seconds == 0 ? (DateTime?)null : new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
        }

        /// <summary>
        /// The ASCII text from indexstart up to indexend (excluded) or the first zero byte, trimmed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static string GetText(byte[] bytes, uint indexstart, uint indexend)
        {
            byte[] part = GetBytes(bytes, indexstart, indexend);
            if (part == null)
                return null;
            int end = Array.IndexOf(part, (byte)0);
            return Encoding.ASCII.GetString(part, 0, end < 0 ? part.Length : end).Trim();
        }

        /// <summary>
        /// The bytes from indexstart up to indexend (excluded), cut at the end of the data; null
        /// when the data do not reach indexstart.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static byte[] GetBytes(byte[] bytes, uint indexstart, uint indexend)
        {
            if (bytes == null || indexstart >= bytes.Length || indexend < indexstart)
                return null;
            uint end = Math.Min(indexend, (uint)bytes.Length);
            return bytes.Skip((int)indexstart).Take((int)(end - indexstart)).ToArray();
        }
    }
}
