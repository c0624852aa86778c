using LANRITRO.ConfigurationData;
using LANRITRO.UI.ProjectOverview.WpfControls;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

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

        public bool IsEnabledRemoveItem
        {
            get { return (bool)GetValue(IsEnabledRemoveItemProperty); }
            set { SetValue(IsEnabledRemoveItemProperty, value); }
        }
        private static void OnIsEnabledRemoveItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        protected TreeViewItemDeviceBase() : base()
        {
            // Only the first image whose key equals the configured type value is used; with no
            // match the normal image keeps its previous source.
            foreach (var d in DeviceImageList.Where(x => x.Key == ViewModel.Configuration[UniqueIndex][cKeyType].Value))
            {
                imageNormal.Source = d.Value.Normal;
                break;
            }
        }

        public override bool Init(object o)
        {
            return true;
        }
        /// <summary>
        /// Keys are the shared configuration constants; DeviceType is written under cDriverType,
        /// not a device-type key.
        /// </summary>
        public override Dictionary<string, object> GetParameter()
        {
            return new Dictionary<string, object>()
            {
                {cFilter,Filter },
                {cDriverType,DeviceType },
                {cName,DeviceName }
            };
        }

        private static readonly Type thisType = typeof(TreeViewItemDeviceBase);
        /// <summary>
        /// Registered with no default value, so IsEnabledRemoveItem starts false.
        /// </summary>
        public static readonly DependencyProperty IsEnabledRemoveItemProperty =
            DependencyProperty.Register("IsEnabledRemoveItem", typeof(bool), thisType, new PropertyMetadata(new PropertyChangedCallback(OnIsEnabledRemoveItemChanged)));

        /// <summary>
        /// The removal callback receives this item's UniqueIndex, so the owner can find the entry
        /// to drop from the configuration.
        /// </summary>
        public void SetContextMenuRemove(Action<string> actionOnRemove)
        {
            Remove = new ToolTipMenuItem(LANRITRO.UI.ProjectOverview.Resources.Literals.Remove, (_, __) =>
            {
                // A null callback leaves the menu item in place, but clicking it then does
                // nothing.
                if (actionOnRemove != null)
                {
                    actionOnRemove(UniqueIndex);
                }
            })
            { IsEnabledFunc = () => true };
        }
        protected override void PropertyChanged()
        {
        }

        protected override void ProcessAccessLevelChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The header is read from the configuration entry's filter value, not from the Filter
        /// property.
        /// </summary>
        protected virtual string GetHeader()
        {
            return ViewModel.Configuration[UniqueIndex][cFilter].Value;
        }
    }
}
