using LANRITRO.Base;
using LANRITRO.Communication.Protocol;
using LANRITRO.Configuration;
using LANRITRO.ConfigurationData;
using LANRITRO.Controller;
using LANRITRO.Devices;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.DigitalInput;
using LANRITRO.Devices.Plvc.Plvc.Parameters;
using LANRITRO.Devices.Plvc.Transceiver;
using LANRITRO.UI;
using LANRITRO.UI.Devices.Plvc.Register;
using LANRITRO.UI.Devices.Plvc.UserInterfaces;
using LANRITRO.UI.Plvc.PinAssignments;
using LANRITRO.UI.Plvc.PropertyGridModel;
using log4net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Screen for digital input pins. The info field and grid visibility come from
    /// PlvcPinAssignmentBase.
    /// </summary>
    public class PlvcPinAssignmentDigitalInput : PlvcPinAssignmentBase
    {
        public PlvcPinAssignmentDigitalInput()
        {
        }

        /// <summary>
        /// Always reports success, for any argument including null.
        /// </summary>
        public override bool Init(object o)
        {
            return true;
        }
    }
}
