/*
 * Holds a process-wide table of mappings from a value under the pre-2012 project type of the
 * visual tool to a value under the post-2012 type, filled from XML or from key/value rows and
 * queried by predicate. Init walks the Element nodes that have a Type child, Parse turns each
 * Mapping node's key/value text into rows, and the Add overloads keep only entries whose source
 * type is the pre-2012 key. All members, including those reached through instance, share one
 * static list that is only appended to, so lookups return the earliest added match.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;

namespace LANRITRO.Configuration
{
    public class Mapping
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Mapping));
        /// <summary>
        /// Dictionary keys and type tags; Add and FromDictionary also compare against the same text
        /// written as string literals, so a change here must be made there too.
        /// </summary>
        public static class Key
        {
            public static class FromType
            {
                public static string ProjectTypeLanritroVisualToolPre2012 = "ProjectTypeLanritroVisualToolPre2012";
            }
            public static class ToType
            {
                public static string ProjectTypeLanritroVisualToolPost2012 = "ProjectTypeLanritroVisualToolPost2012";
            }
        }

        [DebuggerDisplay("({FromType}) ({FromValue}) -> ({ToType}) ({ToValue})")]
        public class Element
        {
            /// <summary>
            /// From* name the source type and value, To* the target; only entries whose FromType is
            /// the pre-2012 key reach the table.
            /// </summary>
            public string FromType { get; set; }
            public string FromValue { get; set; }
            public string ToType { get; set; }
            public string ToValue { get; set; }

            /// <summary>
            /// Module data of the mapped device: its connection type (e.g. "ETHERNET"), its name
            /// and the addresses of its connectors X1 (A1) and X2 (A2); null when absent.
            /// </summary>
            public string Connection { get; set; }
            public string Name { get; set; }
            public string A1 { get; set; }
            public string A2 { get; set; }

            /// <summary>
            /// Fills only the type/value pairs whose keys are present and leaves the rest null;
            /// module data (Connection, Name, A1, A2) is not copied here, unlike Add(Dictionary).
            /// Each present value must be a string or the cast throws.
            /// </summary>
            public static Mapping.Element FromDictionary(Dictionary<string, object> dict)
            {
                Mapping.Element element = new Mapping.Element();

                if (dict.ContainsKey(Mapping.Key.FromType.ProjectTypeLanritroVisualToolPre2012))
                {
                    element.FromType = "ProjectTypeLanritroVisualToolPre2012";
                    element.FromValue = (string)dict[element.FromType];
                }
                if (dict.ContainsKey(Mapping.Key.ToType.ProjectTypeLanritroVisualToolPost2012))
                {
                    element.ToType = "ProjectTypeLanritroVisualToolPost2012";
                    element.ToValue = (string)dict[element.ToType];
                }
                return element;
            }
        }

        private static readonly object locker = new object();

        /// <summary>
        /// The table behind every lookup; Init and the Add overloads append to it and nothing in
        /// this class removes entries, so loading the same source twice leaves duplicates that
        /// first-match lookups never reach.
        /// </summary>
        private static List<Element> elements = new List<Element>();

        /// <summary>
        /// The instance that project import uses; it reads the same static table.
        /// </summary>
        public static Mapping instance = new Mapping();

        /// <summary>
        /// Hands out the shared static list itself, so changes made through it are seen by every
        /// lookup.
        /// </summary>
        public List<Element> Elements => Mapping.elements;

        /// <summary>
        /// The name a device name maps to (FromValue to ToValue), or the name itself when no
        /// element maps it.
        /// </summary>
        public string GetPlcmDeviceName(string deviceName)
        {
            // Example: with one element FromValue "A", ToValue "B", "A" gives "B" and "C" gives
            // "C"; a matching element whose ToValue is null also yields the input name.
            return Mapping.TryGetFirstToValue(p => p.FromValue == deviceName) ?? deviceName;
        }

        /// <summary>
        /// Returns a new list of the matching elements in insertion order, empty when none match.
        /// </summary>
        public static List<Element> GetAll(Func<Element, bool> predicate)
        {
            return Mapping.elements.FindAll(delegate (Element p)
            {
                return predicate(p);
            });
        }

        public static Element GetFirst(Func<Element, bool> predicate)
        {
            return Mapping.elements.Find(delegate (Element p)
            {
                return predicate(p);
            });
        }

        /// <summary>
        /// Gives null both when no element matches and when the first match has no ToValue.
        /// </summary>
        public static string TryGetFirstToValue(Func<Element, bool> predicate)
        {
            Element element = Mapping.GetFirst(predicate);

            string result;
            if (element != null)
            {
                result = element.ToValue;
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Loads the file and adds the rows of each Element descendant that has a Type child;
        /// elements without Type are skipped, and Parse yields nothing for those whose Type is not
        /// Mapping.
        /// </summary>
        public static void Init(string filename)
        {
            IEnumerable<XElement> source = XElement.Load(filename).Descendants("Element");

            Func<XElement, bool> selector = (XElement p) => p.Element("Type") != null;
            foreach (var xelement in source.Where(selector))
            {
                Mapping.Add(Mapping.Parse(xelement));
            }
        }

        /// <summary>
        /// Same walk as Init(string), over a tree already in memory; both append to the existing
        /// table.
        /// </summary>
        public static void Init(XElement xElement)
        {
            IEnumerable<XElement> source = xElement.Descendants("Element");

            Func<XElement, bool> selector = (XElement p) => p.Element("Type") != null;

            foreach (var xelement in source.Where(selector))
            {
                Mapping.Add(Mapping.Parse(xelement));
            }
        }

        /// <summary>
        /// Only the source type is checked; the target type is stored as given, and entries of any
        /// other source type are dropped without notice.
        /// </summary>
        public static void Add(string fromtype, string fromvalue, string totype, string tovalue)
        {
            if (fromtype == "ProjectTypeLanritroVisualToolPre2012")
            {
                Mapping.elements.Add(new Element
                {
                    FromType = fromtype,
                    FromValue = fromvalue,
                    ToType = totype,
                    ToValue = tovalue
                });
            }
        }

        /// <summary>
        /// Elements built by FromDictionary from rows lacking the pre-2012 key have a null FromType
        /// and are dropped here.
        /// </summary>
        public static void Add(Element element)
        {
            if (element.FromType == "ProjectTypeLanritroVisualToolPre2012")
            {
                Mapping.elements.Add(element);
            }
        }

        /// <summary>
        /// A row with the pre-2012 key must also hold the post-2012 key, or the indexer throws
        /// KeyNotFoundException; ToType is set to the post-2012 key regardless. Rows without the
        /// pre-2012 key are skipped.
        /// </summary>
        public static void Add(Dictionary<string, object> dict)
        {
            if (dict.ContainsKey("ProjectTypeLanritroVisualToolPre2012"))
            {
                Mapping.Element element = new Element();
                element.FromType = "ProjectTypeLanritroVisualToolPre2012";
                element.FromValue = (string)dict["ProjectTypeLanritroVisualToolPre2012"];
                element.ToType = "ProjectTypeLanritroVisualToolPost2012";
                element.ToValue = (string)dict["ProjectTypeLanritroVisualToolPost2012"];
                // Optional module fields stay null when their keys are missing.
                element.Connection = dict.ContainsKey("Connection") ? (string)dict["Connection"] : null;
                element.Name = dict.ContainsKey("Name") ? (string)dict["Name"] : null;
                element.A1 = dict.ContainsKey("A1") ? (string)dict["A1"] : null;
                element.A2 = dict.ContainsKey("A2") ? (string)dict["A2"] : null;
                Mapping.elements.Add(element);
            }
        }

        /// <summary>
        /// Adds rows in list order, each filtered as in Add(Dictionary).
        /// </summary>
        public static void Add(List<Dictionary<string, object>> listDict)
        {
            foreach (Dictionary<string, object> dict in listDict)
            {
                Mapping.Add(dict);
            }
        }

        /// <summary>
        /// Only a Type of exactly "Mapping" (case-sensitive) yields rows, and such a node must have
        /// a ListOfKeyAndValues child; any other type gives an empty list, so Init adds nothing for
        /// it.
        /// </summary>
        private static List<Dictionary<string, object>> Parse(XElement xElement)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            if (xElement.Element("Type").Value.Equals("Mapping"))
            {
                rows = Operation.Int.Parse.MultiDictionaryFromMultiLine(xElement.Element("ListOfKeyAndValues").Value);
            }
            return rows;
        }
    }
}
