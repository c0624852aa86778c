/*
 * Holds the string keys used across the UI, grouped by nesting: Key holds setting, screen and info
 * names, Key.Command holds action names and their CanExecute* counterparts, and
 * Key.Command.Project and Key.Command.Scope hold project and scope-cursor actions. Every value
 * repeats its field's name exactly. All keys except Command.Project.ProjectsLoad are public static
 * fields, not constants, so code that uses them reads the current field value at run time.
 */
namespace LANRITRO.UI
{
    /// <summary>
    /// Key has no instance members; every key is read through the type name, for example
    /// Key.Command.Scope.ScopeReset.
    /// </summary>
    public class Key
    {
        #region keys
        /// <summary>
        /// Each value is its field name spelled the same way, so Authentication holds
        /// "Authentication". If a field or its string is edited alone, the two no longer agree, so
        /// change both together.
        /// </summary>
        public static string Authentication = "Authentication";
        public static string ConnectionWizardManual = "ConnectionWizardManual";
        public static string DirectoryLastPlvcBinFile = "DirectoryLastPlvcBinFile";
        public static string ProjectsFilename = "ProjectsFilename";
        public static string ShowDataGrid = "ShowDataGrid";
        public static string Tools = "Tools";
        public static string UiManagerId = "UiManagerId";
        public static string WatchWindowColumnWidth = "WatchWindowColumnWidth";
        public static string WatchWindowIsVisibleUnSelected = "WatchWindowIsVisibleUnSelected";
        public static string ApplicationInfo = "ApplicationInfo";
        /// <summary>
        /// ConnectionInfo* (singular) and the ConnectionsInfo* keys below (plural) differ by one
        /// letter, as in "ConnectionInfoCan" versus "ConnectionsInfoCan". They are separate keys,
        /// and ConnectionsInfoAll has no singular counterpart.
        /// </summary>
        public static string ConnectionInfoCan = "ConnectionInfoCan";
        public static string ConnectionInfoSerial = "ConnectionInfoSerial";
        public static string ConnectionInfoNetwork = "ConnectionInfoNetwork";
        public static string ConnectionsInfoCan = "ConnectionsInfoCan";
        public static string ConnectionsInfoAll = "ConnectionsInfoAll";
        public static string ConnectionsInfoSerial = "ConnectionsInfoSerial";
        public static string ConnectionsInfoNetwork = "ConnectionsInfoNetwork";
        public static string DisplayNameWidth = "DisplayNameWidth";
        public static string IsExpanded = "IsExpanded";
        /// <summary>
        /// IsVisibleUnSelected and IsExpanded are the bare forms of WatchWindowIsVisibleUnSelected
        /// and the WatchElementIsExpanded* keys. Each is a distinct string, so none of them stands
        /// in for another.
        /// </summary>
        public static string IsVisibleUnSelected = "IsVisibleUnSelected";
        public static string SystemInfo = "SystemInfo";
        public static string ThreadsInfo = "ThreadsInfo";
        public static string Devices = "Devices";
        public static string Localization = "Localization";
        public static string WatchControl = "WatchControl";
        /// <summary>
        /// The PLVC screens (LANRITRO.UI.Plvc.BatchProcessor, LANRITRO.UI.Devices.Plvc.DeviceInfo,
        /// LANRITRO.UI.Plvc.PinAssignments, LANRITRO.UI.Plvc.Scope, LANRITRO.UI.Plvc.Terminal,
        /// LANRITRO.UI.Plvc.TransmitBinary), as the tree's leaves and the menu's device tab ask for them.
        /// </summary>
        public static string PlvcBatchProcessor = "PlvcBatchProcessor";
        /// <summary>
        /// Like the other Plvc screen keys, this one has a counterpart in Command formed by adding
        /// "CanExecuteUiShow" in front, giving CanExecuteUiShowPlvcCyclicMessageReceiver.
        /// </summary>
        public static string PlvcCyclicMessageReceiver = "PlvcCyclicMessageReceiver";
        public static string PlvcScope = "PlvcScope";
        public static string PlvcTerminal = "PlvcTerminal";
        public static string PlvcTransmitBinary = "PlvcTransmitBinary";
        public static string PlvcVisualizer = "PlvcVisualizer";
        /// <summary>
        /// The device information of a PLVC (LANRITRO.UI.Devices.Plvc.DeviceInfo), as its item in the
        /// devices tree asks for it, and the generic screen of one pin assignment
        /// (LANRITRO.UI.Plvc.PinAssignments), as the tree's pin-assignment items ask for it.
        /// </summary>
        public static string PlvcDeviceInfo = "PlvcDeviceInfo";
        public static string PlvcPinAssignmentImpl = "PlvcPinAssignmentImpl";
        /// <summary>
        /// These keys add the element kind, ParamGroup or PinAssignment, to the
        /// "WatchElementIsExpanded" prefix, giving one expansion key per kind.
        /// Command.UpdateWatchElementIsExpanded shares that prefix without a suffix.
        /// </summary>
        public static string WatchElementIsExpandedParamGroup = "WatchElementIsExpandedParamGroup";
        public static string WatchElementIsExpandedPinAssignment = "WatchElementIsExpandedPinAssignment";
        #endregion

        #region Command
        /// <summary>
        /// Command nests inside Key, so its members are reached as Key.Command.X. The block mixes
        /// action keys with CanExecute* keys, whose names add that prefix to an action or screen
        /// name, for example CanExecuteConnect beside Connect.
        /// </summary>
        public class Command
        {
            #region command
            public static string CanExecuteAutoScale = "CanExecuteAutoScale";
            public static string CanExecuteConnect = "CanExecuteConnect";
            /// <summary>
            /// The cursor, align, lock and auto-scale CanExecute keys mirror the "Scope"-prefixed
            /// actions in Command.Scope rather than actions in this class. For example,
            /// CanExecuteCursor1Hide sits beside ScopeCursor1Hide.
            /// </summary>
            public static string CanExecuteCursor1Hide = "CanExecuteCursor1Hide";
            public static string CanExecuteCursor1Show = "CanExecuteCursor1Show";
            public static string CanExecuteCursor2Hide = "CanExecuteCursor2Hide";
            public static string CanExecuteCursor2Show = "CanExecuteCursor2Show";
            public static string CanExecuteCursorAlignX = "CanExecuteCursorAlignX";
            public static string CanExecuteCursorAlignY = "CanExecuteCursorAlignY";
            public static string CanExecuteCursorLockX = "CanExecuteCursorLockX";
            public static string CanExecuteCursorLockXY = "CanExecuteCursorLockXY";
            public static string CanExecuteCursorLockY = "CanExecuteCursorLockY";
            public static string CanExecuteCursorUnlock = "CanExecuteCursorUnlock";
            /// <summary>
            /// CanExecuteDisconnect pairs by name with the action DeConnect, whose value is
            /// "DeConnect". Removing the "CanExecute" prefix gives "Disconnect", which is not the
            /// action's string.
            /// </summary>
            public static string CanExecuteDisconnect = "CanExecuteDisconnect";
            public static string CanExecuteDisablePlcProgramExecution = "CanExecuteDisablePlcProgramExecution";
            public static string CanExecuteEnablePlcProgramExecution = "CanExecuteEnablePlcProgramExecution";
            public static string CanExecuteExport = "CanExecuteExport";
            public static string CanExecuteHideMenu = "CanExecuteHideMenu";
            public static string CanExecuteLoggingOff = "CanExecuteLoggingOff";
            public static string CanExecuteLoggingOn = "CanExecuteLoggingOn";
            public static string CanExecuteReadPlc = "CanExecuteReadPlc";
            public static string CanExecuteReadUserParameter = "CanExecuteReadUserParameter";
            public static string CanExecuteReset = "CanExecuteReset";
            public static string CanExecuteResetSoft = "CanExecuteResetSoft";
            public static string CanExecuteSaveToEeprom = "CanExecuteSaveToEeprom";
            public static string CanExecuteShowMenu = "CanExecuteShowMenu";
            public static string CanExecuteStart = "CanExecuteStart";
            public static string CanExecuteStop = "CanExecuteStop";
            public static string CanExecuteUiShowPlvcBatchProcessor = "CanExecuteUiShowPlvcBatchProcessor";
            public static string CanExecuteUiShowPlvcCyclicMessageReceiver = "CanExecuteUiShowPlvcCyclicMessageReceiver";
            public static string CanExecuteUiShowPlvcScope = "CanExecuteUiShowPlvcScope";
            public static string CanExecuteUiShowPlvcTerminal = "CanExecuteUiShowPlvcTerminal";
            public static string CanExecuteUiShowPlvcTransmitBinary = "CanExecuteUiShowPlvcTransmitBinary";
            public static string CanExecuteUiShowPlvcVisualizer = "CanExecuteUiShowPlvcVisualizer";
            public static string CanExecuteUiShowPlvcWatch = "CanExecuteUiShowPlvcWatch";
            public static string CanExecuteWritePlc = "CanExecuteWritePlc";
            public static string CanExecuteWriteUserParameter = "CanExecuteWriteUserParameter";
            public static string Connect = "Connect";
            public static string DisablePlcProgramExecution = "DisablePlcProgramExecution";
            public static string DeConnect = "DeConnect";
            public static string EnablePlcProgramExecution = "EnablePlcProgramExecution";
            public static string Export = "Export";
            public static string LoggingOff = "LoggingOff";
            public static string LoggingOn = "LoggingOn";
            public static string MenuHide = "MenuHide";
            public static string MenuShow = "MenuShow";
            public static string Reset = "Reset";
            /// <summary>
            /// Reset, ResetCommunication, ResetHard and ResetSoft are four separate keys. Only
            /// Reset and ResetSoft have CanExecute counterparts in this class, and Scope has its
            /// own ScopeReset.
            /// </summary>
            public static string ResetCommunication = "ResetCommunication";
            public static string ResetHard = "ResetHard";
            public static string ResetSoft = "ResetSoft";
            public static string SaveToEeprom = "SaveToEeprom";
            /// <summary>
            /// Each Scan key is its own string, but the shorter ones are prefixes of the longer
            /// ones. "Scan" begins all five, and "ScanForDevices" begins "ScanForDevicesPlvcCan",
            /// so a StartsWith test on a short key also matches the longer ones.
            /// </summary>
            public static string Scan = "Scan";
            public static string ScanForDevices = "ScanForDevices";
            public static string ScanForDevicesPlvcCan = "ScanForDevicesPlvcCan";
            public static string ScanForIoEndpoints = "ScanForIoEndpoints";
            public static string ScanForIoEndpointsSerial = "ScanForIoEndpointsSerial";
            public static string SendValue = "SendValue";
            public static string SendRawCommand = "SendRawCommand";
            public static string StartWork = "StartWork";
            public static string StopWork = "StopWork";
            /// <summary>
            /// The Update* keys each name a single change, such as a device name, a setting, a
            /// temperature factor or offset, or a refresh interval. None of them has a CanExecute
            /// counterpart here.
            /// </summary>
            public static string UpdateConnection = "UpdateConnection";
            public static string UpdateDeviceName = "UpdateDeviceName";
            public static string UpdateDeviceRemarks = "UpdateDeviceRemarks";
            public static string UpdateDisplayNameParamName = "UpdateDisplayNameParamName";
            public static string UpdateDisplayNamePinAssignment = "UpdateDisplayNamePinAssignment";
            public static string UpdateSetting = "UpdateSetting";
            public static string UpdateTempFactor = "UpdateTempFactor";
            public static string UpdateTempOffset = "UpdateTempOffset";
            public static string UpdateRefreshInterval = "UpdateRefreshInterval";
            public static string UpdateWatchElementIndex = "UpdateWatchElementIndex";
            public static string UpdateWatchElementIsExpanded = "UpdateWatchElementIsExpanded";
            public static string UpdateWatchElementIsVisibleUnSelected = "UpdateWatchElementIsVisibleUnSelected";
            public static string UpdateWatchElementParameterDisplayNameWidth = "UpdateWatchElementParameterDisplayNameWidth";
            /// <summary>
            /// ReadPlc, ReadUserParameter, WritePlc and WriteUserParameter each have a CanExecute
            /// key with the same suffix in the list above.
            /// </summary>
            public static string ReadPlc = "ReadPlc";
            public static string ReadUserParameter = "ReadUserParameter";
            public static string WritePlc = "WritePlc";
            public static string WriteUserParameter = "WriteUserParameter";
            #endregion

            #region project
            /// <summary>
            /// Project holds the project save, load and apply keys. ProjectsLoadAndApply is a
            /// string of its own, distinct from both ProjectsLoad and ProjectsApply.
            /// </summary>
            public class Project
            {
                public static string ProjectsSaveEditor = "ProjectsSaveEditor";
                public static string ProjectsSaveProjectTree = "ProjectsSaveProjectTree";
                /// <summary>
                /// ProjectsLoad is the only const in Key. It is inlined into referencing code at
                /// compile time, so it can serve as a switch case label or attribute argument,
                /// which the static fields cannot. Changing its value also requires rebuilding any
                /// other assembly that uses it.
                /// </summary>
                public const string ProjectsLoad = "ProjectsLoad";
                public static string ProjectsApply = "ProjectsApply";
                public static string ProjectsLoadAndApply = "ProjectsLoadAndApply";
            }
            #endregion

            #region scope
            /// <summary>
            /// Scope nests two levels down and is reached as Key.Command.Scope. Every key in it
            /// starts with "Scope", unlike the matching CanExecute keys in Command.
            /// </summary>
            public class Scope
            {
                #region ScopeCursor
                /// <summary>
                /// ScopeAutoScale corresponds by name to Command.CanExecuteAutoScale, and
                /// ScopeReset corresponds to nothing in the CanExecute list except the general
                /// CanExecuteReset.
                /// </summary>
                public static string ScopeAutoScale = "ScopeAutoScale";
                public static string ScopeCursor1Hide = "ScopeCursor1Hide";
                public static string ScopeCursor1Show = "ScopeCursor1Show";
                public static string ScopeCursor2Hide = "ScopeCursor2Hide";
                public static string ScopeCursor2Show = "ScopeCursor2Show";
                public static string ScopeCursorAlignX = "ScopeCursorAlignX";
                public static string ScopeCursorAlignY = "ScopeCursorAlignY";
                public static string ScopeCursorLockX = "ScopeCursorLockX";
                public static string ScopeCursorLockY = "ScopeCursorLockY";
                public static string ScopeCursorLockXY = "ScopeCursorLockXY";
                /// <summary>
                /// ScopeCursorUnLock has a capital L, while CanExecuteCursorUnlock uses a
                /// lower-case l. An ordinal, case-sensitive comparison treats "UnLock" and "Unlock"
                /// as different text.
                /// </summary>
                public static string ScopeCursorUnLock = "ScopeCursorUnLock";
                public static string ScopeReset = "ScopeReset";
                #endregion
            }
            #endregion
        }
        #endregion
    }
}
