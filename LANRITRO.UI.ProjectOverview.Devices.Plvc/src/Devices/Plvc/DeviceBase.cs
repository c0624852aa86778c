using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LANRITRO.Devices.Plvc;
using LANRITRO.Base;
using LANRITRO.ConfigurationData;
using Parameter = LANRITRO.ConfigurationData.Datum;

namespace LANRITRO.UI.ProjectOverview.Devices.Plvc
{
    /// <summary>
    /// Represents common functionality for parameter arrays and single parameters
    /// </summary>
    public class DeviceBase : TreeViewItemDeviceBase, IHasBaudRate, IHasIpAddress, IHasPortName, IHasDeviceIndex, IHasDeviceHandle, IHasIdentifier
    {
        #region Variables

        /// <summary>
        /// Backing field for Identifier. It starts as null until an identifier is assigned.
        /// </summary>
        private string identifier = null;

        /// <summary>
        /// Static, so key-to-type registrations made through Init(string, Type) are shared by every
        /// DeviceBase instance.
        /// </summary>
        private static readonly Dictionary<string, Type> dictKeyType = new Dictionary<string, Type>();

        #endregion

        #region Properties

        public string PortName
        {
            get
            {
                return GetParameterByName("PortName")?.Value;
            }
            private set
            {
                Parameter parameter = this.GetParameterByName("PortName");
                if (parameter != null) SetParameterValue(parameter, value);
            }
        }

        public string IpAddress
        {
            get
            {
                return GetParameterByName("IpAddress")?.Value;
            }
            private set
            {
                Parameter parameter = this.GetParameterByName("IpAddress");
                if (parameter != null) SetParameterValue(parameter, value);
            }
        }

        /// <summary>
        /// DeviceIndex, BaudRate and DeviceHandle read their values through DeviceHelper by
        /// parameter name. Their private setters write only when a parameter of that name exists
        /// and otherwise drop the value silently.
        /// </summary>
        public byte? DeviceIndex
        {
            get
            {
                return DeviceHelper.GetParameterValue<System.Byte?>(this, "DeviceIndex");
            }
            private set
            {
                Parameter parameter = this.GetParameterByName("DeviceIndex");
                if (parameter != null) SetParameterValue(parameter, value);
            }
        }

        /// <summary>
        /// Read-only. NodeId has no setter, unlike the other parameter-backed properties.
        /// </summary>
        public Int32? NodeId
        {
            get
            {
                return DeviceHelper.GetParameterValue<System.Int32?>(this, "NodeId");
            }
        }

        /// <summary>
        /// Null when the value is not set. Note that the setter's name lookup and the getter's
        /// DeviceHelper lookup must use the same "ConnectionBaudrate" string.
        /// </summary>
        public int? BaudRate
        {
            get
            {
                return DeviceHelper.GetParameterValue<System.Int32?>(this, "ConnectionBaudrate");
            }
            private set
            {
                Parameter parameter = this.GetParameterByName("ConnectionBaudrate");
                if (parameter != null) SetParameterValue(parameter, value);
            }
        }

        public byte? DeviceHandle
        {
            get
            {
                return DeviceHelper.GetParameterValue<byte?>(this, "DeviceHandle");
            }
            private set
            {
                Parameter parameter = this.GetParameterByName("DeviceHandle");
                if (parameter != null) SetParameterValue(parameter, value);
            }
        }

        /// <summary>
        /// BaseDevice and Extension1 to Extension3 have protected setters, so only derived classes
        /// can change the device configuration. Each has a matching virtual change hook.
        /// </summary>
        public string BaseDevice
        {
            get
            {
                return GetParameterByName("BaseDevice")?.Value;
            }
            protected set
            {
                Parameter parameter = this.GetParameterByName("BaseDevice");
                if (parameter == null) return;
                SetParameterValue(parameter, value);
                OnBaseDeviceChangedHandler();
            }
        }

        protected virtual void OnBaseDeviceChangedHandler() { }

        public string Extension1
        {
            get
            {
                return GetParameterByName("Extension1")?.Value;
            }
            protected set
            {
                Parameter parameter = this.GetParameterByName("Extension1");
                if (parameter == null) return;
                SetParameterValue(parameter, value);
                OnExtension1ChangedHandler();
            }
        }

        protected virtual void OnExtension1ChangedHandler() { }

        public string Extension2
        {
            get
            {
                return GetParameterByName("Extension2")?.Value;
            }
            protected set
            {
                Parameter parameter = this.GetParameterByName("Extension2");
                if (parameter == null) return;
                SetParameterValue(parameter, value);
                OnExtension2ChangedHandler();
            }
        }

        protected virtual void OnExtension2ChangedHandler() { }

        public string Extension3
        {
            get
            {
                return GetParameterByName("Extension3")?.Value;
            }
            protected set
            {
                Parameter parameter = this.GetParameterByName("Extension3");
                if (parameter == null) return;
                SetParameterValue(parameter, value);
                OnExtension3ChangedHandler();
            }
        }

        protected virtual void OnExtension3ChangedHandler() { }

        public string Identifier
        {
            get
            {
                return GetIdentifier();
            }
            set
            {
                SetIdentifier(value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Static registration of a key and its target type. It always returns true.
        /// </summary>
        public static bool Init(string key, Type typeTarget)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Always true. It is constant, not configurable per instance.
        /// </summary>
        private bool SupportsUpdateConfiguration => true;

        protected override string GetHeader()
        {
            return string.IsNullOrEmpty(DeviceName) ? base.GetHeader() : DeviceName;
        }

        /// <summary>
        /// The device's id: the device item's unique index, for the items below it the one of
        /// their device.
        /// </summary>
        public string DeviceId => UniqueIndex ?? (ParentItem as DeviceBase)?.DeviceId;

        /// <summary>
        /// What the item's screen takes (see UiManager.Open): the device's id, the PLVC manager
        /// and, as the device's menu tabs hand them, the device's data, which keep the watch's
        /// state (groups expanded, unselected parameters shown).
        /// </summary>
        public override Dictionary<string, object> GetParameter()
        {
            return new Dictionary<string, object> { { "DeviceId", DeviceId }, { "Manager", PlvcManager.Of(DeviceId) }, { "Data", DeviceConfiguration } };
        }

        protected override void ProcessUiOpened(object sender, EventArgs e)
        {
        }

        public override bool Init(object o)
        {
            return true;
        }

        protected override void ProcessUpdateConfiguration(object sender, EventArgs e)
        {
        }

        protected override void ProcessUpdateEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// True when the event's values name this item's device (DeviceId, or IdPlvc as the PLVC
        /// screens name it).
        /// </summary>
        protected bool ProcessEvent_CheckParameter(Dictionary<string, object> dict)
        {
            return DeviceId != null && dict != null
                && ((dict.TryGetValue("DeviceId", out object id) && Equals(id, DeviceId)) || (dict.TryGetValue("IdPlvc", out id) && Equals(id, DeviceId)));
        }

        /// <summary>
        /// The device item takes the connection its menu asks for (command UpdateConnection with
        /// the device and its port, IP address, baud rate and connection type) into its
        /// configuration; "Automatic" keeps the connection type.
        /// </summary>
        protected override void ProcessCommandEvent(object sender, EventArgs e)
        {
            var dict = (e as ObjectEventArgs)?.Object as Dictionary<string, object>;
            if (UniqueIndex == null || dict == null || !dict.TryGetValue(LANRITRO.Base.Key.Command, out object command) || !Equals(command, Key.Command.UpdateConnection)
                || !dict.TryGetValue(LANRITRO.Base.Key.Value, out object value) || !(value is Dictionary<string, object> connection) || !ProcessEvent_CheckParameter(connection))
                return;
            connection.TryGetValue(nameof(PortName), out object portName);
            connection.TryGetValue(nameof(IpAddress), out object ipAddress);
            connection.TryGetValue(nameof(BaudRate), out object baudRate);
            connection.TryGetValue(cConnectionType, out object connectionType);
            Dispatcher.BeginInvoke(new Action(() =>
            {
                PortName = portName as string;
                IpAddress = ipAddress as string;
                BaudRate = baudRate as int?;
                if (connectionType is string type && type.Length > 0 && type != "Automatic" && GetParameterByName(cConnectionType) is Parameter parameter)
                    SetParameterValue(parameter, type);
                ProcessConnectionChanged();
            }));
        }

        /// <summary>
        /// The device's connection changed (UpdateConnection).
        /// </summary>
        protected virtual void ProcessConnectionChanged()
        {
        }

        protected override void EventHandler_UiClosed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// GetIdentifier and SetIdentifier are virtual hooks that ParameterBase and
        /// PinAssignmentImpl override, so the Identifier behavior depends on the concrete type.
        /// </summary>
        protected virtual string GetIdentifier()
        {
            return identifier;
        }

        protected virtual bool SetIdentifier(string value)
        {
            identifier = value;
            return true;
        }

        /// <summary>
        /// An item with a screen (UserInterfaceType, a Key) asks for it when it is selected: the
        /// UI manager focuses the screen of the device if open, else has it opened.
        /// </summary>
        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
            if (UserInterfaceType != null)
                OnFocusRequested(this, new ObjectEventArgs(GetUserInterfaceRequest()));
        }

        /// <summary>
        /// The request for the item's screen (see UiManager.Open): what the screen takes
        /// (GetParameter), and as its id the screen's key with the device's id and, for a
        /// parameter group or pin assignment, their names (e.g. "PlvcScope_plvc_001").
        /// </summary>
        public Dictionary<string, object> GetUserInterfaceRequest()
        {
            Dictionary<string, object> parameter = GetParameter();
            return new Dictionary<string, object>
            {
                { Constants.TYPE, UserInterfaceType },
                { Constants.ID, string.Join("_", new[] { UserInterfaceType }.Concat(parameter.Values.OfType<string>())) },
                { Constants.PARAMETER, parameter },
            };
        }

        /// <summary>
        /// The configuration of the item's device (ViewModel.Configuration).
        /// </summary>
        protected Data DeviceConfiguration => ViewModel.Configuration[DeviceId];

        /// <summary>
        /// The device's configuration datum of the name, else null.
        /// </summary>
        public Parameter GetParameterByName(string name)
        {
            return DeviceConfiguration.Find(p => p.Id == name);
        }

        protected static void SetParameterValue(Parameter parameter, object value)
        {
            parameter.Value = value?.ToString();
        }
    }
}

namespace LANRITRO.UI.ProjectOverview.Devices.Plvc
{
    public static partial class DeviceHelper
    {
        /// <summary>
        /// The value of the device's configuration datum of the name as T; the default of T when
        /// it is missing or does not convert.
        /// </summary>
        public static T GetParameterValue<T>(DeviceBase device, string name)
        {
            return GetValue<T>(device.GetParameterByName(name)?.Value);
        }

        private static T GetValue<T>(string value)
        {
            if (string.IsNullOrEmpty(value))
                return default(T);
            try
            {
                return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                return default(T);
            }
        }
    }
}
