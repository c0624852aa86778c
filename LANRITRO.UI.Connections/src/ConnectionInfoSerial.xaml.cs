/*
 * Serial-connection view that adds a port name to the base view and loads its XAML layout when
 * built; Init returns true, the device-status handler does nothing, and GetParameter and
 * GetMapping return null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace LANRITRO.UI.Connections
{
    /// <summary>
    /// Interaktionslogik für ConnectionInfoSerial.xaml
    /// </summary>
    public partial class ConnectionInfoSerial : LANRITRO.UI.Connections.ConnectionInfoBase
    {
        public string PortName { get; set; }
        public ConnectionInfoSerial()
        {
            // Runs first so the controls declared in the XAML exist before other members use them.
            InitializeComponent();
        }

        public override bool Init(object o)
        {
            return true;
        }

        protected override void EventHandler_UiManager_ConnectionDeviceStatusChanged(object sender, EventArgs e)
        {

        }

        private Tuple<string, string>[] GetMapping()
        {
            return null;
        }

        /// <summary>
        /// Returns null, not an empty dictionary, so callers must check for null before reading
        /// entries.
        /// </summary>
        public override Dictionary<string, object> GetParameter()
        {
            return null;
        }

    }
}
