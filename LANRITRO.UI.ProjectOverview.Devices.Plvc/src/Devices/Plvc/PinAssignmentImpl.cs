using LANRITRO.Base;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LANRITRO.UI.Interfaces;

namespace LANRITRO.UI.ProjectOverview.Devices.Plvc
{
    /// <summary>
    /// Represents common functionality for parameter arrays and single parameters
    /// </summary>
    public partial class PinAssignmentImpl : ParameterBase, IHasPinAssignment
    {
        #region Variables

        /// <summary>
        /// Backing field for PinAssignment. It starts as null.
        /// </summary>
        private string pinAssignment = null;

        #endregion

        #region Properties

        /// <summary>
        /// The pin assignment the item stands for; the header follows it.
        /// </summary>
        public string PinAssignment
        {
            get
            {
                return pinAssignment;
            }
            set
            {
                pinAssignment = value;
                PropertyChanged();
            }
        }

        /// <summary>
        /// The protected setter means remarks can only be assigned from this class or a subclass
        /// (when the pin assignment's screen tells them). The assignment and display name, by
        /// contrast, are publicly settable. Both are kept in the device's data.
        /// </summary>
        public string PinAssignmentRemarks
        {
            get
            {
                return DeviceConfiguration.Find(FilterRemarksParameter)?.Value;
            }
            protected set
            {
                DeviceConfiguration.Set(Key.Command.UpdateDeviceRemarks, PinAssignment, value);
            }
        }

        /// <summary>
        /// The name the user gave the pin assignment, else the catalogue's in the language shown,
        /// else the pin assignment itself.
        /// </summary>
        public string PinAssignmentDisplayName
        {
            get
            {
                return DeviceConfiguration.Find(FilterPinAssignmentParameter)?.Value
                    ?? PlvcBase.DeviceDescriptions?.Get().FirstOrDefault(d => d.PinAssignment == PinAssignment)?.TryGetDisplayName(CultureInfo.CurrentUICulture.Name)
                    ?? PinAssignment;
            }
            set
            {
                if (DeviceConfiguration.Set(Key.Command.UpdateDisplayNamePinAssignment, PinAssignment, value))
                    PropertyChanged();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// InitializeComponent comes from PinAssignmentImpl.xaml. It requires the partial class and
        /// the XAML x:Class to stay in sync.
        /// </summary>
        public PinAssignmentImpl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// What the pin assignment's screen takes: the device's, the group and the pin assignment.
        /// </summary>
        public override Dictionary<string, object> GetParameter()
        {
            Dictionary<string, object> parameter = base.GetParameter();
            parameter[nameof(PinAssignment)] = PinAssignment;
            return parameter;
        }

        /// <summary>
        /// Overrides ParameterBase again: a pin entry is identified by its pin assignment.
        /// </summary>
        protected override string GetIdentifier()
        {
            return PinAssignment;
        }

        protected override bool SetIdentifier(string value)
        {
            PinAssignment = value;
            return true;
        }

        protected override string GetHeader()
        {
            return PinAssignmentDisplayName;
        }

        /// <summary>
        /// The pin assignment's screen tells a new name or remarks of this device's pin
        /// assignment (UpdateDisplayNamePinAssignment, UpdateDeviceRemarks).
        /// </summary>
        protected override void ProcessUpdateEvent(object sender, EventArgs e)
        {
            var dict = (e as ObjectEventArgs)?.Object as Dictionary<string, object>;
            if (!ProcessEvent_CheckParameter(dict) || !dict.TryGetValue(nameof(PinAssignment), out object pin) || !Equals(pin, PinAssignment)
                || !dict.TryGetValue(LANRITRO.Base.Key.Command, out object command) || !(command is string name) || !dict.TryGetValue(name, out object value))
                return;
            if (name == Key.Command.UpdateDisplayNamePinAssignment)
                Dispatcher.BeginInvoke(new Action(() => PinAssignmentDisplayName = value as string));
            else if (name == Key.Command.UpdateDeviceRemarks)
                Dispatcher.BeginInvoke(new Action(() => PinAssignmentRemarks = value as string));
        }

        /// <summary>
        /// The device's datum of the pin assignment's remarks, and the one of its name.
        /// </summary>
        private bool FilterRemarksParameter(Datum p)
        {
            return p.Type == Key.Command.UpdateDeviceRemarks && p.Id == PinAssignment;
        }

        private bool FilterPinAssignmentParameter(Datum p)
        {
            return p.Type == Key.Command.UpdateDisplayNamePinAssignment && p.Id == PinAssignment;
        }


    }
    #endregion
}
