/*
 * Holds the string keys the device code uses to name its protocols, parameter groups, commands,
 * converters, parameter names and parameter types. Each nested static class is a separate
 * namespace of keys, reached as Key.ParamNames.UBat or Key.Command.Identifiers.ResetHard. Nothing
 * here runs logic; every member is a static string field set by a literal initializer. In most
 * entries the text equals the field name, but a few do not, so callers should read the field
 * rather than retype its name. Several strings appear in more than one nested class, for example
 * "BaseDevice" in ParamNames and ParamTypes.
 */
using System;

namespace LANRITRO.Devices.Plvc
{
    /// <summary>
    /// The fields are static but not const or readonly, so any code can reassign them at run time.
    /// Being non-constant, they cannot serve as switch case labels or attribute arguments.
    /// </summary>
    public static class Key
    {
        /// <summary>
        /// Keys that describe parts of a device rather than parameters.
        /// </summary>
        public static class DevicePart
        {
            /// <summary>
            /// These two keys differ only in their channel ranges. Each value is identical to its
            /// field name.
            /// </summary>
            public static string AnalogInput_24_31_IsPresent = "AnalogInput_24_31_IsPresent";
            public static string AnalogInput_32_39_IsPresent = "AnalogInput_32_39_IsPresent";
            /// <summary>
            /// Unlike its siblings, this value is "0" and not the field name, so a lookup that uses
            /// the text "grund_geraet" finds nothing.
            /// </summary>
            public static string grund_geraet = "0";
        }

        /// <summary>
        /// The names share prefixes: "XModem" is the start of "XModemWrapper", and both Aj71 keys
        /// start with "Aj71Request". A StartsWith test on "XModem" therefore matches both XModem
        /// keys, so compare whole strings.
        /// </summary>
        public static class ProtocolType
        {
            public static string Aj71RequestResponse = "Aj71RequestResponse";
            public static string Aj71RequestPeriodic = "Aj71RequestPeriodic";
            public static string BaseProtocol = "BaseProtocol";
            public static string XModem = "XModem";
            public static string XModemWrapper = "XModemWrapper";
        }

        /// <summary>
        /// Each group key equals its field name. Keep "Relais" and "Syteco" exactly as written,
        /// because string comparison with == is ordinal and case-sensitive.
        /// </summary>
        public static class ParamGroup
        {
            public static string AnalogInput = "AnalogInput";
            public static string AnalogValuesViaCanBus = "AnalogValuesViaCanBus";
            public static string CommunicationCanAnalog = "CommunicationCanAnalog";
            public static string CommunicationViaCAN = "CommunicationViaCAN";
            public static string Configuration = "Configuration";
            public static string DigitalInput = "DigitalInput";
            public static string DigitalOutput = "DigitalOutput";
            public static string DigitalPWMOutput = "DigitalPWMOutput";
            public static string FrequencyInput = "FrequencyInput";
            public static string HiddenParameter = "HiddenParameter";
            public static string Info = "Info";
            public static string Relais = "Relais";
            public static string Internal = "Internal";
            public static string Programmable = "Programmable";
            public static string PropValve = "PropValve";
            public static string SpecialParameters = "SpecialParameters";
            public static string Syteco = "Syteco";
            public static string UserParameter = "UserParameter";
        }
        /// <summary>
        /// These defaults are separate strings from ParamNames.Extension1 to Extension3. For
        /// example, "Extension1Default" is not "Extension_01", so the two sets cannot be swapped.
        /// </summary>
        public static class Extensions
        {
            public static string Extension1Default = "Extension1Default";
            public static string Extension2Default = "Extension2Default";
            public static string Extension3Default = "Extension3Default";
        }

        /// <summary>
        /// The four strings here name the fields of a command. The nested Identifiers class holds
        /// the command names, and the key "Identifier" matches none of those names.
        /// </summary>
        public static class Command
        {
            public static string Identifier = "Identifier";
            public static string ParamName = "ParamName";
            public static string Timeout = "Timeout";
            public static string Values = "Values";

            /// <summary>
            /// The binary transfer commands come as Start and Stop pairs, two for the PLC and two
            /// for user parameters.
            /// </summary>
            public static class Identifiers
            {
                public static string BinaryTransferPlcStart = "BinaryTransferPlcStart";
                public static string BinaryTransferPlcStop = "BinaryTransferPlcStop";
                public static string BinaryTransferUserParameterStart = "BinaryTransferUserParameterStart";
                public static string BinaryTransferUserParameterStop = "BinaryTransferUserParameterStop";

                /// <summary>
                /// Commands of the controller itself: save the parameters, restart the CPU, stop and
                /// run the PLC program.
                /// </summary>
                public static string SaveToEeprom = "SaveToEeprom";
                /// <summary>
                /// The summary above SaveToEeprom is attached to that field alone in XML docs, so
                /// these three fields carry no documentation of their own.
                /// </summary>
                public static string ResetHard = "ResetHard";
                public static string PlcProgramDisable = "PlcProgramDisable";
                public static string PlcProgramEnable = "PlcProgramEnable";
            }
        }

        /// <summary>
        /// Some converter keys contain others. "BitMaskConverter" is a prefix of
        /// "BitMaskConverterInverted", and "DitherFreqConverter" is a suffix of
        /// "PwmDitherFreqConverter". A StartsWith, EndsWith or Contains test would match both keys
        /// in each pair, so only exact equality tells them apart.
        /// </summary>
        public static class Converter
        {
            public static string BitMaskConverter = "BitMaskConverter";
            public static string BitMaskConverterInverted = "BitMaskConverterInverted";
            public static string DitherAmplConverter = "DitherAmplConverter";
            public static string DitherFreqConverter = "DitherFreqConverter";
            public static string NodeIdConverter = "NodeIdConverter";
            public static string PwmDitherFreqConverter = "PwmDitherFreqConverter";
            public static string ValueTextConverter = "ValueTextConverter";
            public static string TwinCoilConverter = "TwinCoilConverter";
        }

        /// <summary>
        /// In most entries the value equals the field name. The exceptions are BaseDev_NG,
        /// Extension1 to Extension3 and TIME_PDO1 to TIME_PDO5, whose strings differ from their
        /// names.
        /// </summary>
        public static class ParamNames
        {
            public static string A_Saturation = "A_Saturation";
            /// <summary>
            /// The value is "BaseDevice_NG", which differs from BaseDevice on the next line only by
            /// the suffix. StartsWith("BaseDevice") matches both.
            /// </summary>
            public static string BaseDev_NG = "BaseDevice_NG";
            public static string BaseDevice = "BaseDevice";
            public static string BAT_OFF = "BAT_OFF";
            /// <summary>
            /// Receive addresses come in pairs for each digit 1 to 4 (RX11/RX12 through RX41/RX42),
            /// which makes eight keys. Transmit has one address per digit, which makes four.
            /// </summary>
            public static string CAN_ADR_RX11 = "CAN_ADR_RX11";
            public static string CAN_ADR_RX12 = "CAN_ADR_RX12";
            public static string CAN_ADR_RX21 = "CAN_ADR_RX21";
            public static string CAN_ADR_RX22 = "CAN_ADR_RX22";
            public static string CAN_ADR_RX31 = "CAN_ADR_RX31";
            public static string CAN_ADR_RX32 = "CAN_ADR_RX32";
            public static string CAN_ADR_RX41 = "CAN_ADR_RX41";
            public static string CAN_ADR_RX42 = "CAN_ADR_RX42";
            public static string CAN_ADR_TX11 = "CAN_ADR_TX11";
            public static string CAN_ADR_TX21 = "CAN_ADR_TX21";
            public static string CAN_ADR_TX31 = "CAN_ADR_TX31";
            public static string CAN_ADR_TX41 = "CAN_ADR_TX41";
            /// <summary>
            /// The first baud key has no number while the later ones are numbered 2 to 4, and
            /// CanBusError at 121 follows the same scheme. Building a name as "CAN_BAUD" + 1 gives
            /// "CAN_BAUD1", which is not defined here, so index-based code has to special-case the
            /// first entry.
            /// </summary>
            public static string CAN_BAUD = "CAN_BAUD";
            public static string CAN_BAUD2 = "CAN_BAUD2";
            public static string CAN_BAUD3 = "CAN_BAUD3";
            public static string CAN_BAUD4 = "CAN_BAUD4";
            public static string CAN_CO_MAS = "CAN_CO_MAS";
            public static string CAN_ERROR = "CAN_ERROR";
            public static string CAN_FRQ = "CAN_FRQ";
            public static string CAN_IIst = "CAN_IIst";
            public static string CAN_KNOTS = "CAN_KNOTS";
            public static string CAN_PPT = "CAN_PPT";
            public static string CAN_RS3 = "CAN_RS3";
            public static string CAN_SYT_RX = "CAN_SYT_RX";
            public static string CAN_SYT_TX = "CAN_SYT_TX";
            public static string CAN_TEILER = "CAN_TEILER";
            public static string CanBusError = "CanBusError";
            public static string CanBusError2 = "CanBusError2";
            public static string CanBusError3 = "CanBusError3";
            public static string CanBusError4 = "CanBusError4";
            public static string ClosedLoop = "ClosedLoop";
            public static string LOG_LVL_SYS = "LOG_LVL_SYS";
            public static string DEBUG_IDX = "DEBUG_IDX";
            /// <summary>
            /// ManDate has indexes 00 to 02 and SerialNo has 00 and 01, but Repairs has only _00.
            /// The matching ParamTypes key at 319 is "EEMashRepairs" with no suffix, so the two
            /// strings do not match.
            /// </summary>
            public static string EEMashManDate_00 = "EEMashManDate_00";
            public static string EEMashManDate_01 = "EEMashManDate_01";
            public static string EEMashManDate_02 = "EEMashManDate_02";
            public static string EEMashRepairs_00 = "EEMashRepairs_00";
            public static string EEMashSerialNo_00 = "EEMashSerialNo_00";
            public static string EEMashSerialNo_01 = "EEMashSerialNo_01";
            public static string EEPROM_POST_SAVE = "EEPROM_POST_SAVE";
            public static string EEPROM_PRE_SAVE = "EEPROM_PRE_SAVE";
            public static string Emergency_PLC = "Emergency_PLC";
            /// <summary>
            /// These values use an underscore and two digits: Extension1 holds "Extension_01". That
            /// string equals ParamTypes.Extension_01, not the field name.
            /// </summary>
            public static string Extension1 = "Extension_01";
            public static string Extension2 = "Extension_02";
            public static string Extension3 = "Extension_03";
            public static string FLASH_SPEED = "FLASH_SPEED";
            public static string FUNK = "FUNK";
            public static string HF_ERROR = "HF_ERROR";
            public static string HIGH_RESOLUTION = "HIGH_RESOLUTION";
            public static string Modem_Config = "Modem_Config";
            public static string Modem_Config_Slow = "Modem_Config_Slow";
            public static string PLCCreation_00 = "PLCCreation_00";
            public static string PLCCreation_01 = "PLCCreation_01";
            public static string PLCCyclesSec = "PLCCyclesSec";
            public static string PLCDownload_00 = "PLCDownload_00";
            public static string PLCDownload_01 = "PLCDownload_01";
            public static string PLCVersion_00 = "PLCVersion_00";
            public static string PLCVersion_01 = "PLCVersion_01";
            public static string PWM_MAP_P41 = "PWM_MAP_P41";
            public static string NodeId = "NodeId";
            public static string QB_SCT = "QB_SCT";
            public static string QPROP_MW = "QPROP_MW";
            public static string Reg_01 = "Reg_01";
            public static string Reg_PFAK_00 = "Reg_PFAK_00";
            public static string Reg_IFAK_00 = "Reg_IFAK_00";
            public static string Hilf_00 = "Hilf_00";
            public static string Hilf_01 = "Hilf_01";
            /// <summary>
            /// Sens is numbered 1 to 4 and 41 to 46, which makes ten keys. USens is numbered 1 to 3
            /// and 41 to 46, which makes nine keys and has no USens4. "Sens4" is a prefix of Sens41
            /// to Sens46, so prefix matching would confuse them.
            /// </summary>
            public static string USens1 = "USens1";
            public static string USens2 = "USens2";
            public static string USens3 = "USens3";
            public static string Sens1 = "Sens1";
            public static string Sens2 = "Sens2";
            public static string Sens3 = "Sens3";
            public static string Sens4 = "Sens4";
            public static string Sens41 = "Sens41";
            public static string Sens42 = "Sens42";
            public static string Sens43 = "Sens43";
            public static string Sens44 = "Sens44";
            public static string Sens45 = "Sens45";
            public static string Sens46 = "Sens46";
            public static string USens41 = "USens41";
            public static string USens42 = "USens42";
            public static string USens43 = "USens43";
            public static string USens44 = "USens44";
            public static string USens45 = "USens45";
            public static string USens46 = "USens46";
            public static string SetpTimeout = "SetpTimeout";
            
            public static string HB_PROD = "HB_PROD";
            public static string HB_MASTER_ID = "HB_MASTER_ID";
            public static string HB_Exp_Time = "HB_Exp_Time";
            /// <summary>
            /// Field names and values differ here: TIME_PDO1 holds "EE_EVENT_TIM1". Searching data
            /// for "TIME_PDO1" finds nothing, but the numbers 1 to 5 line up with EE_PDO_ID1 to
            /// EE_PDO_ID5 below.
            /// </summary>
            public static string TIME_PDO1 = "EE_EVENT_TIM1";
            public static string TIME_PDO2 = "EE_EVENT_TIM2";
            public static string TIME_PDO3 = "EE_EVENT_TIM3";
            public static string TIME_PDO4 = "EE_EVENT_TIM4";
            public static string TIME_PDO5 = "EE_EVENT_TIM5";
            public static string EE_PDO_ID1 = "EE_PDO_ID1";
            public static string EE_PDO_ID2 = "EE_PDO_ID2";
            public static string EE_PDO_ID3 = "EE_PDO_ID3";
            public static string EE_PDO_ID4 = "EE_PDO_ID4";
            public static string EE_PDO_ID5 = "EE_PDO_ID5";
            /// <summary>
            /// There are only three RPDO IDs, and EE_CANOPEN sits between the first and second.
            /// Each initializer is an independent literal, so the order of declaration has no
            /// effect on the values.
            /// </summary>
            public static string EE_RPDO_ID1 = "EE_RPDO_ID1";
            public static string EE_CANOPEN = "EE_CANOPEN";
            public static string EE_RPDO_ID2 = "EE_RPDO_ID2";
            public static string EE_RPDO_ID3 = "EE_RPDO_ID3";
            
            /// <summary>
            /// Two sets of eight keys follow, suffixed 1 and 2, with the same eight stems in the
            /// same order. Code that builds these names from a stem and an index can rely on both
            /// sets being complete.
            /// </summary>
            public static string TG_SEC_RX1 = "TG_SEC_RX1";
            public static string TG_SEC_TX1 = "TG_SEC_TX1";
            public static string TG_LST1 = "TG_LST1";
            public static string TG_RX_LST1 = "TG_RX_LST1";
            public static string TG_WARN1 = "TG_WARN1";
            public static string TG_OFF1 = "TG_OFF1";
            public static string TG_TX_ERR1 = "TG_TX_ERR1";
            public static string TG_RX_ERR1 = "TG_RX_ERR1";
            public static string TG_SEC_RX2 = "TG_SEC_RX2";
            public static string TG_SEC_TX2 = "TG_SEC_TX2";
            public static string TG_LST2 = "TG_LST2";
            public static string TG_RX_LST2 = "TG_RX_LST2";
            public static string TG_WARN2 = "TG_WARN2";
            public static string TG_OFF2 = "TG_OFF2";
            public static string TG_TX_ERR2 = "TG_TX_ERR2";
            public static string TG_RX_ERR2 = "TG_RX_ERR2";
            /// <summary>
            /// These keys are lower case with numbers 12 to 15 and 41 to 46, which makes ten keys.
            /// Ordinal equality means "PWM_API_12" would not match, and PWM_MAP_P41 at 153 is a
            /// separate key.
            /// </summary>
            public static string pwm_api_12 = "pwm_api_12";
            public static string pwm_api_13 = "pwm_api_13";
            public static string pwm_api_14 = "pwm_api_14";
            public static string pwm_api_15 = "pwm_api_15";
            public static string pwm_api_41 = "pwm_api_41";
            public static string pwm_api_42 = "pwm_api_42";
            public static string pwm_api_43 = "pwm_api_43";
            public static string pwm_api_44 = "pwm_api_44";
            public static string pwm_api_45 = "pwm_api_45";
            public static string pwm_api_46 = "pwm_api_46";
            /// <summary>
            /// Fifteen keys numbered 1 to 15. "Voltage1" is a prefix of Voltage10 to Voltage15, so
            /// only exact comparison separates them.
            /// </summary>
            public static string Voltage1 = "Voltage1";
            public static string Voltage2 = "Voltage2";
            public static string Voltage3 = "Voltage3";
            public static string Voltage4 = "Voltage4";
            public static string Voltage5 = "Voltage5";
            public static string Voltage6 = "Voltage6";
            public static string Voltage7 = "Voltage7";
            public static string Voltage8 = "Voltage8";
            public static string Voltage9 = "Voltage9";
            public static string Voltage10 = "Voltage10";
            public static string Voltage11 = "Voltage11";
            public static string Voltage12 = "Voltage12";
            public static string Voltage13 = "Voltage13";
            public static string Voltage14 = "Voltage14";
            public static string Voltage15 = "Voltage15";
            public static string RNG_LIM = "RNG_LIM";
            public static string RNG_MOD = "RNG_MOD";
            public static string ROM_CHECK = "ROM_CHECK";
            public static string RTCSec70Hi = "RTCSec70Hi";
            public static string RTCSec70Lo = "RTCSec70Lo";
            public static string SerialNo = "SerialNo";
            public static string SLIO_ANA = "SLIO_ANA";
            public static string SM_Display = "SM_Display";
            /// <summary>
            /// SwDay, SwMonth and SwYear hold the same strings as the keys of the same names in
            /// ParamTypes. The same is true of RTCSec70Hi/Lo and SerialNo.
            /// </summary>
            public static string SwDay = "SwDay";
            public static string SwMonth = "SwMonth";
            public static string SwYear = "SwYear";
            public static string UBat = "UBat";
            public static string UPoti = "UPoti";
            public static string UPoti2 = "UPoti2";
            public static string Temperature = "Temperature";
            /// <summary>
            /// This is the only user parameter name defined here.
            /// </summary>
            public static string UserParam_099 = "UserParam_099";
            /// <summary>
            /// The six Plvc keys have exact counterparts with the same strings at 346 to 351 in
            /// ParamTypes.
            /// </summary>
            public static string PlvcDownload = "PlvcDownload";
            public static string PlvcGenerated = "PlvcGenerated";
            public static string PlvcResource = "PlvcResource";
            public static string PlvcProject = "PlvcProject";
            public static string PlvcIP = "PlvcIP";
            public static string PlvcTXT = "PlvcTXT";
        }

        /// <summary>
        /// Every value here equals its field name. Many strings also exist in ParamNames, for
        /// example BaseDevice, the EEMash keys, Extension_01 to Extension_03, PLCCreation,
        /// PLCVersion, PLCDownload and the Plvc keys. A single dictionary keyed only by string
        /// cannot tell a name from a type when they share a value.
        /// </summary>
        public static class ParamTypes
        {
            /// <summary>
            /// Several Ana keys differ by only one letter, such as AnaMxn and AnaMxxn or AnaNnp and
            /// AnaPnp. A typing slip can therefore still produce a valid but different key.
            /// </summary>
            public static string AIprMa = "AIprMa";
            public static string AMaxMa = "AMaxMa";
            public static string AMinMa = "AMinMa";
            public static string AnaExp = "AnaExp";
            public static string AnalogInputErrorCode = "AnalogInputErrorCode";
            public static string AnalogInputErrorCode2 = "AnalogInputErrorCode2";
            public static string AnaMnn = "AnaMnn";
            public static string AnaMnp = "AnaMnp";
            public static string AnaMxn = "AnaMxn";
            public static string AnaMxp = "AnaMxp";
            public static string AnaMxxn = "AnaMxxn";
            public static string AnaMxxp = "AnaMxxp";
            public static string AnaNnp = "AnaNnp";
            public static string AnaNxp = "AnaNxp";
            public static string AnaPnp = "AnaPnp";
            public static string AnaPxp = "AnaPxp";
            /// <summary>
            /// The ramp family has fifteen keys. AnaRamp stands alone, Di has a plain key and a 2,
            /// and Nd, Nu, Pd and Pu each have a plain key plus 2 and 3. Nd3 is declared before
            /// Nd2, which changes nothing.
            /// </summary>
            public static string AnaRamp = "AnaRamp";
            public static string AnaRampDi = "AnaRampDi";
            public static string AnaRampDi2 = "AnaRampDi2";
            public static string AnaRampNd = "AnaRampNd";
            public static string AnaRampNd3 = "AnaRampNd3";
            public static string AnaRampNd2 = "AnaRampNd2";
            public static string AnaRampNu = "AnaRampNu";
            public static string AnaRampNu2 = "AnaRampNu2";
            public static string AnaRampNu3 = "AnaRampNu3";
            public static string AnaRampPd = "AnaRampPd";
            public static string AnaRampPd2 = "AnaRampPd2";
            public static string AnaRampPd3 = "AnaRampPd3";
            public static string AnaRampPu = "AnaRampPu";
            public static string AnaRampPu2 = "AnaRampPu2";
            public static string AnaRampPu3 = "AnaRampPu3";
            public static string AnaRaw = "AnaRaw";
            public static string AnaTyp = "AnaTyp";
            public static string BaseDevice = "BaseDevice";
            public static string CurrentControl = "CurrentControl";
            public static string CurrMeas = "CurrMeas";
            public static string Ana_Feedback = "Ana_Feedback";
            /// <summary>
            /// Keep the "_10tel" suffix exactly as written. CurrMeas and CurrMeas_10tel are two
            /// separate keys, as are PWM_Curr and PWM_Curr_10tel.
            /// </summary>
            public static string CurrMeas_10tel = "CurrMeas_10tel";
            public static string CurrSetP = "CurrSetP";
            public static string CurrSetPPT = "CurrSetPPT";
            public static string DigitalOutput_QB = "DigitalOutput_QB";
            public static string DigIn = "DigIn";
            public static string DigInAna = "DigInAna";
            public static string DigOut = "DigOut";
            public static string DigOutRet = "DigOutRet";
            public static string DitherAmpl = "DitherAmpl";
            public static string DitherFreq = "DitherFreq";
            public static string Doub = "Doub";
            public static string EEMashManDate_00 = "EEMashManDate_00";
            public static string EEMashManDate_01 = "EEMashManDate_01";
            public static string EEMashManDate_02 = "EEMashManDate_02";
            /// <summary>
            /// There is no "_00" here, unlike ParamNames.EEMashRepairs_00. The other EEMash type
            /// keys carry the same suffixes as their ParamNames counterparts.
            /// </summary>
            public static string EEMashRepairs = "EEMashRepairs";
            public static string EEMashSerialNo_00 = "EEMashSerialNo_00";
            public static string EEMashSerialNo_01 = "EEMashSerialNo_01";
            /// <summary>
            /// The Error keys are not contiguous: ErrorPVShortCircuit is declared at 332, after
            /// OutputErrorCode, sl_api and inductive. Search the whole class, not just this block.
            /// </summary>
            public static string ErrorAICableBreak = "ErrorAICableBreak";
            public static string ErrorDOPlacement = "ErrorDOPlacement";
            public static string ErrorDOShortCircuit = "ErrorDOShortCircuit";
            public static string ErrorPVCableBreak = "ErrorPVCableBreak";
            public static string ErrorPVRange = "ErrorPVRange";
            public static string ErrorPVEstop = "ErrorPVEstop";
            public static string OutputErrorCode = "OutputErrorCode";
            public static string OutputErrorCode2 = "OutputErrorCode2";
            /// <summary>
            /// These two values are lower case and must be compared exactly as written.
            /// </summary>
            public static string sl_api = "sl_api";
            public static string inductive = "inductive";
            public static string ErrorPVShortCircuit = "ErrorPVShortCircuit";
            public static string Extension_01 = "Extension_01";
            public static string Extension_02 = "Extension_02";
            public static string Extension_03 = "Extension_03";
            public static string FreqHertz = "FreqHertz";
            public static string FreqHertzSrc = "FreqHertzSrc";
            public static string FreqRpm = "FreqRpm";
            public static string NormalDither = "NormalDither";
            public static string PLCCreation_00 = "PLCCreation_00";
            public static string PLCCreation_01 = "PLCCreation_01";
            public static string PLCDownload_00 = "PLCDownload_00";
            public static string PLCDownload_01 = "PLCDownload_01";
            public static string PLCVersion_00 = "PLCVersion_00";
            public static string PLCVersion_01 = "PLCVersion_01";
            public static string PlvcDownload = "PlvcDownload";
            public static string PlvcGenerated = "PlvcGenerated";
            public static string PlvcProject = "PlvcProject";
            public static string PlvcResource = "PlvcResource";
            public static string PlvcIP = "PlvcIP";
            public static string PlvcTXT = "PlvcTXT";
            public static string PvHyst = "PvHyst";
            public static string PvOverridePercent = "PvOverridePercent";
            public static string PvRatioPercent = "PvRatioPercent";
            public static string PvSetPointOverRideRamp = "PvSetPointOverRideRamp";
            public static string PvSetpointPercent = "PvSetpointPercent";
            public static string PWM_OUT = "PWM_OUT";
            public static string PWM_Curr = "PWM_Curr";
            public static string PWM_Curr_10tel = "PWM_Curr_10tel";
            public static string QDfq_Freq = "QDfq_Freq";
            public static string QDfq_Damp = "QDfq_Damp";
            public static string Qrelo_StartTime = "Qrelo_StartTime";
            public static string Qrelo_StopTime = "Qrelo_StopTime";
            public static string QTv_Ratio1 = "QTv_Ratio1";
            public static string QTv_Ratio2 = "QTv_Ratio2";
            /// <summary>
            /// R20 is used as it stands. Its value equals its name.
            /// </summary>
            public static string R20 = "R20";
            public static string RTCSec70Hi = "RTCSec70Hi";
            public static string RTCSec70Lo = "RTCSec70Lo";
            public static string SerialNo = "SerialNo";
            public static string SwDay = "SwDay";
            public static string SwMonth = "SwMonth";
            public static string SwYear = "SwYear";
        }
    }
}
