/*
 * A mutable configuration entry of four strings (type, id, value and meta) that serializes to a
 * Datum element carrying them as attributes. Pairing with the XElement constructor gives a round
 * trip.
 */
using LANRITRO.Base.Interfaces;
using System;
using System.Xml.Linq;
using log4net;

namespace LANRITRO.ConfigurationData
{
    [System.Diagnostics.DebuggerDisplay("{Id} - {Type} - {Value}")]
    public partial class Datum : IToXElement
    {

        string type;
        string id;
        string value;
        string meta;

        public Datum()
        {
        }

        /// <summary>
        /// Reads the attributes Type, Id, Value and Meta; a missing attribute leaves its field null.
        /// </summary>
        public Datum(XElement element)
            : this(element.Attribute("Type")?.Value, element.Attribute("Id")?.Value, element.Attribute("Value")?.Value, element.Attribute("Meta")?.Value)
        {
        }

        /// <summary>
        /// Stores the arguments as given, with no validation.
        /// </summary>
        public Datum(string type, string id, string value, string meta = null)
        {
            this.type = type;
            this.id = id;
            this.value = value;
            this.meta = meta;
        }

        public string Type
        {
            get { return this.type; }
            set { this.type = value; }
        }


        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Flags joined with "|", such as "read|write".
        /// </summary>
        public string Meta
        {
            get { return this.meta; }
            set { this.meta = value; }
        }

        public XElement ToXElement()
        {
            return ToXElement(0);
        }

        public XElement ToXElement(int index)
        {
            XElement element = new XElement("Datum");
            return ToXElement(index, element);
        }

        /// <summary>
        /// Writes onto the caller's element and replaces any attributes of the same names.
        /// SetAttributeValue with null removes the attribute, so null fields are left out and read
        /// back as null.
        /// </summary>
        public XElement ToXElement(int index, XElement element)
        {
            element.SetAttributeValue("Type", this.Type);
            element.SetAttributeValue("Id", this.Id);
            element.SetAttributeValue("Value", this.Value);
            element.SetAttributeValue("Meta", this.Meta);
            return element;
        }

        /// <summary>
        /// Meta is left out. Null fields print as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"{Id} {Type} {Value}";
        }

    }

}
