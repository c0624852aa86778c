/*
 * Loads an IODD device description from a zip file and answers lookups on it, using the embedded
 * IODD 1.1 standard definitions as a fallback. The constructor first deserializes two embedded XML
 * resources, the standard definitions and a second standard text document. It then reads the
 * device XML through the zip handler and selects a language; this order matters because
 * SetLanguage reads all three objects. Variable, event and error lookups search the device
 * collections before the standard definitions. Text lookups try the device texts in the chosen
 * language, then the standard texts. Status texts of V_DeviceStatus are cached in a dictionary and
 * rebuilt on every SetLanguage.
 */
using Iodd.V1_1;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace LANRITRO.IOLink.IODDReader
{
    public class DeviceDescription : IDeviceDescription
    {
        /// <summary>
        /// Each resource is found under the assembly name, a dot, this directory name, a dot and
        /// the file name.
        /// </summary>
        private const string ResourceDirName = "IODDV11_StandardDefinitions.StandardDefinitions";
        private const string IoddStandardDefinitionXmlName = "IODD-StandardDefinitions1.1.xml";
        private const string IoddStandardTextsDeXmlName = "IODD-StandardDefinitions1.1-de.xml";

        /// <summary>
        /// Filled by ReadStandardDescriptionFromEmbeddedResources before any other member runs, so
        /// lookups can fall back to it.
        /// </summary>
        private IODDStandardDefinitionsT standardDefinitions;
        private ExternalTextDocumentT externalTextDe;
        private IODevice? ioDevice;
        /// <summary>
        /// Text set of the device for the current language, chosen in SetLanguage; languageStdTexts
        /// is the matching standard text set.
        /// </summary>
        private LanguageT? languageTexts;
        private LanguageT? languageStdTexts;
        /// <summary>
        /// Maps a device status value to its display text in the current language; rebuilt by
        /// ReadStatusTexts.
        /// </summary>
        private readonly Dictionary<ulong, string> statusTexts = new Dictionary<ulong, string>();
        private readonly ZipFileHandler zipFileHandler = new ZipFileHandler();

        public string? ZipFileName { get; set; }

        /// <summary>
        /// Only the first two characters of language are used, so "de-DE" becomes "de"; a string
        /// shorter than two characters makes the range slice throw ArgumentOutOfRangeException.
        /// </summary>
        public DeviceDescription(string fileName, string language = "en")
        {
            // read standard descriptions
            ReadStandardDescriptionFromEmbeddedResources();

            // load ioddFile
            ReadIodd(language[..2], fileName);
        }

        private void ReadStandardDescriptionFromEmbeddedResources()
        {
            Assembly? _assembly = Assembly.GetExecutingAssembly();
            string ns = _assembly.GetName().Name + "." + ResourceDirName;

            // GetManifestResourceStream returns null for a missing resource, and the StreamReader
            // constructor then throws ArgumentNullException.
            using (StreamReader stdDefUmReader = new StreamReader(_assembly.GetManifestResourceStream(ns + "." + IoddStandardDefinitionXmlName)!))
            {
                XmlSerializer stdDefSerializer = new XmlSerializer(typeof(IODDStandardDefinitionsT));
                standardDefinitions = (IODDStandardDefinitionsT)stdDefSerializer.Deserialize(stdDefUmReader);
            }

            using (StreamReader stdDefxDeReader = new StreamReader(_assembly.GetManifestResourceStream(ns + "." + IoddStandardTextsDeXmlName)!))
            {
                XmlSerializer stdDefSerializer = new XmlSerializer(typeof(ExternalTextDocumentT));
                externalTextDe = (ExternalTextDocumentT)stdDefSerializer.Deserialize(stdDefxDeReader);
            }
        }

        private void ReadIodd(string language, string fileName)
        {
            // Stored so that later entry reads and writes go to the same archive the description
            // came from.
            ZipFileName = fileName;
            ioDevice = zipFileHandler.GetDeserializedIoddXml(fileName);

            SetLanguage(language);
        }

        /// <summary>
        /// The embedded second text document is used only when its lang equals the two-letter code;
        /// otherwise the standard primary language is used. Device texts use the first language
        /// entry with a matching lang, else the device primary language. Status texts are rebuilt
        /// last because they are looked up in these text sets.
        /// </summary>
        public void SetLanguage(string language)
        {
            languageStdTexts = externalTextDe.Language.lang == language[..2] ?
                    externalTextDe.Language : standardDefinitions.ExternalTextCollection.PrimaryLanguage;

            languageTexts = ioDevice.ExternalTextCollection.Language.Find(lg => lg.lang == language[..2]) ??
                     ioDevice.ExternalTextCollection.PrimaryLanguage;

            ReadStatusTexts();
        }

        public void WriteEntryStream(MemoryStream ms, string entryName)
        {
            zipFileHandler.WriteEntryStream(ZipFileName, ms, entryName);
        }

        public MemoryStream GetEntryMemoryStream(string entryName)
        {
            return zipFileHandler.GetEntryMemoryStream(ZipFileName, entryName);
        }

        /// <summary>
        /// Device texts win over standard texts for the same id; when neither has the id, the
        /// result is an empty string rather than null.
        /// </summary>
        public string GetTextByTextId(string? textId)
        {
            return languageTexts?.Items?.FirstOrDefault(t => t.id == textId)?.value ??
                   languageStdTexts?.Items?.FirstOrDefault(t => t.id == textId)?.value
                   ?? string.Empty;
        }

        /// <summary>
        /// Same search order as GetTextByTextId, but a missing id yields null so callers can tell
        /// it apart from an empty text.
        /// </summary>
        public string? GetTextOrNullByTextId(string textId)
        {
            return languageTexts?.Items?.FirstOrDefault(t => t.id == textId)?.value ??
                   languageStdTexts?.Items?.FirstOrDefault(t => t.id == textId)?.value
                   ?? null;
        }

        /// <summary>
        /// Only the device menu collection is searched; the standard definitions hold no menus
        /// here.
        /// </summary>
        public MenuT? GetMenuOrNullByMenuId(string? menuId)
        {
            return ioDevice?.ProfileBody?.DeviceFunction?.UserInterface?.MenuCollection
                            .Menu.ToArray()
                            ?.FirstOrDefault(m => m.id == menuId);
        }

        /// <summary>
        /// The device VariableCollection is searched first, so a device variable shadows a standard
        /// variable with the same id.
        /// </summary>
        public VariableT? GetVariableOrNullById(string variableId)
        {
            return ioDevice?.ProfileBody?.DeviceFunction?.VariableCollection
                            ?.Variable.ToArray()
                            ?.FirstOrDefault(v => v.id == variableId) as VariableT
                   ?? standardDefinitions?.VariableCollection
                            ?.Variable
                            ?.ToArray()
                            ?.FirstOrDefault(v => v.id == variableId) as VariableT;
        }

        public EventDescT? GetEventDescriptionOrNullByEventCode(int eventCode)
        {
            return ioDevice?.ProfileBody?.DeviceFunction?.EventCollection
                            ?.Event.ToArray()
                            ?.FirstOrDefault(v => v.code == eventCode)
                   ?? standardDefinitions?.EventCollection
                            ?.Event
                            ?.ToArray()
                            ?.FirstOrDefault(v => v.code == eventCode);
        }

        /// <summary>
        /// Both code and additionalCode must match; device error types are searched before the
        /// standard ones.
        /// </summary>
        public ErrorTypeT? GetErrorDescriptionOrNullByErrorCode(byte errorCode, byte errorAdditionalCode)
        {
            return ioDevice?.ProfileBody?.DeviceFunction?.ErrorTypeCollection
                            ?.ErrorType.ToArray()
                            ?.FirstOrDefault(v => v.additionalCode == errorAdditionalCode && v.code == errorCode) as ErrorTypeT
                   ?? standardDefinitions?.ErrorTypeCollection
                            ?.ErrorType
                            ?.ToArray()
                            ?.FirstOrDefault(v => v.additionalCode == errorAdditionalCode && v.code == errorCode);
        }

        /// <summary>
        /// The list is rebuilt on every call, so callers such as GetVariableOrNullByIndex pay for a
        /// full resolution each time.
        /// </summary>
        public IEnumerable<VariableT> GetAllVariables()
        {
            Collection<VariableT> varlist = new Collection<VariableT>();

            // Standard variable references are resolved first, so standard variables come before
            // device variables in the returned list; an unresolved reference is skipped.
            foreach (StdVariableRefT stdref in ioDevice?.ProfileBody?.DeviceFunction?.VariableCollection?.StdVariableRef)
            {
                var stdvar = standardDefinitions?.VariableCollection?.Variable?.ToArray()
                               .FirstOrDefault(v => v.id == stdref.id);
                if (stdvar != null) varlist.Add(stdvar);
            }

            // Device-specific variables are appended after all resolved standard ones.
            var vars = ioDevice?.ProfileBody?.DeviceFunction?.VariableCollection?.Variable.ToArray();
            foreach (VariableCollectionTVariable cll in vars)
            {
                varlist.Add(cll);
            }
            return varlist;
        }

        /// <summary>
        /// A variable counts as writable when the text form of its accessRights value contains a
        /// "w" in any case.
        /// </summary>
        public IEnumerable<VariableT> GetAllWriteableVariables()
        {
            return GetAllVariables().Where(v => v.accessRights.ToString().Contains("w", StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Search follows GetAllVariables order, so a standard variable wins over a device variable
        /// with the same index.
        /// </summary>
        public VariableT? GetVariableOrNullByIndex(ushort index)
        {
            return GetAllVariables().FirstOrDefault(v => v.index == index);
        }

        public DocumentInfoT? GetDocumentInfoOrNull()
        {
            return ioDevice?.DocumentInfo;
        }

        public UserInterfaceT? GetUserInterfaceOrNull()
        {
            return ioDevice?.ProfileBody?.DeviceFunction?.UserInterface;
        }

        /// <summary>
        /// Any role other than the three names falls back to the observer menu set.
        /// </summary>
        public MenuSetT? GetMenuSetOrNullByRole(string role)
        {
            return role switch
            {
                "Observer" => GetUserInterfaceOrNull()?.ObserverRoleMenuSet,
                "Maintenance" => GetUserInterfaceOrNull()?.MaintenanceRoleMenuSet,
                "Specialist" => GetUserInterfaceOrNull()?.SpecialistRoleMenuSet,
                _ => GetUserInterfaceOrNull()?.ObserverRoleMenuSet
            };
        }

        public uint? GetDeviceIdOrNull()
        {
            return ioDevice?.ProfileBody?.DeviceIdentity?.deviceId;
        }

        public uint? GetVendorIdOrNull()
        {
            return ioDevice?.ProfileBody?.DeviceIdentity?.vendorId;
        }

        /// <summary>
        /// The first device variant with a matching productId is used; with no match the result is
        /// null.
        /// </summary>
        public string? GetDeviceSymbolOrNullByProductId(string productId)
        {
            return ioDevice?.ProfileBody?.DeviceIdentity?.DeviceVariantCollection?.DeviceVariant
                            ?.FirstOrDefault(v => v.productId == productId)?.deviceSymbol;
        }

        public string? GetDeviceIconOrNullByProductId(string productId)
        {
            return ioDevice?.ProfileBody?.DeviceIdentity?.DeviceVariantCollection?.DeviceVariant
                            ?.FirstOrDefault(v => v.productId == productId)?.deviceIcon;
        }

        public string? GetDeviceVendorLogoOrNull()
        {
            return ioDevice?.ProfileBody?.DeviceIdentity?.VendorLogo?.name;
        }

        /// <summary>
        /// Reads V_DeviceStatus from the device or the standard definitions and maps each
        /// enumerated single value to its text. Dictionary.Add throws if two entries share a value.
        /// </summary>
        private void ReadStatusTexts()
        {
            statusTexts.Clear();

            UIntegerT? status = GetVariableOrNullById("V_DeviceStatus").Item as UIntegerT;
            foreach (var s in status?.Items)
            {
                if (s is UIntegerValueT)
                {
                    var enumStatus = s as UIntegerValueT;
                    statusTexts.Add(enumStatus.value, GetTextByTextId(enumStatus.Name?.textId));
                }
            }
        }

        /// <summary>
        /// An empty cache is refilled on demand; a value with no entry gives null.
        /// </summary>
        public string? GetStatusTextOrNull(ulong statusValue)
        {
            if (statusTexts.Count == 0) ReadStatusTexts();
            return statusTexts.ContainsKey(statusValue) ? statusTexts[statusValue] : null;
        }

        public DateTime GetReleaseDate()
        {
            return (DateTime)ioDevice!.DocumentInfo.releaseDate;
        }

    }
}
