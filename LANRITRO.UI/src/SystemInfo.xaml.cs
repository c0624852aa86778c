/*
 * Fills a WPF TreeView when the screen opens, using a dictionary with three levels. The top keys
 * are the system description, "Resources" and, when BaseDevices returns a PlvcBase, that device's
 * DATALOG memory. Each top key maps to its entries grouped by their ARCHIVE_FIELD_BLOCK value.
 * Every source value is cast to a string-keyed dictionary first, and GroupByKey does the grouping.
 * Menu clicks go to UiManager with the clicked item's header.
 */
using LANRITRO.Devices;
using LANRITRO.Devices.Plvc;
using LANRITRO.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.Base;

namespace LANRITRO.UI
{
    /// <summary>
    /// System information
    /// </summary>
    public partial class SystemInfo : BaseUserInterfaceSimple
    {
        public SystemInfo()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The tree is filled when the screen opens.
        /// </summary>
        protected override void Open()
        {
            TreeRefresh();
        }

        /// <summary>
        /// The header is passed as the action name, and a header that is not a string becomes null;
        /// nothing is sent while UiManager is null.
        /// </summary>
        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            MenuItem row = (MenuItem)sender;

            UiManager?.OnMenuActionCallSecure(new UiManager.MenuActionCallSecureEventArgs(this, row.Header as string));
        }

        private void TreeRefresh()
        {
            // Outer key: section title; inner key: block value; list: the entries that share that
            // block.
            Dictionary<String, Dictionary<object, List<Dictionary<string, object>>>> dsystem = new Dictionary<String, Dictionary<object, List<Dictionary<string, object>>>>();

            //.. add system
            string sSystem = BaseSystem.PROJECTOFFSETDESC(0);
            Dictionary<string, object> aSystem = BaseSystem.ARCHIVEOFFSETDESC();

            Dictionary<object, List<Dictionary<string, object>>> dgsystem = GroupByKey(aSystem.Select(x => x.Value as Dictionary<string, object>).ToList(), BaseSystem.ARCHIVE_FIELD_BLOCK);
            // Dictionary.Add throws on a duplicate key, so the system description must differ from
            // "Resources" and from the DATALOG section name.
            dsystem.Add(sSystem, dgsystem);


            //.. add resources
            Dictionary<object, List<Dictionary<string, object>>> dgresources = GroupByKey(BaseDevices.ARCHIVEOFFSETDESC().Select(x => x.Value as Dictionary<string, object>).ToList(), BaseSystem.ARCHIVE_FIELD_BLOCK);

            dsystem.Add("Resources", dgresources);

            
            //.. ControlDevice Items
            var plvcbase = BaseDevices.GET<PlvcBase>().FirstOrDefault();
            // Without a running PLVC device the tree shows the system and its resources.
            if (plvcbase == null)
            {
                tvSystemTree.ItemsSource = dsystem;
                return;
            }
            ControlDeviceMemoryType memorytype = ControlDeviceMemoryType.DATALOG;
            // The enum name, "DATALOG", becomes the title of the device section.
            string devicecollectionid = memorytype.ToString();

            var aitems = plvcbase.GetMemoryDescriptions(memorytype, null);

            Dictionary<object, List<Dictionary<string, object>>> dgitems = GroupByKey(aitems.Select(x => x.Value as Dictionary<string, object>).ToList(), BaseSystem.ARCHIVE_FIELD_BLOCK);

            dsystem.Add(devicecollectionid, dgitems);

            tvSystemTree.ItemsSource = dsystem;
        }

        /// <summary>
        /// Entries that lack the key or hold null under it are dropped, and the groups are sorted
        /// by key before the dictionary is built. For example, blocks 2, 1, 2 give key 1 with one
        /// entry and key 2 with two entries.
        /// </summary>
        private Dictionary<object, List<Dictionary<string, object>>> GroupByKey(List<Dictionary<string, object>> listdict, string key)
        {
            return (from x in listdict
                    where x.ContainsKey(key) && x[key] != null
                    group x by x[key] into aa
                    orderby aa.Key
                    select new { key = aa.Key, listdict = aa.ToList() }).ToDictionary(kk => kk.key, k => k.listdict);
        }

    }
}
