using LANRITRO.Base;
using LANRITRO.ConfigurationData;
using LANRITRO.UI.ProjectOverview;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace LANRITRO.UI.ProjectOverview.Devices
{
    public partial class TreeViewItemDevices : TreeViewItemBase, IsProjectOverviewDevicesItem
    {
        /// <summary>
        /// Static, so the map is shared by every devices node in the process.
        /// </summary>
        public static Dictionary<string, Type> dictDeviceTypeTreeViewItemType = new Dictionary<string, Type>();

        public TreeViewItemDevices()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registers the tree item type of a device type; the last registration counts.
        /// </summary>
        public static bool Init(string key, Type type)
        {
            dictDeviceTypeTreeViewItemType[key] = type;
            return true;
        }
        /// <summary>
        /// A device the connection wizard adds (its new-device message) is configured once and
        /// gets its item in the first devices node that hears it.
        /// </summary>
        protected override void EventHandler_NewDeviceAdded(object sender, EventArgs e)
        {
            if (NewDeviceMessage.Configure(e, ViewModel.Configuration) is Data data)
                AddItem(data);
        }

        public override XElement ToXElement()
        {
            return null;
        }

        /// <summary>
        /// Walks every configuration entry of the devices data type (AddItem).
        /// </summary>
        protected override void ProcessUpdateConfiguration(object sender, EventArgs e)
        {
            foreach (var d in ViewModel.ConfigurationPlus.GetDataOfType(TreeViewItemDeviceBase.cLANRITRO_Devices))
                AddItem(d);
        }

        /// <summary>
        /// A device without an item gets one of the type registered for its device type, which
        /// takes its configuration (Init); false when no type is registered for it.
        /// </summary>
        public bool AddItem(Data d)
        {
            string uniqueIndex = d[TreeViewItemDeviceBase.cFilter].Value;
            if (!dictDeviceTypeTreeViewItemType.TryGetValue(d[TreeViewItemDeviceBase.cKeyType].Value ?? "", out Type type))
                return false;
            Dispatcher.Invoke(() =>
            {
                if (Children.OfType<TreeViewItemDeviceBase>().Any(p => p.UniqueIndex == uniqueIndex))
                    return;
                var item = (TreeViewItemDeviceBase)Activator.CreateInstance(type);
                item.DeviceType = d[TreeViewItemDeviceBase.cKeyType].Value;
                item.DeviceName = d[TreeViewItemDeviceBase.cName].Value;
                item.UniqueIndex = uniqueIndex;
                AddChild(item);
                item.Init(d);
            });
            return true;
        }
    }
}
