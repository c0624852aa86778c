/*
 * Maps the logger's menu commands to handlers, routes incoming CAN frames to per-device AJ71
 * protocol instances, and exports logged rows to a file. Connect takes the adapter handle and baud
 * rate from the command's value dictionary and stores them before connecting. Frames are split by
 * CAN id into an outgoing and an incoming direction. Each direction keeps, per device address, a
 * generated data processor id and a started ProtocolAj71 bound to it. Payloads are then raised
 * through DataInEvent under that id.
 */
namespace LANRITRO.PlugIn.PcanUsbLogger
{
    using LANRITRO.Base;
    using LANRITRO.Base.ExtensionMethods;
    using LANRITRO.IO;
    using LANRITRO.IO.Interfaces;
    using LANRITRO.IO.Protocols.AJ71;
    using LANRITRO.PlugIn.Base;
    using LANRITRO.UI;
    using log4net;
    using MahApps.Metro.IconPacks;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Windows.Controls.Primitives;

    public partial class UserInterface : BaseUserInterface, IDataInEventPublisher
    {

        /// <summary>
        /// The base entries are set up first, so the assignments below add these commands or
        /// replace base handlers for the same keys.
        /// </summary>
        protected override void InitDictCommandAction()
        {
            base.InitDictCommandAction();
            // Commands come on a worker; export and reset read and change the lists and the tab,
            // which belong to the UI thread.
            this.DictCommandAction[Key.LoggerCanExport] = e => this.Dispatcher.Invoke(() => this.ProcessCommandEventExport(e));
            this.DictCommandAction[Key.LoggerCanReset] = e => this.Dispatcher.Invoke(() => this.ProcessCommandEventReset(e));
            // These two handlers are stored without a Dispatcher wrapper, so they run on whichever
            // thread delivers the command.
            this.DictCommandAction[LANRITRO.UI.Key.Command.Connect] = this.ProcessCommandConnect;
            this.DictCommandAction[LANRITRO.UI.Key.Command.DeConnect] = this.ProcessCommandDeConnect;
        }

        /// <summary>
        /// The menu's Connect carries the adapter and baud rate chosen as the command's value.
        /// </summary>
        private void ProcessCommandConnect(EventArgs e)
        {
            var dict = e.GetDictionary().TryGetObject(LANRITRO.Base.Key.Value) as Dictionary<string, object>;
            var baudRate = dict.TryGetInt(LANRITRO.Base.Key.BaudRate);
            var deviceHandle = dict.TryGetByte(LANRITRO.Base.Key.DeviceHandle);
            // If either value is missing, the command is ignored and the current settings stay
            // unchanged. Otherwise both are stored before Connect, which reads them.
            if ((deviceHandle != null) && (baudRate != null)) {
                this.DeviceHandle = (byte)deviceHandle;
                this.BaudRate = (int)baudRate;
                this.Connect();
            }
        }

        private void ProcessCommandDeConnect(EventArgs e)
        {
            this.Disconnect();
        }



        /// <summary>
        /// Needs an id, a length and raw bytes, or the frame is dropped. An id equal to
        /// CanIndexPlvcDataOut goes to the outgoing branch. Ids from CanIndexPlvcDataInBase through
        /// that base plus 16 go to the incoming branch. Any other id is ignored.
        /// </summary>
        private void ProcessDataInAj71(Dictionary<string, Object> dict)
        {
            var id = dict.TryGetUInt(LANRITRO.Base.Key.Id);
            var len = dict.TryGetByte(LANRITRO.Base.Key.Length);
            var data = dict.AsListByte(LANRITRO.Base.Key.RawData);
            if ((id != null) && (data != null) && (len != null)) {
                if ((int)id == this.CanIndexPlvcDataOut) {
                    // The last of the len bytes holds the device identifier and is cut from the
                    // payload. For example, len 8 gives payload bytes 0 to 6, and devAddr is byte
                    // 7 minus DataOutPlvcBaseIdentifier. GetRange throws if len is 0 or larger
                    // than data's count.
                    var newData = data.GetRange(0, (int)len - 1);
                    var devAddr = data[(int)len - 1] - this.DataOutPlvcBaseIdentifier;
                    if (this.dictPlvcDataOutIdDataProcessor == null) {
                        this.dictPlvcDataOutIdDataProcessor = new Dictionary<int, String>();

                    }
                    // The GUID is made once per address and then kept, so every later frame from
                    // that device carries the same processor id.
                    if (this.dictPlvcDataOutIdDataProcessor.ContainsKey(devAddr) == false) {
                        this.dictPlvcDataOutIdDataProcessor[devAddr] = Guid.NewGuid().ToString();
                    }

                    if (this.dictPlvcDataOutProtocolAj71 == null) {
                        this.dictPlvcDataOutProtocolAj71 = new Dictionary<int, ProtocolAj71>();
                    }
                    // A protocol is built only for an address it has not seen before. It is given
                    // the address's id, subscribed and started before the first payload for it is
                    // raised below.
                    if (this.dictPlvcDataOutProtocolAj71.ContainsKey(devAddr) == false) {
                        var protocolAj71 = new ProtocolAj71();
                        protocolAj71.IdDataProcessor = this.dictPlvcDataOutIdDataProcessor[devAddr];
                        protocolAj71.SetEventPublisher((IDataInEventPublisher)this);
                        protocolAj71.DataInEvent += this.EventHandler_ProtocolAj71_DataInEvent;
                        protocolAj71.Start();
                        this.dictPlvcDataOutProtocolAj71[devAddr] = protocolAj71;
                    }
                    // The data processor of the device and direction sends the stripped
                    // payload, in order, to the protocol that takes its data.
                    this.DataInEvent?.Invoke(new DataProcessorId(this.dictPlvcDataOutIdDataProcessor[devAddr]), new EventArgsDataInOut(this, newData.ToArray()));


                } else if ((((int)id) >= this.CanIndexPlvcDataInBase) &&
                        (((int)id) <= (this.CanIndexPlvcDataInBase + 16))) {
                    // Here the whole frame is payload and the address comes from the id offset.
                    // For example, id = CanIndexPlvcDataInBase + 3 gives devAddr 3. Valid
                    // addresses run from 0 through 16.
                    var newData = data;
                    var devAddr = (int)id - (int)this.CanIndexPlvcDataInBase;

                    // These dictionaries are separate from the outgoing ones, so one device
                    // address gets a distinct processor id and protocol for each direction.
                    if (this.dictPlvcDataInIdDataProcessor == null) {
                        this.dictPlvcDataInIdDataProcessor = new Dictionary<int, String>();
                    }

                    if (this.dictPlvcDataInIdDataProcessor.ContainsKey(devAddr) == false) {
                        this.dictPlvcDataInIdDataProcessor[devAddr] = Guid.NewGuid().ToString();
                    }

                    if (this.dictPlvcDataInProtocolAj71 == null) {
                        this.dictPlvcDataInProtocolAj71 = new Dictionary<int, ProtocolAj71>();
                    }


                    if (this.dictPlvcDataInProtocolAj71.ContainsKey(devAddr) == false) {
                        var protocolAj71 = new ProtocolAj71();
                        protocolAj71.IdDataProcessor = this.dictPlvcDataInIdDataProcessor[devAddr];
                        protocolAj71.SetEventPublisher((IDataInEventPublisher)this);
                        protocolAj71.DataInEvent += this.EventHandler_ProtocolAj71_DataInEvent;
                        protocolAj71.Start();
                        this.dictPlvcDataInProtocolAj71[devAddr] = protocolAj71;
                    }
                    this.DataInEvent?.Invoke(new DataProcessorId(this.dictPlvcDataInIdDataProcessor[devAddr]), new EventArgsDataInOut(this, newData.ToArray()));

                }

            }
        }

        #region Methods


        /// <summary>
        /// Copies the logged rows and queues OpenData on the dispatcher with a time-stamped file
        /// name.
        /// </summary>
        public void ProcessCommandEventExport(EventArgs e)
        {
            this.Log.Debug($"Id({this.Id}) start");
            string filename;
            List<ListElement> data;
            lock (this.Data) {
                if (this.Data != null) {
                    // The copy is taken inside the lock, so OpenData gets a snapshot that later
                    // logging cannot change.
                    data = new List<ListElement>(this.Data);
                    // For example, a time of 09:05:03 gives LanritroCanLog_09_05_03.txt. Only the
                    // time of day is used, so exports at the same second on different days get the
                    // same name.
                    filename = "LanritroCanLog_" +
                        DateTime.Now.Hour.ToString("D2") + "_" +
                        DateTime.Now.Minute.ToString("D2") + "_" +
                        DateTime.Now.Second.ToString("D2") + ".txt";
                    // BeginInvoke returns without waiting, so the end message is logged before
                    // OpenData runs.
                    this.Dispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.Normal,
                        new ThreadStart(() => { this.OpenData(filename, data); }));
                }
            }
            this.Log.Debug($"Id({this.Id}) end");
        }


        #endregion region Methods
    }
}
