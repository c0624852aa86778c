/*
 * On a device status event, the control reads the system's serial port names and records each one
 * in a ComPorts list with its presence, friendly name and open state. It then mirrors the present
 * ports as ConnectionComPort children on the UI thread. Ports no longer listed are marked not okay
 * and their friendly name is cleared, so UpdateItems drops their items, but their records stay and
 * are reused if the port returns. When the system lists no ports at all, the handler returns early
 * and state and items stay as they were. The handler must update the list before UpdateItems reads
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Security.Policy;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.UI.ProjectOverview.Connections
{
    public partial class ConnectionsComPort : ConnectionsBase
    {
        public ConnectionsComPort()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One record per port name: IsOpen stays null until the port is checked, and IsOkay starts
        /// as true.
        /// </summary>
        public class ComPort
        {
            public ComPort()
            {
            }

            public string PortName { get; set; } = null;
            public string FriendlyName { get; set; }  = null;
            public bool? IsOpen { get; set; } = null;

            public bool IsOkay { get; set; } = true;
        }

        public class ComPorts : List<ComPort>
        {
            /// <summary>
            /// A record is added only when no record with that name exists, so a known port keeps
            /// its friendly name and open state; the result is true either way.
            /// </summary>
            public bool Add(string portname)
            {
                if (this.FirstOrDefault(p => p.PortName == portname) == null)
                {
                    Add(new ComPort() { PortName = portname });
                }

                return true;
            }

            /// <summary>
            /// The record is found by name; CheckElementExists adds it before this is called for a
            /// listed port.
            /// </summary>
            public bool SetIsOkay(string portname, bool isokay)
            {
                var port = this.FirstOrDefault(p => p.PortName == portname);
                port.IsOkay = isokay;
                return true;
            }

            public bool SetFriendlyName(string portname, string friendlyname)
            {
                this.Where(p => p.PortName == portname).First().FriendlyName = friendlyname;
                return true;
            }

            public bool SetIsOpen(string portname, bool isopen)
            {
                var port = this.FirstOrDefault(p => p.PortName == portname);
                port.IsOpen = isopen;
                return true;
            }

            /// <summary>
            /// Without a predicate every record's name is returned, present or not; for example,
            /// records COM1 (okay) and COM3 (not okay) give COM1 and COM3.
            /// </summary>
            public List<string> GetPortNames(Func<ConnectionsComPort.ComPort, bool> predicate = null)
            {
                if (predicate == null)
                    predicate = e => true;
                return this.Where(predicate).Select(p => p.PortName).ToList();
            }
        }

        protected override void EventHandler_ConnectionDeviceStatusChanged(object sender, EventArgs e)
        {
            // Example: with records COM1 and COM3, and the system now listing COM1 and COM4, COM3
            // is marked not okay and loses its friendly name, COM4 gets a new record, and
            // UpdateItems removes COM3's item and adds one for COM4.
            List<string> portNamesStatic = SerialPort.GetPortNames().ToList();
            if (portNamesStatic.Count == 0)
                return;
            CheckPortsArePresent(portNamesStatic);
            foreach (string portname in portNamesStatic)
            {
                CheckElementExists(portname);
                // The friendly name is fetched only while it is null, so it is kept until the port
                // disappears and is fetched again when the port comes back.
                if (_ePortNames.First(p => p.PortName == portname).FriendlyName == null)
                    CheckPortFriendlyName(portname, LANRITRO.IO.Serial.Helper.GetFriendlyName(portname, true));
                // Only names starting with "COM" are tried; other ports keep their last IsOpen,
                // which is null for a new record.
                if (portname.StartsWith("COM"))
                {
                    // The port is tried by opening it, and it is closed again before the next port is
                    // checked.
                    CheckPortIsOpen(portname, LANRITRO.IO.Serial.Helper.IsOpen(portname) == true);
                }
            }
            UpdateItems();
        }

        /// <summary>
        /// The ports found, with their state.
        /// </summary>
        private readonly ComPorts _ePortNames = new ComPorts();

        /// <summary>
        /// One item per port found: new ports get theirs, every item shows its port's state, the
        /// items of ports gone leave.
        /// </summary>
        private void UpdateItems()
        {
            // The present ports are copied to a list before the UI thread runs, although the
            // records in it are still the shared ones.
            var ports = _ePortNames.Where(p => p.IsOkay).ToList();
            this.Dispatcher.Invoke(() =>
            {
                // ToList makes a copy first, so Children is not changed while it is being
                // enumerated.
                foreach (var item in Children.OfType<ConnectionComPort>().Where(p => ports.All(port => port.PortName != p.PortName)).ToList())
                    RemoveChild(item);
                foreach (var port in ports)
                {
                    var item = Children.OfType<ConnectionComPort>().FirstOrDefault(p => p.PortName == port.PortName);
                    if (item == null)
                    {
                        item = new ConnectionComPort { PortName = port.PortName, ConnectionType = "Serial", DeviceType = port.PortName };
                        item.Parameter["PortName"] = port.PortName;
                        AddChild(item);
                    }
                    // A null friendly name leaves the item's current text in place.
                    item.FriendlyName = port.FriendlyName ?? item.FriendlyName;
                    item.IsOpen = port.IsOpen;
                    item.UpdateHeader();
                }
            });
        }

        private void CheckElementExists(string portname)
        {
            _ePortNames.Add(portname);
            // This also brings back a port that had been marked as gone.
            _ePortNames.SetIsOkay(portname: portname, isokay: true);
        }

        private void CheckPortsArePresent(List<string> portNamesFound)
        {
            // These are the names that are recorded but missing from the current system list.
            List<string> portNamesEmpty = _ePortNames.GetPortNames().Except(portNamesFound).ToList();
            foreach (string portname in portNamesEmpty)
            {
                _ePortNames.SetIsOkay(portname: portname, isokay: false);
                _ePortNames.SetFriendlyName(portname: portname, friendlyname: null);
            }
        }

        private void CheckPortIsOpen( string portname, bool isopen)
        {
            _ePortNames.SetIsOpen(portname: portname, isopen: isopen);
        }

        private void CheckPortFriendlyName( string portname, string friendlyname)
        {
            _ePortNames.SetFriendlyName(portname: portname, friendlyname: friendlyname);
        }

        /// <summary>
        /// Entries are matched when their Content text starts with the port name, and their Image
        /// is read through reflection and dimmed to half opacity when the device is not okay.
        /// </summary>
        private void SetDeviceIsOkay( ItemCollection collection, string portname, bool deviceIsOkay)
        {
            for (var i=0; i<collection.Count; i++)
            {
                if (collection[i].GetType().GetProperty("Content").GetValue(collection[i]).ToString().StartsWith(portname))
                {
                    ((Image)collection[i].GetType().InvokeMember("Image", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, null, collection[i], null)).Opacity = deviceIsOkay ? 1 : 0.5;
                }
            }
        }
        /// <summary>
        /// The second child of the panel that holds the entry's Image is shown or hidden.
        /// </summary>
        private void SetDeviceIsOpen(ItemCollection collection, string portname, bool isopen)
        {
            for (var i = 0; i < collection.Count; i++)
            {
                if (collection[i].GetType().GetProperty("Content").GetValue(collection[i]).ToString().StartsWith(portname))
                {
                    ((Image)((StackPanel)((Image)collection[i].GetType().InvokeMember("Image", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, null, collection[i], null)).Parent).Children[1]).Visibility = isopen ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// The Content of the entry is taken as a Grid, and its second child, a Label, gets the
        /// friendly name.
        /// </summary>
        private void SetFriendlyName(ItemCollection collection, string portname, string friendlyname)
        {
            for (var i = 0; i < collection.Count; i++)
            {
                if (collection[i].GetType().GetProperty("Content").GetValue(collection[i]).ToString().StartsWith(portname))
                {
                    ((Label)((Grid)collection[i].GetType().InvokeMember("Content", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, null, collection[i], null)).Children[1]).Content = friendlyname;
                }
            }
        }
    }
}
