using System.Text;

namespace LANRITRO.Extensions;

#region "Bit Functions"

/// <summary>
/// Extensions zu Bits.
/// </summary>
public static class BitFunctions
{
    /// <summary>
    /// Liest ein einzelnes Bit
    /// </summary>
    /// <param name="value">Zu lesendes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <returns>True wenn Bit gesetzt ist</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static bool BitRead(this byte value, byte Bit)
    {
        // Bit must be below 8. Because Bit is a byte, it can never be negative.
        ThrowIfInvalidSize(Bit, 8, nameof(Byte), nameof(Bit));
        return ((value) & (1 << Bit)) != 0;
    }

    /// <summary>
    /// Liest ein einzelnes Bit
    /// </summary>
    /// <param name="value">Zu lesendes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <returns>True wenn Bit gesetzt ist</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static bool BitRead(this sbyte value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 8, nameof(SByte), nameof(Bit));
        // The sbyte is promoted to int with sign extension, but bits 0..7 keep their values.
        return ((value) & (1 << Bit)) != 0;
    }

    /// <summary>
    /// Liest ein einzelnes Bit
    /// </summary>
    /// <param name="value">Zu lesendes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <returns>True wenn Bit gesetzt ist</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static bool BitRead(this ushort value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 16, "UShort", nameof(Bit));
        return ((value) & (1 << Bit)) != 0;
    }

    /// <summary>
    /// Liest ein einzelnes Bit
    /// </summary>
    /// <param name="value">Zu lesendes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <returns>True wenn Bit gesetzt ist</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static bool BitRead(this short value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 16, "Short", nameof(Bit));
        return ((value) & (1 << Bit)) != 0;
    }

    /// <summary>
    /// Liest ein einzelnes Bit
    /// </summary>
    /// <param name="value">Zu lesendes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <returns>True wenn Bit gesetzt ist</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static bool BitRead(this uint value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 32, "UInt", nameof(Bit));
        // The unchecked cast to int keeps the bit pattern, so bit 31 tests against int.MinValue
        // and is still non-zero when set.
        return ((int)(value) & (1 << Bit)) != 0;
    }

    /// <summary>
    /// Liest ein einzelnes Bit
    /// </summary>
    /// <param name="value">Zu lesendes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <returns>True wenn Bit gesetzt ist</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static bool BitRead(this int value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 32, "Int", nameof(Bit));

        return ((value) & (1 << Bit)) != 0;
    }

    /// <summary>
    /// Liest ein einzelnes Bit
    /// </summary>
    /// <param name="value">Zu lesendes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <returns>True wenn Bit gesetzt ist</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static bool BitRead(this ulong value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 64, "ULong", nameof(Bit));

        // The cast to long keeps the bit pattern, so bit 63 is read correctly through the sign
        // bit.
        return (((long)value) & (1L << Bit)) != 0L;
    }

    /// <summary>
    /// Liest ein einzelnes Bit
    /// </summary>
    /// <param name="value">Zu lesendes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <returns>True wenn Bit gesetzt ist</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static bool BitRead(this long value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 64, "Long", nameof(Bit));

        return ((value) & (1L << Bit)) != 0L;
    }

    /// <summary>
    /// Löscht das adressierte Bit
    /// </summary>
    /// <param name="value">gelöschtes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitReset(this ref byte value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 8, nameof(Byte), nameof(Bit));

        // The mask is a negative int, but ANDing it with a byte stays within 0..255, so
        // Convert.ToByte cannot overflow.
        value = Convert.ToByte(value & ~(1 << Bit));
    }

    /// <summary>
    /// Löscht das adressierte Bit
    /// </summary>
    /// <param name="value">gelöschtes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitReset(this ref sbyte value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 8, nameof(SByte), nameof(Bit));

        // For bit 7, (sbyte)(1 << 7) wraps to -128 and its complement is 127, so the AND clears
        // only the sign bit.
        value = Convert.ToSByte(value & ~(sbyte)(1 << Bit));
    }

    /// <summary>
    /// Löscht das adressierte Bit
    /// </summary>
    /// <param name="value">gelöschtes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitReset(this ref ushort value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 16, "UShort", nameof(Bit));

        // The AND with a 0..65535 value stays in ushort range, so the conversion succeeds.
        value = Convert.ToUInt16(value & ~(1 << Bit));
    }

    /// <summary>
    /// Löscht das adressierte Bit
    /// </summary>
    /// <param name="value">gelöschtes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitReset(this ref short value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 16, "Short", nameof(Bit));

        // For bit 15, the short cast wraps to short.MinValue, so the mask clears only the sign
        // bit.
        value = Convert.ToInt16(value & ~(short)(1 << Bit));
    }

    /// <summary>
    /// Löscht das adressierte Bit
    /// </summary>
    /// <param name="value">gelöschtes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitReset(this ref uint value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 32, "UInt", nameof(Bit));

        // The shift is done on uint, so bit 31 needs no signed cast.
        value = value & ~((uint)1 << Bit);
    }

    /// <summary>
    /// Löscht das adressierte Bit
    /// </summary>
    /// <param name="value">gelöschtes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitReset(this ref int value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 32, "Int", nameof(Bit));

        value = value & ~(1 << Bit);
    }

    /// <summary>
    /// Löscht das adressierte Bit
    /// </summary>
    /// <param name="value">gelöschtes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitReset(this ref ulong value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 64, "ULong", nameof(Bit));

        value = value & ~((ulong)1 << Bit);
    }

    /// <summary>
    /// Löscht das adressierte Bit
    /// </summary>
    /// <param name="value">gelöschtes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitReset(this ref long value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 64, "Long", nameof(Bit));

        value = value & ~(1L << Bit);
    }

    /// <summary>
    /// Setzt das adressierte Bit
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitSet(this ref byte value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 8, nameof(Byte), nameof(Bit));

        // ORing a single bit below 8 into a byte stays at most 255, so Convert.ToByte succeeds.
        value = Convert.ToByte(value | (1 << Bit));
    }

    /// <summary>
    /// Setzt das adressierte Bit
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitSet(this ref sbyte value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 8, nameof(SByte), nameof(Bit));

        // For bit 7, the mask is -128, so setting it makes the value negative but keeps it in
        // sbyte range.
        value = Convert.ToSByte(value | (sbyte)(1 << Bit));
    }

    /// <summary>
    /// Setzt das adressierte Bit
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitSet(this ref ushort value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 16, "UShort", nameof(Bit));

        // The result is at most 65535, so Convert.ToUInt16 succeeds.
        value = Convert.ToUInt16(value | (1 << Bit));
    }

    /// <summary>
    /// Setzt das adressierte Bit
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitSet(this ref short value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 16, "Short", nameof(Bit));

        // Setting bit 15 yields a negative short, which still fits Int16.
        value = Convert.ToInt16(value | (short)(1 << Bit));
    }

    /// <summary>
    /// Setzt das adressierte Bit
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitSet(this ref uint value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 32, "UInt", nameof(Bit));

        value = value | ((uint)1 << Bit);
    }

    /// <summary>
    /// Setzt das adressierte Bit
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitSet(this ref int value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 32, "Int", nameof(Bit));

        value = value | (1 << Bit);
    }

    /// <summary>
    /// Setzt das adressierte Bit
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitSet(this ref ulong value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 64, "ULong", nameof(Bit));

        value = value | ((ulong)1 << Bit);
    }

    /// <summary>
    /// Setzt das adressierte Bit
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitSet(this ref long value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 64, "Long", nameof(Bit));

        // The 1 is widened to long before the shift, because an int shift would take the count
        // modulo 32.
        value = value | ((long)1 << Bit);
    }

    /// <summary>
    /// Setzt das gewünschte Bits auf das gewünschtes Status
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <param name="Status">Status als bool</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitSetTo(this ref byte value, byte Bit, bool Status)
    {
        // The range check happens inside BitSet or BitReset, so an out-of-range bit throws in
        // either branch.
        if (Status) { value.BitSet(Bit); }
        else { value.BitReset(Bit); }
    }

    /// <summary>
    /// Setzt das gewünschte Bits auf das gewünschtes Status
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <param name="Status">Status als bool</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitSetTo(this ref sbyte value, byte Bit, bool Status)
    {
        if (Status) { value.BitSet(Bit); }
        else { value.BitReset(Bit); }
    }

    /// <summary>
    /// Setzt das gewünschte Bits auf das gewünschtes Status
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <param name="Status">Status als bool</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitSetTo(this ref ushort value, byte Bit, bool Status)
    {
        if (Status) { value.BitSet(Bit); }
        else { value.BitReset(Bit); }
    }

    /// <summary>
    /// Setzt das gewünschte Bits auf das gewünschtes Status
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <param name="Status">Status als bool</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitSetTo(this ref short value, byte Bit, bool Status)
    {
        if (Status) { value.BitSet(Bit); }
        else { value.BitReset(Bit); }
    }

    /// <summary>
    /// Setzt das gewünschte Bits auf das gewünschtes Status
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <param name="Status">Status als bool</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitSetTo(this ref uint value, byte Bit, bool Status)
    {
        if (Status) { value.BitSet(Bit); }
        else { value.BitReset(Bit); }
    }

    /// <summary>
    /// Setzt das gewünschte Bits auf das gewünschtes Status
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <param name="Status">Status als bool</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitSetTo(this ref int value, byte Bit, bool Status)
    {
        if (Status) { value.BitSet(Bit); }
        else { value.BitReset(Bit); }
    }

    /// <summary>
    /// Setzt das gewünschte Bits auf das gewünschtes Status
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <param name="Status">Status als bool</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitSetTo(this ref ulong value, byte Bit, bool Status)
    {
        if (Status) { value.BitSet(Bit); }
        else { value.BitReset(Bit); }
    }

    /// <summary>
    /// Setzt das gewünschte Bits auf das gewünschtes Status
    /// </summary>
    /// <param name="value">gesetztes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <param name="Status">Status als bool</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitSetTo(this ref long value, byte Bit, bool Status)
    {
        if (Status) { value.BitSet(Bit); }
        else { value.BitReset(Bit); }
    }

    /// <summary>
    /// Invertiert das adressierte Bit.
    /// </summary>
    /// <param name="value">gekipptes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitToggle(this ref byte value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 8, nameof(Byte), nameof(Bit));

        // XOR with a single bit below 8 stays within 0..255.
        value = Convert.ToByte(value ^ (1 << Bit));
    }

    /// <summary>
    /// Invertiert das adressierte Bit.
    /// </summary>
    /// <param name="value">gekipptes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitToggle(this ref sbyte value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 8, nameof(SByte), nameof(Bit));

        // For bit 7, XOR with -128 flips only the sign bit and stays in sbyte range.
        value = Convert.ToSByte(value ^ (sbyte)(1 << Bit));
    }

    /// <summary>
    /// Invertiert das adressierte Bit.
    /// </summary>
    /// <param name="value">gekipptes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitToggle(this ref ushort value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 16, "UShort", nameof(Bit));

        // The mask is cast to ushort first, so the XOR result fits UInt16.
        value = Convert.ToUInt16(value ^ (ushort)(1 << Bit));
    }

    /// <summary>
    /// Invertiert das adressierte Bit.
    /// </summary>
    /// <param name="value">gekipptes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitToggle(this ref short value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 16, "Short", nameof(Bit));

        // XOR with a short-wrapped mask keeps the result in Int16 range, including bit 15.
        value = Convert.ToInt16(value ^ (short)(1 << Bit));
    }

    /// <summary>
    /// Invertiert das adressierte Bit.
    /// </summary>
    /// <param name="value">gekipptes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitToggle(this ref uint value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 32, "UInt", nameof(Bit));

        value = value ^ ((uint)1 << Bit);
    }

    /// <summary>
    /// Invertiert das adressierte Bit.
    /// </summary>
    /// <param name="value">gekipptes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitToggle(this ref int value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 32, "Int", nameof(Bit));

        value = value ^ (1 << Bit);
    }

    /// <summary>
    /// Invertiert das adressierte Bit.
    /// </summary>
    /// <param name="value">gekipptes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void BitToggle(this ref ulong value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 64, "ULong", nameof(Bit));

        value = value ^ ((ulong)1 << Bit);
    }

    /// <summary>
    /// Invertiert das adressierte Bit.
    /// </summary>
    /// <param name="value">gekipptes Bit</param>
    /// <param name="Bit">Bit Position</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void BitToggle(this ref long value, byte Bit)
    {
        ThrowIfInvalidSize(Bit, 64, "Long", nameof(Bit));

        // The shift is done on long, so bits 32..63 can be reached.
        value = value ^ (1L << Bit);
    }

    /// <summary>
    /// Führt eine zyklische Linksverschiebung in diesem Byte aus, wobei der linkes ggf. rausfallende Wert rechts zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void CircularLeftShift(this ref byte value, byte count)
    {
        // Count is limited to 0..7. Count 0 returns the value unchanged because value >> 8 is 0
        // for a byte.
        ThrowIfInvalidSize(count, 8, nameof(Byte), nameof(count));

        // The byte cast drops the bits shifted out on the left, and value >> (8 - count) brings
        // them back on the right. For example, 1000_0001 rotated left by 1 gives 0000_0011.
        value = Convert.ToByte((byte)(value << count) | (byte)(value >> (8 - count)));
    }

    /// <summary>
    /// Führt eine zyklische Linksverschiebung in diesem Byte aus, wobei der linkes ggf. rausfallende Wert rechts zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void CircularLeftShift(this ref sbyte value, byte count)
    {
        ThrowIfInvalidSize(count, 8, nameof(SByte), nameof(count));

        // The value is reinterpreted as byte before the right shift so that sign bits are not
        // shifted in.
        value = Convert.ToSByte((sbyte)(value << count) | (sbyte)((byte)value >> (8 - count)));
    }

    /// <summary>
    /// Führt eine zyklische Linksverschiebung in diesem Byte aus, wobei der linkes ggf. rausfallende Wert rechts zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void CircularLeftShift(this ref ushort value, byte count)
    {
        ThrowIfInvalidSize(count, 16, "UShort", nameof(count));

        // The ushort cast discards the bits pushed beyond 16. The right shift restores them in the
        // low bits.
        value = Convert.ToUInt16((ushort)(value << count) | (ushort)(value >> (16 - count)));
    }

    /// <summary>
    /// Führt eine zyklische Linksverschiebung in diesem Byte aus, wobei der linkes ggf. rausfallende Wert rechts zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void CircularLeftShift(this ref short value, byte count)
    {
        ThrowIfInvalidSize(count, 16, "Short", nameof(count));

        // The value is cast to ushort so the right shift fills with zeros rather than copies of
        // the sign bit.
        value = Convert.ToInt16((short)(value << count) | (short)((ushort)value >> (16 - count)));
    }

    /// <summary>
    /// Führt eine zyklische Linksverschiebung in diesem Byte aus, wobei der linkes ggf. rausfallende Wert rechts zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void CircularLeftShift(this ref uint value, byte count)
    {
        ThrowIfInvalidSize(count, 32, "UInt", nameof(count));

        // For count 0, value >> 32 is masked to a shift of 0 on uint, so the OR returns value
        // unchanged.
        value = (value << count) | (value >> (32 - count));
    }

    /// <summary>
    /// Führt eine zyklische Linksverschiebung in diesem Byte aus, wobei der linkes ggf. rausfallende Wert rechts zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void CircularLeftShift(this ref int value, byte count)
    {
        ThrowIfInvalidSize(count, 32, "Int", nameof(count));

        // Subtraction binds tighter than >>>, so this shifts by (32 - count). The unsigned shift
        // keeps sign bits out.
        value = (value << count) | (value >>> 32 - count);
    }

    /// <summary>
    /// Führt eine zyklische Linksverschiebung in diesem Byte aus, wobei der linkes ggf. rausfallende Wert rechts zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void CircularLeftShift(this ref ulong value, byte count)
    {
        ThrowIfInvalidSize(count, 64, "ULong", nameof(count));

        // A uint shift takes its count modulo 64, so count 0 yields value | value.
        value = (value << count) | (value >> (64 - count));
    }

    /// <summary>
    /// Führt eine zyklische Linksverschiebung in diesem Byte aus, wobei der linkes ggf. rausfallende Wert rechts zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void CircularLeftShift(this ref long value, byte count)
    {
        ThrowIfInvalidSize(count, 64, "Long", nameof(count));

        // >>> is unsigned, so negative values rotate without sign extension.
        value = (value << count) | (value >>> 64 - count);
    }

    /// <summary>
    /// Führt eine zyklische Rechtsverschiebung in diesem Byte aus, wobei der rechtes ggf. rausfallende Wert links zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void CircularRightShift(this ref byte value, byte count)
    {
        ThrowIfInvalidSize(count, 8, nameof(Byte), nameof(count));

        // Count 0 works because (byte)(value << 8) is 0. For example, 0000_0011 rotated right by 1
        // gives 1000_0001.
        value = Convert.ToByte((value >> count) | (byte)(value << (8 - count)));
    }

    /// <summary>
    /// Führt eine zyklische Rechtsverschiebung in diesem Byte aus, wobei der rechtes ggf. rausfallende Wert links zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void CircularRightShift(this ref sbyte value, byte count)
    {
        ThrowIfInvalidSize(count, 8, nameof(SByte), nameof(count));

        // The byte reinterpretation keeps the right shift from dragging in the sign bit.
        value = Convert.ToSByte((sbyte)((byte)value >> count) | (sbyte)(value << (8 - count)));
    }

    /// <summary>
    /// Führt eine zyklische Rechtsverschiebung in diesem Byte aus, wobei der rechtes ggf. rausfallende Wert links zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void CircularRightShift(this ref ushort value, byte count)
    {
        ThrowIfInvalidSize(count, 16, "UShort", nameof(count));

        // The ushort cast drops the bits that were wrapped above bit 15.
        value = Convert.ToUInt16((ushort)(value >> count) | (ushort)(value << (16 - count)));
    }

    /// <summary>
    /// Führt eine zyklische Rechtsverschiebung in diesem Byte aus, wobei der rechtes ggf. rausfallende Wert links zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void CircularRightShift(this ref short value, byte count)
    {
        ThrowIfInvalidSize(count, 16, "Short", nameof(count));

        // The ushort cast makes the right shift logical. The left part carries the dropped low
        // bits to the top.
        value = Convert.ToInt16((short)((ushort)value >> count) | (short)(value << (16 - count)));
    }

    /// <summary>
    /// Führt eine zyklische Rechtsverschiebung in diesem Byte aus, wobei der rechtes ggf. rausfallende Wert links zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void CircularRightShift(this ref uint value, byte count)
    {
        ThrowIfInvalidSize(count, 32, "UInt", nameof(count));

        // Rotating right by count is the mirror of the left rotation above, and count 0 returns
        // value.
        value = (value >> count) | (value << (32 - count));
    }

    /// <summary>
    /// Führt eine zyklische Rechtsverschiebung in diesem Byte aus, wobei der rechtes ggf. rausfallende Wert links zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void CircularRightShift(this ref int value, byte count)
    {
        ThrowIfInvalidSize(count, 32, "Int", nameof(count));

        // The unsigned >>> is needed because a plain >> on a negative int would fill the top with
        // ones.
        value = (value >>> count) | (value << (32 - count));
    }

    /// <summary>
    /// Führt eine zyklische Rechtsverschiebung in diesem Byte aus, wobei der rechtes ggf. rausfallende Wert links zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CLSCompliant(false)]
    public static void CircularRightShift(this ref ulong value, byte count)
    {
        ThrowIfInvalidSize(count, 64, "ULong", nameof(count));

        value = (value >> count) | (value << (64 - count));
    }

    /// <summary>
    /// Führt eine zyklische Rechtsverschiebung in diesem Byte aus, wobei der rechtes ggf. rausfallende Wert links zugefügt wird
    /// </summary>
    /// <param name="count">Anzahl der zu verschiebenden Bits</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static void CircularRightShift(this ref long value, byte count)
    {
        ThrowIfInvalidSize(count, 64, "Long", nameof(count));

        // Subtraction binds tighter than <<, so the shift is (64 - count).
        value = (value >>> count) | (value << 64 - count);
    }

    /// <summary>
    /// Gibt das angegebene 8-Bit vorzeichenbehaftete Byte als binären Text (0101) oder Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    /// <param name="insertBitSpace">
    /// <para>True: Fügt alle Bit-Blocks nach x Bits ein Leerzeichen ein</para>
    /// <para>False: Gibt die BA ohne Leerzeichen in einem Stück am</para>
    /// </param>
    public static string GetAsBinaryString(this byte value, bool insertBitSpace = true, char spaceChar = ' ', int spacerEveryBits = 4)
        => value.GetPaddedDataInBase(Bases.Binary).AddSpacerToString(insertBitSpace, spaceChar, spacerEveryBits, out _);

    /// <summary>
    /// Gibt das angegebene 8-Bit vorzeichenbehaftete Byte als binären Text (0101) oder Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    /// <param name="insertBitSpace">
    /// <para>True: Fügt alle Bit-Blocks nach x Bits ein Leerzeichen ein</para>
    /// <para>False: Gibt die BA ohne Leerzeichen in einem Stück am</para>
    /// </param>
    [CLSCompliant(false)]
    public static string GetAsBinaryString(this sbyte value, bool insertBitSpace = true, char spaceChar = ' ', int spacerEveryBits = 4)
        => value.GetPaddedDataInBase(Bases.Binary).AddSpacerToString(insertBitSpace, spaceChar, spacerEveryBits, out _);

    /// <summary>
    /// Gibt das angegebene 16-Bit vorzeichenbehaftete Byte als binären Text (0101) oder Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    /// <param name="insertBitSpace">
    /// <para>True: Fügt alle Bit-Blocks nach x Bits ein Leerzeichen ein</para>
    /// <para>False: Gibt die BA ohne Leerzeichen in einem Stück am</para>
    /// </param>
    public static string GetAsBinaryString(this short value, bool insertBitSpace = true, char spaceChar = ' ', int spacerEveryBits = 4)
        => value.GetPaddedDataInBase(Bases.Binary).AddSpacerToString(insertBitSpace, spaceChar, spacerEveryBits, out _);

    /// <summary>
    /// Gibt das angegebene 16-Bit vorzeichenbehaftete Byte als binären Text (0101) oder Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    /// <param name="insertBitSpace">
    /// <para>True: Fügt alle Bit-Blocks nach x Bits ein Leerzeichen ein</para>
    /// <para>False: Gibt die BA ohne Leerzeichen in einem Stück am</para>
    /// </param>
    [CLSCompliant(false)]
    public static string GetAsBinaryString(this ushort value, bool insertBitSpace = true, char spaceChar = ' ', int spacerEveryBits = 4)
        => value.GetPaddedDataInBase(Bases.Binary).AddSpacerToString(insertBitSpace, spaceChar, spacerEveryBits, out _);

    /// <summary>
    /// Gibt das angegebene 32-Bit vorzeichenbehaftete Byte als binären Text (0101) oder Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    /// <param name="insertBitSpace">
    /// <para>True: Fügt alle Bit-Blocks nach x Bits ein Leerzeichen ein</para>
    /// <para>False: Gibt die BA ohne Leerzeichen in einem Stück am</para>
    /// </param>
    public static string GetAsBinaryString(this int value, bool insertBitSpace = true, char spaceChar = ' ', int spacerEveryBits = 4)
        => value.GetPaddedDataInBase(Bases.Binary).AddSpacerToString(insertBitSpace, spaceChar, spacerEveryBits, out _);

    /// <summary>
    /// Gibt das angegebene 32-Bit vorzeichenbehaftete Byte als binären Text (0101) oder Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    /// <param name="insertBitSpace">
    /// <para>True: Fügt alle Bit-Blocks nach x Bits ein Leerzeichen ein</para>
    /// <para>False: Gibt die BA ohne Leerzeichen in einem Stück am</para>
    /// </param>
    [CLSCompliant(false)]
    public static string GetAsBinaryString(this uint value, bool insertBitSpace = true, char spaceChar = ' ', int spacerEveryBits = 4)
        => value.GetPaddedDataInBase(Bases.Binary).AddSpacerToString(insertBitSpace, spaceChar, spacerEveryBits, out _);

    /// <summary>
    /// Gibt das angegebene 64-Bit vorzeichenbehaftete Byte als binären Text (0101) oder Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    /// <param name="insertBitSpace">
    /// <para>True: Fügt alle Bit-Blocks nach x Bits ein Leerzeichen ein</para>
    /// <para>False: Gibt die BA ohne Leerzeichen in einem Stück am</para>
    /// </param>
    public static string GetAsBinaryString(this long value, bool insertBitSpace = true, char spaceChar = ' ', int spacerEveryBits = 4)
        => value.GetPaddedDataInBase(Bases.Binary).AddSpacerToString(insertBitSpace, spaceChar, spacerEveryBits, out _);

    /// <summary>
    /// Gibt das angegebene 64-Bit vorzeichenbehaftete Byte als binären Text (0101) oder Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    /// <param name="insertBitSpace">
    /// <para>True: Fügt alle Bit-Blocks nach x Bits ein Leerzeichen ein</para>
    /// <para>False: Gibt die BA ohne Leerzeichen in einem Stück am</para>
    /// </param>
    [CLSCompliant(false)]
    public static string GetAsBinaryString(this ulong value, bool insertBitSpace = true, char spaceChar = ' ', int spacerEveryBits = 4)
        => value.GetPaddedDataInBase(Bases.Binary).AddSpacerToString(insertBitSpace, spaceChar, spacerEveryBits, out _);

    /// <summary>
    /// Gibt das angegebene 32-Bit Gleitkommawert als binären Text (0101) oder Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    /// <param name="insertBitSpace">
    /// <para>True: Fügt alle Bit-Blocks nach x Bits ein Leerzeichen ein</para>
    /// <para>False: Gibt die BA ohne Leerzeichen in einem Stück am</para>
    /// </param>
    /// <param name="groupSeperator">Seperator für Sign und Exponent</param>
    public static string GetAsBinaryString(this float value, bool insertBitSpace = true, char dataSpacer = ' ', int spacerEveryBits = 4, char groupSeperator = '/')
    {
        // GetBytes output is reversed in the helper, so the string starts with the sign bit,
        // followed by the 8 exponent bits and the 23 mantissa bits.
        var data = GetPaddedDataInBase(BitConverter.GetBytes(value), Bases.Binary);
        if (insertBitSpace)
        {
            // After the sign bit and the separator, the exponent starts at index 2.
            data.Insert(1, groupSeperator);
            // Spacers are added only inside the 8 exponent bits, and insertSign records how many
            // were added.
            data = data.AddSpacerToString(insertBitSpace, dataSpacer, spacerEveryBits, out int insertSign, 2, 8);
            // The end of the exponent is 1 + 1 + 8 = 10, shifted by the spacers just inserted.
            data.Insert(10 + insertSign, groupSeperator);
            // The mantissa starts after that separator and is 23 bits long.
            data = data.AddSpacerToString(insertBitSpace, dataSpacer, spacerEveryBits, out _, 11 + insertSign, 23);
        }
        return data.ToString();
    }

    /// <summary>
    /// Gibt das angegebene 64-Bit Gleitkommawert als binären Text (0101) oder Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    /// <param name="insertBitSpace">
    /// <para>True: Fügt alle Bit-Blocks nach x Bits ein Leerzeichen ein</para>
    /// <para>False: Gibt die BA ohne Leerzeichen in einem Stück am</para>
    /// </param>
    /// <param name="groupSeperator">Seperator für Sign und Exponent</param>
    public static string GetAsBinaryString(this double value, bool insertBitSpace = true, char dataSpacer = ' ', int spacerEveryBits = 4, char groupSeperator = '/')
    {
        var data = GetPaddedDataInBase(BitConverter.GetBytes(value), Bases.Binary);
        // The double layout is 1 sign bit, 11 exponent bits and 52 mantissa bits.
        if (insertBitSpace)
        {
            data.Insert(1, groupSeperator);
            data = data.AddSpacerToString(insertBitSpace, dataSpacer, spacerEveryBits, out int insertSign, 2, 11);
            // The end of the exponent is 1 + 1 + 11 = 13, plus the exponent spacers.
            data.Insert(13 + insertSign, groupSeperator);
            data = data.AddSpacerToString(insertBitSpace, dataSpacer, spacerEveryBits, out _, 14 + insertSign, 52);
        }
        return data.ToString();
    }

    /// <summary>
    /// Gibt das angegebene 8-Bit vorzeichenbehaftete Byte als Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    public static string GetAsHexString(this byte value, bool insertSpacer = true, char spaceChar = ' ', int spacerEveryChar = 2)
        => value.GetPaddedDataInBase(Bases.Hex).ToUpper().AddSpacerToString(insertSpacer, spaceChar, spacerEveryChar, out _);

    /// <summary>
    /// Gibt das angegebene 8-Bit vorzeichenbehaftete Byte als Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    [CLSCompliant(false)]
    public static string GetAsHexString(this sbyte value, bool insertSpacer = true, char spaceChar = ' ', int spacerEveryChar = 2)
        => value.GetPaddedDataInBase(Bases.Hex).ToUpper().AddSpacerToString(insertSpacer, spaceChar, spacerEveryChar, out _);

    /// <summary>
    /// Gibt das angegebene 16-Bit vorzeichenbehaftete Byte als Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    public static string GetAsHexString(this short value, bool insertSpacer = true, char spaceChar = ' ', int spacerEveryChar = 2)
        => value.GetPaddedDataInBase(Bases.Hex).ToUpper().AddSpacerToString(insertSpacer, spaceChar, spacerEveryChar, out _);

    /// <summary>
    /// Gibt das angegebene 16-Bit vorzeichenbehaftete Byte als Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    [CLSCompliant(false)]
    public static string GetAsHexString(this ushort value, bool insertSpacer = true, char spaceChar = ' ', int spacerEveryChar = 2)
        => value.GetPaddedDataInBase(Bases.Hex).ToUpper().AddSpacerToString(insertSpacer, spaceChar, spacerEveryChar, out _);

    /// <summary>
    /// Gibt das angegebene 32-Bit vorzeichenbehaftete Byte als Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    public static string GetAsHexString(this int value, bool insertSpacer = true, char spaceChar = ' ', int spacerEveryChar = 2)
        => value.GetPaddedDataInBase(Bases.Hex).ToUpper().AddSpacerToString(insertSpacer, spaceChar, spacerEveryChar, out _);

    /// <summary>
    /// Gibt das angegebene 32-Bit vorzeichenbehaftete Byte als Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    [CLSCompliant(false)]
    public static string GetAsHexString(this uint value, bool insertSpacer = true, char spaceChar = ' ', int spacerEveryChar = 2)
        => value.GetPaddedDataInBase(Bases.Hex).ToUpper().AddSpacerToString(insertSpacer, spaceChar, spacerEveryChar, out _);

    /// <summary>
    /// Gibt das angegebene 64-Bit vorzeichenbehaftete Byte als Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    public static string GetAsHexString(this long value, bool insertSpacer = true, char spaceChar = ' ', int spacerEveryChar = 2)
        => value.GetPaddedDataInBase(Bases.Hex).ToUpper().AddSpacerToString(insertSpacer, spaceChar, spacerEveryChar, out _);

    /// <summary>
    /// Gibt das angegebene 64-Bit vorzeichenbehaftete Byte als Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Byte</param>
    [CLSCompliant(false)]
    public static string GetAsHexString(this ulong value, bool insertSpacer = true, char spaceChar = ' ', int spacerEveryChar = 2)
        => value.GetPaddedDataInBase(Bases.Hex).ToUpper().AddSpacerToString(insertSpacer, spaceChar, spacerEveryChar, out _);

    /// <summary>
    /// Gibt das angegebene 32-Bit Gleitkommawert als Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Bytearray</param>
    public static string GetAsHexString(this float value, bool insertSpacer = true, char spaceChar = ' ', int spacerEveryChar = 2)
        => GetPaddedDataInBase(BitConverter.GetBytes(value), Bases.Hex).AddSpacerToString(insertSpacer, spaceChar, spacerEveryChar, out _).ToString().ToUpper();

    /// <summary>
    /// Gibt das angegebene 64-Bit Gleitkommawert als Hexadezimalwert (0FF) zurück
    /// </summary>
    /// <param name="value">Bytearray</param>
    public static string GetAsHexString(this double value, bool insertSpacer = true, char spaceChar = ' ', int spacerEveryChar = 2)
        => GetPaddedDataInBase(BitConverter.GetBytes(value), Bases.Hex).AddSpacerToString(insertSpacer, spaceChar, spacerEveryChar, out _).ToString().ToUpper();

    #region "Private Functions"

    /// <summary>
    /// The bound is exclusive, so maxSize must be the bit width of the type. For example, Bit 8 on
    /// a byte throws and the message reports 7.
    /// </summary>
    private static void ThrowIfInvalidSize(byte value, int maxSize, string typeName, string parameterName)
    {
        if (value >= maxSize)
        {
            throw new ArgumentOutOfRangeException(parameterName, value, $"Bit kann für den Typ {typeName} nicht größer als {maxSize - 1} sein.");
        }
    }

    internal static StringBuilder AddSpacerToString(this StringBuilder data, bool insertSpacer, char spaceChar, int spacerEveryChars,
        out int insertedChars, int? start = null, int? length = null)
    {
        var insertionCount = 0;
        // The arguments are validated only when spacing is requested. With insertSpacer false, the
        // data is returned untouched.
        if (insertSpacer)
        {
            if (!spacerEveryChars.IsBetween(1, data.Length))
            {
                throw new ArgumentOutOfRangeException(nameof(spacerEveryChars), spacerEveryChars, $"Darf nicht kleiner 1 oder größer als die Stringlänge '{data.Length}' sein!");
            }

            if (start.HasValue && !start.Value.IsBetween(0, data.Length))
            {
                throw new ArgumentOutOfRangeException(nameof(start), start.Value, $"Der Wert muss zwischen 0 und Stringlänge liegen '{data.Length}'");
            }

            if (length.HasValue && !length.Value.IsBetween(1, data.Length))
            {
                throw new ArgumentOutOfRangeException(nameof(length), length.Value, $"Der Wert muss zwischen 1 und Stringlänge liegen '{data.Length}'");
            }

            // Without a range, the whole content is spaced.
            start ??= 0;
            length ??= data.Length;
            // This finds the last multiple of the group size inside the range. A spacer exactly at
            // the end is skipped, so none trails the text.
            int insertLong = length.Value / spacerEveryChars * spacerEveryChars;
            if (insertLong == length.Value) { insertLong -= spacerEveryChars; }
            insertLong += start.Value;
            // Spacers are inserted from right to left, so positions still to be used stay valid.
            // Groups are counted from the start of the range. For example, 10 characters in groups
            // of 4 get spacers at 8 and 4, giving "0000 0000 00".
            for (int i = insertLong; i >= start.Value + spacerEveryChars; i -= spacerEveryChars)
            {
                insertionCount++;
                data.Insert(i, spaceChar);
            }
        }
        // The caller uses this count to shift positions that lie after this range.
        insertedChars = insertionCount;
        return data;
    }

    internal static string AddSpacerToString(this string data, bool insertSpacer, char spaceChar, int spacerEveryChars,
        out int insertedChars, int? start = null, int? length = null)
    {
        if (insertSpacer)
        {
            // The StringBuilder overload sets insertedChars.
            return new StringBuilder(data).AddSpacerToString(insertSpacer, spaceChar, spacerEveryChars, out insertedChars, start, length).ToString();
        }
        insertedChars = 0;
        return data;
    }

    /// <summary>
    /// The result is the number of digits needed for sizeOfType bytes: 8 per byte in binary, 2 per
    /// byte in hex.
    /// </summary>
    internal static int GetSizeForBase(Bases toBase, int sizeOfType) =>
        toBase switch
        {
            Bases.Binary => sizeOfType * 8,
            Bases.Hex => sizeOfType * 2,
            _ => throw new ArgumentOutOfRangeException(nameof(toBase), $"unknown value for {nameof(toBase)}: '{toBase}'"),
        };

    internal static string GetPaddedDataInBase(this byte value, Bases toBase)
                    => Convert.ToString(value, (int)toBase).PadLeft(GetSizeForBase(toBase, sizeof(byte)), '0');

    internal static string GetPaddedDataInBase(this sbyte value, Bases toBase)
    {
        int maxPadding = GetSizeForBase(toBase, sizeof(sbyte));
        // A negative sbyte is formatted through a wider signed overload and comes out longer than
        // 8 or 2 digits, so only the trailing digits are kept.
        return Convert.ToString(value, (int)toBase).PadLeft(maxPadding, '0').Right(maxPadding);
    }

    internal static string GetPaddedDataInBase(this short value, Bases toBase)
        => Convert.ToString(value, (int)toBase).PadLeft(GetSizeForBase(toBase, sizeof(short)), '0');

    /// <summary>
    /// There is no ushort overload, so this binds to the int one. That is fine because a ushort
    /// value is never negative.
    /// </summary>
    internal static string GetPaddedDataInBase(this ushort value, Bases toBase)
        => Convert.ToString(value, (int)toBase).PadLeft(GetSizeForBase(toBase, sizeof(ushort)), '0');

    internal static string GetPaddedDataInBase(this int value, Bases toBase)
        => Convert.ToString(value, (int)toBase).PadLeft(GetSizeForBase(toBase, sizeof(int)), '0');

    internal static string GetPaddedDataInBase(this uint value, Bases toBase)
        => Convert.ToString(value, (int)toBase).PadLeft(GetSizeForBase(toBase, sizeof(uint)), '0');

    internal static string GetPaddedDataInBase(this long value, Bases toBase)
        => Convert.ToString(value, (int)toBase).PadLeft(GetSizeForBase(toBase, sizeof(long)), '0');

    /// <summary>
    /// The cast to long keeps the bit pattern, so values above long.MaxValue are printed as their
    /// two's complement digits.
    /// </summary>
    internal static string GetPaddedDataInBase(this ulong value, Bases toBase)
        => Convert.ToString((long)value, (int)toBase).PadLeft(GetSizeForBase(toBase, sizeof(ulong)), '0');

    internal static StringBuilder GetPaddedDataInBase(byte[] bytes, Bases toBase)
    {
        StringBuilder sb = new(GetSizeForBase(toBase, bytes.Length));
        // The bytes are reversed so the most significant byte comes first when GetBytes is
        // little-endian. Each byte is padded to its full width.
        bytes.Reverse().ForEach(g => sb.Append(g.GetPaddedDataInBase(toBase)));
        return sb;
    }

    /// <summary>
    /// The member values are the radixes passed to Convert.ToString.
    /// </summary>
    internal enum Bases
    {
        Binary = 2,
        Hex = 16
    }
    #endregion

}
#endregion
