/*
 * Holds one device parameter as a flat record of nullable values, built from and written back to a
 * string-keyed dictionary whose keys come from the nested Key class. FromDictionary reads each Key
 * entry by indexer and casts it to the property type, and ToDictionary writes the same entries
 * back, so the two methods and Key must change together. Per-role flags for read, write, scope and
 * visibility are kept as nullable booleans. GetAccess, SetAccess, Scopeable, Hidden, the
 * IsReadable/IsWriteable/IsVisible/IsScopeable checks and the bitmask helpers turn these flags
 * into answers, and each treats a null flag in its own way. Aliases, the value-text list and the
 * reflected Info list expose the values under the names other types use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LANRITRO.Base.Extensions;

namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    ///     Beim Device-Parameter besteht eine 1:1-Beziehung mit einer Zeile in der Tabelle DeviceParameters.
    /// </summary>
    [DebuggerDisplay("{" + nameof(ParamName) + "}")]
    public sealed class DeviceParameter : IHasDisplayNameDeDe, IHasDisplayNameEnUs, IHasTooltipDeDe, IHasTooltipEnUs
    {
        /// <summary>
        /// FromDictionary and ToDictionary share these values as dictionary keys. Field names and
        /// stored strings differ in places: Label_de_DE is stored as "DisplayDeDe" and TextFileLine
        /// as "FileTextLine". Changing a string therefore changes both reading and writing, and
        /// rows stored under the old key are no longer found by FromDictionary's indexer.
        /// </summary>
        private static class Key
        {
            public static string AccessLevel = "AccessLevel";
            public static string AJ71_Index_CanIO = "IndexAj71CanIO";
            public static string AJ71_Index = "IndexAj71";
            public static string SDOIDX = "SDOIDX";
            public static string SDOSUB = "SDOSUB";
            public static string SDOIDXCANIO = "SDOIDXCANIO";
            public static string SDOSUBCANIO = "SDOSUBCANIO";
            public static string BinFileOffsetCanIo = "FileBinaryOffsetCanIO";
            public static string Channel = "Channel";
            public static string Converter = "Converter";
            public static string ConverterParameter = "ConverterParameter";
            public static string IsErrorFlag = "IsErrorFlag";
            public static string IsReadableEngineer = "IsReadableEngineer";
            public static string IsReadableMaintanance = "IsReadableMaintanance";
            public static string IsReadableObserver = "IsReadableObserver";
            public static string IsReadableOperator = "IsReadableOperator";
            public static string IsScopeableEngineer = "IsScopeableEngineer";
            public static string IsScopeableMaintenance = "IsScopeableMaintenance";
            public static string IsScopeableObserver = "IsScopeableObserver";
            public static string IsScopeableOperator = "IsScopeableOperator";
            public static string IsVisibleMaintanance = "IsVisibleMaintanance";
            public static string IsVisibleObserver = "IsVisibleObserver";
            public static string IsVisibleOperator = "IsVisibleOperator";
            public static string IsVisibleEngineer = "IsVisibleEngineer";
            public static string IsWriteableEngineer = "IsWriteableEngineer";
            public static string IsWriteableMaintanance = "IsWriteableMaintanance";
            public static string IsWriteableObserver = "IsWriteableObserver";
            public static string IsWriteableOperator = "IsWriteableOperator";
            public static string Label_de_DE = "DisplayDeDe";
            public static string Label_en_US = "DisplayEnUs";
            public static string Max = "Max";
            public static string Min = "Min";
            public static string ParamGroup = "ParamGroup";
            public static string ParamName = "ParamName";
            public static string ParamType = "ParamType";
            public static string PinAssignment = "PinAssignment";
            public static string ReadFormat = "ReadFormat";
            public static string ReadLength = "ReadLength";
            public static string TextFileLine = "FileTextLine";
            public static string Timeout = "Timeout";
            public static string Tooltip_de_DE = "TooltipDeDe";
            public static string Tooltip_en_US = "TooltipEnUs";
            public static string Unit = "Unit";
            public static string DeviceName = "Device";
        }

        /// <summary>
        /// The backing fields hold values exactly as they were set, with no validation or
        /// conversion in any property. A null means the value was empty in the source dictionary.
        /// </summary>
        private int? _aj71IndexCanIo;
        private int? _aj71Index;
        private int? _binFileOffset;
        private int? _binFileOffsetCanIo;
        /// <summary>
        /// Unlike the other SDO indices, which are int?, this one is a string. The SDOIDX entry
        /// must therefore hold a string or null, and a boxed number there makes FromDictionary
        /// throw InvalidCastException.
        /// </summary>
        private string _sdoIdx;
        private int? _sdoSub;
        private int? _sdoIdxCanIo;
        private int? _sdoSubCanIo;
        private int? _channel;
        private int? _max;
        private int? _min;
        private int? _readLength;
        private int? _textFileLine;
        private int? _timeout;
        private bool? _isErrorFlag;
        private bool? _isReadableEngineer;
        private bool? _isReadableMaintanance;
        private bool? _isReadableObserver;
        private bool? _isReadableOperator;
        private bool? _isScopeableEngineer;
        private bool? _isScopeableMaintenance;
        private bool? _isScopeableObserver;
        private bool? _isScopeableOperator;
        private bool? _isVisibleMaintanance;
        private bool? _isVisibleObserver;
        private bool? _isVisibleOperator;
        private bool? _isVisibleEngineer;
        private bool? _isWriteableEngineer;
        private bool? _isWriteableMaintanance;
        /// <summary>
        /// AccessLevel is the one non-nullable numeric value, so its entry must hold a boxed ulong.
        /// A null there makes the unboxing cast in FromDictionary throw NullReferenceException, and
        /// a boxed int or long throws InvalidCastException.
        /// </summary>
        private ulong _accessLevel;
        private string _converter;
        private string _dataType;
        private string _displayNameDeDe;
        private string _displayNameEnUs;
        private string _paramGroup;
        private string _paramName;
        private string _paramType;
        private string _pinAssignment;
        private string _readFormat;
        private string _tooltipDeDe;
        private string _tooltipEnUs;
        private string _unit;
        private string _unitPrefix;
        /// <summary>
        /// ConverterParameter is stored as a plain object without a cast. ParamValueList uses only
        /// its ToString() result, as the name of a value-text table.
        /// </summary>
        private object _converterParameter;
        /// <summary>
        /// The constructor is private, so instances can only be created by code inside this class,
        /// such as FromDictionary's object initializer.
        /// </summary>
        private DeviceParameter()
        {
        }

        /// <summary>
        /// Index in das Array der AJ71Values
        /// </summary>
        public int? AJ71_Index_CanIO
        {
            get => _aj71IndexCanIo;
            set => _aj71IndexCanIo = value;
        }

        /// <summary>
        /// Index in das Array der AJ71Values
        /// </summary>
        public int? AJ71_Index
        {
            get => _aj71Index;
            set => _aj71Index = value;
        }

        ///<summary>
        /// Offset in der Binärdatei
        /// das kann einfach einem Enum entnommen werden, anstatt noch ein extra Feld
        ///  hinzu zufügen
        /// </summary>
        public int? BinFileOffset
        {
            // BinFileOffset has no Key entry. FromDictionary leaves it null, ToDictionary does not
            // write it, and the value exists only as long as this object does.
            get => _binFileOffset;
            set => _binFileOffset = value;
        }

        ///<summary>
        /// Offset des Parameters in der SdoSync Datei
        /// </summary>
        public int? BinFileOffsetCanIo
        {
            get => _binFileOffsetCanIo;
            set => _binFileOffsetCanIo = value;
        }

        ///<summary>
        /// Der SDO-Kanal bei CanIO.
        /// </summary>
        public string SDOIDX
        {
            get => _sdoIdx;
            set => _sdoIdx = value;
        }

        ///<summary>
        /// Der SDO-Kanal bei CanIO.
        /// </summary>
        public int? SDOSUB
        {
            get => _sdoSub;
            set => _sdoSub = value;
        }

        ///<summary>
        /// Der SDO-Kanal bei CanIO.
        /// in der neuen Version ist der Parameter kommunikationabhängig
        /// und braucht für CanIo diese SDOIdx, bzw. für CanOpen TsdIdx
        /// </summary>
        public int? SDOIDXCANIO
        {
            get => _sdoIdxCanIo;
            set => _sdoIdxCanIo = value;
        }

        ///<summary>
        /// Der SDO-Kanal bei CanIO.
        /// in der neuen Version ist der Parameter kommunikationabhängig
        /// und braucht für CanIo diese SDOIdx, bzw. für CanOpen TsdIdx
        /// </summary>
        public int? SDOSUBCANIO
        {
            get => _sdoSubCanIo;
            set => _sdoSubCanIo = value;
        }

        /// <summary>
        /// Wert, der in der Datei:
        ///     ..\\CoE_Export_V 1.0\\Conf\\Server\\Adapter\\unt.dl_ONLINE
        /// unter der Spalte DL_0 hinzugefügt wird.
        /// Er beschreibt aus welchem "Topf" (Download I, Download II) die Änderungen beim nächsten Download - nach Gutzustand - geholt werden soll.
        ///
        /// DL_0 := 100.
        /// Dieser Wert wird von CANOpen ausgewertet und entspricht einem Downloadtyp, zur Lösung der Anforderung REQ-IF-0189.
        /// </summary>
        public int? Channel
        {
            get => _channel;
            set => _channel = value;
        }

        public int? Max
        {
            get => _max;
            set => _max = value;
        }

        public int? Min
        {
            get => _min;
            set => _min = value;
        }

        ///<summary>
        /// Anzahl Bits die aus der Parameterdatei gelesen werden müssen
        /// wird an für Textdateien verwendet um die Parameter aus der Datei zu lesen
        /// </summary>
        public int? ReadLength
        {
            get => _readLength;
            set => _readLength = value;
        }

        ///<summary>
        /// Auslesen des Parameters aus der Textdatei mit IO-Manager TextFileReader
        /// </summary>
        public int? TextFileLine
        {
            get => _textFileLine;
            set => _textFileLine = value;
        }

        public int? Timeout
        {
            get => _timeout;
            set => _timeout = value;
        }

        public bool? IsErrorFlag
        {
            get => _isErrorFlag;
            set => _isErrorFlag = value;
        }

        public bool? IsReadableEngineer
        {
            get => _isReadableEngineer;
            set => _isReadableEngineer = value;
        }

        public bool? IsReadableMaintanance
        {
            get => _isReadableMaintanance;
            set => _isReadableMaintanance = value;
        }

        public bool? IsReadableObserver
        {
            get => _isReadableObserver;
            set => _isReadableObserver = value;
        }

        public bool? IsReadableOperator
        {
            get => _isReadableOperator;
            set => _isReadableOperator = value;
        }

        public bool? IsScopeableEngineer
        {
            get => _isScopeableEngineer;
            set => _isScopeableEngineer = value;
        }

        public bool? IsScopeableMaintenance
        {
            get => _isScopeableMaintenance;
            set => _isScopeableMaintenance = value;
        }

        public bool? IsScopeableObserver
        {
            get => _isScopeableObserver;
            set => _isScopeableObserver = value;
        }

        public bool? IsScopeableOperator
        {
            get => _isScopeableOperator;
            set => _isScopeableOperator = value;
        }

        public bool? IsVisibleMaintanance
        {
            get => _isVisibleMaintanance;
            set => _isVisibleMaintanance = value;
        }

        public bool? IsVisibleObserver
        {
            get => _isVisibleObserver;
            set => _isVisibleObserver = value;
        }

        public bool? IsVisibleOperator
        {
            get => _isVisibleOperator;
            set => _isVisibleOperator = value;
        }

        public bool? IsVisibleEngineer
        {
            get => _isVisibleEngineer;
            set => _isVisibleEngineer = value;
        }

        public bool? IsWriteableEngineer
        {
            get => _isWriteableEngineer;
            set => _isWriteableEngineer = value;
        }

        public bool? IsWriteableMaintanance
        {
            get => _isWriteableMaintanance;
            set => _isWriteableMaintanance = value;
        }

        /// <summary>
        /// These two flags are auto-properties with no named backing field. They are still read and
        /// written through Key entries like the other role flags.
        /// </summary>
        public bool? IsWriteableObserver { get; set; }
        public bool? IsWriteableOperator { get; set; }

        /// <summary>
        /// AccessLevel is kept as given and is never derived from the role flags. GetAccess and
        /// SetAccess compute their levels from the flags alone and ignore this value.
        /// </summary>
        public ulong AccessLevel
        {
            get => _accessLevel;
            set => _accessLevel = value;
        }

        /// <summary>
        /// ParamValueList compares this value by string equality with the ValueTextConverter key.
        /// Any other value, including null, makes that list null.
        /// </summary>
        public string Converter
        {
            get => _converter;
            set => _converter = value;
        }

        /// <summary>
        /// DataType has no Key entry, so a ToDictionary/FromDictionary round trip returns it as
        /// null.
        /// </summary>
        public string DataType
        {
            get => _dataType;
            set => _dataType = value;
        }

        public string DisplayNameDeDe
        {
            get => _displayNameDeDe;
            set => _displayNameDeDe = value;
        }

        public string DisplayNameEnUs
        {
            get => _displayNameEnUs;
            set => _displayNameEnUs = value;
        }

        public string ParamGroup
        {
            get => _paramGroup;
            set => _paramGroup = value;
        }

        public string ParamName
        {
            get => _paramName;
            set => _paramName = value;
        }

        public string ParamType
        {
            get => _paramType;
            set => _paramType = value;
        }

        public string PinAssignment
        {
            get => _pinAssignment;
            set => _pinAssignment = value;
        }

        public string ReadFormat
        {
            get => _readFormat;
            set => _readFormat = value;
        }

        public string TooltipDeDe
        {
            get => _tooltipDeDe;
            set => _tooltipDeDe = value;
        }

        public string TooltipEnUs
        {
            get => _tooltipEnUs;
            set => _tooltipEnUs = value;
        }

        ///<summary>
        /// physikalische Einheit
        /// Meist keine SI-Einheiten
        /// z. B. EUR, Hz, rpm, Nm, W/L, NL/min, mg/min, ...
        /// </summary>
        public string Unit
        {
            get => _unit;
            set => _unit = value;
        }

        /// <summary>
        /// UnitPrefix also has no Key entry and comes back null after a dictionary round trip.
        /// </summary>
        public string UnitPrefix
        {
            get => _unitPrefix;
            set => _unitPrefix = value;
        }

        public object ConverterParameter
        {
            get => _converterParameter;
            set => _converterParameter = value;
        }

        /// <summary>
        /// The device (catalogue name, e.g. "Plvc 4") this parameter belongs to.
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// Whether a scope reads the parameter on its own, and at which speed (in 10 ms).
        /// </summary>
        public bool UIStandaloneActive { get; set; }

        /// <summary>
        /// Neither this value nor UIStandaloneActive is written by ToDictionary. After
        /// FromDictionary they hold their defaults (null and false) until they are set again.
        /// </summary>
        public int? UIStandaloneSpeed { get; set; }

        /// <summary>
        /// The names the device model and the screens use for ParamName, PinAssignment, Min, Max
        /// and the English display name.
        /// </summary>
        public string Name => ParamName;
        /// <summary>
        /// These are read-only aliases that read the underlying property each time. Setting
        /// PinAssignment, Min or Max changes them at once, and they have no setter and no key of
        /// their own.
        /// </summary>
        public string PinAssignmentName => PinAssignment;
        public int? ParamMinValue => Min;
        public int? ParamMaxValue => Max;
        /// <summary>
        /// The fallback to ParamName happens only when DisplayNameEnUs is null. An empty English
        /// name is returned as the empty string.
        /// </summary>
        public string FriendlyName => DisplayNameEnUs ?? ParamName;

        /// <summary>
        /// Lowest access level (role index 0 Observer to 3 Engineer) that may read, write or
        /// record the parameter; null when no role flag is given, which leaves it unrestricted,
        /// and ulong.MaxValue when every given flag refuses.
        /// </summary>
        public ulong? GetAccess => GetLowestLevel(IsReadableObserver, IsReadableOperator, IsReadableMaintanance, IsReadableEngineer);
        /// <summary>
        /// SetAccess passes the writeable flags in the same Observer, Operator, Maintanance,
        /// Engineer order. For example, IsWriteableObserver false, IsWriteableOperator null and the
        /// other two true gives a SetAccess of 2.
        /// </summary>
        public ulong? SetAccess => GetLowestLevel(IsWriteableObserver, IsWriteableOperator, IsWriteableMaintanance, IsWriteableEngineer);
        /// <summary>
        /// Each flag is compared with true, so a null flag counts as not scopeable here. In
        /// contrast, GetAccessLevel grants the bit for null and IsScopeable(null) returns true.
        /// </summary>
        public bool Scopeable => IsScopeableObserver == true || IsScopeableOperator == true || IsScopeableMaintenance == true || IsScopeableEngineer == true;

        /// <summary>
        /// Hidden when no role may see it.
        /// </summary>
        public bool Hidden => !(IsVisibleObserver == true || IsVisibleOperator == true || IsVisibleMaintanance == true || IsVisibleEngineer == true);

        /// <summary>
        /// The "value=text" entries of the value-text table a ValueTextConverter parameter names;
        /// null for other parameters.
        /// </summary>
        public List<string> ParamValueList =>
            Converter == Plvc.Key.Converter.ValueTextConverter && ConverterParameter != null
                ? IO.AllValueTexts.Get(ConverterParameter.ToString()).Select(vt => vt.Value + "=" + vt.Names.FirstOrDefault()).ToList()
                : null;

        /// <summary>
        /// The properties a DeviceDatum takes over from its parameter by name.
        /// </summary>
        public IEnumerable<System.Reflection.PropertyInfo> Info =>
            typeof(DeviceParameter).GetProperties().Where(pi =>
                typeof(DeviceDatum).GetProperty(pi.Name) is System.Reflection.PropertyInfo target &&
                target.CanWrite && target.PropertyType.IsAssignableFrom(pi.PropertyType));

        /// <summary>
        /// The position of the first true flag is the level returned, so callers must pass flags in
        /// role order: Observer, Operator, Maintanance, Engineer. For example, (null, false, true,
        /// true) gives 2 and (false, false, false, null) gives ulong.MaxValue. Only an all-null
        /// call yields null.
        /// </summary>
        private static ulong? GetLowestLevel(params bool?[] flagsByLevel)
        {
            // All is tested first so that a mix of null and false is not read as "no restriction".
            // FindIndex alone would return -1 for both cases.
            if (flagsByLevel.All(f => f == null))
                return null;
            // FindIndex returns -1 when no flag is exactly true. The next line maps that to
            // ulong.MaxValue instead of casting a negative number.
            int level = Array.FindIndex(flagsByLevel, f => f == true);
            return level < 0 ? ulong.MaxValue : (ulong)level;
        }

        /// <summary>
        /// Übersetzt aus der DB (kompakte Datenstruktur).
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        public static DeviceParameter FromDictionary(Dictionary<string, object> dict)
        {
            // Each value is read with the indexer, so a dictionary lacking any Key entry throws
            // KeyNotFoundException. The casts are unboxing casts: null is accepted for the
            // nullable and string properties, but a number boxed as another type, such as long or
            // short, throws InvalidCastException.
            var parameter = new DeviceParameter
            {
                AccessLevel = (ulong) dict[Key.AccessLevel],
                AJ71_Index_CanIO = (int?) dict[Key.AJ71_Index_CanIO],
                AJ71_Index = (int?) dict[Key.AJ71_Index],

                SDOIDX = (string) dict[Key.SDOIDX],
                SDOSUB = (int?) dict[Key.SDOSUB],

                SDOIDXCANIO = (int?) dict[Key.SDOIDXCANIO],
                SDOSUBCANIO = (int?) dict[Key.SDOSUBCANIO],

                BinFileOffsetCanIo = (int?) dict[Key.BinFileOffsetCanIo],
                Channel = (int?) dict[Key.Channel],
                Converter = (string) dict[Key.Converter],
                ConverterParameter = dict[Key.ConverterParameter],

                IsErrorFlag = (bool?) dict[Key.IsErrorFlag],

                IsReadableEngineer = (bool?) dict[Key.IsReadableEngineer],
                IsReadableMaintanance = (bool?) dict[Key.IsReadableMaintanance],
                IsReadableObserver = (bool?) dict[Key.IsReadableObserver],
                IsReadableOperator = (bool?) dict[Key.IsReadableOperator],

                IsScopeableEngineer = (bool?) dict[Key.IsScopeableEngineer],
                IsScopeableMaintenance = (bool?) dict[Key.IsScopeableMaintenance],
                IsScopeableObserver = (bool?) dict[Key.IsScopeableObserver],
                IsScopeableOperator = (bool?) dict[Key.IsScopeableOperator],

                IsVisibleMaintanance = (bool?) dict[Key.IsVisibleMaintanance],
                IsVisibleObserver = (bool?) dict[Key.IsVisibleObserver],
                IsVisibleOperator = (bool?) dict[Key.IsVisibleOperator],
                IsVisibleEngineer = (bool?) dict[Key.IsVisibleEngineer],

                IsWriteableEngineer = (bool?) dict[Key.IsWriteableEngineer],
                IsWriteableMaintanance = (bool?) dict[Key.IsWriteableMaintanance],
                IsWriteableObserver = (bool?) dict[Key.IsWriteableObserver],
                IsWriteableOperator = (bool?) dict[Key.IsWriteableOperator],

                DisplayNameDeDe = (string) dict[Key.Label_de_DE],
                DisplayNameEnUs = (string) dict[Key.Label_en_US],
                Max = (int?) dict[Key.Max],
                Min = (int?) dict[Key.Min],
                ParamGroup = (string) dict[Key.ParamGroup],
                ParamName = (string) dict[Key.ParamName],
                ParamType = (string) dict[Key.ParamType],
                PinAssignment = (string) dict[Key.PinAssignment],
                ReadFormat = (string) dict[Key.ReadFormat],
                ReadLength = (int?) dict[Key.ReadLength],
                TextFileLine = (int?) dict[Key.TextFileLine],
                Timeout = (int?) dict[Key.Timeout],
                TooltipDeDe = (string) dict[Key.Tooltip_de_DE],
                TooltipEnUs = (string) dict[Key.Tooltip_en_US],
                Unit = (string) dict[Key.Unit],
                DeviceName = (string) dict[Key.DeviceName]
            };
            // The parameter returned here leaves BinFileOffset, DataType, UnitPrefix and the
            // UIStandalone properties at their defaults, because no key is read for them.
            return parameter;
        }

        /// <summary>
        /// Kompaktiert die Datenstruktur aus (von DB).
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> ToDictionary()
        {
            // ToDictionary writes the same Key entries that FromDictionary reads, keeping nulls as
            // null values rather than leaving entries out. The result can therefore be passed back
            // to FromDictionary without a missing-key failure. ConverterParameter is stored as the
            // same object reference.
            var dict = new Dictionary<string, object>
            {
                {Key.AccessLevel, AccessLevel},
                {Key.AJ71_Index_CanIO, AJ71_Index_CanIO},
                {Key.AJ71_Index, AJ71_Index},

                {Key.SDOIDX, SDOIDX},
                {Key.SDOSUB, SDOSUB},
                {Key.SDOIDXCANIO, SDOIDXCANIO},
                {Key.SDOSUBCANIO, SDOSUBCANIO},

                {Key.BinFileOffsetCanIo, BinFileOffsetCanIo},
                {Key.Channel, Channel},
                {Key.Converter, Converter},
                {Key.ConverterParameter, ConverterParameter},
                {Key.IsErrorFlag, IsErrorFlag},

                {Key.IsReadableEngineer, IsReadableEngineer},
                {Key.IsReadableMaintanance, IsReadableMaintanance},
                {Key.IsReadableObserver, IsReadableObserver},
                {Key.IsReadableOperator, IsReadableOperator},
                {Key.IsScopeableEngineer, IsScopeableEngineer},
                {Key.IsScopeableMaintenance, IsScopeableMaintenance},
                {Key.IsScopeableObserver, IsScopeableObserver},
                {Key.IsScopeableOperator, IsScopeableOperator},
                {Key.IsVisibleMaintanance, IsVisibleMaintanance},
                {Key.IsVisibleObserver, IsVisibleObserver},
                {Key.IsVisibleOperator, IsVisibleOperator},
                {Key.IsVisibleEngineer, IsVisibleEngineer},
                {Key.IsWriteableEngineer, IsWriteableEngineer},
                {Key.IsWriteableMaintanance, IsWriteableMaintanance},
                {Key.IsWriteableObserver, IsWriteableObserver},
                {Key.IsWriteableOperator, IsWriteableOperator},

                {Key.Label_de_DE, DisplayNameDeDe},
                {Key.Label_en_US, DisplayNameEnUs},
                {Key.Max, Max},
                {Key.Min, Min},
                {Key.ParamGroup, ParamGroup},
                {Key.ParamName, ParamName},
                {Key.ParamType, ParamType},
                {Key.PinAssignment, PinAssignment},
                {Key.ReadFormat, ReadFormat},
                {Key.ReadLength, ReadLength},
                {Key.TextFileLine, TextFileLine},
                {Key.Timeout, Timeout},
                {Key.Tooltip_de_DE, TooltipDeDe},
                {Key.Tooltip_en_US, TooltipEnUs},
                {Key.Unit, Unit},
                {Key.DeviceName, DeviceName}
            };

            return dict;
        }

        /// <summary>
        /// With all four rights true or null, the mask is 2^11 + 2^9 + 2^7 + 2^5 = 2720. With only
        /// iswriteable false, it is 672.
        /// </summary>
        private static ulong GetAccessLevelEngineer(bool? iswriteable, bool? isscopeable, bool? isreadable,
            bool? isvisible)
        {
            return GetAccessLevel(iswriteable, isscopeable, isreadable, isvisible, 11, 9, 7, 5);
        }

        private static ulong GetAccessLevelMaintenance(bool? iswriteable, bool? isscopeable, bool? isreadable,
            bool? isvisible)
        {
            // Maintenance passes index 3 three times, so scope, read and visible all set bit 3. With
            // all four rights granted the result is 2^33 + 8 = 8589934600, and the three lower
            // rights cannot be told apart in the mask.
            return GetAccessLevel(iswriteable, isscopeable, isreadable, isvisible, 33, 3, 3, 3);
        }

        /// <summary>
        /// This uses bits 11, 9, 7 and 5. For example, write and read granted with scope and
        /// visible false gives 2048 + 128 = 2176.
        /// </summary>
        private static ulong GetAccessLevelOperator(bool? iswriteable, bool? isscopeable, bool? isreadable,
            bool? isvisible)
        {
            return GetAccessLevel(iswriteable, isscopeable, isreadable, isvisible, 11, 9, 7, 5);
        }

        /// <summary>
        /// This uses bits 30, 8, 4 and 2. All rights granted gives 1073741824 + 256 + 16 + 4 =
        /// 1073742100, and only visible granted gives 4.
        /// </summary>
        private static ulong GetAccessLevelObserver(bool? iswriteable, bool? isscopeable, bool? isreadable,
            bool? isvisible)
        {
            return GetAccessLevel(iswriteable, isscopeable, isreadable, isvisible, 30, 8, 4, 2);
        }

        /// <summary>
        /// The role index selects the mask: 0 Observer, 1 Operator, 2 Maintenance, 3 Engineer. Any
        /// other index, negative ones included, returns 0, the same result as a role whose four
        /// flags are all explicitly false.
        /// </summary>
        private static ulong GetAccessLevel(int indexGroup, bool? iswriteable, bool? isscopeable, bool? isreadable,
            bool? isvisible)
        {
            switch (indexGroup)
            {
                case 0:
                    return GetAccessLevelObserver(iswriteable, isscopeable, isreadable, isvisible);
                case 1:
                    return GetAccessLevelOperator(iswriteable, isscopeable, isreadable, isvisible);
                case 2:
                    return GetAccessLevelMaintenance(iswriteable, isscopeable, isreadable, isvisible);
                case 3:
                    return GetAccessLevelEngineer(iswriteable, isscopeable, isreadable, isvisible);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Each right sets its bit when the flag is true or null, so only an explicit false
        /// withholds it, and a role with all four flags null gets its full mask. Math.Pow returns a
        /// double, but powers of two up to the largest index used here (33) are exact in a double,
        /// so the cast to ulong yields exactly that bit.
        /// </summary>
        private static ulong GetAccessLevel(bool? iswriteable, bool? isscopeable, bool? isreadable, bool? isvisible,
            int iswriteableindex, int isscopeableindex, int isreadableindex, int isvisibleindex)
        {
            // Starting from 0 means the result contains only the bits set in this call.
            ulong accesslevel = 0;
            if (iswriteable == true || iswriteable == null)
                accesslevel |= (ulong) Math.Pow(2, iswriteableindex);
            if (isscopeable == true || isscopeable == null)
                accesslevel |= (ulong) Math.Pow(2, isscopeableindex);
            if (isreadable == true || isreadable == null)
                accesslevel |= (ulong) Math.Pow(2, isreadableindex);
            if (isvisible == true || isvisible == null)
                accesslevel |= (ulong) Math.Pow(2, isvisibleindex);
            return accesslevel;
        }

        /// <summary>
        /// A null level means no role filter, so reading is allowed. Otherwise only the level
        /// modulo 4 selects the role: 1, 5 and 9 all check IsReadableOperator, and ulong.MaxValue
        /// from GetAccess leaves remainder 3 and checks IsReadableEngineer. A null role flag counts
        /// as not readable.
        /// </summary>
        public bool IsReadable(ulong? accesslevel)
        {
            if (accesslevel == null)
                return true;

            // The remainder always lies between 0 and 3, so one of the four branches returns. For
            // example, a level of 6 gives 2 and checks IsReadableMaintanance.
            var accessLevelIndex = (ulong) (accesslevel % 4);
            if (accessLevelIndex == 0)
                return IsReadableObserver == true;
            if (accessLevelIndex == 1)
                return IsReadableOperator == true;
            if (accessLevelIndex == 2)
                return IsReadableMaintanance == true;
            if (accessLevelIndex == 3)
                return IsReadableEngineer == true;
            return false;
        }

        /// <summary>
        /// IsWriteable uses the same modulo-4 role selection as IsReadable, over the writeable
        /// flags. For example, a level of 3 checks IsWriteableEngineer, and a null in that flag
        /// returns false.
        /// </summary>
        public bool IsWriteable(ulong? accesslevel)
        {
            if (accesslevel == null)
                return true;

            // Levels 0 and 4 both give index 0, so either one is answered by IsWriteableObserver.
            var accessLevelIndex = (ulong) (accesslevel % 4);
            if (accessLevelIndex == 0)
                return IsWriteableObserver == true;
            if (accessLevelIndex == 1)
                return IsWriteableOperator == true;
            if (accessLevelIndex == 2)
                return IsWriteableMaintanance == true;
            if (accessLevelIndex == 3)
                return IsWriteableEngineer == true;
            return false;
        }

        /// <summary>
        /// IsVisible answers for one role, whereas Hidden looks at all four. With only
        /// IsVisibleEngineer true, Hidden is false but IsVisible(0) is false as well.
        /// </summary>
        public bool IsVisible(ulong? accesslevel)
        {
            if (accesslevel == null)
                return true;

            // For example, a level of 7 gives remainder 3 and checks IsVisibleEngineer. Only an
            // explicit true makes the parameter visible to that role.
            var accessLevelIndex = (ulong) (accesslevel % 4);
            if (accessLevelIndex == 0)
                return IsVisibleObserver == true;
            if (accessLevelIndex == 1)
                return IsVisibleOperator == true;
            if (accessLevelIndex == 2)
                return IsVisibleMaintanance == true;
            if (accessLevelIndex == 3)
                return IsVisibleEngineer == true;
            return false;
        }

        /// <summary>
        /// IsScopeable is the per-role counterpart of Scopeable, with the same modulo-4 selection.
        /// For example, a level of 8 gives remainder 0 and checks IsScopeableObserver, while a null
        /// level allows scoping.
        /// </summary>
        public bool IsScopeable(ulong? accesslevel)
        {
            if (accesslevel == null)
                return true;

            // Here the Maintenance flag is spelled IsScopeableMaintenance, unlike
            // IsReadableMaintanance and the other Maintanance flags. Renames must follow each
            // property's own spelling and its Key string.
            var accessLevelIndex = (ulong) (accesslevel % 4);
            if (accessLevelIndex == 0)
                return IsScopeableObserver == true;
            if (accessLevelIndex == 1)
                return IsScopeableOperator == true;
            if (accessLevelIndex == 2)
                return IsScopeableMaintenance == true;
            if (accessLevelIndex == 3)
                return IsScopeableEngineer == true;
            return false;
        }
    }
}
