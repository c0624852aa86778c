/*
 * Holds constant string keys for four commands and an element to delete, each key equal to its
 * member's name.
 */
namespace LANRITRO.PlugIn.UiCustomDesigner
{
    internal static class Key
    {
        public const string AddUserInterfaceCommand = "AddUserInterfaceCommand";
        public const string LoadProjectCommand = "LoadProjectCommand";
        public const string SaveProjectCommand = "SaveProjectCommand";
        public const string DeleteElementCommand = "DeleteElementCommand";
        public const string ElementToDelete = "ElementToDelete";
    }
}
