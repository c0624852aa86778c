using LANRITRO.Base;
using LANRITRO.Configuration;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.UI;
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// User Interface für generische Pinkonfiguration 
    /// </summary>
    public class PlvcPinAssignmentImpl : PlvcPinAssignmentBase
    {
        public PlvcPinAssignmentImpl()
        {
        }

        /// <summary>
        /// Below the editors, the table of the pins' data: value, computed value, time-out and
        /// whether an invalid value is shown; an edited cell is sent to the device.
        /// </summary>
        protected override void ShowPinAssignments(Panel panel, List<DeviceParameter> parameters)
        {
            base.ShowPinAssignments(panel, parameters);

            var updateOnInvalidAll = new CheckBox { Content = "Update on invalid (all)", Margin = new Thickness(2) };
            updateOnInvalidAll.Checked += HandlerUpdateOnInvalidAllTrue;
            updateOnInvalidAll.Unchecked += HandlerUpdateOnInvalidAllFalse;
            var dataGrid = new DataGrid
            {
                AutoGenerateColumns = false,
                CanUserAddRows = false,
                ItemsSource = parameters.Select(p => DeviceData.Get(p.ParamName)).Where(d => d != null).ToList(),
            };
            dataGrid.Columns.Add(new DataGridTextColumn { Header = nameof(DeviceDatum.ParamName), Binding = new Binding(nameof(DeviceDatum.ParamName)) { Mode = BindingMode.OneWay }, IsReadOnly = true });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = nameof(DeviceDatum.Value), Binding = new Binding(nameof(DeviceDatum.Value)) { Mode = BindingMode.OneWay } });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = nameof(DeviceDatum.ValueComputed), Binding = new Binding(nameof(DeviceDatum.ValueComputed)) { Mode = BindingMode.OneWay } });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = nameof(DeviceDatum.TimeoutInMs), Binding = new Binding(nameof(DeviceDatum.TimeoutInMs)) { Mode = BindingMode.OneWay } });
            dataGrid.Columns.Add(new DataGridCheckBoxColumn { Header = nameof(DeviceDatum.UpdateOnInvalid), Binding = new Binding(nameof(DeviceDatum.UpdateOnInvalid)) { Mode = BindingMode.OneWay } });
            dataGrid.CellEditEnding += DataGridCellEditEnding;
            var table = new StackPanel();
            table.Children.Add(updateOnInvalidAll);
            table.Children.Add(dataGrid);
            table.SetBinding(VisibilityProperty, new Binding(nameof(DataGridVisibility)) { Source = this });
            panel.Children.Add(table);
        }

        #region Updatemode -> handle check-uncheck groupbox in header 

        /// <summary>
        /// update mode -> check / uncheck checkbox of grpupbox header
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void HandlerUpdateOnInvalidAllTrue(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked need separate handlers with the routed-event signature. Each
            // passes a fixed flag to one shared method, so the rule for all pins lives in one
            // place.
            HandlerUpdateOnInvalidAll(true);
        }

        /// <summary>
        /// update mode -> check / uncheck checkbox of grpupbox header
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void HandlerUpdateOnInvalidAllFalse(object sender, RoutedEventArgs e)
        {
            // Mirror of the checked handler. Only the flag differs, so setting and clearing the
            // mode for all pins cannot drift apart.
            HandlerUpdateOnInvalidAll(false);
        }

        /// <summary>
        /// update mode -> update all pin configuration
        /// </summary>
        /// <param name="updateOnInvalid"></param>
        private void HandlerUpdateOnInvalidAll(bool updateOnInvalid)
        {
            foreach (DataInputBase input in ListDataInput ?? new DataInputs())
                SetDeviceDatumUpdateOnInvalid(new Dictionary<string, object> { { nameof(DeviceDatum.ParamName), input.ParamName }, { nameof(DeviceDatum.UpdateOnInvalid), updateOnInvalid } });
        }
        #endregion

        /// <summary>
        /// changes in the datagrid are commited 
        /// the value of a pin configuration is send to the device 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction != DataGridEditAction.Commit || !(e.Row.Item is DeviceDatum datum))
                return;
            object value = e.EditingElement is CheckBox checkBox ? checkBox.IsChecked == true : (object)(e.EditingElement as TextBox)?.Text;
            string column = e.Column.Header?.ToString();
            var dict = new Dictionary<string, object> { { nameof(DeviceDatum.ParamName), datum.ParamName }, { column, value } };
            if (column == nameof(DeviceDatum.Value))
                SetDeviceDatumValue(dict);
            else if (column == nameof(DeviceDatum.ValueComputed))
                SetDeviceDatumValueComputed(dict);
            else if (column == nameof(DeviceDatum.TimeoutInMs))
                SetDeviceDatumTimeoutInMs(dict);
            else if (column == nameof(DeviceDatum.UpdateOnInvalid))
                SetDeviceDatumUpdateOnInvalid(dict);
        }

        #region Send device datum 

        /// <summary>
        //send device data value of pin to device
        /// </summary>
        /// <param name="dict"></param>
        private void SetDeviceDatumValue(Dictionary<string, object> dict)
        {
            if (short.TryParse(dict[nameof(DeviceDatum.Value)]?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out short value))
                PlvcManager.SetDeviceDatumValue(IdPlvc, (string)dict[nameof(DeviceDatum.ParamName)], value);
        }

        /// <summary>
        //send device data timeoutInMs of pin to device
        /// </summary>
        /// <param name="dict"></param>
        private void SetDeviceDatumTimeoutInMs(Dictionary<string, object> dict)
        {
            if (int.TryParse(dict[nameof(DeviceDatum.TimeoutInMs)]?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int timeout))
                PlvcManager.SetDeviceDatumTimeoutInMs(IdPlvc, (string)dict[nameof(DeviceDatum.ParamName)], timeout);
        }

        /// <summary>
        //send device data UpdateOnInvalid of pin to device
        /// </summary>
        /// <param name="dict"></param>
        private void SetDeviceDatumUpdateOnInvalid(Dictionary<string, object> dict)
        {
            PlvcManager.SetDeviceDatumUpdateOnInvalid(Id, IdPlvc, (string)dict[nameof(DeviceDatum.ParamName)], (bool)dict[nameof(DeviceDatum.UpdateOnInvalid)]);
        }

        /// <summary>
        //send device data ValueComputed of pin to device
        /// </summary>
        /// <param name="dict"></param>
        private void SetDeviceDatumValueComputed(Dictionary<string, object> dict)
        {
            PlvcManager.SetDeviceDatumValueComputed(IdPlvc, (string)dict[nameof(DeviceDatum.ParamName)], dict[nameof(DeviceDatum.ValueComputed)]);
        }
        #endregion
    }
}
