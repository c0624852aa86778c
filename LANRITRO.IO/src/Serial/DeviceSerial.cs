/*
 * Drives one serial port as an I/O device. Open builds a SerialPort from the configuration, and
 * each DataReceived releases SemaphoreDataIn so that the worker runs OnDataIn, which reads
 * whatever is buffered. ProcessDataOut writes outgoing data, and both directions count bytes and
 * calls for ProcessDataCounter. Each timeout updates the counters, reports the status, and reopens
 * a closed port at most once per ReOpenInterval ms. A configuration update that names a different
 * port closes the port, copies the new settings, saves them, and reopens.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using LANRITRO.Base;
using LANRITRO.IO.Interfaces;

// ReSharper disable once CheckNamespace
namespace LANRITRO.IO.Serial
{
    public class DeviceSerial : IoDeviceOutputInputBase
    {
        private SerialPort serialPort;

        /// <summary>
        /// Started when the device is constructed, so the first reopen check can pass as soon as
        /// ReOpenInterval ms have gone by.
        /// </summary>
        private readonly Stopwatch stopwatchReopen = Stopwatch.StartNew();

        #region Model Specific Variables/Properties

        private IConfigurationSerial configuration;
        public IConfigurationSerial Configuration
        {
            get { return configuration; }
            set
            {
                if (configuration != value)
                {
                    configuration = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ConnectionType
        {
            get { return "Serial"; }
        }

        public string PortName
        {
            get { return Configuration?.PortName; }
        }

        /// <summary>
        /// Given in milliseconds and compared with stopwatchReopen. At the default of 0, every
        /// timeout retries a closed port.
        /// </summary>
        private int reOpenInterval;
        public int ReOpenInterval
        {
            get { return reOpenInterval; }
            set
            {
                if (reOpenInterval != value)
                {
                    reOpenInterval = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Bytes and call counts for each direction build up here and are handed by ref to
        /// ProcessDataCounter on each timeout.
        /// </summary>
        private DateTime dataCounterRxDateTime;
        private long dataCounterRx;
        private long dataCounterRxMessages;
        private DateTime dataCounterTxDateTime;
        private long dataCounterTx;
        private long dataCounterTxMessages;

        #endregion

        #region Constructor

        public DeviceSerial(IConfigurationSerial configuration) : base(configuration)
        {
            Configuration = configuration;
        }

        #endregion
        #region Thread Methods

        protected override void Open()
        {
            if (Configuration == null)
                return;

            // Without a port name no SerialPort is created. serialPort stays null, and the device
            // is reported as Ready instead of Running.
            if (string.IsNullOrEmpty(Configuration.PortName))
                return;
            
            serialPort = new SerialPort
            {
                PortName = Configuration.PortName,
                BaudRate = Configuration.BaudRate,
                Parity = Configuration.Parity,
                Handshake = Configuration.Handshake,
                StopBits = Configuration.StopBits,
                DataBits = Configuration.DataBits
            };

            // The worker reads the port (OnDataIn) when the port tells that data came in.
            serialPort.DataReceived += (sender, e) => SemaphoreDataIn.Release();

            // If Open throws, serialPort stays assigned but closed, and the reopen check in
            // ProcessTimeout treats that the same as having no port.
            serialPort.Open();
        }

        protected override void Close()
        {
            if ((serialPort != null) && (serialPort.IsOpen))
                serialPort.Close();
            // Always set to null, so the next Open builds a new SerialPort from the current
            // configuration.
            serialPort = null;
        }


        protected override void ProcessDataOut(object sender, EventArgs e)
        {
            var eventArgsDataInOut = e as EventArgsDataInOut;
            if (eventArgsDataInOut?.Data == null)
                return;

            // While the port is closed, outgoing data is dropped and not counted.
            if ((serialPort == null) || (!serialPort.IsOpen))
                return;

            try
            {
                serialPort.Write(eventArgsDataInOut.Data, 0, eventArgsDataInOut.Data.Length);
                
                // Counted only after Write returns, so a write that throws is logged and left out
                // of the totals.
                dataCounterTx += eventArgsDataInOut.Data.Length;
                dataCounterTxMessages++;
            }
            catch (Exception ex)
            {
                log.Error(Name, ex);
            }
        }

        protected override void OnDataIn()
        {
            if ((serialPort == null) || (!serialPort.IsOpen))
                return;
            try
            {
                // Takes only the bytes buffered at this moment. With 12 bytes waiting, one call
                // reads 12, adds 12 to dataCounterRx and 1 to dataCounterRxMessages.
                var size = serialPort.BytesToRead;
                var data = new byte[size];
                var bytesRead = serialPort.Read(data, 0, data.Length);
                if (bytesRead != data.Length)       // может такого-то и не будет
                    Array.Resize(ref data, bytesRead);

                dataCounterRx += bytesRead;
                dataCounterRxMessages++;

                OnDataIn(data, bytesRead);
            }
            catch (Exception ex)
            {
                log.Error(Name, ex);
            }
        }

        protected override void ProcessTimeout()
        {
            ProcessDataCounterRx();
            ProcessDataCounterTx();
            ProcessStatus();

            // The stopwatch restarts before Close and Open, so an Open that fails still waits a
            // full interval before the next try. An open port is never touched here.
            if ((stopwatchReopen.ElapsedMilliseconds >= ReOpenInterval) &&
                ((serialPort == null) || (!serialPort.IsOpen)))
            {
                stopwatchReopen.Restart();
                Close();
                Open();
            }
        }

        protected override string StatusToString()
        {
            return $"{Name} {PortName}";
        }


        private void ProcessDataCounterRx()
        {
            ProcessDataCounter(nameof(DataCounterRx), ref dataCounterRxDateTime, ref dataCounterRx, ref dataCounterRxMessages);
        }

        private void ProcessDataCounterTx()
        {
            ProcessDataCounter(nameof(DataCounterTx), ref dataCounterTxDateTime, ref dataCounterTx, ref dataCounterTxMessages);
        }
        
        protected void ProcessStatus()
        {
            var status = (string)Status.Message;
            if (status == Running || status == Ready)
            {
                // Running is reported as Ready while the port is closed, so the status shows that
                // no data can be moved, and as Running again once the port is open.
                status = ((serialPort == null) || (!serialPort.IsOpen)) ? Ready : Running;
            }

            // Reported on every timeout. Statuses other than Running and Ready pass through
            // unchanged.
            OnStatusChanged(status);
        }

        #endregion

        protected override void ProcessUpdateConfiguration(IConfiguration configuration, EventHandler eventHandler)
        {
            if (configuration == null)      // сбросить
            {
                // Clearing the port name before Open makes Open return without a port, so a reset
                // leaves the device closed once the emptied settings have been saved.
                Close();

                var currentSerial = Configuration as IConfigurationSerial;
                if (currentSerial != null)
                    currentSerial.PortName = null;

                var file = new FileConfiguration(ManagerConfiguration);
                file.UpdateData(eventHandler);
                
                Open();
                return;
            }

            var c = configuration as IConfigurationSerial;
            if (c == null)          // не может быть, но перепроверимся
                return;

            // A current configuration that is not serial leaves portChanged false, and the update
            // goes to the base handling.
            var portChanged = false;
            var configurationSerial = Configuration as IConfigurationSerial;
            if (configurationSerial != null)
            {
                if (configurationSerial.PortName != c.PortName)         // если com-порт не тот, то открываем на нем
                    portChanged = true;
            }

            // With the same port the base applies the update. For a move from COM3 to COM4, the
            // port is closed, the new values are copied into the existing configuration object (so
            // DeviceManagerSerial now finds this device under COM4), the settings are saved, and
            // the port is reopened on COM4.
            if (!portChanged)
                base.ProcessUpdateConfiguration(configuration, eventHandler);
            else
            {
                Close();

                c.CopyTo(Configuration);
                var file = new FileConfiguration(ManagerConfiguration);
                file.UpdateData(eventHandler);

                Open();
            }
        }
    }
}
