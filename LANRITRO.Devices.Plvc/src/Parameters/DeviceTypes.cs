using System.Collections.Generic;
using System.Diagnostics;
using LANRITRO.Configuration;
using LANRITRO.Devices.Interfaces;
using LANRITRO.Devices.Plvc;

namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// Zuordnung von physischen Geräten in der Serienfertigung auf Hardwaretypen im Projekt.<br/>
    ///
    /// Beispiel:<br/>
    /// - EV2S, No Ext1, Ex_4CS_GW -> CANIO14 PRO<br/>
    /// - EV2S, PLVC41, No Ext3 -> MultiLink<br/>
    /// </summary>
    [DebuggerDisplay("{BaseDeviceSource}|{Extension1Source}|{Extension2Source}|{Extension3Source} -> {BaseDeviceTarget}|{Extension1Target}|{Extension2Target}|{Extension3Target}")]
    public sealed class DeviceTypeMapping
    {
        /// <summary>
        /// Key strings must match the entry names in the configuration dictionary exactly. Renaming
        /// one makes FromDictionary stop finding that field.
        /// </summary>
        static class Key
        {
            public static string BaseDeviceSource ="BaseDeviceSource";
            public static string Extension1Source = "Extension1Source";
            public static string Extension2Source = "Extension2Source";
            public static string Extension3Source = "Extension3Source";

            public static string BaseDeviceTarget = "BaseDeviceTarget";
            public static string Extension1Target = "Extension1Target";
            public static string Extension2Target = "Extension2Target";
            public static string Extension3Target = "Extension3Target";
        }

        /// <summary>
        /// Basisgerät
        /// </summary>
        public string BaseDeviceSource { get; set; }

        /// <summary>
        /// Erweiterungsmodul 1
        /// </summary>
        public string Extension1Source { get; set; }

        /// <summary>
        /// Erweiterungsmodul 2
        /// </summary>
        public string Extension2Source { get; set; }

        /// <summary>
        /// Erweiterungsmodul 3
        /// </summary>
        public string Extension3Source { get; set; }

        /// <summary>
        /// Basisgerätetyp im Projekt 
        /// </summary>
        public string BaseDeviceTarget { get; set; }

        /// <summary>
        /// Erweiterungsmoduletyp 1 im Projekt 
        /// </summary>
        public string Extension1Target { get; set; }

        /// <summary>
        /// Erweiterungsmoduletyp 2 im Projekt 
        /// </summary>
        public string Extension2Target { get; set; }

        /// <summary>
        /// Erweiterungsmoduletyp 3 im Projekt 
        /// </summary>
        public string Extension3Target { get; set; }

        /// <summary>
        /// Private, so instances come only from FromDictionary. The setters still let callers
        /// change fields afterwards, including the four source fields that Add and Get match on.
        /// </summary>
        private DeviceTypeMapping(string baseDeviceSource, string extension1Source, string extension2Source, string extension3Source, string baseDeviceTarget, string extension1Target, string extension2Target, string extension3Target)
        {
            BaseDeviceSource = baseDeviceSource;
            Extension1Source = extension1Source;
            Extension2Source = extension2Source;
            Extension3Source = extension3Source;
            BaseDeviceTarget = baseDeviceTarget;
            Extension1Target = extension1Target;
            Extension2Target = extension2Target;
            Extension3Target = extension3Target;
        }

        /// <summary>
        /// All eight fields are read independently. A missing key yields whatever TryGetValue
        /// returns for it, and no field is checked here.
        /// </summary>
        public static DeviceTypeMapping FromDictionary(Dictionary<string, object> dict)
        {
            var baseDeviceSource = dict.TryGetValue(Key.BaseDeviceSource);
            var extension1Source = dict.TryGetValue(Key.Extension1Source);
            var extension2Source = dict.TryGetValue(Key.Extension2Source);
            var extension3Source = dict.TryGetValue(Key.Extension3Source);
            var baseDeviceTarget = dict.TryGetValue(Key.BaseDeviceTarget);
            var extension1Target = dict.TryGetValue(Key.Extension1Target);
            var extension2Target = dict.TryGetValue(Key.Extension2Target);
            var extension3Target = dict.TryGetValue(Key.Extension3Target);
            return new DeviceTypeMapping(baseDeviceSource, extension1Source, extension2Source, extension3Source, baseDeviceTarget, extension1Target, extension2Target, extension3Target);
        }
    }

    /// <summary>
    /// Orders by base device, then extension 1, 2 and 3, and stops at the first field that differs.
    /// Two mappings with the same four sources compare as 0 whatever their targets are.
    /// </summary>
    public class DeviceTypeMappingComparer : IComparer<DeviceTypeMapping>
    {
        public int Compare(DeviceTypeMapping x, DeviceTypeMapping y)
        {
            // string.Compare without a comparison type compares by the current culture, and a null
            // string sorts before any non-null string.
            var comp1 = string.Compare(x.BaseDeviceSource, y.BaseDeviceSource);
            if (comp1 == 0)
            {
                var comp2 = string.Compare(x.Extension1Source, y.Extension1Source);
                if (comp2 == 0)
                {
                    var comp3 = string.Compare(x.Extension2Source, y.Extension2Source);
                    if (comp3 == 0)
                    {
                        var comp4 = string.Compare(x.Extension3Source, y.Extension3Source);
                        return comp4;
                    }
                    else
                    {
                        return comp3;
                    }
                }
                else
                {
                    return comp2;
                }
            }
            else
            {
                return comp1;
            }
        }
    }

    /// <summary>
    /// Zuordnung von physischen Geräten zum Projekttyp
    /// </summary>
    [DebuggerDisplay("Count = {list.Count}")]
    public class DeviceTypeMappings : ParameterBase
    {
        /// <summary>
        /// Holds at most one mapping per combination of the four source strings, because Add
        /// replaces any existing match.
        /// </summary>
        private readonly List<DeviceTypeMapping> list = new List<DeviceTypeMapping>();

        /// <summary>
        /// Liefert ein Ebject zurück, welches gültig ist und zum Originalarray hinzugefügt wird.
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        protected override object GetInstance(Dictionary<string, object> dict)
        {
            return DeviceTypeMapping.FromDictionary(dict);
        }

        /// <summary>
        /// Überprüft, ob das übergebene Objekt gültig ist.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        protected override bool IsValid(object o)
        {
            // Every object passes, so every dictionary that GetInstance turns into a mapping
            // reaches Add.
            return true;
        }

        /// <summary>
        /// Fügt das übergebene Object zur Liste hinzu und liefert true zurück.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        protected override bool Add(object o)
        {
            // The cast throws if the object is not a DeviceTypeMapping. GetInstance in this class
            // only ever produces that type.
            return Add((DeviceTypeMapping)o);
        }

        /// <summary>
        /// Sortiert den Inhalt der Liste nach BaseDevice, dann Extebsion1,.... ( Ordinal ).
        /// </summary>
        protected override void Sort()
        {
            // The order holds only until the next Add, which appends at the end of the list.
            list.Sort(new DeviceTypeMappingComparer());
        }

        /// <summary>
        /// Fügt ein DeviceTypeMapping hinzu.
        /// </summary>
        /// <param name="deviceTypeMapping"></param>
        /// <returns></returns>
        public bool Add(DeviceTypeMapping deviceTypeMapping)
        {
            // The duplicate key is the four source fields, compared with == (ordinal and
            // case-sensitive). The target fields play no part. Example: adding "EV2S|No Ext1|…"
            // twice keeps only the second entry, moved to the end of the list.
            Contract.IsNotNull("deviceTypeMapping", deviceTypeMapping);
            var instance = list.Find((p) =>
               {
                   var res1 = p.BaseDeviceSource == deviceTypeMapping.BaseDeviceSource;
                   var res2 = p.Extension1Source == deviceTypeMapping.Extension1Source;
                   var res3 = p.Extension2Source == deviceTypeMapping.Extension2Source;
                   var res4 = p.Extension3Source == deviceTypeMapping.Extension3Source;
                   return res1 && res2 && res3 && res4;
               });

            // Remove and then Add, rather than replacing in place, so a replaced entry loses its
            // sorted position until Sort runs again.
            if (instance != null)
            {
                list.Remove(instance);
            }
            list.Add(deviceTypeMapping);
            // Always true, so the bulk Add below never stops early.
            return true;
        }

        /// <summary>
        /// Fügt mehrere DeviceTypeMappings hinzu.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool Add(List<DeviceTypeMapping> list)
        {
            Contract.IsNotNull("list", list);
            // Entries are applied in list order. Where two entries share the same sources, the
            // later one wins.
            foreach (var deviceTypeMapping in list)
            {
                if (!Add(deviceTypeMapping))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Liefert eine Kopie aller internen DeviceTypeMappings zurück.
        /// </summary>
        /// <returns></returns>
        public List<DeviceTypeMapping> Get()
        {
            // A new list holding the same mapping instances. Changing the returned list does not
            // touch this one, but changing a mapping does.
            return new List<DeviceTypeMapping>(list);
        }

        /// <summary>
        /// Liefert den Eintrag mit dem angegebenen Basisgerät und den angegebenen Erweiterungsmodulen zurück.
        /// </summary>
        /// <param name="baseDeviceSource"></param>
        /// <param name="extension1Source"></param>
        /// <param name="extension2Source"></param>
        /// <param name="extension3Source"></param>
        /// <returns></returns>
        public DeviceTypeMapping Get(string baseDeviceSource, string extension1Source, string extension2Source, string extension3Source)
        {
            Contract.IsNotNull(baseDeviceSource);
            Contract.IsNotNull(extension1Source);
            Contract.IsNotNull(extension2Source);
            Contract.IsNotNull(extension3Source);

            // The match is exact and ordinal. Each extension slot must be passed exactly as
            // stored, e.g. "No Ext1" for an empty slot in the example above. Returns null if no
            // entry matches.
            return  list.Find((p) =>
            {
                var res1 = p.BaseDeviceSource == baseDeviceSource;
                var res2 = p.Extension1Source == extension1Source;
                var res3 = p.Extension2Source == extension2Source;
                var res4 = p.Extension3Source == extension3Source;
                return res1 && res2 && res3 && res4;
            });
        }
    }

    /// <summary>
    /// Geräte- oder Erweiterungsmodultyp
    /// </summary>
    [DebuggerDisplay("{Name} {Group} {Value} {DisplayName}")]
    public sealed class DeviceType
    {
        /// <summary>
        /// Configuration key names for a device type entry. They must match the stored data
        /// exactly.
        /// </summary>
        static class Key
        {
            public static string Group = "Group";
            public static string Name = "Name";
            public static string Value = "Value";
            public static string DisplayName = "DisplayName";
        }

        /// <summary>
        /// Name strings as they appear in the configuration. GetByName compares against them with
        /// ordinal equality, so spaces and case matter, e.g. "CANIO14 PRO" and "Plvc 8x2 EW".
        /// </summary>
        public static class Names
        {
            public static string CANIO_14 = "CANIO 14";
            public static string CANIO_NG = "CANIO14 PRO";

            public static string EV2S = "EV2S";
            public static string EV2D = "EV2D";

            public static string ESX_3XM = "ESX_3XM";
            public static string ESX_3CM = "ESX_3CM";
            public static string ESX_3CS = "ESX_3CS";
            public static string ESX_4CS_GW = "ESX_4CS_GW";
            public static string ESX_4CL = "ESX_4CL";
            public static string ESX_4CM = "ESX_4CM";

            public static string IPWM1 = "IPWM1";
            public static string IPWM2 = "IPWM2";

            /// <summary>
            /// Names that stand for an empty extension slot in a mapping, one for each slot.
            /// </summary>
            public static string No_Ext1 = "No Ext1";
            public static string No_Ext2 = "No Ext2";
            public static string No_Ext3 = "No Ext3";

            public static string Plvc_16 = "Plvc 16";
            public static string Plvc_2 = "Plvc 2";
            public static string Plvc_4 = "Plvc 4";
            public static string Plvc_4_3 = "Plvc 4/3";
            public static string Plvc_4_4 = "Plvc 4/4";
            public static string Plvc_41 = "Plvc 41";
            public static string Plvc_41_4 = "Plvc 41/4";
            public static string Plvc_8_2 = "Plvc 8x2";
            public static string Plvc_8_2_EW = "Plvc 8x2 EW";

            public static string POW1 = "POW1";
            public static string POW2 = "POW2";
            
            public static string PP_CODE1 = "PP_CODE1";
            
            public static string PWM1 = "PWM1";
            public static string PWM2 = "PWM2";
        }

        /// <summary>
        /// Name/technische bezeichnung
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gruppe (BaseDevice, Ext1, <font color="red">..</font>)
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Wert/technische Id im EEPROM
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Displayname/ Anzeigename
        /// </summary>
        public string DisplayName { get; set; }

        private DeviceType(string name, string group, int value, string displayname)
        {
            Name = name;
            Group = group;
            Value = value;
            DisplayName = displayname;
        }

        public static DeviceType FromDictionary(Dictionary<string, object> dict)
        {
            var name = dict.TryGetValue(Key.Name);
            var group = dict.TryGetValue(Key.Group);
            // int.Parse uses the current culture and throws if the value is missing or not an
            // integer, so one bad entry aborts creating this DeviceType.
            var value = int.Parse(dict.TryGetValue(Key.Value));
            var displayname = dict.TryGetValue(Key.DisplayName);
            // Only a missing display name falls back to Name. An empty string is kept as the
            // display name.
            if (displayname == null)
            {
                displayname = name;
            }
            return new DeviceType(name, group, value, displayname);
        }
    }

    /// <summary>
    ///  Comparer für DeviceType
    /// </summary>
    public class DeviceTypeComparer : IComparer<DeviceType>
    {
        /// <summary>
        /// Vergleicht zwei DeviceTypes.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(DeviceType x, DeviceType y)
        {
            // Types in the same group are ordered by numeric Value, for example Ext1/3 before
            // Ext1/10. Different groups are ordered by Group string, so "BaseDevice" comes before
            // "Ext1".
            if (x.Group == y.Group)
            {
                return x.Value.CompareTo(y.Value);
            }
            // string.CompareTo compares by the current culture.
            return x.Group.CompareTo(y.Group);
        }
    }

    /// <summary>
    /// Typen von Geräten und Erweiterungsmodulen 
    /// </summary>
    [DebuggerDisplay("Count = {list.Count}")]
    public class DeviceTypes : ParameterBase
    {
        /// <summary>
        /// Gruppe Basisgerät auf ProjektEbene.
        /// </summary>
        public static string GroupIdBaseDevice = "BaseDevice";

        /// <summary>
        /// Gruppe Erweiterung 1 auf Projekt-Ebene.
        /// </summary>
        public static string GroupIdExtension1 = "Ext1";

        /// <summary>
        /// Gruppe Erweiterungsmodul 2 auf Projekt-Ebene.
        /// </summary>
        public static string GroupIdExtension2 = "Ext2";

        /// <summary>
        /// Gruppe Erweiterungsmodul 3 auf Projekt-Ebene.
        /// </summary>
        public static string GroupIdExtension3 = "Ext3";

        /// <summary>
        /// Holds at most one type for each Group and Value pair. Name is not part of that key.
        /// </summary>
        private readonly List<DeviceType> list = new List<DeviceType>();

        /// <summary>
        /// Liefert ein Ebject zurück, welches gültig ist und zum Originalarray hinzugefügt wird.
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        protected override object GetInstance(Dictionary<string, object> dict)
        {
            return DeviceType.FromDictionary(dict);
        }

        /// <summary>
        /// Überprüft, ob das übergebene Objekt gültig ist.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        protected override bool IsValid(object o)
        {
            // Every object passes, so every parsed DeviceType reaches Add.
            return true;
        }

        /// <summary>
        /// Fügt das übergebene Object zur Liste hinzu und liefert true zurück.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        protected override bool Add(object o)
        {
            return Add((DeviceType)o);
        }

        /// <summary>
        /// Sortiert den Inhalt der Liste nach group, dann value
        /// </summary>
        protected override void Sort()
        {
            list.Sort(new DeviceTypeComparer());
        }

        /// <summary>
        /// Fügt ein DeviceType hinzu.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        public bool Add(DeviceType deviceType)
        {
            Contract.IsNotNull("deviceType", deviceType);
            // Uniqueness is Group plus Value. A later entry with the same pair replaces the
            // earlier one even if its Name differs, and is appended at the end until Sort runs.
            var instance = list.Find((p) => p.Group == deviceType.Group && p.Value == deviceType.Value);
            if (instance != null)
            {
                list.Remove(instance);
            }
            list.Add(deviceType);
            return true;
        }

        /// <summary>
        /// Fügt mehrere DeviceType hinzu.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool Add(List<DeviceType> list)
        {
            Contract.IsNotNull("list", list);
            // Entries are applied in order, and Add always returns true, so the whole list is
            // always processed.
            foreach (var deviceType in list)
            {
                if (!Add(deviceType))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Liefert eine Kopie aller internen DeviceTypes zurück.
        /// </summary>
        /// <returns></returns>
        public List<DeviceType> Get()
        {
            // A shallow copy: the list is new, but the DeviceType instances are shared.
            return new List<DeviceType>(list);
        }

        /// <summary>
        /// Liefert den DeviceType mit dem angegebenen Namen zurück.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public DeviceType GetByName(string name)
        {
            Contract.IsNotNull("name", name);
            // The same Name may appear in several groups. This returns the first in the current
            // list order, which depends on whether Sort has run since the last Add.
            return list.Find((p) => p.Name == name);
        }

        /// <summary>
        /// Liefert den DeviceType mit der angegebene Gruppe und Name zurück.
        /// </summary>
        /// <param name="group"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public DeviceType GetByGroupAndName(string group, string name)
        {
            Contract.IsNotNull("group", group);
            // Exact, ordinal match on both Group and Name. Returns null if nothing matches.
            return list.Find((p) => p.Group == group && p.Name == name);
        }

        /// <summary>
        /// Liefert den DeviceType mit der angegebene Gruppe und Wert zurück.
        /// </summary>
        /// <param name="group"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public DeviceType GetByGroupAndValue(string group, int value)
        {
            Contract.IsNotNull("group", group);
            // Group and Value together form the key Add uses, so at most one entry can match.
            return list.Find((p) => p.Group == group && p.Value == value);
        }
    }

    /// <summary>
    /// Extension-Methoden für DeviceTypes.
    /// </summary>
    public static class DeviceTypesExtensions
    {
        /// <summary>
        /// Liefert den Namen von Gruppe und Wert zurück.
        /// </summary>
        /// <param name="deviceTypes"></param>
        /// <param name="group"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetName(this DeviceTypes deviceTypes, string group, int value)
        {
            // Returns the Name for the pair. GetByGroupAndValue yields null when nothing matches,
            // and GetName then returns null as well.
            var name = deviceTypes.GetByGroupAndValue(group, value);
            return name != null ? name.GetName() : null;
        }

        /// <summary>
        /// Liefert einen Device-Type oder null, wenn es kein DeviceType mit diesem Namen gibt. 
        /// </summary>
        /// <param name="deviceTypes"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static DeviceType TryGetByName(this DeviceTypes deviceTypes, string name)
        {
            // Null when the name is unknown, because GetByName returns List.Find's default.
            return deviceTypes.GetByName(name);
        }
    }

    /// <summary>
    /// Extension-Methoden für DeviceType.
    /// </summary>
    public static class DeviceTypeExtensions
    {
        /// <summary>
        /// Liefert den Namen des DeviceType-Objekts zurück.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        public static string GetName(this DeviceType deviceType)
        {
            return deviceType.Name;
        }

        /// <summary>
        /// Liefert den Wert des DeviceType-Objekts zurück.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        public static int? GetValue(this DeviceType deviceType)
        {
            // Value is a non-nullable int, so the result always has a value.
            return deviceType.Value;
        }

        /// <summary>
        /// Liefert den Anzeigenamen des DeviceType zurück, wenn vorhanden.
        /// Wenn der Anzeigename nicht in der Konfig angegeben wurde, steht hier
        /// der Name.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        public static string TryGetDisplayName(this DeviceType deviceType)
        {
            // Already holds Name when the configuration gave no display name, because
            // FromDictionary filled it in.
            return deviceType.DisplayName;
        }
    }
}
