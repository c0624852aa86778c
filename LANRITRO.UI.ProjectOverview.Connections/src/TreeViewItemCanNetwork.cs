/*
 * Groups device objects of one type under a network connection; setting DeviceType also sets the
 * header to that type's short name, and the constructor adds the first device.
 */
using System;

namespace LANRITRO.UI.ProjectOverview.TreeParentItems
{
    /// <summary>
    /// The network devices of one type, under the network connection.
    /// </summary>
    public class TreeViewItemCanNetwork : TreeViewItemBase
    {
        private Type deviceType;

        public Type DeviceType
        {
            get => deviceType;
            set
            {
                deviceType = value;
                Header = value?.Name;
            }
        }

        public TreeViewItemCanNetwork(object device)
        {
            AddDevice(device);
        }

        public void AddDevice(object device)
        {
            // Goes straight into Items rather than through AddChild, so an added device is not
            // joined to the tree's events here.
            Items.Add(device);
        }
    }
}
