/*
 * A tree item for one device, whose header shows an image for its device type beside text read
 * from the configuration entry keyed by UniqueIndex. Setting UniqueIndex calls PropertyChanged,
 * which rewrites the header text through the overridable GetHeader, so subclasses choose what the
 * item shows. SetContextMenuRemove replaces the context menu with a single remove entry that
 * passes UniqueIndex to the caller's action. GetParameter hands the item's filter, device type and
 * name to callers under the configuration ids.
 */
using LANRITRO.ConfigurationData;
using LANRITRO.UI.ProjectOverview.WpfControls;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.UI.ProjectOverview.Devices
{
    public class TreeViewItemDeviceBase : TreeViewItemBase, IHasConnectionType, IHasDeviceType, IHasData, IHasSetContextMenuRemove
    {
        public string DeviceType { get; set; }
        public string ConnectionType { get; set; }
        public bool DeviceIsOkay { get; set; } = true;
        public Data Data { get; private set; }
        public string Filter { get; set; }
        public string DeviceName { get; set; }

        /// <summary>
        /// Ids of the device's configuration data (Datum, ViewModel.Configuration): the data of
        /// the devices, the device type, name, id, driver type and connection type.
        /// </summary>
        public const string cLANRITRO_Devices = "DeviceData";
        public const string cKeyType = "DeviceType";
        public const string cName = "DeviceName";
        public const string cFilter = "DeviceId";
        public const string cDriverType = "DriverType";
        public const string cConnectionType = "ConnectionType";

        private string uniqueIndex;

        /// <summary>
        /// The device's key in ViewModel.Configuration; the header follows it.
        /// </summary>
        public string UniqueIndex
        {
            get { return uniqueIndex; }
            set { uniqueIndex = value; PropertyChanged(); }
        }

        public class DeviceImage
        {
            public ImageSource Normal { get; set; }
        }

        /// <summary>
        /// The images of the device types.
        /// </summary>
        public static readonly List<KeyValuePair<string, DeviceImage>> DeviceImageList = new List<KeyValuePair<string, DeviceImage>>();

        /// <summary>
        /// The context menu's entry that removes the device.
        /// </summary>
        public ToolTipMenuItem Remove
        {
            // The entry is the first ToolTipMenuItem in the context menu, or null when the item
            // has no context menu.
            get { return ContextMenu?.Items.OfType<ToolTipMenuItem>().FirstOrDefault(); }
            // Setting the entry replaces the whole context menu with a new one that holds only
            // this entry, so a second assignment drops the first.
            set { ContextMenu = new ContextMenu(); ContextMenu.Items.Add(value); }
        }

        public bool IsEnabledRemoveItem
        {
            get { return (bool)GetValue(IsEnabledRemoveItemProperty); }
            set { SetValue(IsEnabledRemoveItemProperty, value); }
        }
        private static void OnIsEnabledRemoveItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The header: the device type's image and the item's text. Built here, not in XAML, as
        /// the device items have XAML of their own.
        /// </summary>
        private readonly Image imageNormal = new Image { Height = 16 };
        private readonly TextBlock textHeader = new TextBlock();

        protected TreeViewItemDeviceBase() : base()
        {
            // The image and text blocks are created once as fields, so later header updates only
            // change their content and never rebuild the panel.
            Header = new StackPanel { Orientation = Orientation.Horizontal, Children = { imageNormal, textHeader } };

            // The first DeviceImageList pair whose key equals the configured device type supplies
            // the image. With no match, the image keeps no source.
            foreach (var d in DeviceImageList.Where(x => x.Key == ViewModel.Configuration[UniqueIndex][cKeyType].Value))
            {
                imageNormal.Source = d.Value.Normal;
                break;
            }
            PropertyChanged();
        }

        public override bool Init(object o)
        {
            return true;
        }
        public override Dictionary<string, object> GetParameter()
        {
            // DeviceType goes under the DriverType id, not under cKeyType, so readers of these
            // parameters see it as the driver type.
            return new Dictionary<string, object>()
            {
                {cFilter,Filter },
                {cDriverType,DeviceType },
                {cName,DeviceName }
            };
        }

        private static readonly Type thisType = typeof(TreeViewItemDeviceBase);
        /// <summary>
        /// The property defaults to false, and its change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty IsEnabledRemoveItemProperty =
            DependencyProperty.Register("IsEnabledRemoveItem", typeof(bool), thisType, new PropertyMetadata(new PropertyChangedCallback(OnIsEnabledRemoveItemChanged)));

        public void SetContextMenuRemove(Action<string> actionOnRemove)
        {
            Remove = new ToolTipMenuItem(LANRITRO.UI.ProjectOverview.Resources.Literals.Remove, (_, __) =>
            {
                // With a null action, the entry still shows and stays enabled, but clicking it has
                // no effect.
                if (actionOnRemove != null)
                {
                    actionOnRemove(UniqueIndex);
                }
            })
            { IsEnabledFunc = () => true };
        }
        /// <summary>
        /// The header shows the item's text (GetHeader).
        /// </summary>
        protected override void PropertyChanged()
        {
            // The text is read again on each call, so any change to the configuration shows only
            // after the next PropertyChanged.
            textHeader.Text = GetHeader();
        }

        protected override void ProcessAccessLevelChanged(object sender, EventArgs e)
        {
        }
        protected virtual string GetHeader()
        {
            // The text is the DeviceId value of the device's own configuration entry. AddItem also
            // uses that value as the UniqueIndex.
            return ViewModel.Configuration[UniqueIndex][cFilter].Value;
        }
    }
}
