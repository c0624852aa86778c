/*
 * Static extension helpers for assembly build times, hex and time formatting, typed reads and key
 * renaming on Dictionary<string, object> payloads, queued sender/EventArgs pairs, bit tests, and
 * string parsing. Many lookups swallow exceptions and return null, so callers check for null
 * rather than catch. The TryGet methods also write the exception to the shared logger. The payload
 * helpers connect: an ObjectEventArgs carries the dictionary, GetDictionary extracts it, and the
 * TryGet and As methods read its values. Every list hex formatter calls the scalar ToHexString
 * overloads, so changing a scalar format changes all list output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using LANRITRO.Base.BasicClasses;
using log4net;
using System.Text.RegularExpressions;
using LANRITRO.Base.Constants;
using System.Globalization;

namespace LANRITRO.Base.ExtensionMethods
{
    public static class Extensions
    {
        /// <summary>
        /// Shared by every TryGet method and TryGetObject, which log with a null message plus the
        /// caught exception.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Extensions));

        //common
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime? GetDateTimeBuild(this Assembly assembly)
        {
            // The result is never null on this path, because AssemblyBuildDate always falls back
            // to a file time or the current time.
            return AssemblyBuildDate(assembly);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime AssemblyBuildDate(Assembly a, bool forceFileDate = false)
        {
            var attribute = a.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            // forceFileDate skips the attribute entirely and goes straight to the file time.
            if (attribute?.InformationalVersion != null && !forceFileDate)
            {
                string value = attribute.InformationalVersion;
                // The build time is the text after the first '+', e.g. a version of the form
                // 1.0.0+ followed by fourteen digits. index > 0 also rejects a '+' in the very
                // first position.
                int index = value.IndexOf('+');
                if (index > 0)
                {
                    value = value.Substring(index + 1);
                    // The parse is exact, so any extra text after the fourteen digits fails and
                    // falls through to the file time.
                    if (DateTime.TryParseExact(value, "yyyyMMddHHmmss", new CultureInfo("en-US"), DateTimeStyles.None, out var result))
                        return result;
                }
            }

            // Used when there is no attribute, no '+' or an unparsable suffix.
            return AssemblyLastWriteTime(a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime AssemblyLastWriteTime(Assembly a)
        {
            // Location is empty when the assembly was not loaded from a file; the current time is
            // then returned, so the value changes between calls.
            if (string.IsNullOrEmpty(a.Location))
                return DateTime.Now;
            else
                return System.IO.File.GetLastWriteTime(a.Location);
        }


        //old and not functional stuff
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime RetrieveLinkerTimestamp(Assembly a)
        {
            return new DateTime(2000, 1, 1, 0, 0, 0);
        }


        //value converters and helpers
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetImageRuntimeVersion(this Assembly assembly)
        {
            return assembly.ImageRuntimeVersion;
        }

        /// <summary>
        /// X2 is only a minimum width, so 10 gives 0x0A and every byte gives exactly two digits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexString(this byte value) => $"0x{value.ToString("X2")}";

        /// <summary>
        /// The value is widened to uint before formatting, and X2 only pads, so 0x1234 prints all
        /// four digits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexString(this short value) => $"0x{(uint)value:X2}";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexString(this ushort value) => $"0x{(uint)value:X2}";

        /// <summary>
        /// X4 pads to at least four digits: 255 gives 0x00FF here, but 0xFF from the byte and uint
        /// overloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexString(this int value) => $"0x{value.ToString("X4")}";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexString(this uint value) => $"0x{value.ToString("X2")}";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToReadableString(this byte value) => value.ToHexString();


        /// <summary>
        /// Both times come from the TotalMilliseconds extension on DateTime, and the local clock is
        /// used for now.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        //display duration
        public static double TotalMillisecondsToNow(this DateTime value) => DateTime.Now.TotalMilliseconds() - value.TotalMilliseconds();

        /// <summary>
        /// Millisecond precision is always shown; showDate prepends day.month.year and " - ".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        //display datetime
        public static string ToStringExt(this DateTime value, bool showDate = false)
            => value.ToString((showDate ? "dd.MM.yyyy - " : "") + "HH:mm:ss.fff");

        [MethodImpl(MethodImplOptions.NoInlining)]
        //display datetime?
        public static string ToStringExt(this DateTime? dateTime, bool showDate = false)
        {
            // A null value prints "-". Otherwise the format matches the non-nullable overload.
            if (dateTime == null)
                return "-";
            else
                return (dateTime.Value.ToString((showDate ? "dd.MM.yyyy - " : "") + "HH:mm:ss.fff"));
        }

        /// <summary>
        /// This is an extension named ToString; it is chosen only with the four bool arguments,
        /// since TimeSpan has no instance overload of that shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        //display timespan
        public static string ToString(this TimeSpan value, bool showHours, bool showMinutes, bool showSeconds, bool showMilliseconds)
        {
            // Adding the span to tick zero lets DateTime patterns format it. HH is the hour of the
            // day, so days are dropped (26 hours shows as 02). A negative span throws, since it
            // falls below DateTime.MinValue.
            var date = new DateTime(0);
            date += value;
            string rt = date.ToString($"{(showHours ? "HH" : "")}{(showMinutes ? ":mm" : "")}{(showSeconds ? ":ss" : "")}{(showMilliseconds ? ".fff" : "")}");
            // Each part after hours adds its own separator, so a leading ':' or '.' is removed.
            // Example: minutes and seconds only gives ":mm:ss", which becomes "mm:ss".
            if (rt.Count() > 0 && (rt[0] == ':' || rt[0] == '.'))
                return rt.Remove(0, 1);
            else
                return rt;
        }

        //dictionary
        //dictionary value extractor
        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerStepThrough]
        public static bool Check(this Dictionary<string, object> dictionary, string key, Type type)
        {
            // The runtime type must equal type exactly, so a derived type or an interface does not
            // match. A null stored value throws NullReferenceException.
            return (dictionary.ContainsKey(key) && dictionary[key].GetType().Equals(type));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object TryGetObject(this Dictionary<string, object> dictionary, string key)
        {
            // A missing key throws KeyNotFoundException, which is logged and turned into null. A
            // key present with a null value also yields null, but without a log entry.
            try
            {
                return dictionary[key];
            }
            catch (Exception ex)
            {
                log.Error(null, ex);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] AsArrayByte(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Elements are returned in reverse order, so [1, 2, 3] stored comes back as [3, 2,
                // 1]. The reversed copy leaves the stored array untouched.
                byte[] arr = (byte[])dictionary[key];
                return arr.Reverse().ToArray();
            }
            catch (Exception)
            {
                // Second attempt for values stored as List<byte>, reversed the same way. A missing
                // key or any other type ends in null.
                try
                {
                    List<byte> lst = (List<byte>)dictionary[key];
                    return lst.Reverse<byte>().ToArray();
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] AsArrayString(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Same reverse-then-fallback pattern as AsArrayByte, for string[] or List<string>.
                string[] arr = (string[])dictionary[key];
                return arr.Reverse().ToArray();
            }
            catch (Exception)
            {
                try
                {
                    List<string> lst = (List<string>)dictionary[key];
                    return lst.Reverse<string>().ToArray();
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static short[] AsArrayShort(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Same pattern for short[] or List<short>.
                short[] arr = (short[])dictionary[key];
                return arr.Reverse().ToArray();
            }
            catch (Exception)
            {
                try
                {
                    List<short> lst = (List<short>)dictionary[key];
                    return lst.Reverse<short>().ToArray();
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<byte> AsListByte(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // An array is copied in reverse order.
                return new List<byte>(((byte[])dictionary[key]).Reverse());
            }
            catch (Exception)
            {
                // A List<byte> is returned as the stored instance, in stored order and not
                // reversed. A missing key or another type throws out of this catch.
                return (List<byte>)dictionary[key];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<short> AsListShort(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Same as AsListByte: arrays are reversed copies, lists are the stored instance.
                return new List<short>(((short[])dictionary[key]).Reverse());
            }
            catch (Exception)
            {
                return (List<short>)dictionary[key];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<ushort> AsListUShort(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Same as AsListByte for ushort.
                return new List<ushort>(((ushort[])dictionary[key]).Reverse());
            }
            catch (Exception)
            {
                return (List<ushort>)dictionary[key];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> AsListString(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Same as AsListByte for string.
                return new List<string>(((string[])dictionary[key]).Reverse());
            }
            catch (Exception)
            {
                return (List<string>)dictionary[key];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte? TryGetByte(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Unboxing needs the exact boxed type, so a boxed int 5 throws
                // InvalidCastException here and yields null. A null value yields null too.
                return (byte)dictionary[key];
            }
            catch (Exception ex)
            {
                log.Error(null, ex);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int? TryGetInt(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Exact unboxing as in TryGetByte, so a boxed long or short is rejected.
                return (int)dictionary[key];
            }
            catch (Exception ex)
            {
                log.Error(null, ex);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? TryGetBool(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Parses the value's text, so both a boxed bool and the strings "true" or "False"
                // work. Any other text, or a null value, yields null.
                return bool.Parse(dictionary[key].ToString());
            }
            catch (Exception ex)
            {
                log.Error(null, ex);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static short? TryGetShort(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Exact unboxing, as in TryGetByte.
                return (short)dictionary[key];
            }
            catch (Exception ex)
            {
                log.Error(null, ex);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort? TryGetUShort(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Exact unboxing, as in TryGetByte.
                return (ushort)dictionary[key];
            }
            catch (Exception ex)
            {
                log.Error(null, ex);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double? TryGetDouble(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Exact unboxing: a boxed int or float is rejected even though it converts to
                // double.
                return (double)dictionary[key];
            }
            catch (Exception ex)
            {
                log.Error(null, ex);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint? TryGetUInt(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Exact unboxing, as in TryGetByte.
                return (uint)dictionary[key];
            }
            catch (Exception ex)
            {
                log.Error(null, ex);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ulong? TryGetULong(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // Exact unboxing, as in TryGetByte.
                return (ulong)dictionary[key];
            }
            catch (Exception ex)
            {
                log.Error(null, ex);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TryGetString(this Dictionary<string, object> dictionary, string key)
        {
            try
            {
                // A reference cast, so a null value returns null without logging. Only a missing
                // key or a non-string value is logged.
                return (string)dictionary[key];
            }
            catch (Exception ex)
            {
                log.Error(null, ex);
                return null;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HandleAction(this Dictionary<string, object> dict, string key, object sender, bool result)
        {
            // The callback runs only if the key exists and holds an Action<object, object>. The
            // bool result is boxed as the second argument. Otherwise nothing happens.
            if (dict.ContainsKey(key) && dict[key] is Action<object, object>) ((Action<object, object>)dict[key])(sender, result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, object> ExtractAndRename(this Dictionary<string, object> dict, params Tuple<string, string>[] keys)
        {
            // A null or empty mapping returns null rather than an empty dictionary.
            if (dict == null || keys == null || keys.Length < 1) return null;

            // It extracts by old names (Item1), then renames; keys not in the mapping are dropped.
            return dict.Extract(keys.Select(t => t.Item1).ToArray()).Rename(keys);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, object> Extract(this Dictionary<string, object> dict, params string[] keys)
        {
            if (dict == null || keys == null || keys.Length < 1) return null;

            // Listed keys missing from dict are skipped. If none match, the result is an empty
            // dictionary, not null. The result is a new dictionary sharing the value references.
            return dict.Where(t => keys.Contains(t.Key)).ToDictionary(k => k.Key, v => v.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Set(this Dictionary<string, object> dictTarget, Dictionary<string, object> dictSource, params string[] keys)
        {
            // Listed keys missing from the source are skipped. Keys present overwrite target
            // entries, and other target entries stay. A null keys array throws.
            foreach (string key in keys)
                if (dictSource.ContainsKey(key)) dictTarget[key] = dictSource[key];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, object> Rename(this Dictionary<string, object> dict, params Tuple<string, string>[] keys)
        {
            if (dict == null || keys == null || keys.Length < 1) return null;

            // Only entries named by some Item1 are kept, each under its Item2. Two tuples with the
            // same Item1 make Single throw InvalidOperationException. Two old keys mapped to the
            // same new name make ToDictionary throw ArgumentException.
            return dict.Where(t => keys.Any(t2 => t2.Item1 == t.Key)).ToDictionary(k => keys.Where(t => t.Item1 == k.Key).Single().Item2, v => v.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, object> RenameOrPreserve(this Dictionary<string, object> dict, params Tuple<string, string>[] keys)
        {
            if (dict == null || keys == null || keys.Length < 1) return null;

            // Like Rename, but unmapped entries keep their key. A new name that equals an unmapped
            // existing key also throws ArgumentException.
            return dict.ToDictionary(k => keys.Any(t => t.Item1 == k.Key) ? keys.Where(t => t.Item1 == k.Key).Single().Item2 : k.Key, v => v.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, object> TrySortByKey(this Dictionary<string, object> dict)
        {
            try
            {
                // Entries are re-inserted in OrderBy order using the default culture-aware string
                // comparison.
                return dict.OrderBy(t => t.Key).ToDictionary(k => k.Key, v => v.Value);
            }
            catch (Exception) { }
            // Any failure, including a null dict, returns the input unchanged.
            return dict;
        }


        //event args
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, object> GetDictionary(this EventArgs e) => (Dictionary<string, object>)((ObjectEventArgs)e)?.Object;


        //Queue<EventHandlerWrapper>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Enqueue(this Queue<EventHandlerWrapper> queue, object sender, EventArgs e)
        {
            // Stores the pair so the event can be handled later, in FIFO order.
            queue.Enqueue(new EventHandlerWrapper() { Sender = sender, EventArgs = e });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EventHandlerWrapper DequeueIfNotEmpty(this Queue<EventHandlerWrapper> queue)
        {
            // Returns null instead of throwing InvalidOperationException when the queue is empty.
            return queue.Count > 0 ? queue.Dequeue() : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EventHandlerWrapper PeekIfNotEmpty(this Queue<EventHandlerWrapper> queue)
        {
            // Leaves the item queued; null when empty.
            return queue.Count > 0 ? queue.Peek() : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDictionary(this EventHandlerWrapper o)
        {
            try
            {
                // The EventArgs overload casts to ObjectEventArgs and then to the dictionary. So
                // true means the casts did not throw, which includes a null EventArgs or a null
                // Object. A null wrapper or a wrong type returns false.
                var x = o.EventArgs.GetDictionary();
                return true;
            }
            catch (Exception) { return false; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, object> GetDictionary(this EventHandlerWrapper o)
        {
            try
            {
                // It gives null both on a failed cast and when the payload itself is null, so null
                // does not tell the two apart.
                return o.EventArgs.GetDictionary();
            }
            catch (Exception) { }
            return null;
        }


        //list converters
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexString(this IEnumerable<byte> value)
        {
            var sb = new StringBuilder();
            foreach (byte b in value)
                sb.Append(b.ToHexString() + " ");
            // Trim removes the trailing separator, so [1, 255] gives "0x01 0xFF", and an empty
            // sequence gives "". A null sequence throws here, unlike the minLength overload.
            return sb.ToString().Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexString(this IEnumerable<short> value)
        {
            var sb = new StringBuilder();
            foreach (short b in value)
                sb.Append(b.ToHexString() + " ");
            return sb.ToString().Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexString(this IEnumerable<ushort> value)
        {
            var sb = new StringBuilder();
            foreach (ushort b in value)
                sb.Append(b.ToHexString() + " ");
            return sb.ToString().Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexString(this IEnumerable<int> value)
        {
            var sb = new StringBuilder();
            foreach (int b in value)
                sb.Append(b.ToHexString() + " ");
            return sb.ToString().Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexString(this IEnumerable<uint> value)
        {
            var sb = new StringBuilder();
            foreach (uint b in value)
                sb.Append(b.ToHexString() + " ");
            return sb.ToString().Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexString(this IEnumerable<byte> value, uint minLength)
        {
            if (value == null) return "";
            var sb = new StringBuilder();
            foreach (byte b in value)
                sb.Append(b.ToHexString() + " ");
            // The padding is one '0' character per missing element, added in front of the text.
            // Example: two bytes with minLength 4 gives "00" + "0x01 0x02". value is enumerated
            // again by each Count call.
            uint debuff = value.Count() < minLength ? minLength - (uint)value.Count() : 0;
            return $"{new string('0', (int)debuff)}{sb.ToString().TrimEnd()}";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToReadableString(this IEnumerable<byte> value) => value != null ? $"'{Encoding.ASCII.GetString(value.ToArray())}'" : "-";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexStringWithLineBreak(this IEnumerable<byte> value, uint breakAfter = 8, int numberOfBlanksInNewLine = 0)
        {
            if (value == null) return "";
            var sb = new StringBuilder();
            uint i = 0;
            foreach (byte b in value)
            {
                sb.Append(b.ToHexString() + " ");
                i++;
                // A breakAfter of 0 makes the modulo throw DivideByZeroException on the first
                // element. With the default 8, a line break plus the indent follows every eighth
                // value.
                if (i % breakAfter == 0)
                {
                    sb.Append("\r\n" + new string(' ', numberOfBlanksInNewLine));
                    i = 0;
                }
            }
            // Trim strips the final blank and a trailing line break when the count is an exact
            // multiple of breakAfter. It also strips the indent after the last break.
            return sb.ToString().Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexStringWithLineBreak(this IEnumerable<short> value, uint breakAfter = 8, int numberOfBlanksInNewLine = 0)
        {
            if (value == null) return "";
            var sb = new StringBuilder();
            uint i = 0;
            foreach (short b in value)
            {
                sb.Append(b.ToHexString() + " ");
                i++;
                if (i % breakAfter == 0)
                {
                    sb.Append("\r\n" + new string(' ', numberOfBlanksInNewLine));
                    i = 0;
                }
            }
            // Same layout rules as the byte overload.
            return sb.ToString().Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexStringWithLineBreak(this IEnumerable<ushort> value, uint breakAfter = 8, int numberOfBlanksInNewLine = 0)
        {
            if (value == null) return "";
            var sb = new StringBuilder();
            uint i = 0;
            foreach (ushort b in value)
            {
                sb.Append(b.ToHexString() + " ");
                i++;
                if (i % breakAfter == 0)
                {
                    sb.Append("\r\n" + new string(' ', numberOfBlanksInNewLine));
                    i = 0;
                }
            }
            // Same layout rules as the byte overload.
            return sb.ToString().Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexStringWithLineBreak(this IEnumerable<int> value, uint breakAfter = 8, int numberOfBlanksInNewLine = 0)
        {
            if (value == null) return "";
            var sb = new StringBuilder();
            uint i = 0;
            foreach (int b in value)
            {
                sb.Append(b.ToHexString() + " ");
                i++;
                if (i % breakAfter == 0)
                {
                    sb.Append("\r\n" + new string(' ', numberOfBlanksInNewLine));
                    i = 0;
                }
            }
            // Same layout rules, with each int formatted to at least four digits.
            return sb.ToString().Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHexStringWithLineBreak(this IEnumerable<uint> value, uint breakAfter = 8, int numberOfBlanksInNewLine = 0)
        {
            if (value == null) return "";
            var sb = new StringBuilder();
            uint i = 0;
            foreach (uint b in value)
            {
                sb.Append(b.ToHexString() + " ");
                i++;
                if (i % breakAfter == 0)
                {
                    sb.Append("\r\n" + new string(' ', numberOfBlanksInNewLine));
                    i = 0;
                }
            }
            // Same layout rules as the byte overload.
            return sb.ToString().Trim();
        }


        //has flag operators
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasFlag(this byte value, byte flag) => (value & flag) != 0;

        /// <summary>
        /// The HasFlag overloads are true when any bit of flag is set, not all: 0x05 with 0x06
        /// gives true, because the two share bit 0x04. A flag of 0 is always false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasFlag(this short value, short flag) => (value & flag) != 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasFlag(this ushort value, ushort flag) => (value & flag) != 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasFlag(this int value, int flag) => (value & flag) != 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasFlag(this uint value, uint flag) => (value & flag) != 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasFlag(this long value, long flag) => (value & flag) != 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasFlag(this ulong value, ulong flag) => (value & flag) != 0;


        //byte and short converters
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte GetHighByte(this short value) => (byte)(value >> 8);

        /// <summary>
        /// The high-byte overloads shift right by 8 and truncate, so 0x1234 gives 0x12. The
        /// low-byte overloads mask, giving 0x34.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte GetLowByte(this short value) => (byte)(value & 0xFF);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte GetHighByte(this ushort value) => (byte)(value >> 8);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte GetLowByte(this ushort value) => (byte)(value & 0xFF);

        /// <summary>
        /// This reinterprets the two bytes without range checks: -1 becomes 65535. The same byte
        /// order is used for both the write and the read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort ToUShort(this short shrt) => BitConverter.ToUInt16(BitConverter.GetBytes(shrt), 0);

        /// <summary>
        /// This is the inverse of ToUShort: 65535 becomes -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static short ToShort(this ushort ushrt) => BitConverter.ToInt16(BitConverter.GetBytes(ushrt), 0);


        //string exteds.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ToByteArray(this string value) => value.Split(DelimiterGroups.ArrayData).Select(t => t.TryParseByte()).Where(t => t != null).Select(t => (byte)t).ToArray();


        /// <summary>
        /// The regex is case-sensitive, so hex letters must be lowercase: "0x1f" matches but "0x1F"
        /// does not. Unlike the checks below, the 'x' is required here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsIntHexValue(this string value) => Regex.IsMatch(value, @"^0[xX][0-9a-f]{1,4}$");

        /// <summary>
        /// The 'x' is optional, so "0ff" and "00" also match. The digit count excludes the leading
        /// '0'.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsByteHexValue(this string value) => Regex.IsMatch(value, @"^0[xX]?[0-9a-f]{1,2}$");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsUIntHexValue(this string value) => Regex.IsMatch(value, @"^0[xX]?[0-9a-f]{1,8}$");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsUShortHexValue(this string value) => Regex.IsMatch(value, @"^0[xX]?[0-9a-f]{1,4}$");

        /// <summary>
        /// 0*? is lazy and the digit group is greedy, so leading zeros are kept whenever eight or
        /// fewer digits follow. "0X1f" becomes "0x1f", and "X00ab" becomes "0x00ab".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToStringHex(this string value) => Regex.Replace(value, @"0?([xX])0*?([0-9a-f]{1,8})", "0x$2");



        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Compress(this string value)
        {
            if (String.IsNullOrEmpty(value))
                return value;

            // The input must already be Base64; other text throws FormatException. Null or empty
            // input is returned unchanged.
            byte[] arrayToCompress = Convert.FromBase64String(value);

            using (var compressedStream = new MemoryStream())
            using (var zipStream = new GZipStream(compressedStream, CompressionMode.Compress))
            {
                zipStream.Write(arrayToCompress, 0, arrayToCompress.Length);
                // Closing the GZipStream writes the gzip trailer into compressedStream before
                // ToArray reads it. ToArray still works on the closed MemoryStream.
                zipStream.Close();
                return Convert.ToBase64String(compressedStream.ToArray());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decompress(this string value)
        {
            if (String.IsNullOrEmpty(value))
                return value;

            // The inverse of Compress: Base64 in, gunzip, and Base64 out of the restored bytes.
            byte[] arrayToDecompress = Convert.FromBase64String(value);
            using (var compressedStream = new MemoryStream(arrayToDecompress))
            using (var zipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
            using (var resultStream = new MemoryStream())
            {
                zipStream.CopyTo(resultStream);
                return Convert.ToBase64String(resultStream.ToArray());
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNullOrEmpty(this string value) => String.IsNullOrEmpty(value);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNotNullOrEmpty(this string value) => !String.IsNullOrEmpty(value);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNullOrWhiteSpace(this string value) => String.IsNullOrWhiteSpace(value);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNotNullOrWhiteSpace(this string value) => !String.IsNullOrWhiteSpace(value);


        // default string try parse stuff
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsParsableDouble(this string value)
        {
            double result = 0;
            // Uses the current culture, unlike TryParseDouble.
            return (double.TryParse(value, out result));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TryReplace(this string value, char oldChar, char newChar)
        {
            try
            {
                // A null value throws here and is returned as null. The string overload also
                // returns the input unchanged when oldString is null or empty.
                value = value.Replace(oldChar, newChar);
            }
            catch (Exception) { }
            return value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TryReplace(this string value, string oldString, string newString)
        {
            try
            {
                value = value.Replace(oldString, newString);
            }
            catch (Exception) { }
            return value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TryTrim(this string value)
        {
            try
            {
                // A null value is returned as null.
                value = value.Trim();
            }
            catch (Exception) { }
            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime? TryParseDateTime(this string value)
        {
            DateTime dt;
            // Parses with the current culture; null or unparsable text yields null.
            if (DateTime.TryParse(value, out dt)) return dt;
            else return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int? TryParseInt(this string value)
        {
            int i;
            if (int.TryParse(value, out i)) return i;
            else return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte? TryParseByte(this string value)
        {
            byte i;
            // Decimal text only, so "0x1F" or "300" yields null.
            if (byte.TryParse(value, out i)) return i;
            else return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static short? TryParseShort(this string value)
        {
            short i;
            if (Int16.TryParse(value, out i)) return i;
            else return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort? TryParseUShort(this string value)
        {
            ushort i;
            if (ushort.TryParse(value, out i)) return i;
            else return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? TryParseBool(this string value)
        {
            bool b;
            if (bool.TryParse(value, out b)) return b;
            else return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double? TryParseDouble(this string value, int culture = 1033)
        {
            double d;
            // culture is a locale identifier passed to CultureInfo(int). An unknown identifier
            // throws CultureNotFoundException, which is not caught here.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(culture);
            // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding white
            // space, but no thousands separators.
            if (double.TryParse(value, System.Globalization.NumberStyles.Float, ci, out d)) return d;
            else return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint? TryParseUInt(this string value)
        {
            uint d;
            if (uint.TryParse(value, out d)) return d;
            else return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long? TryParseLong(this string value)
        {
            long d;
            if (long.TryParse(value, out d)) return d;
            else return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ulong? TryParseULong(this string value)
        {
            ulong d;
            if (ulong.TryParse(value, out d)) return d;
            else return null;
        }


        //(U)Int16/32 hex
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int? TryParseIntHex(this string value)
        {
            int? rt = null;
            // The regex is not anchored, so the first run of hex digits anywhere in the text is
            // used. The optional prefix may be x or 0x, and case is not checked. A null value
            // throws ArgumentNullException.
            var match = Regex.Match(value, "(?:0?[xX])?(?<HexCode>[0-9A-Fa-f]{1,8})");
            // At most eight digits are taken. "0x1A" gives 26, and "FFFFFFFF" gives -1 because
            // HexNumber fills all 32 bits. Text with no hex digit yields null.
            if (match.Success) rt = int.Parse(match.Groups["HexCode"].Value.ToString(), System.Globalization.NumberStyles.HexNumber);
            return rt;
        }
    }
}
