/*
 * Holds one error text per culture under a numeric code, picks the closest culture on request,
 * formats it with arguments and logs the result by code range. Set is called once per culture to
 * fill the table, keeping the first non-default code, name and parameter count. Get chooses and
 * formats the text, and ToString calls Get with placeholder arguments so the template comes back
 * unformatted.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LANRITRO.Configuration.Error
{
    public class ErrorMessage
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ErrorMessage));
        /// <summary>
        /// LCID 1033 is en-US; Get formats with it when arguments are given and the requested
        /// culture has no exact entry.
        /// </summary>
        public static CultureInfo CultureInfoDefault = new CultureInfo(1033);

        public int Code { get; private set; }

        public string FriendlyName { get; private set; }

        public int NumberOfParameters { get; private set; }

        public ErrorMessage()
        {
        }

        /// <summary>
        /// Code, name and count are taken only while still at their defaults (0 or null), so the
        /// first non-default call wins. The culture text is replaced on every call, so the last one
        /// wins. Always returns true.
        /// </summary>
        public bool Set(int code, string friendlyName, string culture, string value, int numberOfParameters)
        {
            bool success = true;
            if (this.Code == 0)
            {
                this.Code = code;
            }
            if (this.FriendlyName == null)
            {
                this.FriendlyName = friendlyName;
            }
            if (this.NumberOfParameters == 0)
            {
                this.NumberOfParameters = numberOfParameters;
            }
            this.dict[culture] = value;
            return success;
        }

        /// <summary>
        /// Search order: the en-US text, else FriendlyName; then an exact culture-name entry; else
        /// the first entry whose first two characters appear in the culture name. Example: entries
        /// en-US and de-DE, culture de-AT: "en" is not in "de-AT", "de" is, so the de-DE text is
        /// used, and as de-AT has no exact entry, given arguments are formatted with en-US rules.
        /// </summary>
        public string Get(CultureInfo culture, params object[] objects)
        {
            checked
            {
                string message;

                string value;
                if (!this.dict.TryGetValue("en-US", out value))
                {
                    value = this.FriendlyName;
                }

                if (this.dict.ContainsKey(culture.Name))
                {
                    value = this.dict[culture.Name];
                }
                else
                {
                    foreach (KeyValuePair<string, string> keyValuePair in this.dict)
                    {
                        if (culture.Name.Contains(keyValuePair.Key.Substring(0, 2)))
                        {
                            value = this.dict[keyValuePair.Key];
                            break;
                        }
                    }
                }

                string format = value;
                // A null params array becomes empty so string.Format receives no arguments.
                object[] args = objects ?? new object[0];

                if (args != null && args.Length > 0 && !this.dict.ContainsKey(culture.Name))
                {
                    message = string.Format(LANRITRO.Configuration.Error.ErrorMessage.CultureInfoDefault, format, args);
                }
                else 
                {
                    message = string.Format(culture, format, args);
                }
                // Codes 0x40000001 to int.MaxValue log as errors, int.MinValue to 0x1FFFFFFF as
                // warnings, and 0x20000000 to 0x40000000 not at all; every call logs, ToString
                // included.
                if (log.IsErrorEnabled && 0x40000001 <= this.Code && this.Code <= 0x7FFFFFFF)
                {
                    log.Error(message);
                }
                if (log.IsWarnEnabled && unchecked(-2147483648 <= this.Code && this.Code <= 0x1FFFFFFF))
                {
                    log.Warn(message);
                }
                return message;
            }
        }

        public override string ToString()
        {
            // Example: two parameters give arguments "{0}" and "{1}", so "File {0} not found in
            // {1}" formats back to itself.
            object[] placeholders = new object[this.NumberOfParameters];
            for (int i = 0; i < placeholders.Length; i++)
            {
                placeholders[i] = "{" + i.ToString(CultureInfo.InvariantCulture) + "}";
            }
            string stringCurrentCulture = this.Get(CultureInfo.CurrentCulture, placeholders);

            return stringCurrentCulture;
        }

        /// <summary>
        /// Culture name (e.g. "en-US") to message template.
        /// </summary>
        private readonly Dictionary<string, string> dict = new Dictionary<string, string>();
    }
}
