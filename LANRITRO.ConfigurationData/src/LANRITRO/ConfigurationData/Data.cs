/*
 * Keeps configuration entries as a list keyed by type and id, with validated add, set and remove
 * operations that log each call through log4net, plus a round trip to and from an XML element.
 * Nothing enforces unique keys: Add always appends, Set rewrites every entry whose type and id
 * match, and Remove deletes all of them. The string indexer matches on id alone and returns a
 * fresh empty Datum instead of null. Get and ToXElement are counterparts that read and write child
 * elements named Datum.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using log4net;

namespace LANRITRO.ConfigurationData
{
    public class Data : List<Datum>
    {

        /// <summary>
        /// One logger is shared by every instance.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Data));

        public Data() : base()
        {
        }

        /// <summary>
        /// The new list holds the same Datum objects, so a Set on either list changes entries seen
        /// by both.
        /// </summary>
        public Data(IList<Datum> data) : base(data)
        {
        }

        /// <summary>
        /// The first entry of the id; an empty entry when there is none.
        /// </summary>
        public Datum this[string id] => this.Find(p => p.Id == id) ?? new Datum();

        /// <summary>
        /// Rejects a null or empty type or id and a null value, but accepts an empty value. An
        /// existing entry with the same type and id is kept, so this can create duplicates.
        /// </summary>
        public bool Add(string type, string id, string value)
        {
            log.DebugFormat($"Add({type}, {id}, {value})");

            if (!String.IsNullOrEmpty(type) && !String.IsNullOrEmpty(id) && value != null) {
                this.Add(new Datum() {
                    Type = type,
                    Id = id,
                    Value = value
                });
                return true;
            }
            log.WarnFormat($"Add({type}, {id}, {value}) returns false");
            return false;
        }
        
        /// <summary>
        /// Uses the same argument checks as Add. With two entries of type "a" and id "x", both
        /// receive the new value. With none, a new entry is appended through Add.
        /// </summary>
        public bool Set(string type, string id, string value)
        {
            log.DebugFormat($"Set({type}, {id}, {value})");
            if (!String.IsNullOrEmpty(type) && !String.IsNullOrEmpty(id) && value != null) {
                var data = this.FindAll(p =>
                    p.Type == type &&
                    p.Id == id
                );
                if (data.Count == 0) return this.Add(type, id, value);
                data.ForEach(p => p.Value = value);
                return true;
            }
            log.WarnFormat($"Set({type}, {id}, {value}) returns false");
            return false;
        }

        /// <summary>
        /// Sets the value as the overload above does, then gives every matching entry this meta.
        /// </summary>
        public bool Set(string type, string id, string value, string meta)
        {
            // If the value cannot be set, meta stays untouched. A null meta clears the meta of
            // every match.
            if (!this.Set(type, id, value)) return false;
            // A second scan is needed because Set does not return the entries it touched. The scan
            // also reaches an entry that Set has just appended.
            this.FindAll(p => p.Type == type && p.Id == id).ForEach(p => p.Meta = meta);
            return true;
        }

        /// <summary>
        /// Returns how many entries were removed, or 0 when type or id is null or empty.
        /// </summary>
        public int Remove(string type, string id)
        {
            log.DebugFormat($"Remove({type}, {id})");
            if (!String.IsNullOrEmpty(type) && !String.IsNullOrEmpty(id)) {
                return this.RemoveAll(p =>
                    p.Type == type &&
                    p.Id == id
                );
            }
            log.Warn($"Remove({type}, {id}) returns 0");
            return 0;
        }

        /// <summary>
        /// Removes every entry of the type, whatever its id.
        /// </summary>
        public int Remove(string type)
        {
            log.DebugFormat($"Remove({type})");
            if (!String.IsNullOrEmpty(type)) {
                return this.RemoveAll(p =>
                    p.Type == type
                );
            }
            log.Warn($"Remove({type}) returns 0");
            return 0;
        }

        public XElement ToXElement(string root)
        {
            log.DebugFormat($"ToXElement({root})");
            XElement element = new XElement(root);
            // Because i is an int, this[i] is the List indexer by position, not the string indexer
            // by id. Children are written in list order.
            for (var i=0; i<this.Count; i++) element.Add(this[i].ToXElement());
            return element;
        }

        /// <summary>
        /// Only direct children whose local name is Datum are read, so any namespace is ignored and
        /// other elements are skipped.
        /// </summary>
        public static Data Get(XElement element)
        {
            log.DebugFormat($"Get({element.Name.LocalName}) (XElement)");
            Data data = new Data();
            foreach (XElement child in element.Elements())
                if (child.Name.LocalName == "Datum")
                    data.Add(new Datum(child));

            log.DebugFormat($"Returning data with {data.Count} elements.");
            return data;
        }

    }

}
