using LANRITRO.Configuration;

namespace LANRITRO.UI.Plvc.Base.Param
{
    /// <summary>
    /// The access level a user needs for the actions of the device info: the scopes for an
    /// operator, the terminal, batch processor and device commands for maintenance, the transfer
    /// of binaries for an engineer.
    /// </summary>
    public static class AccessLevelValues
    {
        public static readonly ulong VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCBATCHPROCESSOR = AccessLevel.AllowanceMaintenance;
        public static readonly ulong VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCCYCLICMESSAGERECEIVER = AccessLevel.AllowanceOperator;
        public static readonly ulong VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCSCOPE = AccessLevel.AllowanceOperator;
        public static readonly ulong VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCTERMINAL = AccessLevel.AllowanceMaintenance;
        public static readonly ulong VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWLVCTRANSMITBINARY = AccessLevel.AllowanceEngineer;
        public static readonly ulong VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCVISUALIZER = AccessLevel.AllowanceOperator;
        public static readonly ulong VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_SAVE_TO_EEPROM = AccessLevel.AllowanceMaintenance;
        public static readonly ulong VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_RESET_SOFT = AccessLevel.AllowanceMaintenance;
    }
}
