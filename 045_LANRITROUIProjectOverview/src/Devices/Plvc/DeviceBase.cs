using System;
using System.Collections.Generic;
using LANRITRO.Base;
using LANRITRO.ConfigurationData;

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
                return null;
            }
            private set
            {
            }
        }

        public string IpAddress
        {
            get
            {
                return null;
            }
            private set
            {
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
                return DeviceHelper.GetParameterValue<System.Byte?>(that, "DeviceIndex");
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
                return DeviceHelper.GetParameterValue<System.Int32?>(that, "NodeId");
            }
        }

        /// <summary>
        /// Null when the value is not set. Note that the setter's name lookup and the getter's
        /// DeviceHelper lookup must use the same "BaudRate" string.
        /// </summary>
        public int? BaudRate
        {
            get
            {
                return DeviceHelper.GetParameterValue<System.Int32?>(that, "BaudRate");
            }
            private set
            {
                Parameter parameter = this.GetParameterByName("BaudRate");
                if (parameter != null) SetParameterValue(parameter, value);
            }
        }

        public byte? DeviceHandle
        {
            get
            {
                return DeviceHelper.GetParameterValue<byte?>(that, "DeviceHandle");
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
                return null;
            }
            protected set
            {
            }
        }

        protected virtual void OnBaseDeviceChangedHandler() { }

        public string Extension1
        {
            get
            {
                return null;
            }
            protected set
            {
            }
        }

        protected virtual void OnExtension1ChangedHandler() { }

        public string Extension2
        {
            get
            {
                return null;
            }
            protected set
            {
            }
        }

        protected virtual void OnExtension2ChangedHandler() { }

        public string Extension3
        {
            get
            {
                return null;
            }
            protected set
            {
            }
        }

        protected virtual void OnExtension3ChangedHandler() { }

        public string Identifier
        {
            get
            {
                return null;
            }
            set
            {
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
            return null;
        }

        public override Dictionary<string, object> GetParameter()
        {
            return null;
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
        /// Always returns true, whatever the contents of the dictionary.
        /// </summary>
        protected bool ProcessEvent_CheckParameter(Dictionary<string, object> dict)
        {
            return true;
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
            return null;
        }

        protected virtual bool SetIdentifier(string value)
        {
            return true;
        }
    }
}
