using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml.Linq;
using LANRITRO.ConfigurationData;

namespace LANRITRO.UI.Projects
{
    /// <summary>
    /// XML names of the project tree's elements, as LANRITRO.Projects writes them.
    /// </summary>
    public static class Constants
    {
        public static string KeyProjects = "LANRITRO";
        public static string KeyProject = "Project";
        public static string KeyDevices = "DevicesList";
        public static string KeyDevice = "Device";
        public static string KeyIndex = "Index";
        public static string PatternIndex = "int";
        public static string KeyData = "Data";
        public static string KeyHeader = "Header";
    }

    /// <summary>
    /// The texts of the projects screens.
    /// </summary>
    public static class Localization
    {
        public class Texts
        {
            public string Core_Import_desc_Dialog1File { get; } = "HWV Project File";
            public string Core_Import_desc_Dialog1Title { get; } = "Open projects";
            public string Save_CommandProjectsSave { get; } = "Save projects";
            public string Core_ReturnOK { get; } = "OK";
            public string Core_ReturnNotOk { get; } = "Not OK";
        }

        private static readonly Texts texts = new Texts();

        public static Texts KomProVw() => texts;

        /// <summary>
        /// The text of the key; the key itself when there is none.
        /// </summary>
        public static object Localize(string key) => typeof(Texts).GetProperty(key)?.GetValue(texts) ?? key;
    }
}

namespace LANRITRO.UI.Projects.Properties
{
    public static class Resources
    {
        /// <summary>
        /// A new device of the project tree, as XAML.
        /// </summary>
        public static string Device = "<ProjectTreeViewItemDevice xmlns=\"clr-namespace:LANRITRO.UI.Projects;assembly=LANRITRO.UI.Projects\" Header=\"Device\" />";
    }
}

namespace LANRITRO.ConfigurationData.Helper
{
    /// <summary>
    /// The datum a control of a tree item shows (AttributeProperty), and the XML attributes of the
    /// items.
    /// </summary>
    public static class Attributes
    {
        public static readonly DependencyProperty AttributeProperty = DependencyProperty.RegisterAttached("Attribute", typeof(Datum), typeof(Attributes));

        public static void SetAttribute(DependencyObject owner, XElement xml, string name, string type, object value)
        {
            xml.SetAttributeValue(name, value);
        }

        /// <summary>
        /// The controls under the owner that show the datum of the id can be edited or not.
        /// </summary>
        public static void SetIsEditable(DependencyObject owner, string id, bool isEditable)
        {
            LANRITRO.UI.Base.Controls.WindowsFramework.EnumerateDescendants(owner, d =>
            {
                if (d is UIElement element && (d.GetValue(AttributeProperty) as Datum)?.Id == id)
                    element.IsEnabled = isEditable;
                return false;
            });
        }
    }
}

namespace LANRITRO.UI.Base.Controls
{
    public static class WindowsFramework
    {
        /// <summary>
        /// Visits every logical descendant of root, depth first, until visit returns true; true when
        /// it did.
        /// </summary>
        public static bool EnumerateDescendants(DependencyObject root, Func<DependencyObject, bool> visit)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(root).OfType<DependencyObject>())
                if (visit(child) || EnumerateDescendants(child, visit))
                    return true;
            return false;
        }
    }

    public static class Helper
    {
        /// <summary>
        /// The item selected in the tree that holds the item, else null.
        /// </summary>
        public static TreeViewItem GetTreeViewSelectedItem(TreeViewItem item)
        {
            ItemsControl parent = item;
            while (parent != null && !(parent is TreeView))
                parent = ItemsControl.ItemsControlFromItemContainer(parent);
            return (parent as TreeView)?.SelectedItem as TreeViewItem;
        }
    }
}

namespace LANRITRO.HwvImporter.Helper
{
    public static class SerializationPlvc
    {
        public static T Deserialize<T>(string xaml)
        {
            return (T)XamlReader.Parse(xaml);
        }
    }
}
