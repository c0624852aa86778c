namespace LANRITRO.Extensions
{
    using System;
    using System.Buffers;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// string prototype extensions
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// packt den gegebenen string in die Klammern des angegebenen Klammertyps
        /// </summary>
        /// <param name="value"></param>
        /// <param name="BracketType"></param>
        /// <returns></returns>
        public static string AddBrackets(this string value, BracketTypes BracketType = BracketTypes.Round)
        {
            // Every enum member must have a case here. An unlisted value, for example a cast byte,
            // throws.
            return BracketType switch
            {
                BracketTypes.Round => AddBrackets(value, "(", ")"),
                BracketTypes.Square => AddBrackets(value, "[", "]"),
                BracketTypes.Curly => AddBrackets(value, "{", "}"),
                BracketTypes.Angle => AddBrackets(value, "<", ">"),
                BracketTypes.ASCII_Arrow => AddBrackets(value, "->", "<-"),
                _ => throw new NotImplementedException("given BracketType is not implented correctly!"),
            };
        }

        /// <summary>
        /// packt den gegebenen string in zwei teile zugewiesen mit den Brackets
        /// </summary>
        /// <param name="value"></param>
        /// <param name="LeftBracket"></param>
        /// <param name="RightBracket"></param>
        /// <returns></returns>
        public static string AddBrackets(this string value, string LeftBracket, string RightBracket)
        {
            Generics.ThrowIfNull(value, "given string was null");
            Generics.ThrowIfNull(LeftBracket, "Parameter LeftBracket was Null");
            Generics.ThrowIfNull(RightBracket, "Parameter RightBracket was Null");

            // AddBrackets bracket text
            return LeftBracket + value + RightBracket;
        }

        /// <summary>
        /// Compress a string to a Base64
        /// </summary>
        /// <param name="value">value to compress</param>
        /// <returns>Base64 Compressed string</returns>
        public static string Compress(this string value)
        {
            using Stream inputStream = value.GetStream();
            using MemoryStream outputStream = new();

            // leaveOpen is true so that disposing the DeflateStream at the end of this block
            // writes its final compressed block into outputStream without closing it. outputStream
            // must stay readable for ToArray below. If the deflate stream is not disposed first,
            // the trailing bytes are missing.
            using (DeflateStream deflateStream = new DeflateStream(outputStream, CompressionMode.Compress, true))
            {
                inputStream.CopyTo(deflateStream);
            }

            // Set the result
            byte[] compressed = outputStream.ToArray();
            // The output is raw Deflate data with no header and no length prefix. Decompress reads
            // exactly this format back and decodes it as UTF-8, which matches the default encoding
            // used by GetStream.
            return Convert.ToBase64String(compressed);
        }

        /// <summary>
        /// Containing all given items
        /// </summary>
        /// <param name="value"></param>
        /// <param name="checkItems"></param>
        /// <param name="stringComparison"></param>
        /// <returns></returns>
        public static bool ContainsAll(this string value, string[] checkItems, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            _ = value ?? throw new ArgumentNullException(nameof(value));
            _ = checkItems ?? throw new ArgumentNullException(nameof(checkItems));

            // Null items are rejected before the search, because IndexOf throws on a null
            // argument. An empty checkItems array makes All return true.
            if (checkItems.Any(x => x is null))
            {
                throw new ArgumentNullException(nameof(checkItems), "elements can not be 'null'");
            }

            // An empty item always counts as contained, because IndexOf returns 0 for it.
            return checkItems.All(g => value.IndexOf(g, stringComparison) >= 0);
        }

        /// <summary>
        /// Liegt mind. eines der angegebenen Substrings in diesem String?
        /// </summary>
        /// <param name="value"></param>
        /// <param name="checkItems"></param>
        /// <param name="stringComparison"></param>
        /// <returns></returns>
        public static bool ContainsAny(this string value, string[] checkItems, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            _ = value ?? throw new ArgumentNullException(nameof(value));
            _ = checkItems ?? throw new ArgumentNullException(nameof(checkItems));

            // Null items are rejected before the search. An empty checkItems array makes Any
            // return false.
            if (checkItems.Any(x => x is null))
            {
                throw new ArgumentNullException(nameof(checkItems), "elements can not be 'null'");
            }

            // An empty item always counts as contained, so it alone makes the result true.
            return checkItems.Any(g => value.IndexOf(g, stringComparison) >= 0);
        }

        /// <summary>
        /// Decompress a Base64 compressed stream 
        /// </summary>
        /// <param name="value">compressed string value</param>
        /// <returns>Decompressed string</returns>
        public static string Decompress(this string value)
        {
            // validate data
            if (!value.IsBase64())
            {
                // An input that passes the Base64 check but is not Deflate data still fails inside
                // CopyTo, with an exception from the compression stream rather than this one.
                throw new ArgumentException("The input is not a valid Base64 string", nameof(value));
            }

            using MemoryStream inputStream = new MemoryStream(Convert.FromBase64String(value));
            using DeflateStream deflateStream = new DeflateStream(inputStream, CompressionMode.Decompress);
            using MemoryStream outputStream = new MemoryStream();

            //Copy the decompression stream into the output stream
            deflateStream.CopyTo(outputStream);

            //Get Bytes and Convert them
            byte[] bytes = outputStream.ToArray();
            // Bytes are always decoded as UTF-8, so this only round-trips text produced by
            // Compress, or by any other UTF-8 Deflate source.
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// String.Equals
        /// </summary>
        /// <param name="value"></param>
        /// <param name="compareValue"></param>
        /// <returns></returns>
        public static bool EqualsIgnoreCase(this string value, string compareValue)
        {
            // A null value gives false even when compareValue is also null. The comparison follows
            // the current culture.
            return value?.Equals(compareValue, StringComparison.CurrentCultureIgnoreCase) ?? false;
        }

        /// <summary>
        /// gibt einen Stream mit UTF-8-Encoding aus diesen String zurück
        /// </summary>
        /// <param name="value">The string to convert to a stream</param>
        /// <returns>Memorystream of string value</returns>
        public static Stream GetStream(this string value)
        {
            return GetStream(value, Encoding.UTF8);
        }

        /// <summary>
        /// gibt einen Stream aus diesen String zurück
        /// </summary>
        /// <param name="value">The string to convert to a stream</param>
        /// <param name="encoding"></param>
        /// <returns>Memorystream of string value</returns>
        public static Stream GetStream(this string value, Encoding? encoding = null)
        {
            // A null encoding falls back to UTF-8, so both overloads produce the same bytes by
            // default.
            encoding ??= Encoding.UTF8;
            _ = value ?? throw new ArgumentNullException(nameof(value), "string value can not be null");

            // No byte order mark is written, because GetBytes only encodes the characters.
            return new MemoryStream(encoding.GetBytes(value));
        }

        /// <summary>
        /// Gibt an ob ein String ein gültiges Byte (0x00 bis 0xFF) ist
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsByteHexValue(this string value)
        {
            // HexNumber accepts no "0x" prefix and no sign. Example: "FF" is true, while "0xFF"
            // and "100" are false.
            return byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// gibt an ob ein Wert ein HEX-Wert ist
        /// </summary>
        /// <param name="value"></param>
        /// <returns>false wenn es kein Hexwert ist</returns>
        public static bool IsIntHexValue(this string value)
        {
            // Hex digits are read as the raw two's-complement bits. Example: "FFFFFFFF" is
            // accepted and means -1, while nine digits overflow.
            return int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// gibt an ob ein String ein gültiges Long(0x0000000000000000 bis 0xFFFFFFFFFFFFFFFF) ist
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsLongHexValue(this string value)
        {
            // Hex digits are read as the raw two's-complement bits. Example: "FFFFFFFFFFFFFFFF" is
            // accepted and means -1.
            return long.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// Gibt an ob ein String ein gültiges Short(0x0000 bis 0xFFFF) ist
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsShortHexValue(this string value)
        {
            // Hex digits are read as the raw two's-complement bits. Example: "FFFF" is accepted
            // and means -1.
            return short.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// gibt an ob ein String ein gültiges UInt(0x00000000 bis 0xFFFFFFFF) ist
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsUIntHexValue(this string value)
        {
            return uint.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// gibt an ob ein String ein gültiges ULong(0x0000000000000000 bis 0xFFFFFFFFFFFFFFFF) ist
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsULongHexValue(this string value)
        {
            return ulong.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// gibt an ob ein String ein gültiges UShort(0x0000 bis 0xFFFF) ist
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsUShortHexValue(this string value)
        {
            return ushort.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// überprückt ob der übergebene string Base64-codiert ist
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsBase64(this string value)
        {
            // Null, empty and whitespace-only input is rejected before trimming.
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            value = value.Trim();
            // Valid Base64 has a length that is a multiple of 4, and only up to two '=' padding
            // characters may appear at the end. The check runs on the trimmed text, so surrounding
            // whitespace is accepted here. Convert.FromBase64String in Decompress also ignores
            // such whitespace. Example: "QUJD" passes, while "QUJ" fails on length.
            return value.Length % 4 == 0 && Regex.IsMatch(value, @"^[a-zA-Z0-9\+/]*={0,2}$", RegexOptions.None);
        }

        /// <summary>
        /// returnt ob der angegebene Wert ein Bool-Wert ist
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true wenn bool</returns>
        public static bool IsBool(this string value)
        {
            return bool.TryParse(value, out _);
        }

        /// <summary>
        /// gibt an ob der Wert in der Range eines Byte-Objektes ist (0 bis 255)
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true/false</returns>
        public static bool IsByte(this string value)
        {
            // Parsing uses the current culture and integer style, so surrounding whitespace and a
            // leading sign are allowed.
            return byte.TryParse(value, out _);
        }

        /// <summary>
        /// gibt an ob der string ein gültiges DateTime für den angegebenen Culture ist
        /// </summary>
        /// <param name="value">string</param>
        /// <param name="culture">Kultur ( "de-DE" )</param>
        /// <param name="styles">Parse-Mode</param>
        /// <returns></returns>
        public static bool IsDateTime(this string value, string culture, DateTimeStyles styles = DateTimeStyles.AssumeLocal)
        {
            // A name that is not a known culture gives false, because the Try variant returns null
            // for it instead of throwing.
            return value.TryParseDateTime(culture, styles) != null;
        }

        /// <summary>
        /// gibt an ob der string ein gültiges DateTime für den angegebenen Culture ist
        /// </summary>
        /// <param name="value">string</param>
        /// <param name="culture">Kultur (LCID)</param>
        /// <param name="styles">Parse-Mode</param>
        /// <returns></returns>
        [Obsolete("LCID's werden seit Windows 8 nicht mehr von Microsoft empfohlen, besser den Culture Namen verwenden, z.B. 'de-DE'")]
        public static bool IsDateTime(this string value, int culture, DateTimeStyles styles = DateTimeStyles.AssumeLocal)
        {
            return value.TryParseDateTime(culture, styles) != null;
        }

        /// <summary>
        /// gibt an ob der string ein gültiges DateTime für den angegebenen Culture ist
        /// </summary>
        /// <param name="value">string</param>
        /// <param name="culture">Kultur</param>
        /// <param name="styles">Parse-Mode</param>
        /// <returns></returns>
        public static bool IsDateTime(this string value, CultureInfo? culture = null, DateTimeStyles styles = DateTimeStyles.AssumeLocal)
        {
            return value.TryParseDateTime(culture, styles) != null;
        }

        /// <summary>
        /// gibt an ob der string ein gültiges double Zahlenwert ist
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur ( "de-DE" )</param>
        /// <returns></returns>
        public static bool IsDouble(this string value, string culture)
        {
            return value.TryParseDouble(culture) != null;
        }

        /// <summary>
        /// gibt an ob der string ein gültiges double Zahlenwert ist
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kutur (LCID)</param>
        /// <returns></returns>
        [Obsolete("LCID's werden seit Windows 8 nicht mehr von Microsoft empfohlen, besser den Culture Namen verwenden, z.B. 'de-DE'")]
        public static bool IsDouble(this string value, int culture)
        {
            return value.TryParseDouble(culture) != null;
        }

        /// <summary>
        /// gibt an ob der string ein gültiges double Zahlenwert ist
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur</param>
        /// <returns></returns>
        public static bool IsDouble(this string value, CultureInfo? culture = null)
        {
            return value.TryParseDouble(culture) != null;
        }

        /// <summary>
        /// gibt an ob der string ein Teil des angegebenen Enumerators ist
        ///  z.B. IsEnum<Month>("Januar") => true
        ///       IsEnum<Month>("Hans") => false
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="CaseSensitive"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static bool IsEnum<T>(this string value, bool CaseSensitive = false)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            return value.TryParseEnum<T>(CaseSensitive) != null;
        }

        /// <summary>
        /// gibt an ob der string ein gültiges float Zahlenwert ist
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur ( "de-DE" )</param>
        /// <returns></returns>
        public static bool IsFloat(this string value, string culture)
        {
            return value.TryParseFloat(culture) != null;
        }

        /// <summary>
        /// gibt an ob der string ein gültiges float Zahlenwert ist
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kutur (LCID)</param>
        /// <returns></returns>
        [Obsolete("LCID's werden seit Windows 8 nicht mehr von Microsoft empfohlen, besser den Culture Namen verwenden, z.B. 'de-DE'")]
        public static bool IsFloat(this string value, int culture)
        {
            return value.TryParseFloat(culture) != null;
        }

        /// <summary>
        /// gibt an ob der string ein gültiges float Zahlenwert ist
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur</param>
        /// <returns></returns>
        public static bool IsFloat(this string value, CultureInfo? culture = null)
        {
            return value.TryParseFloat(culture) != null;
        }

        /// <summary>
        /// Prüft, ob der Inhalt des Strings ein gültiger hexadezimaler String ist
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsHexChars(this string value)
        {
            // An empty string has no characters, so All returns true. A null value throws.
            return value.ToCharArray().All(x => x.IsHex());
        }

        /// <summary>
        /// gibt an ob der Wert in der Range eines Int-Objektes ist (-2.147.483.648 bis 2.147.483.647)
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true/false</returns>
        public static bool IsInt(this string value)
        {
            return int.TryParse(value, out _);
        }

        /// <summary>
        /// gibt an ob der Wert in der Range eines Long-Objektes ist (-9.223.372.036.854.775.808 bis 9.223.372.036.854.775.807)
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true/false</returns>
        public static bool IsLong(this string value)
        {
            return long.TryParse(value, out _);
        }

        /// <summary>
        /// gibt an ob der Wert in der Range eines Short-Objektes ist (-32.768 bis 32.767)
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true/false</returns>
        public static bool IsShort(this string value)
        {
            return short.TryParse(value, out _);
        }

        /// <summary>
        /// gibt an ob der Wert in der Range eines UInt-Objektes ist (0 bis 4.294.967.295)
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true/false</returns>
        public static bool IsUInt(this string value)
        {
            return uint.TryParse(value, out _);
        }

        /// <summary>
        /// gibt an ob der Wert in der Range eines ULong-Objektes ist (0 bis 18.446.744.073.709.551.615)
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true/false</returns>
        public static bool IsULong(this string value)
        {
            return ulong.TryParse(value, out _);
        }

        /// <summary>
        /// gibt an ob der Wert in der Range eines UShort-Objektes ist (0 bis 65.535)
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true/false</returns>
        public static bool IsUShort(this string value)
        {
            return ushort.TryParse(value, out _);
        }

        /// <summary>
        /// IsNullOrWhiteSpace
        /// </summary>
        public static bool IsWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// gibt ein bestimmte Anzahl von Zeichen beginnend vom begin des Strings zurück
        /// </summary>
        /// <param name="value">source string</param>
        /// <param name="length"></param>
        /// <returns>linke Hälfte des strings</returns>
        public static string Left(this string value, int length)
        {
            // Only the upper bound is checked here. A negative length still throws
            // ArgumentOutOfRangeException from Substring, and a null value throws
            // NullReferenceException.
            if (length > value.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(length), length, "Length-Parameter ist größer als der Length-Wert des Ursprungsstrings");
            }

            return value.Substring(0, length);
        }

        /// <summary>
        /// parse string to bool
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool ParseBool(this string value)
        {
            return bool.Parse(value);
        }

        /// <summary>
        /// parse string to byte
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte ParseByte(this string value)
        {
            return byte.Parse(value);
        }

        /// <summary>
        /// konvertiert den string in ein DateTime mit angegebener Culture
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur ( "de-DE" )</param>
        /// <param name="styles">Parse-Optionen</param>
        /// <returns></returns>
        public static DateTime ParseDateTime(this string value, string culture, DateTimeStyles styles = DateTimeStyles.AssumeLocal)
        {
            // The lookup scans the whole culture list each call, so the cost grows with the number
            // of installed cultures. A null name matches no entry and throws ArgumentException
            // here.
            if (!KnownCultures.Any(g => g.Name == culture))
            {
                throw new ArgumentException("unknown Culture Name: " + culture, nameof(culture));
            }

            return value.ParseDateTime(CultureInfo.GetCultureInfo(culture), styles);
        }

        /// <summary>
        /// konvertiert den string in ein DateTime mit angegebener Culture
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur (LCID)</param>
        /// <param name="styles">Parse-Optionen</param>
        /// <returns></returns>
        [Obsolete("LCID's werden seit Windows 8 nicht mehr von Microsoft empfohlen, besser den Culture Namen verwenden, z.B. 'de-DE'")]
        public static DateTime ParseDateTime(this string value, int culture, DateTimeStyles styles = DateTimeStyles.AssumeLocal)
        {
            // Unknown LCIDs throw ArgumentException here, before CultureInfo.GetCultureInfo is
            // reached.
            if (!KnownCultures.Any(g => g.LCID == culture))
            {
                throw new ArgumentException("unknown culture LCID: " + culture, nameof(culture));
            }

            return value.ParseDateTime(CultureInfo.GetCultureInfo(culture), styles);
        }

        /// <summary>
        /// konvertiert den string in ein DateTime mit angegebener Culture
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur</param>
        /// <param name="styles">Parse-Optionen</param>
        /// <returns></returns>
        public static DateTime ParseDateTime(this string value, CultureInfo? culture = null, DateTimeStyles styles = DateTimeStyles.AssumeLocal)
        {
            if (Generics.IsNull(culture))
            {
                culture = CultureInfo.CurrentCulture;
            }

            // DateTime.Parse throws FormatException for unparsable text and ArgumentNullException
            // for null. AssumeLocal marks a result without zone information as local time.
            return DateTime.Parse(value, culture!.DateTimeFormat, styles);
        }

        /// <summary>
        /// konvertiert den string in ein double Zahlenwert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur ( "de-DE" )</param>
        /// <returns></returns>
        public static double ParseDouble(this string value, string culture)
        {
            // Null is rejected explicitly so the caller gets ArgumentNullException instead of the
            // "unknown Culture Name" ArgumentException.
            _ = culture ?? throw new ArgumentNullException(nameof(culture), "culture name can not be null");

            // The name must match a CultureInfo.Name exactly, because == is an ordinal,
            // case-sensitive comparison. Example: "de-DE" is found, while "de-de" is rejected
            // here.
            if (!KnownCultures.Any(g => g.Name == culture))
            {
                throw new ArgumentException("unknown Culture Name: " + culture, nameof(culture));
            }

            return value.ParseDouble(CultureInfo.GetCultureInfo(culture));
        }

        /// <summary>
        /// konvertiert den string in ein double Zahlenwert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur (LCID)</param>
        /// <returns></returns>
        [Obsolete("LCID's werden seit Windows 8 nicht mehr von Microsoft empfohlen, besser den Culture Namen verwenden, z.B. 'de-DE'")]
        public static double ParseDouble(this string value, int culture)
        {
            // Unknown LCIDs throw ArgumentException here, before CultureInfo.GetCultureInfo is
            // reached.
            if (!KnownCultures.Any(g => g.LCID == culture))
            {
                throw new ArgumentException("unknown culture LCID: " + culture, nameof(culture));
            }

            return value.ParseDouble(CultureInfo.GetCultureInfo(culture));
        }

        /// <summary>
        /// konvertiert den string in ein double Zahlenwert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur</param>
        /// <returns></returns>
        public static double ParseDouble(this string value, CultureInfo? culture = null)
        {
            if (Generics.IsNull(culture))
            {
                culture = CultureInfo.CurrentCulture;
            }

            // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding
            // whitespace, but no thousands separators. Example: with "de-DE", "1,5" parses to 1.5
            // but "1.000,5" throws FormatException.
            return double.Parse(value, NumberStyles.Float, culture!.NumberFormat);
        }

        /// <summary>
        /// parst string zu ENUM-Typ
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="CaseSensitive"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static T ParseEnum<T>(this string value, bool CaseSensitive = false)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            // ignoreCase is the inverse of CaseSensitive. Numeric text is accepted even when it is
            // not a defined member, and a non-enum T throws ArgumentException.
            return (T)Enum.Parse(typeof(T), value, !CaseSensitive);
        }

        /// <summary>
        /// konvertiert den string in ein float Zahlenwert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur ( "de-DE" )</param>
        /// <returns></returns>
        public static float ParseFloat(this string value, string culture)
        {
            // Null is rejected explicitly so the caller gets ArgumentNullException instead of the
            // "unknown Culture Name" ArgumentException.
            _ = culture ?? throw new ArgumentNullException(nameof(culture), "culture name can not be null");

            // The name must match a CultureInfo.Name exactly, because == is an ordinal,
            // case-sensitive comparison.
            if (!KnownCultures.Any(g => g.Name == culture))
            {
                throw new ArgumentException("unknown Culture Name: " + culture, nameof(culture));
            }

            return value.ParseFloat(CultureInfo.GetCultureInfo(culture));
        }

        /// <summary>
        /// konvertiert den string in ein float Zahlenwert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur (LCID)</param>
        /// <returns></returns>
        [Obsolete("LCID's werden seit Windows 8 nicht mehr von Microsoft empfohlen, besser den Culture Namen verwenden, z.B. 'de-DE'")]
        public static float ParseFloat(this string value, int culture)
        {
            // Unknown LCIDs throw ArgumentException here, before CultureInfo.GetCultureInfo is
            // reached.
            if (!KnownCultures.Any(g => g.LCID == culture))
            {
                throw new ArgumentException("unknown culture LCID: " + culture, nameof(culture));
            }

            return value.ParseFloat(CultureInfo.GetCultureInfo(culture));
        }

        /// <summary>
        /// konvertiert den string in ein float Zahlenwert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur</param>
        /// <returns></returns>
        public static float ParseFloat(this string value, CultureInfo? culture = null)
        {
            if (Generics.IsNull(culture))
            {
                culture = CultureInfo.CurrentCulture;
            }

            // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding
            // whitespace, but no thousands separators. Values beyond float range do not throw
            // here.
            return float.Parse(value, NumberStyles.Float, culture!.NumberFormat);
        }

        /// <summary>
        /// parse string to integer
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int ParseInt(this string value)
        {
            return int.Parse(value);
        }

        /// <summary>
        /// parse string to long
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static long ParseLong(this string value)
        {
            return long.Parse(value);
        }

        /// <summary>
        /// parse string to short
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static short ParseShort(this string value)
        {
            return short.Parse(value);
        }

        /// <summary>
        /// parse string to unsigned integer
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static uint ParseUInt(this string value)
        {
            return uint.Parse(value);
        }

        /// <summary>
        /// parse string to unsigned long
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static ulong ParseULong(this string value)
        {
            return ulong.Parse(value);
        }

        /// <summary>
        /// parse string to unsigned short
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static ushort ParseUShort(this string value)
        {
            return ushort.Parse(value);
        }

        /// <summary>
        /// Replaces ALL occurances of any string given in oldValues array
        /// </summary>
        /// <param name="value"></param>
        /// <param name="oldValues">List of old string to replace (case-sensitive)</param>
        /// <param name="newValue">The new string to type (case-sensitive)</param>
        /// <returns></returns>
        public static string Replace(this string value, string[] oldValues, string newValue)
        {
            _ = value ?? throw new ArgumentNullException(nameof(value), "parameter was null!");

            // A null or empty list means nothing to replace, and the input is returned unchanged.
            if (oldValues == null || oldValues.Length == 0)
            {
                return value;
            }

            // Replacements run in array order on the already changed text. A later entry can
            // therefore match text inserted by an earlier one. Example: with { "a", "b" } replaced
            // by "b", "ab" becomes "bb".
            StringBuilder sb = new(value);

            foreach (string s in oldValues)
            {
                // StringBuilder.Replace throws for a null or empty old value, so such entries fail
                // here.
                sb.Replace(s, newValue);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Replaces ALL occurances of ANY char given in oldvalues array
        /// </summary>
        /// <param name="value"></param>
        /// <param name="oldValues">List of old chars to replace</param>
        /// <param name="newValue">The new char to type</param>
        /// <returns></returns>
        public static string Replace(this string value, char[] oldValues, char newValue)
        {
            _ = value ?? throw new ArgumentNullException(nameof(value), "parameter was null!");

            // A null or empty list means nothing to replace, and the input is returned unchanged.
            if (oldValues == null || oldValues.Length == 0)
            {
                return value;
            }

            StringBuilder sb = new(value);

            // Duplicate characters are harmless, because each pass only replaces what is left.
            foreach (char s in oldValues)
            {
                _ = sb.Replace(s, newValue);
            }

            return sb.ToString();
        }

        /// <summary>
        /// gibt ein bestimmte Anzahl von Zeichen beginnend vom Ende des Strings zurück
        /// </summary>
        /// <param name="value">source string</param>
        /// <param name="length"></param>
        /// <returns>Rechte Hälfte des strings</returns>
        public static string Right(this string value, int length)
        {
            // Only the upper bound is checked here. A null value throws NullReferenceException on
            // Length.
            if (length > value.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(length), length, "length-Parameter ist größer als der length-Wert des Ursprungsstrings");
            }

            // The range slice takes the last length characters. A length of 0 gives an empty
            // string, and a negative length throws from the index operation.
            return value[^length..];
        }

        /// <summary>
        /// teilt den aktuellen String in Teile der Länge 'PartLength'
        /// </summary>
        /// <param name="value">wert</param>
        /// <param name="PartLength">länge der Teile</param>
        /// <returns></returns>
        public static string[] Split(this string value, int PartLength)
        {
            if (Generics.IsNull(value))
            {
                throw new ArgumentNullException(nameof(value), "Quell-String ist null");
            }

            // Chunk throws ArgumentOutOfRangeException when PartLength is below 1. The last part
            // holds the remainder. Example: "abcdefg" with 3 gives "abc", "def", "g". An empty
            // string gives an empty array.
            return value.ToCharArray().Chunk(PartLength).Select(o => new string(o.ToArray())).ToArray();
        }

        /// <summary>
        /// versucht den string zu einem byte umzuwandeln (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte? TryParseHexByte(this string value)
        {
            if (Generics.IsNull(value))
            {
                return null;
            }

            if (!byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out byte result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// versucht den string zu einem int umzuwandeln (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int? TryParseHexInt(this string value)
        {
            if (Generics.IsNull(value))
            {
                return null;
            }

            if (!int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// versucht den string zu einem long umzuwandeln (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static long? TryParseHexLong(this string value)
        {
            if (Generics.IsNull(value))
            {
                return null;
            }

            if (!long.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// versucht den string zu einem short umzuwandeln (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static short? TryParseHexShort(this string value)
        {
            if (Generics.IsNull(value))
            {
                return null;
            }

            if (!short.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out short result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// versucht den string zu einem uint umzuwandeln (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static uint? TryParseHexUInt(this string value)
        {
            if (Generics.IsNull(value))
            {
                return null;
            }

            if (!uint.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// versucht den string zu einem ulong umzuwandeln (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static ulong? TryParseHexULong(this string value)
        {
            if (Generics.IsNull(value))
            {
                return null;
            }

            if (!ulong.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ulong result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// versucht den string zu einem ushort umzuwandeln (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static ushort? TryParseHexUShort(this string value)
        {
            if (Generics.IsNull(value))
            {
                return null;
            }

            if (!ushort.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ushort result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Convert String zu Bool (falls nicht, dann Null)
        /// </summary>
        /// <returns>true/false/null</returns>
        public static bool? TryParseBool(this string value)
        {
            if (!bool.TryParse(value, out bool result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// konvertiert den string in ein Byte (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte? TryParseByte(this string value)
        {
            if (!byte.TryParse(value, out byte result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// konvertiert den string in ein DateTime (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur ( "de-DE" )</param>
        /// <param name="styles">Style-Optionen</param>
        /// <returns></returns>
        public static DateTime? TryParseDateTime(this string value, string culture, DateTimeStyles styles = DateTimeStyles.AssumeLocal)
        {
            // An unknown culture name returns null rather than throwing. This check comes first
            // because CultureInfo.GetCultureInfo would throw for a name it does not recognise.
            if (!KnownCultures.Any(g => g.Name == culture))
            {
                return null;
            }

            // A null value returns null here. The CultureInfo overload passes null straight to
            // DateTime.TryParse, which also yields false.
            if (value == null)
            {
                return null;
            }

            return value.TryParseDateTime(CultureInfo.GetCultureInfo(culture), styles);
        }

        /// <summary>
        /// konvertiert den string in ein DateTime (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur (LCID)</param>
        /// <param name="styles">Style-Optionen</param>
        /// <returns></returns>
        [Obsolete("LCID's werden seit Windows 8 nicht mehr von Microsoft empfohlen, besser den Culture Namen verwenden, z.B. 'de-DE'")]
        public static DateTime? TryParseDateTime(this string value, int culture, DateTimeStyles styles = DateTimeStyles.AssumeLocal)
        {
            // The LCID is looked up among the cached cultures so that GetCultureInfo(int) is only
            // reached with an identifier that exists.
            if (!KnownCultures.Any(g => g.LCID == culture))
            {
                return null;
            }

            if (value == null)
            {
                return null;
            }

            return value.TryParseDateTime(CultureInfo.GetCultureInfo(culture), styles);
        }

        /// <summary>
        /// konvertiert den string in ein DateTime (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur</param>
        /// <param name="styles">Style-Optionen</param>
        /// <returns></returns>
        public static DateTime? TryParseDateTime(this string value, CultureInfo? culture = null, DateTimeStyles styles = DateTimeStyles.AssumeLocal)
        {
            if (Generics.IsNull(culture))
            {
                culture = CultureInfo.CurrentCulture;
            }

            // DateTime.TryParse can still throw, for example on an invalid styles combination.
            // Both exception types are caught, so every Try variant reports failure as null
            // instead of throwing.
            try
            {
                // culture cannot be null here because it was replaced with CurrentCulture above.
                // The null-forgiving operator only silences the compiler.
                if (!DateTime.TryParse(value, culture!.DateTimeFormat, styles, out DateTime result))
                {
                    return null;
                }

                return result;
            }
            catch (ArgumentException)   // sometimes parsing is raise NotSupportedException and ArgumentException
            {
                return null;
            }
            catch (NotSupportedException)
            {
                return null;
            }
        }

        /// <summary>
        /// konvertiert den string in ein double Zahlenwert (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur ( "de-DE" )</param>
        /// <returns></returns>
        public static double? TryParseDouble(this string value, string culture)
        {
            // Same order as the DateTime variant: the culture is validated before the lookup, so
            // GetCultureInfo never receives an unknown name.
            if (!KnownCultures.Any(g => g.Name == culture))
            {
                return null;
            }

            if (value == null)
            {
                return null;
            }

            return value.TryParseDouble(CultureInfo.GetCultureInfo(culture));
        }

        /// <summary>
        /// konvertiert den string in ein double Zahlenwert (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur (LCID)</param>
        /// <returns></returns>
        [Obsolete("LCID's werden seit Windows 8 nicht mehr von Microsoft empfohlen, besser den Culture Namen verwenden, z.B. 'de-DE'")]
        public static double? TryParseDouble(this string value, int culture)
        {
            // The LCID is checked against the cached list first, so an unknown identifier gives
            // null instead of an exception.
            if (!KnownCultures.Any(g => g.LCID == culture))
            {
                return null;
            }

            if (value == null)
            {
                return null;
            }

            return value.TryParseDouble(CultureInfo.GetCultureInfo(culture));
        }

        /// <summary>
        /// konvertiert den string in ein double Zahlenwert (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur</param>
        /// <returns></returns>
        public static double? TryParseDouble(this string value, CultureInfo? culture = null)
        {
            if (Generics.IsNull(culture))
            {
                culture = CultureInfo.CurrentCulture;
            }

            // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding
            // whitespace, but no thousands separators. A null value simply returns false.
            if (!double.TryParse(value, NumberStyles.Float, culture!.NumberFormat, out double result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// parst string zu ENUM-Typ (ansonsten null)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="CaseSensitive"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static T? TryParseEnum<T>(this string value, bool CaseSensitive = false)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            // The generic constraint also admits non-enum structs such as int, so the enum check
            // has to happen at run time.
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("Angegebener Typ ist kein Enum!");
            }

            // Enum.TryParse also accepts numeric text, including numbers that are not defined
            // members. Example: "42" succeeds even if no member has the value 42.
            if (!Enum.TryParse(value, !CaseSensitive, out T result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// konvertiert den string in ein Float Zahlenwert (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur ( "de-DE" )</param>
        /// <returns></returns>
        public static float? TryParseFloat(this string value, string culture)
        {
            // Same order as the DateTime variant: an unknown culture name returns null before the
            // lookup instead of throwing.
            if (!KnownCultures.Any(g => g.Name == culture))
            {
                return null;
            }

            if (value == null)
            {
                return null;
            }

            return value.TryParseFloat(CultureInfo.GetCultureInfo(culture));
        }

        /// <summary>
        /// konvertiert den string in ein Float Zahlenwert (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur (LCID)</param>
        /// <returns></returns>
        [Obsolete("LCID's werden seit Windows 8 nicht mehr von Microsoft empfohlen, besser den Culture Namen verwenden, z.B. 'de-DE'")]
        public static float? TryParseFloat(this string value, int culture)
        {
            // The LCID is checked against the cached list first, so an unknown identifier gives
            // null instead of an exception.
            if (!KnownCultures.Any(g => g.LCID == culture))
            {
                return null;
            }

            if (value == null)
            {
                return null;
            }

            return value.TryParseFloat(CultureInfo.GetCultureInfo(culture));
        }

        /// <summary>
        /// konvertiert den string in ein Float Zahlenwert (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture">Kultur</param>
        /// <returns></returns>
        public static float? TryParseFloat(this string value, CultureInfo? culture = null)
        {
            if (Generics.IsNull(culture))
            {
                culture = CultureInfo.CurrentCulture;
            }

            // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding
            // whitespace, but no thousands separators.
            if (!float.TryParse(value, NumberStyles.Float, culture!.NumberFormat, out float result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// konvertiert den string in ein int (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int? TryParseInt(this string value)
        {
            if (!int.TryParse(value, out int result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// konvertiert den string in ein long (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static long? TryParseLong(this string value)
        {
            if (!long.TryParse(value, out long result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// konvertiert den string in ein short (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static short? TryParseShort(this string value)
        {
            if (!short.TryParse(value, out short result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// konvertiert den string in ein uint (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static uint? TryParseUInt(this string value)
        {
            if (!uint.TryParse(value, out uint result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// konvertiert den string in ein ulong (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static ulong? TryParseULong(this string value)
        {
            if (!ulong.TryParse(value, out ulong result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// konvertiert den string in ein ushort (ansonsten null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static ushort? TryParseUShort(this string value)
        {
            if (!ushort.TryParse(value, out ushort result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// all Known Cultures
        /// </summary>
        internal static List<CultureInfo> KnownCultures => knownCulture ??= CultureInfo.GetCultures(CultureTypes.AllCultures).ToList();

        // -------------------------------------------------------------------

        /// <summary>
        /// Zwischenspeicher für alle Kulturen (Extrem Ressourcenintensiv!!)
        /// </summary>
        private static List<CultureInfo>? knownCulture = null;

        /// <summary>
        /// The enum values are stored as byte, and AddBrackets maps each of them to a fixed pair of
        /// strings.
        /// </summary>
        public enum BracketTypes : byte
        {
            Round,      // Parentheses     ()
            Square,     // Square brackets []
            Curly,      // Braces          {}
            Angle,      // Angle Brackets  <>
            ASCII_Arrow, // Arrow           -><-
            Normal = Round // Parentheses ()
        }
    }
}
