using LANRITRO.Base;
using LANRITRO.Configuration;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices;
using LANRITRO.Devices.Parameters;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Plvc.Parameters;
using LANRITRO.Devices.Plvc.PinAssignment;
using LANRITRO.Devices.Plvc.Transceiver;
using LANRITRO.PropertyGridModel;
using LANRITRO.UI;
using LANRITRO.UI.Devices.Plvc.UserInterfaces;
using LANRITRO.UI.Plvc.PropertyGridModel;
using log4net;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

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
        }

        #region Send device datum 

        /// <summary>
        //send device data value of pin to device
        /// </summary>
        /// <param name="dict"></param>
        private void SetDeviceDatumValue(Dictionary<string, object> dict)
        {
        }

        /// <summary>
        //send device data timeoutInMs of pin to device
        /// </summary>
        /// <param name="dict"></param>
        private void SetDeviceDatumTimeoutInMs(Dictionary<string, object> dict)
        {
        }

        /// <summary>
        //send device data UpdateOnInvalid of pin to device
        /// </summary>
        /// <param name="dict"></param>
        private void SetDeviceDatumUpdateOnInvalid(Dictionary<string, object> dict)
        {
        }

        /// <summary>
        //send device data ValueComputed of pin to device
        /// </summary>
        /// <param name="dict"></param>
        private void SetDeviceDatumValueComputed(Dictionary<string, object> dict)
        {
        }
        #endregion
    }
}
