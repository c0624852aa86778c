/*
 * Formats objects as text for logging. The public Dump extension tests the runtime type and hands
 * off to a private overload. Strings and unmatched types use ToString, and ObjectEventArgs is
 * unwrapped and dispatched again. String-keyed dictionaries, StatusMessage included as a subclass,
 * print as {key=value}, and typed sequences print as "[count]{}[items]". Byte arrays become rows
 * of 16 hex pairs, while other sequences list at most 255 items on one line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace LANRITRO.Base.Extensions.Object
{
    public static class ObjectExtensions
    {
        public static string Dump(this object o)
        {
            // string[] would also pass the later IEnumerable<object> test through covariance, but
            // the IEnumerable<string> test catches it first. A long[] matches no branch and prints
            // its type name through ToString.
            if (o is string)
                return o.ToString();
            else if (o is ObjectEventArgs)
                return Dump((ObjectEventArgs)o);
            else if (o is Dictionary<string, object>)
                return Dump((Dictionary<string, object>)o);
            else if (o is IEnumerable<byte>)
                return Dump((IEnumerable<byte>)o);
            else if (o is IEnumerable<short>)
                return Dump((IEnumerable<short>)o);
            else if (o is IEnumerable<ushort>)
                return Dump((IEnumerable<ushort>)o);
            else if (o is IEnumerable<int>)
                return Dump((IEnumerable<int>)o);
            else if (o is IEnumerable<uint>)
                return Dump((IEnumerable<uint>)o);
            else if (o is IEnumerable<string>)
                return Dump((IEnumerable<string>)o);
            else if (o is IEnumerable<object>)
                return Dump((IEnumerable<object>)o);
            else
                return o.ToString();
        }

        private static string Dump(ObjectEventArgs e)
        {
            if (e == null)
                return "Null";

            // e.Object is typed object, so this calls the public Dump, and the payload goes
            // through the whole type dispatch again.
            return Dump(e.Object);
        }

        /// <summary>
        /// Only Dictionary&lt;string, object&gt; values are recursed into. Any other value, lists
        /// included, goes through Convert.ToString, so a null value prints as empty.
        /// </summary>
        private static string Dump(Dictionary<string, object> dict)
        {
            StringBuilder sb = new StringBuilder();

            if (dict == null)
                return "";

            sb.Append("{");
            foreach (KeyValuePair<string, object> kvp in dict)
            {
                if (kvp.Value is Dictionary<string, object>)
                    AppendKeyValue(sb, new KeyValuePair<string, Dictionary<string, object>>(kvp.Key, (Dictionary<string, object>)kvp.Value));
                else
                    AppendDictValue(sb, kvp.Key + "=" + Convert.ToString(kvp.Value) + ";");
            }

            // Every entry ends with ';', and the last one is dropped here: "{a=1;" (length 5)
            // loses index 4 and becomes "{a=1}". A length of 1 means only "{" was written, so an
            // empty dictionary gives "{}".
            int endPos = sb.Length;
            if (endPos > 1)
                sb.Remove(endPos - 1, 1);

            sb.Append("}");

            return sb.ToString();
        }

        private static string Dump(IEnumerable<byte> values)
        {
            if (values == null)
                return "Null";

            StringBuilder sb = new StringBuilder();
            int i = 0;

            // values is enumerated by each Count() call and again by the loop, so it must yield
            // the same items each time. For three items the header is "[3]{}[", and empty input
            // gets no header.
            if (values.Count() > 0)
            {
                sb.Append("[" + values.Count() + "]" + '{' + "" + '}' + '[');
            }

            i = 0;

            try
            {
                // Only a real byte[] is listed. For a List<byte> or any other sequence this cast
                // throws, and the catch appends the error marker in place of the values.
                byte[] _val = (byte[])values;
                if (values.Count() > 0)
                {
                    foreach (byte b in _val)
                    {
                        // Rows start at i = 0, 16, ..., 240, so bytes 0A FF give "[2]{}[", a line
                        // break and "    0A FF ]". From the 257th byte on, neither breaks nor
                        // spaces are written, and the values run together on the last row.
                        if ((i % 16) == 0 && i < 255)
                        {
                            sb.AppendLine();
                            AppendValueBlank(sb, "    ");
                        }
                        AppendValueBlank(sb, b.ToString("X2"));
                        if (i < 256) sb.Append(" ");
                        i++;
                    }

                }
                else
                {
                    // An empty byte[] has no header, so the result is just "--]".
                    sb.Append("--");
                }
                sb.Append(']');
            }
            catch (Exception)
            {
                sb.Append("Err:Collection.Cast<byte>]");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Items print as at least four hex digits, each followed by a space, so {1, -1} gives
        /// "[2]{}[0001 FFFF ]". The loop stops after 255 items while the header keeps the full
        /// count, and empty input returns an empty string.
        /// </summary>
        private static string Dump(IEnumerable<short> values)
        {
            if (values == null)
                return "Null";

            StringBuilder sb = new StringBuilder();
            int i = 0;

            if (values.Count() > 0)
            {
                sb.Append("[" + values.Count() + "]" + '{' + "" + '}' + '[');
            }

            foreach (short s in values)
            {
                AppendValueBlank(sb, s.ToString("X4"));
                if (i < 256) sb.Append(" ");
                if (++i >= 255) break;
            }
            if (values.Count() > 0)
                sb.Append(']');

            return sb.ToString();
        }

        private static string Dump(IEnumerable<ushort> values)
        {
            if (values == null)
                return "Null";

            StringBuilder sb = new StringBuilder();
            int i = 0;

            if (values.Count() > 0)
            {
                sb.Append("[" + values.Count() + "]" + '{' + "" + '}' + '[');
            }

            foreach (ushort us in values)
            {
                AppendValueBlank(sb, us.ToString("X4"));
                if (i < 256) sb.Append(" ");
                if (++i >= 255) break;
            }
            if (values.Count() > 0)
                sb.Append(']');

            return sb.ToString();
        }

        private static string Dump(IEnumerable<int> values)
        {
            if (values == null)
                return "Null";

            StringBuilder sb = new StringBuilder();
            int i = 0;

            if (values.Count() > 0)
            {
                sb.Append("[" + values.Count() + "]" + '{' + "" + '}' + '[');
            }

            foreach (int n in values)
            {
                // X4 is only a minimum width: 0x12345 prints as 12345 and -1 as FFFFFFFF.
                AppendValueBlank(sb, n.ToString("X4"));
                if (i < 256) sb.Append(" ");
                if (++i >= 255) break;
            }
            if (values.Count() > 0)
                sb.Append(']');

            return sb.ToString();
        }

        private static string Dump(IEnumerable<uint> values)
        {
            if (values == null)
                return "Null";

            StringBuilder sb = new StringBuilder();
            int i = 0;

            if (values.Count() > 0)
            {
                sb.Append("[" + values.Count() + "]" + '{' + "" + '}' + '[');
            }

            foreach (uint un in values)
            {
                AppendValueBlank(sb, un.ToString("X4"));
                if (i < 256) sb.Append(" ");
                if (++i >= 255) break;
            }
            if (values.Count() > 0)
                sb.Append(']');

            return sb.ToString();
        }

        private static string Dump(IEnumerable<string> values)
        {
            if (values == null)
                return "Null";

            StringBuilder sb = new StringBuilder();
            int i = 0;

            if (values.Count() > 0)
            {
                sb.Append("[" + values.Count() + "]" + '{' + "" + '}' + '[');
            }

            foreach (string us in values)
            {
                // A null string appends nothing, leaving only its separator space.
                AppendValueBlank(sb, us);
                if (i < 256) sb.Append(" ");
                if (++i >= 255) break;
            }
            if (values.Count() > 0)
                sb.Append(']');

            return sb.ToString();
        }

        private static string Dump(IEnumerable<object> values)
        {
            if (values == null)
                return "Null";

            StringBuilder sb = new StringBuilder();
            int i = 0;

            if (values.Count() > 0)
            {
                sb.Append("[" + values.Count() + "]" + '{' + "" + '}' + '[');
            }

            foreach (object item in values)
            {
                // A null item prints as an empty value.
                AppendValueBlank(sb, Convert.ToString(item));
                if (i < 256) sb.Append(" ");
                if (++i >= 255) break;
            }
            if (values.Count() > 0)
                sb.Append(']');

            return sb.ToString();
        }

        private static void AppendKeyValue(StringBuilder sb, KeyValuePair<byte, Dictionary<string, object>> keyValuePair)
        {
            sb.Append(keyValuePair.Key + "=" + Dump(keyValuePair.Value) + ";");
        }

        private static void AppendKeyValue(StringBuilder sb, KeyValuePair<string, Dictionary<string, object>> keyValuePair)
        {
            sb.Append(keyValuePair.Key + "=" + Dump(keyValuePair.Value) + ";");
        }

        private static void AppendDictValue(StringBuilder sb, string value)
        {
            sb.Append(value);
        }

        private static void AppendValueBlank(StringBuilder sb, string value)
        {
            sb.Append(value);
        }
    }
}
