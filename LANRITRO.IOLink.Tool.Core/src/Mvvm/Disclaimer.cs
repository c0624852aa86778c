using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace LANRITRO.IOLink.Tool.Core.Mvvm
{
    /// <summary> Fetch output-texts for disclaimers/EULA's from embedded xml-files with specific culture/language and fall back to invariant if none texts could be found for specific language
    /// </summary>
    public class Disclaimer
    {
        /// <summary> Fetched disclaimer/EULA's
        /// </summary>
        private readonly DisclaimerModel disclaimerModel;
        
        /// <summary> Public available for start app validation
        /// </summary>
        public TextModule RegionalDisclaimer { get; }
        private string ResourceDirName { get; } = "Resources";
        private string DisclaimerXmlName { get; } = "Disclaimer.xml";

        /// <summary> Constructor to fetch xml-files with specific culture/language and fall back to invariant if none texts could be found for specific language
        /// </summary>
        /// <param name="language">Culture/language used for future xaml-bindings, e.g. "de-DE" </param>
        public Disclaimer(string language)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Embedded resource names are the assembly name plus folder and file joined with dots,
            // e.g. "<AssemblyName>.Resources.Disclaimer.xml".
            var resource = assembly.GetName().Name + "." + ResourceDirName;
            var resources = assembly.GetManifestResourceNames();
            // GetManifestResourceStream returns null when the file is not embedded under that
            // name, and the StreamReader constructor then throws.
            using (var streamReader = new StreamReader(assembly.GetManifestResourceStream(resource + "." + DisclaimerXmlName)))
            {
                var serializer = new XmlSerializer(typeof(DisclaimerModel));
                disclaimerModel = (DisclaimerModel)serializer.Deserialize(streamReader);
            }

            // Ids are matched by exact, case-sensitive string equality, so "de-DE" does not match
            // "de".
            RegionalDisclaimer = disclaimerModel.LANRITRODisclaimers.FirstOrDefault(d => d.Id == language);
            // This second lookup falls back to the neutral language, e.g. "de" for "de-DE".
            if (RegionalDisclaimer?.Id == null)
            {
                var neutralLanguage = language?.Split('-')[0];
                RegionalDisclaimer = disclaimerModel.LANRITRODisclaimers.FirstOrDefault(d => d.Id == neutralLanguage);
            }
            // If "en-US" is also absent, RegionalDisclaimer stays null and callers must check it.
            if (RegionalDisclaimer?.Id == null)
            {
                // Final fallback to "en-US" if region assets (e.g. disclaimers) are not furnished
                RegionalDisclaimer = disclaimerModel.LANRITRODisclaimers.FirstOrDefault(d => d.Id == "en-US");
            }
        }
    }

    /// <summary> DTO per xml-languages
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class DisclaimerModel
    {
        /// <summary>
        /// Each TextModule element under the root deserializes into one entry of this array.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TextModule")]
        public TextModule[] LANRITRODisclaimers { get; set; }
    }

    /// <summary>
    /// One localized disclaimer text set, keyed by culture Id; all fields are read from XML
    /// attributes.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TextModule
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DisclaimerHeader { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReadAccept { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Accept { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Decline { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Disclaimer { get; set; }
    }
}
