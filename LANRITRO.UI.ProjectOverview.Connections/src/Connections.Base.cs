using LANRITRO.IO.Can;
using LANRITRO.IO.Can.Peak.PcanUsb;
using LANRITRO.UI.ProjectOverview.TreeParentItems;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.UI.ProjectOverview.Connections
{
    public partial class ConnectionsNetwork : ConnectionBase
    {
        public ConnectionsNetwork()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The network devices, one item per device type.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TreeViewItemCanNetwork> CanNetworkTreeViewItems { get; } = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemCanNetwork>();

        /// <summary>
        /// The base handler runs first, so the newly added device is the last entry in Devices; an
        /// event without a device item (the wizard's message, the menus' devices) adds none.
        /// </summary>
        protected override void EventHandler_NewDeviceAdded(object sender, EventArgs e)
        {
            base.EventHandler_NewDeviceAdded(sender, e);
            if (e.GetInstance() is not TreeViewItemBase)
                return;
            var device = Devices.Last();

            // The number of items for this device type decides the path: zero creates a new tree
            // item, otherwise the device goes to an existing one.
            int index = CanNetworkTreeViewItems.Count(p => p.DeviceType == device.GetType());
            if (index == 0)
            {
                CanNetworkTreeViewItems.Add(new TreeViewItemCanNetwork(device) { DeviceType = device.GetType() });
                return;
            }
            CanNetworkTreeViewItems.Last(p => p.DeviceType == device.GetType()).AddDevice(device);
        }
    }
}
