/*
 * Holds one module's pin assignment as seven strings and converts it to and from a dictionary.
 * FromDictionary reads the keys Connector, Default, Name, Pin, PLVC, Remark and VarName, turning
 * each value into text with ToString. ToDictionary writes the same keys back, with Default taken
 * from IsDefault.
 */
namespace LANRITRO.HwvImporter.VisualTool
{
    using System.Collections.Generic;

    public class Pinning
    {
        public string Connector { get; set; }

        public string IsDefault { get; set; }

        public string Name { get; set; }

        public string Pin { get; set; }

        public string PLVC { get; set; }

        public string Remark { get; set; }

        public string VarName { get; set; }

        /// <summary>
        /// Always true, whatever the properties hold.
        /// </summary>
        public bool HasValues => true;

        /// <summary>
        /// The same seven keys that FromDictionary reads.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>
            {
                { "Connector", Connector },
                { "Default", IsDefault },
                { "Name", Name },
                { "Pin", Pin },
                { "PLVC", PLVC },
                { "Remark", Remark },
                { "VarName", VarName },
            };
        }

        public static Pinning FromDictionary(Dictionary<string, object> dict)
        {
            // A missing key throws KeyNotFoundException and a null value throws when ToString is
            // called on it, so every key must be present with a non-null value.
            var pinning = new Pinning
            {
                Connector = dict["Connector"].ToString(),
                IsDefault = dict["Default"].ToString(),
                Name = dict["Name"].ToString(),
                Pin = dict["Pin"].ToString(),
                PLVC = dict["PLVC"].ToString(),
                Remark = dict["Remark"].ToString(),
                VarName = dict["VarName"].ToString()
            };

            return pinning;
        }
    }
}
