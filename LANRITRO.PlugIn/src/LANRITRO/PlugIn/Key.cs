/*
 * Key strings named after the VisualToolPlugInBase properties they match, from Guid through
 * TreeItem.
 */
namespace LANRITRO.PlugIn
{
    public static class Key
    {
        public static string Guid = "Guid";
        public static string Version = "Version";
        public static string BuildDate = "BuildDate";
        public static string UserInterface = "UserInterface";
        public static string Menu = "Menu";
        public static string TreeItem = "TreeItem";
    }
}
