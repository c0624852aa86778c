/*
 * A drop-down input for a device parameter whose allowed values come as key/text pairs. Init turns
 * ListData into ComboBoxItems and then selects the item matching the device's current value. When
 * the device value changes, SelectDeviceValue runs again, but not while the input is flagged as
 * user-initiated. When the user picks an item, its Value is written to PropCurrentParent.Value.
 * Both directions are queued on the control's Dispatcher, so they run on the UI thread after the
 * triggering call returns.
 */
using LANRITRO.Devices.Plvc.Parameters;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaction logic for DataInputValueTextDropDown.xaml
    /// </summary>
    public partial class DataInputValueTextDropDown : DataInputBase
    {
        /// <summary>
        /// Owner type passed to both DependencyProperty.Register calls below.
        /// </summary>
        private static readonly Type thisType = typeof(DataInputValueTextDropDown);

        public static readonly DependencyProperty ComboBoxSelectedItemProperty = DependencyProperty.Register(
        "ComboBoxSelectedItem",
        typeof(DeviceParameterValueText),
        thisType,
        new PropertyMetadata(OnComboBoxSelectedItemChanged)
    );
        public DeviceParameterValueText ComboBoxSelectedItem
        {
            get { return (DeviceParameterValueText)GetValue(ComboBoxSelectedItemProperty); }
            set { SetValue(ComboBoxSelectedItemProperty, value); }
        }
        /// <summary>
        /// The write is queued rather than done inline, so it reads ComboBoxSelectedItem only after
        /// the property change has completed. A null selection, such as one left when no item
        /// matches the device value, never triggers a write.
        /// </summary>
        private static void OnComboBoxSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // OK: Avoid "Dispatcher thread access against.." which occurs with several Popups: without delegate, within property
            ((DataInputValueTextDropDown)d).Dispatcher.BeginInvoke(new Action(() =>
            {
                DataInputValueTextDropDown that = (DataInputValueTextDropDown)d;

                if (that.PropIsInputInitiatedByUser == true && that.PropCurrentParent != null && that.ComboBoxSelectedItem != null)
                {  // perform writing to microcontroller only if user did it (and not at start of program)
                    that.PropCurrentParent.Value = that.ComboBoxSelectedItem.Value;
                }
            }));
        }

        public static readonly DependencyProperty ComboBoxItemsProperty = DependencyProperty.Register(
        "ComboBoxItems",
        typeof(ObservableCollection<DeviceParameterValueText>),
        thisType,
        new PropertyMetadata(OnComboBoxItemsChanged)
    );
        public ObservableCollection<DeviceParameterValueText> ComboBoxItems
        {
            get { return (ObservableCollection<DeviceParameterValueText>)GetValue(ComboBoxItemsProperty); }
            set { SetValue(ComboBoxItemsProperty, value); }
        }
        private static void OnComboBoxItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // not needed
        }

        private string valueTextKey;

        public DataInputValueTextDropDown()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this control's
            // own properties from the start.
            this.DataContext = this;
            this.InitializeComponent();
        }
        /// <summary>
        /// The entries are the values the parameter can take (ListData), the one selected the
        /// device's.
        /// </summary>
        public override bool Init(object o)
        {
            base.Init(o);
            // Each pair becomes one item: Index is its position, Value its key, Text its string.
            // For example [(0,"Off"),(5,"On")] gives (0,0,"Off") and (1,5,"On"). A null ListData
            // yields an empty list, and each Init replaces the whole collection.
            ComboBoxItems = new ObservableCollection<DeviceParameterValueText>((ListData ?? new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>>())
                .Select((p, i) => DeviceParameterValueText.FromDictionary(new System.Collections.Generic.Dictionary<string, object> { { "Index", i }, { "Value", p.Key }, { "Text", p.Value } })));
            // Must follow the items assignment, since the lookup searches ComboBoxItems.
            SelectDeviceValue();
            return (true);
        }
        protected override void EventHandler_DeviceDatum_ValueChanged(object sender, EventArgs e)
        {
            base.EventHandler_DeviceDatum_ValueChanged(sender, e);
            // BeginInvoke runs the reselection on the control's dispatcher thread once this
            // handler has returned.
            Dispatcher.BeginInvoke(new Action(SelectDeviceValue));
        }

        private void SelectDeviceValue()
        {
            // DeviceDatum.Value is converted with Convert.ToInt32 and compared to each item's
            // Value. With no match the selection becomes null. A value Convert.ToInt32 cannot
            // convert throws.
            if (ComboBoxItems != null && DeviceDatum?.Value != null && !PropIsInputInitiatedByUser)
                ComboBoxSelectedItem = ComboBoxItems.FirstOrDefault(p => p.Value == Convert.ToInt32(DeviceDatum.Value));
        }
    }
}
