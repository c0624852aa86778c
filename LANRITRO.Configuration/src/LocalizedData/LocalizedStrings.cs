/*
 * Keeps a process-wide list of LocalizedString entries looked up by exact friendly name and
 * answers culture lookups for them. Init(XElement) rebuilds the list from String elements, while
 * the other Init overloads reset it to two bare names. Set adds or updates single entries, and Get
 * falls back to the name itself. Every member matches by FriendlyName and treats more than one
 * match as a failure or a miss, so each name must appear at most once for lookups to succeed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using System.Linq;
using log4net;

namespace LANRITRO.Configuration.LocalizedData
{
    public static class LocalizedStrings
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LocalizedStrings));

        /// <summary>
        /// Registers a name with no culture values: no match adds one, exactly one match leaves it
        /// unchanged and still returns true, more than one returns false.
        /// </summary>
        public static bool Set(string friendlyName)
        {
            bool success = true;
            Predicate<LocalizedString> match = delegate (LocalizedString p)
            {
                return p.FriendlyName.Equals(friendlyName);
            };
            List<LocalizedString> matches = LocalizedStrings.listLocalizedStrings.FindAll(match);
            if (matches.Count > 1)
            {
                success = false;
            }
            else
            {
                if (matches.Count == 0 && success)
                {
                    LocalizedString localizedStr = new LocalizedString();
                    if (localizedStr.Set(friendlyName))
                    {
                        LocalizedStrings.listLocalizedStrings.Add(localizedStr);
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Creates the entry when the name is new, otherwise adds or replaces the culture value on
        /// the single match; two or more matches return false and change nothing.
        /// </summary>
        public static bool Set(string friendlyName, string culture, string value)
        {
            bool success = true;
            Predicate<LocalizedString> match = delegate (LocalizedString p)
            {
                return p.FriendlyName.Equals(friendlyName);
            };
            List<LocalizedString> matches = LocalizedStrings.listLocalizedStrings.FindAll(match);
            if (matches.Count == 0 && success)
            {
                LocalizedString localizedStr = new LocalizedString();
                if (localizedStr.Set(friendlyName, culture, value))
                {
                    LocalizedStrings.listLocalizedStrings.Add(localizedStr);
                }
                else
                {
                    success = false;
                }
            }
            else
            {
                if (matches.Count == 1 && success)
                {
                    if (matches[0].Set(friendlyName, culture, value))
                    {
                        // matches[0] came from the table, so this branch does not add it again.
                        if (!LocalizedStrings.listLocalizedStrings.Contains(matches[0]))
                        {
                            LocalizedStrings.listLocalizedStrings.Add(matches[0]);
                        }
                    }
                    else
                    {
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Returns the entry's text for culture, which is its friendly name when that culture has
        /// no exact value; with zero or several matches the input comes back, e.g. Get("Cancel",
        /// de-DE) with no "Cancel" entry returns "Cancel".
        /// </summary>
        public static string Get(string friendlyName, CultureInfo culture)
        {
            string strValue = friendlyName;
            Predicate<LocalizedString> match = delegate (LocalizedString p)
            {
                return p.FriendlyName.Equals(friendlyName);
            };
            List<LocalizedString> matches = LocalizedStrings.listLocalizedStrings.FindAll(match);
            if (matches.Count == 1)
            {
                strValue = matches[0].Get(culture);
            }
            return strValue;
        }

        /// <summary>
        /// Same as Get(name, culture) for the thread's current culture.
        /// </summary>
        public static string Get(string friendlyName)
        {
            string strValue = friendlyName;
            Predicate<LocalizedString> match = delegate (LocalizedString p)
            {
                return p.FriendlyName.Equals(friendlyName);
            };
            List<LocalizedString> matches = LocalizedStrings.listLocalizedStrings.FindAll(match);
            if (matches.Count == 1)
            {
                strValue = matches[0].Get(CultureInfo.CurrentCulture);
            }
            return strValue;
        }

        /// <summary>
        /// Clears the table and registers ErrorMessages and LocalizedStrings with no culture
        /// values; on the freshly cleared list both Set calls succeed, so it returns true.
        /// </summary>
        public static bool Init()
        {
            bool success = false;
            LocalizedStrings.listLocalizedStrings.Clear();
            if (LocalizedStrings.Set("ErrorMessages") && LocalizedStrings.Set("LocalizedStrings"))
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Performs the same reset as Init().
        /// </summary>
        public static bool Init(string content)
        {
            bool success = false;
            LocalizedStrings.listLocalizedStrings.Clear();
            if (LocalizedStrings.Set("ErrorMessages") && LocalizedStrings.Set("LocalizedStrings"))
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// The first pass creates one entry per distinct name; the second fills culture values. filled
        /// counts the elements filled in the second pass, so success needs every element filled and
        /// a non-empty table.
        /// </summary>
        public static bool Init(XElement xElement)
        {
            bool success = false;

            // A null tree fails before the table is cleared, so the previous entries stay.
            if (xElement == null)
            {
                log.Error("Init failed xElement == null");
                return success;
            }

            // From here on, a failed load leaves the table holding only what this call added.
            LocalizedStrings.listLocalizedStrings.Clear();
            IEnumerable<XElement> source = xElement.Descendants("String");
            // Only String elements with a FriendlyName attribute take part; each must also carry a
            // Culture attribute, read in the second pass.
            Func<XElement, bool> predicate = delegate (XElement p)
            {
                return p.HasAttributes && p.Attribute("FriendlyName") != null;
            };

            int filled = 0;
            foreach (var xelement in source.Where(predicate))
            {
                Predicate<LocalizedString> match = delegate (LocalizedString p)
                {
                    return p.FriendlyName.Equals(xelement.Attribute("FriendlyName").Value);
                };

                // Elements sharing a name for different cultures reuse the entry made for the
                // first of them.
                LocalizedString localizedString = LocalizedStrings.listLocalizedStrings.Find(match);
                if (localizedString == null)
                {
                    localizedString = new LocalizedString();
                    localizedString.Set(xelement.Attribute("FriendlyName").Value);
                    LocalizedStrings.listLocalizedStrings.Add(localizedString);
                    ++filled;
                }
            }
            
            filled = 0;
            // source is a lazy query, so each pass and the final count walk the tree again.
            foreach (var xelement in source.Where(predicate))
            {
                Predicate<LocalizedString> match = delegate (LocalizedString p)
                {
                    return p.FriendlyName.Equals(xelement.Attribute("FriendlyName").Value);
                };

                LocalizedString localizedString = LocalizedStrings.listLocalizedStrings.Find(match);
                if (localizedString != null)
                {
                    // A later element with the same name and culture replaces the earlier value.
                    localizedString.Set(xelement.Attribute("FriendlyName").Value, xelement.Attribute("Culture").Value, xelement.Value);
                    ++filled;
                }
            }
            // Example: String elements "Ok"/en-US and "Ok"/de-DE make one entry and fill both
            // cultures; filled 2 equals count 2 and the table holds one entry, so true. Input with
            // no qualifying String elements gives 0 == 0 but an empty table, so false.
            if (filled == source.Where(predicate).Count<XElement>() && 0 < LocalizedStrings.listLocalizedStrings.Count)
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// A list rather than a dictionary, so every lookup scans it comparing FriendlyName.
        /// </summary>
        private static readonly List<LocalizedString> listLocalizedStrings = new List<LocalizedString>();
    }
}
