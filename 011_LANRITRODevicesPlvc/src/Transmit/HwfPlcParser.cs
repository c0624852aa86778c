using System;
using System.Runtime.CompilerServices;

namespace LANRITRO.Devices.Plvc.Transmit
{
    public static class HwfPlcParser
    {
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static bool IsValidPlcData(byte[] bytes, Nullable<uint> minlength, Nullable<uint> maxlength, Nullable<uint> divisor, params Tuple<uint, byte>[] indexByteValues)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static string GetTextProgram(byte[] bytes)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static string GetTextResource(byte[] bytes)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static Nullable<DateTime> GetDateTimePlcCreation(byte[] bytes)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static string GetText(byte[] bytes, uint indexstart, uint indexend)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static byte[] GetBytes(byte[] bytes, uint indexstart, uint indexend)
        {
            return null;
        }
    }
}
