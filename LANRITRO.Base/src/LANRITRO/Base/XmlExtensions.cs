using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace LANRITRO.Base
{
    /// <summary>
    /// Reading settings from XML with a default for what is missing or does not parse.
    /// </summary>
    public static class XmlExtensions
    {
        /// <summary>
        /// Value of the child element with this name.
        /// </summary>
        public static T GetDefaultChildValue<T>(this XElement element, string name, T defaultValue)
        {
            return Parse(element?.Element(name)?.Value, defaultValue);
        }

        /// <summary>
        /// Value of the first attribute with this name on any of the elements.
        /// </summary>
        public static T GetDefaultAttributeValue<T>(this IEnumerable<XElement> elements, string name, T defaultValue)
        {
            return Parse(elements?.Attributes(name).FirstOrDefault()?.Value, defaultValue);
        }

        /// <summary>
        /// An element named Comment holds remarks only.
        /// </summary>
        public static bool IsComment(this XElement element)
        {
            return element.Name.LocalName == "Comment";
        }

        /// <summary>
        /// Line of the input, counted from 1, on which the match starts.
        /// </summary>
        public static int GetLineNumber(this Match match)
        {
            return match.Result("$`").Count(p => p == '\n') + 1;
        }

        private static T Parse<T>(string text, T defaultValue)
        {
            if (text == null)
                return defaultValue;
            try
            {
                return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return defaultValue;
            }
        }
    }
}
