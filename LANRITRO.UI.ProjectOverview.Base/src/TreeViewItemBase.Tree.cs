using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace LANRITRO.UI.ProjectOverview
{
    /// <summary>
    /// The item's place in the tree: its parameters, parent and children, and the events it
    /// shares with the tree (InitTree).
    /// </summary>
    public partial class TreeViewItemBase : ITreeViewItem
    {
        public enum ItemPropertyActionType
        {
            StringToParameter,
            ParameterToString,
        }

        /// <summary>
        /// The parameters the item stands for (port name, device handle, ...).
        /// </summary>
        public Dictionary<string, object> Parameter { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// The keys of the parameters that tell this item from others of its kind.
        /// </summary>
        public virtual IEnumerable<string> ParameterKeys => GetParameter()?.Keys ?? Enumerable.Empty<string>();

        private TreeViewItemBase parentItem;

        /// <summary>
        /// The item this one belongs to; without one set, the item that holds it.
        /// </summary>
        public TreeViewItemBase ParentItem
        {
            get => parentItem ?? Parent as TreeViewItemBase;
            set => parentItem = value;
        }

        public IEnumerable<object> Children => Items.Cast<object>();

        public TreeViewItem Root => this;

        public ProjectOverviewBase ViewModel => ProjectOverviewBase.Default;

        /// <summary>
        /// Copies the item's property to the parameter of the key, or back.
        /// </summary>
        protected void SynchronizeParameterWithItem(string propertyName, ItemPropertyActionType action, string key)
        {
            var property = GetType().GetProperty(propertyName);
            if (property == null)
                return;
            if (action == ItemPropertyActionType.StringToParameter)
                Parameter[key] = property.GetValue(this) as string;
            else if (property.CanWrite)
                property.SetValue(this, Parameter.TryGetValue(key, out object value) ? value?.ToString() : null);
        }

        private bool isInTree;

        /// <summary>
        /// The item hears the UI manager's events, its requests (focus, select) go up to the item
        /// it belongs to, and its children do the same. Once only, until DeInitTree.
        /// </summary>
        public void InitTree()
        {
            if (isInTree)
                return;
            isInTree = true;
            Subscribe(UiManager.Default, true);
            if (ParentItem is TreeViewItemBase parent)
            {
                FocusRequested += parent.OnFocusRequested;
                SelectEvent += parent.OnSelectEvent;
                UnSelectEvent += parent.OnUnSelectEvent;
            }
            foreach (var child in Children.OfType<ITreeViewItem>())
                child.InitTree();
        }

        public void DeInitTree()
        {
            if (!isInTree)
                return;
            isInTree = false;
            Subscribe(UiManager.Default, false);
            if (ParentItem is TreeViewItemBase parent)
            {
                FocusRequested -= parent.OnFocusRequested;
                SelectEvent -= parent.OnSelectEvent;
                UnSelectEvent -= parent.OnUnSelectEvent;
            }
            foreach (var child in Children.OfType<ITreeViewItem>())
                child.DeInitTree();
        }

        /// <summary>
        /// Adds a child, which joins the tree when this item is in it.
        /// </summary>
        protected void AddChild(TreeViewItemBase child)
        {
            Items.Add(child);
            if (isInTree)
                child.InitTree();
        }

        /// <summary>
        /// Removes a child, which leaves the tree.
        /// </summary>
        protected void RemoveChild(object child)
        {
            (child as ITreeViewItem)?.DeInitTree();
            Items.Remove(child);
        }

        private void Subscribe(UiManager manager, bool add)
        {
            if (add)
            {
                manager.AccessLevelChanged += EventHandler_AccessLevelChanged;
                manager.ApplicationClosing += EventHandler_ApplicationClosing;
                manager.CommandEvent += EventHandler_CommandEvent;
                manager.ConnectionDeviceStatusChanged += EventHandler_ConnectionDeviceStatusChanged;
                manager.CultureChanged += EventHandlerCultureChanged;
                manager.DeviceIdentified += EventHandler_DeviceIdentified;
                manager.DeviceStatusChanged += EventHandler_DeviceStatusChanged;
                manager.NewDeviceAdded += EventHandler_NewDeviceAdded;
                manager.UiClosed += EventHandler_UiClosed;
                manager.UiOpened += EventHandler_UiOpened;
                manager.UpdateConfiguration += EventHandler_UpdateConfiguration;
                manager.UpdateEvent += EventHandler_UpdateEvent;
            }
            else
            {
                manager.AccessLevelChanged -= EventHandler_AccessLevelChanged;
                manager.ApplicationClosing -= EventHandler_ApplicationClosing;
                manager.CommandEvent -= EventHandler_CommandEvent;
                manager.ConnectionDeviceStatusChanged -= EventHandler_ConnectionDeviceStatusChanged;
                manager.CultureChanged -= EventHandlerCultureChanged;
                manager.DeviceIdentified -= EventHandler_DeviceIdentified;
                manager.DeviceStatusChanged -= EventHandler_DeviceStatusChanged;
                manager.NewDeviceAdded -= EventHandler_NewDeviceAdded;
                manager.UiClosed -= EventHandler_UiClosed;
                manager.UiOpened -= EventHandler_UiOpened;
                manager.UpdateConfiguration -= EventHandler_UpdateConfiguration;
                manager.UpdateEvent -= EventHandler_UpdateEvent;
            }
        }
    }
}
