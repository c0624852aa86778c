using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.Base;
using LANRITRO.Devices.Plvc;
using LANRITRO.UI.Base;
using log4net;
using System.Runtime.CompilerServices;

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// Base class for LANRITRO.UI.Menu PLVC child classes
    /// </summary>
    public class MenuTabPlvcBase : MenuTabBase
    {
        /// <summary>
        /// Com port for communication
        /// </summary>
        public string PortName { get; set; }


        /// <summary>
        /// Ethernet ip address
        /// </summary>
        public string IpAddress { get; set; }


        /// <summary>
        /// Ethernet device handle
        /// </summary>
        public byte? DeviceHandle { get; set; }


        /// <summary>
        /// Transmission rate for com port communication
        /// </summary>
        public int? BaudRate { get; set; }


        /// <summary>
        /// Type of physical connection, e.g. COM port or Ethernet
        /// </summary>
        public string ConnectionType { get; set; }


        /// <summary>
        /// Type of controlled device, e.g. Plvc01, Plvc11, Plvc41, ...
        /// </summary>
        public string DeviceType { get; set; }


        /// <summary>
        /// Index to identify device in case of a group, which can be configured over the same physical connection
        /// </summary>
        public byte? DeviceIndex { get; set; }


        /// <summary>
        /// Type of relay base device, e.g. Itr03, Itr17, ...
        /// </summary>
        public string BaseDevice { get; set; }


        /// <summary>
        /// Type of relay extension device, e.g. Spr13, Hio15, ...
        /// </summary>
        public string Extension1 { get; set; }


        /// <summary>
        /// Type of relay extension device, e.g. Spr13, Hio15, ...
        /// </summary>
        public string Extension2 { get; set; }


        /// <summary>
        /// Type of relay extension device, e.g. Spr13, Hio15, ...
        /// </summary>
        public string Extension3 { get; set; }


        /// <summary>
        /// Selects in which project the device has to be added
        /// </summary>
        public string ProjectId { get; set; }


        /// <summary>
        /// Class for LANRITRO.UI.Menu PLVC base device element, that provides all informations about connection, device type, and loaded properties
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MenuTabPlvcBase()
        {
        }

        /// <summary>
        /// Signature matches the DependencyPropertyChangedEventHandler that WPF raises for
        /// IsVisibleChanged, so it can be attached to that event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MenuTabPlvcBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The key of the device's screen that the tab's commands are for: the device
        /// information's, unless the tab has a screen of its own.
        /// </summary>
        protected virtual string UserInterfaceKey => Key.PlvcDeviceInfo;

        /// <summary>
        /// Takes the connection and device values the parameter gives (a dictionary by property
        /// name) and, as the screen its commands are for, the one of its key for its device (its Id
        /// as the project overview opens it, e.g. "PlvcScope_plvc_001"), then initializes the tab
        /// as every tab.
        /// </summary>
        public override bool Init(object o)
        {
            if (o is IDictionary<string, object> dict)
                foreach (var property in typeof(MenuTabPlvcBase).GetProperties(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                    if (dict.TryGetValue(property.Name, out object value))
                        property.SetValue(this, value);
            IdUserInterface = UserInterfaceKey + "_" + IODevice?.ProcessName;
            return base.Init(o);
        }
        /// <summary>
        /// returns all parameters used by the menu element to open plvc device children form
        /// </summary>
        /// <returns>Dictionary with special values for plvc devices</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Dictionary<string, object> GetParameter()
        {
            // The PLVC screens' parameters: the device (its name), the PLVC manager and, as the
            // project overview's items hand them, the device's data, which keep the watch's state.
            return new Dictionary<string, object>
            {
                { "DeviceId", IODevice?.ProcessName },
                { "Manager", PlvcManager.Of(IODevice?.ProcessName) },
                { "Data", LANRITRO.UI.ProjectOverview.ProjectOverviewBase.Default.Configuration[IODevice?.ProcessName] },
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string GetHeader()
        {
            // A null header here means derived tabs that need a caption provide it through their
            // own override.
            return null;
        }

        /// <summary>
        /// Signature follows the standard EventHandler pattern, so this override can be attached
        /// wherever the base class subscribes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ProcessDeviceIdentified(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Process a change in 'connectionType' text field and disables the textfield for the selected connection method
        /// </summary>
        /// <param name="connectionType">textual description of connection (Ethernet/COM port) </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ConnectionTypeChanged(string connectionType)
        {
        }
    }
}
