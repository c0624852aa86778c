/*
 * Keeps one display string per culture name, with the friendly name as the fallback when the
 * requested culture has no exact entry; LocalizedStrings builds these by name and reads them
 * through Get.
 */
using System.Collections.Generic;
using System.Globalization;
using log4net;

namespace LANRITRO.Configuration.LocalizedData
{
    public class LocalizedString
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LocalizedString));
        private readonly CultureInfo cultureIdDefault;

        public string FriendlyName { get; private set; }

        /// <summary>
        /// Replaces the name unconditionally, unlike the three-argument overload; always returns
        /// true.
        /// </summary>
        public bool Set(string friendlyName)
        {
            bool success = true;
            this.FriendlyName = friendlyName;
            return success;
        }

        /// <summary>
        /// The name is kept from the first call; each culture's value is replaced on every call.
        /// Always returns true.
        /// </summary>
        public bool Set(string friendlyName, string culture, string value)
        {
            bool success = true;
            if (this.FriendlyName == null)
            {
                this.FriendlyName = friendlyName;
            }
            this.dictCultureString[culture] = value;
            return success;
        }

        /// <summary>
        /// Only an exact name match counts: with just "de-DE" stored, "de-AT" or neutral "de"
        /// returns FriendlyName.
        /// </summary>
        public string Get(CultureInfo culture)
        {
            string friendlyName = this.FriendlyName;
            if (this.dictCultureString.ContainsKey(culture.Name))
            {
                friendlyName = this.dictCultureString[culture.Name];
            }
            return friendlyName;
        }

        public override string ToString()
        {
            return this.Get(CultureInfo.CurrentCulture);
        }

        private readonly Dictionary<string, string> dictCultureString = new Dictionary<string, string>();
    }
}
