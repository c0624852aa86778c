/*
 * Named values for building parameter screens, grouped in nested static classes: name prefixes,
 * font sizes, margins and tree item settings for groups and elements, the path parts that identify
 * stored watch elements, and the image folder. All are const, so C# copies each value into the
 * code that uses it, and changing one takes effect there only after that code is rebuilt.
 */
namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Names and sizes of the elements the layout of a parameter screen is built from, and the
    /// kinds of watch elements a project stores.
    /// </summary>
    public static class Constants
    {
        public static class LayoutElement
        {
            /// <summary>
            /// These prefixes, like Group.NAME_SUFFIX, end in an underscore.
            /// Element.TREE_VIEW_ITEM_PREFIX "TreeViewItemElement_" does not start with
            /// "TreeViewItem_" (the 13th character is 'E', not '_'), so a name never carries both
            /// prefixes.
            /// </summary>
            public const string TEXT_BLOCK_PREFIX = "TextBlock_";
            public const string TOGGLE_BUTTON_PREFIX = "ToggleButton_";
            public const string CONTENT_CONTROL_PREFIX = "ContentControl_";
            public const string TREE_VIEW_ITEM_PREFIX = "TreeViewItem_";
            /// <summary>
            /// WPF sizes are doubles in device-independent units. Groups use 14, one more than
            /// Element.FONT_SIZE 13.
            /// </summary>
            public const double GROUP_FONT_SIZE = 14;
            public const double GROUP_MARGIN_LEFT = 5;
            public const double GROUP_MARGIN_TOP = 5;
            public const double GROUP_MARGIN_BOTTOM = 5;
            /// <summary>
            /// Same value as Group.ELEMENT_PADDING_LEFT (10).
            /// </summary>
            public const double THICKNESS_LEFT = 10;

            public static class Group
            {
                public const string NAME_SUFFIX = "Group_";
                public const double TREE_GRID_TOP = 2;
                public const double TREE_GRID_BOTTOM = 2;
                public const double ELEMENT_PADDING_LEFT = 10;
                /// <summary>
                /// All four paddings are zero here and in Element.
                /// </summary>
                public const double TREE_VIEW_ITEM_PADDING_LEFT = 0;
                public const double TREE_VIEW_ITEM_PADDING_TOP = 0;
                public const double TREE_VIEW_ITEM_PADDING_RIGHT = 0;
                public const double TREE_VIEW_ITEM_PADDING_BOTTOM = 0;
                public const bool TREE_VIEW_ITEM_IS_SELECTED = false;
            }

            public static class Element
            {
                public const string NAME_START = "Element_";
                public const string TREE_VIEW_ITEM_PREFIX = "TreeViewItemElement_";
                public const double FONT_SIZE = 13;
                public const double MARGIN = 2;
                public const double TREE_VIEW_ITEM_PADDING_LEFT = 0;
                public const double TREE_VIEW_ITEM_PADDING_TOP = 0;
                public const double TREE_VIEW_ITEM_PADDING_RIGHT = 0;
                public const double TREE_VIEW_ITEM_PADDING_BOTTOM = 0;
                public const bool TREE_VIEW_ITEM_IS_SELECTED = false;
                /// <summary>
                /// Only Element sets an expanded default; Group has no such value.
                /// </summary>
                public const bool TREE_VIEW_ITEM_IS_EXPANDED = true;
            }
        }

        public static class Layout
        {
            public static class Data
            {
                /// <summary>
                /// The Type of the project data that hold the state of the watch elements.
                /// </summary>
                public static class WatchElement
                {
                    /// <summary>
                    /// WatchControlTable finds a stored state by matching Type to one of these
                    /// names and Id to the group or pin name, so renaming a value stops it finding
                    /// states saved under the old text.
                    /// </summary>
                    public const string GROUP_PATH_COMPONENT_NAME = "ParamGroup";
                    public const string PIN_ASSIGNMENT_PATH_COMPONENT_NAME = "PinAssignment";
                    public const string PARAMETER_PATH_COMPONENT_NAME = "Parameter";
                }
            }
        }

        public static class Image
        {
            public static class Path
            {
                /// <summary>
                /// The folder of the images a layout names ("file:..."), below the working folder.
                /// </summary>
                public const string BASE = "Images";
            }
        }
    }
}
