using LANRITRO.ConfigurationData;
using LANRITRO.UI.ProjectOverview;
using System;
using System.Collections.Generic;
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

        public static bool Init(string key, Type type)
        {
            return true;
        }
        /// <summary>
        /// A newly added device is handled by rerunning the same configuration pass.
        /// </summary>
        protected override void EventHandler_NewDeviceAdded(object sender, EventArgs e)
        {
            ProcessUpdateConfiguration(sender, e);
        }

        public override XElement ToXElement()
        {
            return null;
        }

        /// <summary>
        /// Walks every configuration entry of the devices data type; the loop body is empty, so
        /// nothing is updated.
        /// </summary>
        protected override void ProcessUpdateConfiguration(object sender, EventArgs e)
        {
            foreach (var d in ViewModel.ConfigurationPlus.GetDataOfType(TreeViewItemDeviceBase.cLANRITRO_Devices))
            {

            }
        }
    }
}
