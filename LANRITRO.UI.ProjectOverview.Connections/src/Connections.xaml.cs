/*
 * Tracks the PCAN-USB adapters that the adapter monitor reports and keeps three views of them in
 * step: deviceCollection with each handle's state, the DevicesNum count combo box, and one child
 * tree item per adapter. A status change from a DevicePcanUsbMonitorManager gathers the handles of
 * channels that are occupied or available, with their Start flags. Their state is then recorded
 * and the combo box and children are reconciled. All UI work goes through Dispatcher.Invoke.
 * Joining the tree triggers a scan so adapters already present are reported.
 */
using LANRITRO.Configuration;
using LANRITRO.IO.Can;
using LANRITRO.IO.Can.Peak.PcanUsb;
using LANRITRO.UI.ProjectOverview.TreeParentItems;
using log4net.Config;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace LANRITRO.UI.ProjectOverview.Connections
{
    public partial class ConnectionsPcanUsb : ConnectionsBase, ITreeViewItem
    {
        public string DeviceType => null;
        public ConnectionsPcanUsb() : base()
        {
            InitializeComponent();
            // deviceCollection is a plain List, which raises no change notifications, so
            // UpdateItems calls Items.Refresh for additions and removals to show.
            DevicesCondition.ItemsSource = deviceCollection;
        }

        /// <summary>
        /// Joining the tree, the item asks for the adapters present: the monitor tells them when
        /// they change, and told those at the program's start before the tree heard it.
        /// </summary>
        void ITreeViewItem.InitTree()
        {
            InitTree();
            LANRITRO.IO.IoManager.Default.ScanForIoEndpointsPcanUsb_Execute();
        }

        /// <summary>
        /// Runs when the adapters' monitor reports a status change; the changes of other
        /// connections (serial ports) are not the adapters'.
        /// </summary>
        protected override void EventHandler_ConnectionDeviceStatusChanged(object sender, EventArgs e)
        {
            // Only the adapter monitor's reports are handled; other senders return here.
            if (!(sender is DevicePcanUsbMonitorManager monitor))
                return;
            var devices = monitor.HardwareInfos;
            List<byte> handlers = new List<byte>(); // 创建一个 byte 类型的列表来接收 handler 的值
            List<bool> start = new List<bool>();

            if (devices != null)
            {
                // Channels in any other condition count as absent, so UpdateItems removes their
                // child items.
                var matches = devices.Where(p => p.ChannelCondition == TPCANChannelCondition.PCAN_CHANNEL_OCCUPIED || p.ChannelCondition == TPCANChannelCondition.PCAN_CHANNEL_AVAILABLE);
                foreach (var match in matches)
                {

                    handlers.Add(match.Handle); // 将 handle 的值添加到列表中
                    start.Add(match.Start);
                }
                if (matches != null)
                {
                    // Both the filter and the loop above run over the same sequence in the same
                    // order, so index i lines up in handlers and start.
                    for (int i = 0; i < matches.ToArray().Length; i++)
                    {
                        // SetIsOkay returns false when the handle is not listed yet, so the handle
                        // is added and then given its state; duplicate handles make SetIsOkay
                        // throw.
                        if (!deviceCollection.SetIsOkay(handlers[i], start[i]))
                        {
                            deviceCollection.Add(handlers[i]);
                            deviceCollection.SetIsOkay(handlers[i], start[i]);
                        }
                        // DevicesCondition.Items holds the same Device objects, so this applies
                        // the state through the bound list.
                        CheckDeviceIsOkay(handlers[i], start[i]);
                    }
                }
                CheckDeviceExists(handlers.ToArray());
                UpdateItems(handlers, monitor);
            }
            else
            {
                // Without a device list only the combo text changes; the collection and children
                // stay as they were.
                DevicesNum.Text = "0";
            }
        }


        /// <summary>
        /// The adapters plugged in, with their state.
        /// </summary>
        private readonly Devices deviceCollection = new Devices();

        /// <summary>
        /// One item per adapter plugged in: new adapters get theirs, made from the monitor's report,
        /// the items of adapters gone leave.
        /// </summary>
        private void UpdateItems(List<byte> handles, DevicePcanUsbMonitorManager monitor)
        {
            // Invoke runs the block on the UI thread and waits for it, because Children and the
            // bound list are UI state.
            this.Dispatcher.Invoke(() =>
            {
                // ToList takes a snapshot so that RemoveChild does not change Children while it is
                // being enumerated.
                foreach (var item in Children.OfType<ConnectionPcanUsb>().Where(p => !handles.Contains(p.DeviceHandle)).ToList())
                    RemoveChild(item);
                // Handles that no child carries yet get a new item, which stores the handle both
                // as a property and in Parameter.
                foreach (var handle in handles.Where(h => Children.OfType<ConnectionPcanUsb>().All(p => p.DeviceHandle != h)))
                {
                    var item = new ConnectionPcanUsb { DeviceHandle = handle, ConnectionType = "PCAN-USB" };
                    item.Parameter["DeviceHandle"] = handle;
                    AddChild(item);
                    item.Tell(monitor);
                }
                DevicesCondition.Items.Refresh();
            });
        }

        /// <summary>
        /// Remembers the handle count of the last growth or shrink, which decides which branch of
        /// CheckDeviceExists runs.
        /// </summary>
        int devicesNum = 0;
        /// <summary>
        /// Cursor for the one-time copy loop below; it goes back to 0 once the whole array is
        /// copied.
        /// </summary>
        int deviceIndex = 0;//记录变化过来的设备
        /// <summary>
        /// Stays false until the first batch of handles has been copied into deviceCollection.
        /// </summary>
        bool flagWhileTrue = false;
        private void CheckDeviceExists(byte[] devicehandle)
        {
            this.Dispatcher.Invoke(() =>
            {

                // On first use, or once the combo box is empty, it is seeded with "0" and all
                // counters are reset.
                if (DevicesNum.Items.Count == 0)//如果设备数量为0
                {
                    DevicesNum.Items.Add("0");
                    DevicesNum.SelectedItem = DevicesNum.Items[0];
                    devicesNum = 0;
                    deviceCollection.Clear();
                    flagWhileTrue = false;
                    deviceIndex = 0;
                }
                // An empty report returns here, so the combo box keeps its earlier entries.
                if (devicehandle.Length == 0) return;//如果设备数量为0直接返回
                else if (devicehandle.Length > devicesNum)//如果设备数量大于之前的数量，判断为插了新设备
                {
                    // Example: with devicesNum 0 and handles {0x51, 0x52}, the combo box gets "1"
                    // and "2" and "2" is selected. The while loop copies both handles and sets the
                    // flag, and devicesNum becomes 2. A later third handle takes this branch
                    // again, and Add skips the two already listed.
                    DevicesNum.Items.Clear();
                    for (int i = 0; i < devicehandle.Length; i++)//遍历
                    {
                        // flagWhileTrue is set once the first batch of handles has been copied in;
                        // after that, handles not yet listed are added to the collection.
                        if (flagWhileTrue == true)
                        {
                            deviceCollection.Add(devicehandle[i]);//将设备标识赋值给设备
                        }
                        DevicesNum.Items.Add((i + 1).ToString());//不管里面设备是什么，都先增加新的设备数
                    }

                    foreach (var item in deviceCollection)
                    {
                        if (item.DeviceHandle == 0x51)
                        {
                            DevicesNum.Items[0] = "1";
                        }
                        if (item.DeviceHandle == 0x52)
                        {
                            DevicesNum.Items[1] = "2";
                        }
                    }

                    DevicesNum.SelectedItem = DevicesNum.Items[devicehandle.Length - 1];//将Combox默认设置为最终设备数
                    // This runs only on the first growth, copying each handle in order; once the
                    // flag is set, the for loop above does the adding.
                    while (flagWhileTrue == false)
                    {
                        deviceCollection.Add(devicehandle[deviceIndex]);//将device[i]传递到deviceCollection中
                        deviceIndex++;
                        if (deviceIndex == devicehandle.Length)
                        {
                            flagWhileTrue = true;
                            deviceIndex = 0;
                        }
                    }

                    devicesNum = devicehandle.Length;//对devicesNum进行更新,这里将它作为Combox的总个数,2024.7.12证实这不仅仅是作为Combox的总个数了，它应该是一个防止插拔混乱的计数器
                }
                else if (devicehandle.Length < devicesNum)//如果设备数量小于之前的数量
                {
                    // Removes only the entry labelled with the old count; for example, going from
                    // 3 to 2 removes "3".
                    DevicesNum.Items.Remove(devicesNum.ToString());//将Combox中最后一个设备的数量删去
                    DevicesNum.SelectedItem = DevicesNum.Items[devicehandle.Length - 1];//将最新的设备数放进Combobox中
                    // Removes the handles that are no longer reported. It walks backwards so that
                    // a removal does not shift entries still to be checked.
                    for (int i = deviceCollection.Count - 1; i >= 0; i--)
                    {
                        if (!devicehandle.Contains(deviceCollection[i].DeviceHandle))
                        {
                            deviceCollection.Remove(deviceCollection[i]);
                        }
                    }
                    devicesNum = devicehandle.Length;//对devicesNum进行更新,这里将它作为Combox的总个数

                    if (devicesNum == 0)
                    {
                        DevicesNum.Items.Add("0");
                        DevicesNum.SelectedItem = DevicesNum.Items[0];
                        devicesNum = 0;
                        deviceCollection.Clear();
                        flagWhileTrue = false;
                        deviceIndex = 0;
                    }

                }
            });
        }

        private void CheckDeviceIsOkay(byte devicehandle, bool isokay)
        {
            this.Dispatcher.Invoke(() =>
            {


                SetDeviceIsOkay(DevicesCondition.Items, devicehandle, isokay);
            });
        }

        private void SetDeviceIsOkay(ItemCollection collection, byte devicehandle, bool deviceIsOkay)
        {
            foreach (var item in collection)
            {
                // The cast holds because the items come from deviceCollection; the first matching
                // handle is updated.
                if ((item as ConnectionsPcanUsb.Device).DeviceHandle == devicehandle)
                {
                    (item as ConnectionsPcanUsb.Device).IsOkay = deviceIsOkay;
                    break;
                }
            }
        }


        /// <summary>
        /// One adapter handle with its state, taken from the monitor's Start flag.
        /// </summary>
        public class Device
        {
            public byte DeviceHandle { get; set; }
            public bool IsOkay { get; set; }
        }

        public class Devices : List<Device>
        {
            /// <summary>
            /// Returns false and adds nothing when the handle is already listed, so repeated
            /// reports never create duplicates.
            /// </summary>
            public bool Add(byte devicehandle)
            {
                if (this.Where(p => p.DeviceHandle == devicehandle).Count() == 0)
                {
                    this.Add(new Device() { DeviceHandle = devicehandle });
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Returns true after updating a single match and false when there is none. More than
            /// one entry with the handle throws.
            /// </summary>
            public bool SetIsOkay(byte devicehandle, bool isokay)
            {
                var deviceSearch = this.Where(p => p.DeviceHandle == devicehandle);
                if (deviceSearch.Count() == 1)
                {
                    deviceSearch.First().IsOkay = isokay;
                    return true;
                }
                if (deviceSearch.Count() > 1)
                    throw new Exception("Mehrere Eintrge mit dem selben Handle in Liste");
                return false;
            }
        }

    }
}
