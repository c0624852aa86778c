using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

using LANRITRO.ConfigurationData;
using LANRITRO.ConfigurationData.Helper;
using LANRITRO.HwvImporter;
using LANRITRO.HwvImporter.Helper;
using LANRITRO.Projects;
using LANRITRO.UI.Base.Controls;
using LANRITRO.Devices.Plvc;

using Datum = LANRITRO.ConfigurationData.Datum;
using LANRITRO.Base;
using LANRITRO.Base.Interfaces;

namespace LANRITRO.UI.Projects
{
    #region ProjectsHelper class

    /// <summary>Static helper class.</summary>
    public static class ProjectsHelper
    {
        #region Methods

        /// <summary>Creates a TreeViewItem representing a list of Project objects.</summary>
        /// <param name="list">The list of Project objects.</param>
        /// <returns>A constructed TreeViewItem containing a list of projects.</returns>
        public static TreeViewItem ToTreeViewItem(IList<Project> list)
        {
            // Builds the root node for a list of projects; a project whose node comes back null is
            // skipped rather than added.
            ProjectTreeViewItemProjects treeViewItem = new ProjectTreeViewItemProjects { Header = Key.Projects, IsExpanded = true };

            foreach (Project project in list)
            {
                TreeViewItem projectItem = ToTreeViewItem(project);

                if (projectItem != null)
                {
                    treeViewItem.Items.Add(projectItem);
                }
            }
            // An empty root node is never handed out: if no project produced a node, the caller
            // gets null instead, so callers must check for null.
            if (treeViewItem.Items.Count == 0)
            {
                return null;
            }
            return treeViewItem;
        }

        /// <summary>Creates a TreeViewItem representing a Project object.</summary>
        /// <param name="project">The Project object.</param>
        /// <returns>A constructed TreeViewItem containing a project.</returns>
        public static TreeViewItem ToTreeViewItem(Project project)
        {
            // Builds a project node; the project's data items are copied one by one into the
            // node's Data collection in their original order.
            ProjectTreeViewItemProject treeViewItem = new ProjectTreeViewItemProject { Header = project.ProjectId };

            // Assumes project.Data is not null and that Data on the new node already holds a
            // collection; otherwise this loop fails.
            foreach (Datum datum in project.Data)
            {
                treeViewItem.Data.Add(datum);
            }
            // A devices group node is added only when the project has a device container holding
            // at least one device, so a project with no devices gets no group node at all.
            if (project.Devices != null)
            {
                if (project.Devices.Count > 0)
                {
                    TreeViewItem devices = ToTreeViewItem(project.Devices);

                    if (devices != null)
                    {
                        treeViewItem.Items.Add(devices);
                    }
                }
            }
            return treeViewItem;
        }

        /// <summary>Creates a TreeViewItem representing a Devices object.</summary>
        /// <param name="devices">The Devices object.</param>
        /// <returns>A constructed TreeViewItem containing devices.</returns>
        public static TreeViewItem ToTreeViewItem(LANRITRO.Projects.Devices devices)
        {
            // Unlike the list and project overloads, this always returns a group node, even when
            // devices is null or empty.
            ProjectTreeViewItemDevices treeViewItemDevices = new ProjectTreeViewItemDevices { Header = Constants.KeyDevices };
            
            // The null check keeps a missing container from failing here; the result is then an
            // empty group node.
            if (devices != null)
            {
                foreach (LANRITRO.Projects.Device device in devices)
                {
                    TreeViewItem treeViewItemDevice = ToTreeViewItem(device);

                    if (treeViewItemDevice != null)
                    {
                        treeViewItemDevices.Items.Add(treeViewItemDevice);
                    }
                }
            }
            return treeViewItemDevices;
        }

        /// <summary>Creates a TreeViewItem representing a Device object.</summary>
        /// <param name="device">The Device object.</param>
        /// <returns>A constructed TreeViewItem containing a device.</returns>
        public static TreeViewItem ToTreeViewItem(LANRITRO.Projects.Device device)
        {
            // Builds a device node by copying each device data item into Data; device.Data and the
            // node's Data collection must not be null.
            ProjectTreeViewItemDevice treeViewItemDevice = new ProjectTreeViewItemDevice { Header = device.DeviceName };

            foreach (Datum datum in device.Data)
            {
                treeViewItemDevice.Data.Add(datum);
            }

            return treeViewItemDevice;
        }
        #endregion
    }
    #endregion

    #region Key class

    public static class Key
    {
        #region Properties

        public static string Projects = "Projects";
        public static string Project = "Project";

        #endregion
    }
    #endregion

    #region ProjectTreeViewItemDevice class

    /// <summary>Class representing a device inside a TreeView based project tree.</summary>
    public partial class ProjectTreeViewItemDevice : TreeViewItem, IToXElement
    {
        #region Properties

        /// <summary>
        /// Owner type passed to every dependency property registration in this class.
        /// </summary>
        private static readonly Type thisType =
            typeof(ProjectTreeViewItemDevice);

        #endregion

        #region Properties

        /// <summary>
        /// The change callbacks registered with these properties have empty bodies, so setting a
        /// property only stores the value.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(
                "Data",
                typeof(ObservableCollection<Datum>),
                thisType,
                new PropertyMetadata(OnDataChanged));

        public ObservableCollection<Datum> Data
        {
            get { return (ObservableCollection<Datum>)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        private static void OnDataChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty TextIdProperty =
            DependencyProperty.Register(
                "TextId",
                typeof(string),
                thisType,
                new PropertyMetadata(OnTextIdChanged));

        public string TextId
        {
            get { return (string)GetValue(TextIdProperty); }
            set { SetValue(TextIdProperty, value); }
        }

        private static void OnTextIdChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty TextTypeProperty =
            DependencyProperty.Register(
                "TextType",
                typeof(string),
                thisType,
                new PropertyMetadata(OnTextTypeChanged));

        public string TextType
        {
            get { return (string)GetValue(TextTypeProperty); }
            set { SetValue(TextTypeProperty, value); }
        }

        private static void OnTextTypeChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty TextValueProperty =
            DependencyProperty.Register(
                "TextValue",
                typeof(string),
                thisType,
                new PropertyMetadata(OnTextValueChanged));

        public string TextValue
        {
            get { return (string)GetValue(TextValueProperty); }
            set { SetValue(TextValueProperty, value); }
        }

        private static void OnTextValueChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty IsEnabledRemoveItemProperty =
            DependencyProperty.Register(
                "IsEnabledRemoveItem",
                typeof(Boolean),
                thisType,
                new PropertyMetadata(new PropertyChangedCallback(OnIsEnabledRemoveItemChanged)));

        public Boolean IsEnabledRemoveItem
        {
            get { return (Boolean)GetValue(IsEnabledRemoveItemProperty); }
            set { SetValue(IsEnabledRemoveItemProperty, value); }
        }

        private static void OnIsEnabledRemoveItemChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register(
                "IsEditable",
                typeof(Boolean),
                thisType,
                new PropertyMetadata(new PropertyChangedCallback(OnIsEditableChanged)));

        public Boolean IsEditable
        {
            get { return (Boolean)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        private static void OnIsEditableChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Constructors

        /// <summary>Class constructor.</summary>
        public ProjectTreeViewItemDevice()
        {
            Data = new ObservableCollection<Datum>();
        }

        #endregion

        #region Events

        /// <summary>
        /// Removes the item currently selected in the tree from the group node the context menu was
        /// opened on.
        /// </summary>
        private void EventHandler_RemoveDevice(object sender, RoutedEventArgs e)
        {
            // Nothing is removed when the tree has no selected item.
            TreeViewItem selectedTreeViewItem = Helper.GetTreeViewSelectedItem(this);

            if (selectedTreeViewItem != null)
            {
                // The null-conditional stops only a null menu; if sender is not a ContextMenu, or
                // its target is not a devices group, the cast throws instead of yielding null.
                ProjectTreeViewItemDevices projectTreeViewItemDevices =
                    (ProjectTreeViewItemDevices)((ContextMenu)(sender))?.
                        PlacementTarget;

                if (projectTreeViewItemDevices != null)
                {
                    // Items.Remove does nothing when the selected item is not a direct child of
                    // this group, so selecting a node elsewhere in the tree leaves the group
                    // unchanged.
                    projectTreeViewItemDevices.Items.Remove(selectedTreeViewItem);
                }
            }
        }
        #endregion

        #region IToXElement methods

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <returns>XElement.</returns>
        public XElement ToXElement()
        {
            return ToXElement(0);
        }

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <param name="index">Index of the current item.</param>
        /// <returns>XElement.</returns>
        public XElement ToXElement(int index)
        {
            return ToXElement(index, null);
        }

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <param name="index">Index of the current item.</param>
        /// <param name="element">XML element to add values to.</param>
        /// <returns>XElement.</returns>
        public XElement ToXElement(int index,
            XElement element)
        {
            // The element is always built fresh: the element parameter is not used, and its index
            // attribute is written first.
            XElement xml = new XElement(Constants.KeyDevice);
            
            Attributes.SetAttribute(this, xml, Constants.KeyIndex, Constants.PatternIndex,
                index);

            foreach (Datum datum in Data)
            {
                // Data items with the data or header id are left out of the XML; every other item
                // becomes an attribute named by its id.
                if (datum.Id != Constants.KeyData &&
                    datum.Id != Constants.KeyHeader)
                {
                    Attributes.SetAttribute(this, xml, datum.Id, datum.Type, datum.Value);
                }
            }

            return xml;
        }

        /// <summary>Set editable or readonly mode to the current TreeViewItem.</summary>
        /// <param name="isEditable">Determines if the current TreeViewItem is editable or not.</param>
        public void SetIsEditable(bool isEditable)
        {
            // Header and data items are skipped here too, so the editable state is applied only to
            // the attributes that were exported.
            foreach (Datum datum in Data)
            {
                if (datum.Id != Constants.KeyHeader &&
                    datum.Id != Constants.KeyData)
                {
                    Attributes.SetIsEditable(this, datum.Id, isEditable);
                }
            }

            // Second pass over the visual descendants reaches controls bound to a data item
            // through the attribute property, even ones not listed in Data.
            WindowsFramework.EnumerateDescendants(this,
                delegate (DependencyObject desendant)
                {
                    Datum datum = desendant.GetValue(Attributes.AttributeProperty) as Datum;

                    if (datum != null)
                    {
                        Attributes.SetIsEditable(this, datum.Id, isEditable);
                    }

                    // Returning false on every call leaves the walk's stop condition unmet, so
                    // every descendant is visited.
                    return false;
                });
            // Set last, after all attributes were switched, so anything bound to IsEditable sees
            // the final state.
            IsEditable = isEditable;
        }
        #endregion
    }
    #endregion

    #region ProjectTreeViewItemDevices class

    /// <summary>Class representing a group of devices inside a TreeView based project tree.</summary>
    public partial class ProjectTreeViewItemDevices : TreeViewItem, IToXElement
    {
        #region Constructors

        /// <summary>Class constructor.</summary>
        public ProjectTreeViewItemDevices()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds a new device, deserialized from the embedded device resource, to the group node the
        /// context menu was opened on.
        /// </summary>
        private void EventHandler_AddDevice(object sender, RoutedEventArgs e)
        {
            // The add happens only while some tree item is selected, even though the selection
            // itself is not used.
            TreeViewItem selectedTreeViewItem = Helper.GetTreeViewSelectedItem(this);

            if (selectedTreeViewItem != null)
            {
                ProjectTreeViewItemDevices projectTreeViewItemDevices =
                    (ProjectTreeViewItemDevices)((ContextMenu)(sender))?.
                        PlacementTarget;

                if (projectTreeViewItemDevices != null)
                {
                    // Each click deserializes the resource again, so every added device is a
                    // separate instance with its own data.
                    ProjectTreeViewItemDevice projectTreeViewItemDevice =
                        SerializationPlvc
                            .Deserialize<ProjectTreeViewItemDevice>(Properties.Resources.Device);

                    projectTreeViewItemDevices.Items.Add(projectTreeViewItemDevice);
                }
            }
        }
        #endregion

        #region IToXElement methods

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <returns>XElement.</returns>
        public XElement ToXElement()
        {
            return ToXElement(0);
        }

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <param name="index">Index of the current item.</param>
        /// <returns>XElement.</returns>
        public XElement ToXElement(int index)
        {
            return ToXElement(index, null);
        }

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <param name="index">Index of the current item.</param>
        /// <param name="element">XML element to add values to.</param>
        /// <returns>XElement.</returns>
        public XElement ToXElement(int index,
            XElement element)
        {
            // The element parameter is not used; every descendant that can export itself is added
            // as a child element.
            XElement xml = new XElement(Constants.KeyDevices);

            Attributes.SetAttribute(this, xml, Constants.KeyIndex,
                Constants.PatternIndex, index);

            WindowsFramework.EnumerateDescendants(this,
                delegate (DependencyObject desendant)
                {
                    IToXElement toXElement = desendant as IToXElement;

                    if (toXElement != null)
                    {
                        // Every child is written with this group's own index, not its position, so
                        // all devices in one group carry the same index value.
                        XElement xmlLocal = toXElement.ToXElement(index);

                        if (xml != null)
                        {
                            xml.Add(xmlLocal);
                        }
                    }

                    return false;
                });

            return xml;
        }

        /// <summary>Set editable or readonly mode to the current TreeViewItem.</summary>
        /// <param name="isEditable">Determines if the current TreeViewItem is editable or not.</param>
        public void SetIsEditable(bool isEditable)
        {
            // Unlike the device and project nodes, this node has no IsEditable property; it only
            // switches the attributes of its descendants.
            WindowsFramework.EnumerateDescendants(this,
                delegate (DependencyObject desendant)
                {
                    Datum datum = desendant.GetValue(Attributes.AttributeProperty) as Datum;

                    if (datum != null)
                    {
                        Attributes.SetIsEditable(this, datum.Id, isEditable);
                    }

                    return false;
                });
        }
        #endregion
    }
    #endregion

    #region ProjectTreeViewItemProject class

    /// <summary>Class representing a project inside a TreeView based project tree.</summary>
    public partial class ProjectTreeViewItemProject : TreeViewItem, IToXElement
    {
        #region Properties

        private static readonly Type thisType =
            typeof(ProjectTreeViewItemProject);

        #endregion

        #region Properties

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(
                "Data",
                typeof(ObservableCollection<Datum>),
                thisType,
                new PropertyMetadata(OnDataChanged));

        public ObservableCollection<Datum> Data
        {
            get { return (ObservableCollection<Datum>)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        private static void OnDataChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register(
                "IsEditable",
                typeof(Boolean),
                thisType,
                new PropertyMetadata(new PropertyChangedCallback(OnIsEditableChanged)));

        public Boolean IsEditable
        {
            get { return (Boolean)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        private static void OnIsEditableChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Constructors

        /// <summary>Class constructor.</summary>
        public ProjectTreeViewItemProject()
        {
            Data = new ObservableCollection<Datum>();
        }
        #endregion

        #region IToXElement methods

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <param name="index">Index of the current item.</param>
        /// <returns>XElement.</returns>
        public XElement ToXElement(int index)
        {
            return ToXElement(index, null);
        }

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <param name="index">Index of the current item.</param>
        /// <param name="element">Element to add values to.</param>
        /// <returns>XElement.</returns>
        public XElement ToXElement(int index, XElement element)
        {
            // The index attribute, the project's data items (as the device writes its own) and
            // its device groups, each with its devices, are written here.
            XElement xml;
            
            xml = new XElement(Constants.KeyProject);
            Attributes.SetAttribute(this, xml, Constants.KeyIndex, Constants.PatternIndex,
                index);

            foreach (Datum datum in Data)
                if (datum.Id != Constants.KeyData && datum.Id != Constants.KeyHeader)
                    Attributes.SetAttribute(this, xml, datum.Id, datum.Type, datum.Value);

            foreach (object item in Items)
                if (item is IToXElement toXElement)
                    xml.Add(toXElement.ToXElement(index));

            return xml;
        }

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <returns>XElement.</returns>
        public XElement ToXElement()
        {
            // The parameterless form nests one project element inside another, both with index 0.
            XElement element = ToXElement(0);
            XElement xml = new XElement(Constants.KeyProject);
            Attributes.SetAttribute(this, xml, Constants.KeyIndex, Constants.PatternIndex, 0);

            xml.Add(element);

            return xml;
        }

        /// <summary>Set editable or readonly mode to the current TreeViewItem.</summary>
        /// <param name="isEditable">Determines if the current TreeViewItem is editable or not.</param>
        public void SetIsEditable(bool isEditable)
        {
            // Unlike the device node, header and data items are not filtered out here; every
            // project data item gets the editable state.
            foreach (Datum datum in Data)
            {
                Attributes.SetIsEditable(this, datum.Id, isEditable);
            }

            WindowsFramework.EnumerateDescendants(this,
                delegate (DependencyObject desendant)
                {
                    Datum datum =
                        desendant.GetValue(Attributes.AttributeProperty) as Datum;

                    if (datum != null)
                    {
                        Attributes.SetIsEditable(this, datum.Id, isEditable);
                    }

                    return false;
                });
            IsEditable = isEditable;
        }
        #endregion
    }
    #endregion

    #region ProjectTreeViewItemProjects class

    /// <summary>Class representing a list of projects inside a TreeView based project tree.</summary>
    public partial class ProjectTreeViewItemProjects : TreeViewItem, IToXElement
    {
        #region Constructors

        /// <summary>Class constructor.</summary>
        public ProjectTreeViewItemProjects()
        {
        }
        #endregion

        #region IToXElement methods

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <param name="index">Index of the current item.</param>
        /// <returns>XElement.</returns>
        public XElement ToXElement(int index)
        {
            return ToXElement(index, null);
        }

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <param name="index">Index of the current item.</param>
        /// <param name="element">Element to add values to.</param>
        /// <returns>XElement.</returns>
        public XElement ToXElement(int index, XElement element)
        {
            // The index and element parameters are not used; the root element gets no index
            // attribute.
            XElement xml = new XElement(Constants.KeyProjects);

            // Each project of the list is exported through its parameterless form, with its device
            // groups and their devices inside it; deeper descendants are left to their project.
            WindowsFramework.EnumerateDescendants(this,
                delegate (DependencyObject desendant)
                {
                    TreeViewItem item = desendant as TreeViewItem;

                    if (item != null && item.Parent == this)
                    {
                        IToXElement toXElement = item as IToXElement;

                        if (toXElement != null)
                        {
                            XElement itemElement = toXElement.ToXElement();

                            // A null result from a descendant is skipped rather than added.
                            if (itemElement != null)
                            {
                                xml.Add(itemElement);
                            }
                        }
                    }
                    return false;
                });

            return xml;
        }

        /// <summary>Returns current TreeViewItem as XElement.</summary>
        /// <returns>XElement.</returns>
        public XElement ToXElement()
        {
            return ToXElement(0);
        }

        /// <summary>Set editable or readonly mode to the current TreeViewItem.</summary>
        /// <param name="isEditable">Determines if the current TreeViewItem is editable or not.</param>
        public void SetIsEditable(bool isEditable)
        {
            // Reaches every descendant that carries a data item, across all projects in the list.
            WindowsFramework.EnumerateDescendants(this,
                delegate (DependencyObject desendant)
                {
                    Datum datum =
                        desendant.GetValue(Attributes.AttributeProperty) as Datum;

                    if (datum != null)
                    {
                        Attributes.SetIsEditable(this, datum.Id, isEditable);
                    }

                    return false;
                });
        }
        #endregion
    }
    #endregion
}
