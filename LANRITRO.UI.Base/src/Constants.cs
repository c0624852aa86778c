namespace LANRITRO.UI
{
    /// <summary>
    /// Keys of the dictionary that asks UiManager for a screen, and the levels of its status
    /// messages.
    /// </summary>
    public static class Constants
    {
        /// <summary>Key under which a screen type is mapped (UiManager.SetUserInterfaceMappingForKey).</summary>
        public static string TYPE = "TYPE";
        /// <summary>Dictionary of property name and value set on the new screen.</summary>
        public static string PARAMETER = "PARAMETER";
        /// <summary>WPF name of the new screen.</summary>
        public static string NAME = "NAME";
        /// <summary>Id of the screen: an open screen with this Id is reused.</summary>
        public static string ID = "ID";

        /// <summary>Key of the access level in the dictionary ProcessAccessLevelChanged gets.</summary>
        public static string ACCESSLEVEL = "AccessLevel";

        public static string MDC_STATUSMESSAGE_INFO = "Info";
        public static string MDC_STATUSMESSAGE_WARN = "Warn";
        public static string MDC_STATUSMESSAGE_ERROR = "Error";
    }
}
