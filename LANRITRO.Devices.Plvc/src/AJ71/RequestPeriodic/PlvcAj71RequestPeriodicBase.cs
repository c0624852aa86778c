using System;
using System.Collections.Generic;
using System.Linq;
using LANRITRO.Base;
using LANRITRO.Devices.Plvc.Configuration;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.IO.Protocols.AJ71;
using log4net;

namespace LANRITRO.Devices.Plvc.AJ71.RequestPeriodic
{
    /// <summary>
    /// A PLVC controller spoken to with AJ71 requests: reads (one or several addresses), periodic
    /// reads the controller then sends by itself, and writes. Each request carries a header
    /// counter that its answer repeats; a request without answer within its time makes the data
    /// invalid and the error Timeout.
    /// </summary>
    public abstract class PlvcAj71RequestPeriodicBase : PlvcBase
    {
        /// <summary>
        /// How long an answer may take when the parameter names no timeout.
        /// </summary>
        public static int AnswerTimeoutInMs = 1000;

        /// <summary>
        /// The periodic read speed when the caller gives none (in 10 ms).
        /// </summary>
        public static byte SpeedDefault = 10;

        private static readonly ILog log = LogManager.GetLogger(typeof(PlvcAj71RequestPeriodicBase));

        private class Request
        {
            public List<DeviceDatum> Datums;
            public short[] Values;
            public DateTime DateTime = DateTime.Now;
            public int TimeoutInMs;
            public bool IsIdentification;
        }

        private readonly Dictionary<byte, Request> requests = new Dictionary<byte, Request>();
        private byte headerCounter;
        private List<DeviceDatum> periodicDatums = new List<DeviceDatum>();
        private byte periodicSpeed;

        /// <summary>
        /// The header counter of the last periodic start or stop; the periodic answers carry the
        /// counter of the start they answer.
        /// </summary>
        private byte periodicCounter;

        protected PlvcAj71RequestPeriodicBase(ConfigurationPlvc configuration)
        {
            SetConfiguration(configuration);
            Type = Key.ProtocolType.Aj71RequestPeriodic;
            Protocol = new ProtocolAj71();
        }

        /// <summary>
        /// Header counters run from ProtocolAj71.HeaderCounterMin to HeaderCounterMax and start
        /// again.
        /// </summary>
        private byte NextHeaderCounter()
        {
            lock (requests)
                return headerCounter = headerCounter < ProtocolAj71.HeaderCounterMin || headerCounter >= ProtocolAj71.HeaderCounterMax
                    ? ProtocolAj71.HeaderCounterMin
                    : (byte)(headerCounter + 1);
        }

        /// <summary>
        /// Whether every request sent (a periodic stop too) has its answer or was given up.
        /// </summary>
        internal bool IsAnswered
        {
            get
            {
                lock (requests)
                    return requests.Count == 0;
            }
        }

        private void Send(IFrame frame, Request request, byte counter)
        {
            if (request != null)
                lock (requests)
                    requests[counter] = request;
            Send(ProtocolAj71.GetBytesToSend(frame).ToArray());
        }

        /// <summary>
        /// The datum of a parameter, or for one the device data do not hold (e.g. a command's)
        /// a datum from the catalogue.
        /// </summary>
        private DeviceDatum GetDatum(string paramName)
        {
            DeviceDatum datum = DeviceData.Get(paramName);
            if (datum != null)
                return datum;
            DeviceParameter parameter = DeviceParameters.FirstOrDefault(p => p.ParamName == paramName);
            return parameter?.AJ71_Index == null ? null : new DeviceDatum { ParamName = paramName, Address = parameter.AJ71_Index.Value };
        }

        private List<DeviceDatum> GetDatums(IEnumerable<string> paramNames)
        {
            var datums = new List<DeviceDatum>();
            foreach (string name in paramNames)
            {
                DeviceDatum datum = GetDatum(name);
                if (datum == null || datum.Address < 0)
                    log.Warn($"{Id}: {name} has no AJ71 address");
                else
                    datums.Add(datum);
            }
            return datums;
        }

        /// <summary>
        /// Reads the named parameters, one read per run of consecutive addresses. (A read-multi
        /// would carry them in one request, but FrameReadMulti writes its length over the header
        /// counter, so its answer could not be told apart.)
        /// </summary>
        protected override void GetData(Dictionary<string, object> dict)
        {
            List<DeviceDatum> datums = GetDatums(dict.Keys.Where(k => k != "Sender")).OrderBy(d => d.Address).ToList();
            bool isIdentification = datums.Any(d => d.ParamName == Key.ParamNames.BaseDevice);
            while (datums.Count > 0)
            {
                int count = 1;
                while (count < datums.Count && count < 127 && datums[count].Address == datums[0].Address + count)
                    count++;
                List<DeviceDatum> run = datums.GetRange(0, count);
                datums.RemoveRange(0, count);
                byte counter = NextHeaderCounter();
                var request = new Request
                {
                    Datums = run,
                    TimeoutInMs = run.Max(d => d.TimeoutInMs) > 0 ? run.Max(d => d.TimeoutInMs) : AnswerTimeoutInMs,
                    // The identification is done once its last read is answered.
                    IsIdentification = isIdentification && datums.Count == 0,
                };
                Send(FrameRead.Get(counter, (ushort)run[0].Address, (byte)count), request, counter);
            }
        }

        /// <summary>
        /// Writes the named raw values, one write per parameter; the acknowledge sets the value.
        /// </summary>
        protected override void SetData(Dictionary<string, object> dict)
        {
            foreach (var item in dict)
            {
                DeviceDatum datum = GetDatum(item.Key);
                if (datum == null || datum.Address < 0 || !(item.Value is short value))
                {
                    log.Warn($"{Id}: {item.Key} = {item.Value} not written");
                    continue;
                }
                byte counter = NextHeaderCounter();
                Send(FrameWrite.Get(counter, (ushort)datum.Address, new List<short> { value }),
                    new Request { Datums = new List<DeviceDatum> { datum }, Values = new[] { value }, TimeoutInMs = AnswerTimeoutInMs }, counter);
            }
        }

        /// <summary>
        /// Starts the periodic read of the named parameters, or stops it when none is named.
        /// </summary>
        protected override void ProcessReadPeriodicStart(List<string> paramnames, int? speed)
        {
            byte counter = periodicCounter = NextHeaderCounter();
            if (paramnames == null || paramnames.Count == 0)
            {
                periodicDatums = new List<DeviceDatum>();
                Send(new FrameReadPeriodicStop(counter), new Request { Datums = new List<DeviceDatum>(), TimeoutInMs = AnswerTimeoutInMs }, counter);
                return;
            }
            periodicDatums = GetDatums(paramnames);
            periodicSpeed = (byte)(speed ?? SpeedDefault);
            Send(FrameReadPeriodicStart.Get(counter, periodicSpeed, periodicDatums.Select(d => (ushort)d.Address).ToList()), null, counter);
        }

        /// <summary>
        /// Answers: values of a read or of the periodic read (those of the current start only),
        /// acknowledges of writes.
        /// </summary>
        protected override void ProcessDataIn(object sender, EventArgs e)
        {
            IFrame frame = (e as ObjectEventArgs)?.Object as IFrame;
            if (frame == null)
                return;
            OnMessageCounterRxChanged();
            switch (frame)
            {
                case FrameAnswer answer:
                    ProcessAnswer(answer.HeaderCounter, answer.Data);
                    break;
                case FrameReadPeriodicAnswer periodic when periodic.Bytes[FrameBase.IndexByteHeaderCounter] == periodicCounter:
                    for (int i = 0; i < periodic.Data.Count && i < periodicDatums.Count; i++)
                        SetValueRead(periodicDatums[i], periodic.Data[i]);
                    break;
                case FrameAcknowledge acknowledge:
                    Request request = TakeRequest(acknowledge.HeaderCounter);
                    if (request?.Values != null)
                        for (int i = 0; i < request.Datums.Count; i++)
                            if (DeviceData.Contains(request.Datums[i]))
                            {
                                // A write acknowledged is told also when the data held its value.
                                bool isHeld = Equals(request.Datums[i].Value, request.Values[i]);
                                SetValueRead(request.Datums[i], request.Values[i]);
                                request.Datums[i].Change(isHeld);
                            }
                    break;
                default:
                    log.Debug($"{Id}: {frame.GetType().Name} not taken: {frame}");
                    break;
            }
        }

        private Request TakeRequest(byte counter)
        {
            lock (requests)
            {
                if (!requests.TryGetValue(counter, out Request request))
                    return null;
                requests.Remove(counter);
                return request;
            }
        }

        private void ProcessAnswer(byte counter, List<short> data)
        {
            Request request = TakeRequest(counter);
            if (request == null)
                return;
            if (data.Count < request.Datums.Count)
            {
                log.Warn($"{Id}: answer {counter} holds {data.Count} of {request.Datums.Count} values");
                Error = DeviceError.Communication;
                return;
            }
            for (int i = 0; i < request.Datums.Count; i++)
                SetValueRead(request.Datums[i], data[i]);
            if (request.IsIdentification)
                ProcessIdentifyAnswer();
        }

        /// <summary>
        /// Requests not answered in time: their data become invalid and the error Timeout.
        /// </summary>
        protected override void ProcessTimeout()
        {
            base.ProcessTimeout();
            List<Request> late;
            lock (requests)
            {
                late = requests.Where(p => (DateTime.Now - p.Value.DateTime).TotalMilliseconds > p.Value.TimeoutInMs).Select(p => p.Value).ToList();
                foreach (var key in requests.Where(p => late.Contains(p.Value)).Select(p => p.Key).ToList())
                    requests.Remove(key);
            }
            foreach (Request request in late)
            {
                log.Warn($"{Id}: no answer for {string.Join(", ", request.Datums.Select(d => d.ParamName))}");
                Error = DeviceError.Timeout;
                foreach (DeviceDatum datum in request.Datums.Where(d => d.IsValid))
                {
                    datum.IsValid = false;
                    datum.Change(true);
                }
            }
        }

        /// <summary>
        /// Sends the command of the catalogue: its values written to its parameter.
        /// </summary>
        private void SendCommand(string identifier)
        {
            DeviceCommand command = DeviceCommands.Get(identifier);
            if (command == null || command.Values.Length == 0)
            {
                log.Warn($"{Id}: command {identifier} not in the catalogue");
                return;
            }
            SetData(new Dictionary<string, object> { { command.ParamName, command.Values[0] } });
        }

        protected override void ProcessSaveToEeprom() => SendCommand(Key.Command.Identifiers.SaveToEeprom);

        protected override void ProcessResetHard() => SendCommand(Key.Command.Identifiers.ResetHard);

        protected override void ProcessDisablePlcProgramExecution() => SendCommand(Key.Command.Identifiers.PlcProgramDisable);

        protected override void ProcessEnablePlcProgramExecution() => SendCommand(Key.Command.Identifiers.PlcProgramEnable);

        /// <summary>
        /// Restarts the protocol: open requests are dropped and a running periodic read is asked
        /// for again.
        /// </summary>
        protected override void ProcessResetSoft()
        {
            lock (requests)
                requests.Clear();
            if (periodicDatums.Count > 0)
                ProcessReadPeriodicStart(periodicDatums.Select(d => d.ParamName).ToList(), periodicSpeed);
        }

        /// <summary>
        /// Stopping the device ends its periodic read.
        /// </summary>
        protected override void ProcessStopTerminal()
        {
            ProcessReadPeriodicStart(null, null);
        }
    }
}
