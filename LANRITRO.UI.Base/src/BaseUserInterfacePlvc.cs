using System;
using LANRITRO.Devices.Plvc;

namespace LANRITRO.UI.Plvc
{
    /// <summary>
    /// BaseUserInterfacePlvc, base of the screens that work on one PLVC controller (batch processor,
    /// scope, terminal, transmit binary): the open request gives the PlvcManager (Manager) and the
    /// controller's DeviceId as PARAMETER. While the screen is open it hears the manager: an
    /// identified device (EventHandler_PlvcManager_GetDeviceId), changed device data
    /// (ProcessStatus) and new values (ProcessDataIn, then OnDataOut); with ConnectOnOpen it starts
    /// the device on Open when none runs. The device is shared by the controller's screens, so a
    /// screen closed leaves it running.
    /// </summary>
    public class BaseUserInterfacePlvc : BaseUserInterface
    {
        public PlvcManager Manager { get; set; }

        public string DeviceId { get; set; }

        public bool ConnectOnOpen { get; set; } = true;

        /// <summary>
        /// A request for the screen of the same controller finds this one open.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, object> GetParameterForComparison()
        {
            return new System.Collections.Generic.Dictionary<string, object> { { nameof(DeviceId), DeviceId }, { nameof(Manager), Manager } };
        }

        public bool CanExecuteShowMenu { get; protected set; }

        public bool CanExecuteHideMenu { get; protected set; }

        public double RowHeightUserMenu { get; set; }

        /// <summary>
        /// True while an element inside the screen has the keyboard focus (SetFocus).
        /// </summary>
        public bool IsSubordinateFocused { get; set; }

        /// <summary>
        /// Gives the screen the keyboard focus.
        /// </summary>
        protected void SetFocus()
        {
            Dispatcher.Invoke(() => IsSubordinateFocused = Focus());
        }

        protected override void Open()
        {
            base.Open();
            if (Manager == null)
                return;

            Manager.DeviceIdentified += EventHandler_PlvcManager_GetDeviceId;
            Manager.DeviceDataChanged += EventHandler_PlvcManager_DeviceDataChanged;
            Manager.DeviceDatumValueChanged += EventHandler_PlvcManager_DeviceDatumValueChanged;
            if (ConnectOnOpen && DeviceId != null)
                Manager.Start(DeviceId, Id);
            // A device identified before the screen opened counts as identified now.
            if (Manager.DeviceData.IdPlvc != null)
                EventHandler_PlvcManager_GetDeviceId(Manager, EventArgs.Empty);
        }

        protected override void Close()
        {
            if (Manager != null)
            {
                Manager.DeviceIdentified -= EventHandler_PlvcManager_GetDeviceId;
                Manager.DeviceDataChanged -= EventHandler_PlvcManager_DeviceDataChanged;
                Manager.DeviceDatumValueChanged -= EventHandler_PlvcManager_DeviceDatumValueChanged;
            }
            base.Close();
        }

        private void EventHandler_PlvcManager_DeviceDataChanged(object sender, EventArgs e)
        {
            ProcessStatus(sender, e);
        }

        private void EventHandler_PlvcManager_DeviceDatumValueChanged(object sender, EventArgs e)
        {
            ProcessDataIn(sender, e);
            OnDataOut();
        }

        /// <summary>
        /// A device of the manager was identified.
        /// </summary>
        protected virtual void EventHandler_PlvcManager_GetDeviceId(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The manager's device data changed.
        /// </summary>
        protected virtual void ProcessStatus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A value came in from the device.
        /// </summary>
        protected virtual void ProcessDataIn(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// After ProcessDataIn: the screen may show what came in.
        /// </summary>
        protected virtual void OnDataOut()
        {
        }
    }
}
