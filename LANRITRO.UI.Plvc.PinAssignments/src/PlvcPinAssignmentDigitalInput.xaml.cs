/*
 * Pin-assignment screen for the "DigitalInput" parameter group. The constructor only sets
 * ParamGroup; building the layout and talking to the device are left to PlvcPinAssignmentBase.
 */
using LANRITRO.Base;
using LANRITRO.Configuration;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.UI;
using LANRITRO.UI.Plvc.PinAssignments;
using log4net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    public class PlvcPinAssignmentDigitalInput : PlvcPinAssignmentBase
    {
        public PlvcPinAssignmentDigitalInput()
        {
            ParamGroup = "DigitalInput";
        }

        /// <summary>
        /// Returns true for any argument without calling the base Init.
        /// </summary>
        public override bool Init(object o)
        {
            return true;
        }
    }
}
