/*
 * Runs one PLVC at runtime on top of BaseObjectImplementation. Client commands such as start,
 * stop, resets, periodic reads, datum setters and identify are logged. Each is then either written
 * as a protocol request built by PlcProcessingPipelineData for the current IOProtocol, or passed
 * to the device implementations through DeviceCall. When the base creates a device implementation,
 * its counter, data and identification events are hooked so that the manager raises them as its
 * own. Process, driven by the base loop, initialises once, waits for the device with the manager's
 * id to be ready, has the configuration read, then updates that device under a mutex on each tick.
 * The periodicReads table is shared by the read calls, the identification handler, SetProtocol and
 * the client timeout, and each of them checks it before acting.
 */
using LANRITRO.Base.Interfaces;
using LANRITRO.Devices.Interfaces;
using LANRITRO.Devices.Interfaces.Plvc;
using LANRITRO.Devices.Plvc.Configuration;
using LANRITRO.IO;
using LANRITRO.IO.Interfaces;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LANRITRO.Devices.Plvc
{
  /// <summary>
  /// PLVC-manager representing PLVC object at runtime
  /// </summary>
  public class PlvcManager : BaseObjectImplementation
  {
    #region Public members

    /// <summary>
    /// The manager of the PLVC of the device id (one per PLVC, made when first asked for), which
    /// its device item starts and its screens and menus use.
    /// </summary>
    public static PlvcManager Of(string deviceid) => LANRITRO.Base.Pool<PlvcManager>.Get(deviceid);

    /// <summary>
    /// Raised when a device implementation reports that its received-data counter changed; the
    /// handler below is the one that ProcessDeviceImplementationCreated subscribes to each device.
    /// </summary>
    public event EventHandler DataCounterRxChanged;
    protected void EventHandler_DataCounterRxChanged(object sender, EventArgs e)
    {
      OnDataCounterRxChanged();
    }
    private void OnDataCounterRxChanged()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDataCounterRxChanged", null);
      // With no subscriber nothing is raised; the sender passed on is the manager, not the device
      // that reported the change, so subscribers cannot tell devices apart from it.
      DataCounterRxChanged?.Invoke(this, new EventArgs());
    }
    /// <summary>
    /// Same forwarding as the receive counter, for the transmitted-data counter of a device
    /// implementation.
    /// </summary>
    public event EventHandler DataCounterTxChanged;
    protected void EventHandler_DataCounterTxChanged(object sender, EventArgs e)
    {
      OnDataCounterTxChanged();
    }
    private void OnDataCounterTxChanged()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDataCounterTxChanged", null);
      // Sender is the manager and the arguments are empty, so listeners must read the counter
      // value from elsewhere.
      DataCounterTxChanged?.Invoke(this, new EventArgs());
    }
    /// <summary>
    /// Forwarded from each device implementation's received-message counter, wired in
    /// ProcessDeviceImplementationCreated and unwired on destruction.
    /// </summary>
    public event EventHandler MessageCounterRxChanged;
    protected void EventHandler_MessageCounterRxChanged(object sender, EventArgs e)
    {
      OnMessageCounterRxChanged();
    }
    private void OnMessageCounterRxChanged()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnMessageCounterRxChanged", null);
      MessageCounterRxChanged?.Invoke(this, new EventArgs());
    }
    /// <summary>
    /// Forwarded from each device implementation's transmitted-message counter; it is raised under
    /// the manager's name, like the other three counters.
    /// </summary>
    public event EventHandler MessageCounterTxChanged;
    protected void EventHandler_MessageCounterTxChanged(object sender, EventArgs e)
    {
      OnMessageCounterTxChanged();
    }
    private void OnMessageCounterTxChanged()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnMessageCounterTxChanged", null);
      MessageCounterTxChanged?.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// Stores the callback and the sender for later use, then asks the base for the devices
    /// supported by the protocol type; SetProtocol calls this method again with the same sender and
    /// callback to switch type.
    /// </summary>
    public void GetId(string sender, string type, ConfigurationPlvc configuration, EventHandler eventHandler)
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("GetId", new Tuple<string, object>[3]
      {
        new Tuple<string, object>("sender", sender),
        new Tuple<string, object>("type", type),
        new Tuple<string, object>("configuration", configuration)
      });
      // The callback is kept in the base so that SetProtocol can hand the same one back on its own
      // GetId call.
      base.EventHandler = eventHandler;
      // The remembered sender is reused by SetProtocol both for GetId and for Start.
      this.sender = sender;
      // The return value of the lookup is not kept here; only the call itself matters to this
      // method.
      _ = GetSupportedDevices(type, Id, configuration);
      // OnGetRequested only writes a debug log.
      OnGetRequested();
    }

    /// <summary>
    /// The device implementation of the protocol (one of Key.ProtocolType) takes the link over, as
    /// a screen's session needs it (the terminal, a binary transfer) and the periodic read after
    /// it: once the device running has done what it was asked, the link of the configuration kept
    /// is connected anew and the device of the protocol started; it returns once that device is
    /// ready (its link connected), so that what is sent next is not lost, or after 2 s.
    /// </summary>
    public void SetProtocol(string deviceid, string type)
    {
      // The controller stops its periodic answers, and the AJ71 device takes the stop's
      // acknowledge, before the device gives up the link.
      if (periodicReads.Count > 0)
        OnReadPeriodicStop();
      // Each device that is a PlvcBase gets up to 1000 ms to finish the messages it has in flight;
      // for any other implementation the cast yields null and the call is skipped.
      DeviceCall(d => (d as PlvcBase)?.WaitForMessagesDone(1000));
      // Waits at most 1000 ms until no created device is an AJ71 periodic-request device with
      // IsAnswered false; SpinUntil returns false on timeout without throwing, so the switch goes
      // on either way.
      SpinWait.SpinUntil(() => !DeviceImplementationCreated(d => d is AJ71.RequestPeriodic.PlvcAj71RequestPeriodicBase { IsAnswered: false }), 1000);
      // The link is dropped before the protocol type changes and connected again only after it, so
      // the old device's traffic and the new device's traffic do not share one connection.
      DisconnectFromIoEndpoint(deviceid);
      // No configuration is passed, and GetId does not assign the configuration field, so the
      // configuration kept stays in use; only the type and the supported devices change.
      GetId(sender, type, null, base.EventHandler);
      ConnectToIoEndpoint(deviceid);
      // Start logs a warning and does nothing while any device implementation exists, so this call
      // builds the pipeline only when the steps above left none.
      Start(deviceid, sender);
      // Polls up to 2000 ms for the device with the manager's id to report Ready; on timeout the
      // method still returns, with that device possibly not ready.
      SpinWait.SpinUntil(() => DeviceImplementationCreated((IDevicePlvc d) => d.Id == id && d.Ready), 2000);
    }

    public void Start(string deviceid, string idsender)
    {
      // Both predicates accept everything, so this only asks whether any device implementation
      // exists; a second Start is a no-op apart from the warning.
      if (DeviceImplementationCreated((IDevicePlvc d) => true, (IDevicePlvc c) => true))
      {
        ((IFunctionLoggingConsoleWarning)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleWarning("Device was already created", null);
        return;
      }
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("Start called", null);
      // The lookup runs under addIoEndpointMutex, the mutex also held while building the pipeline
      // below and while removing the endpoint on client timeout, so these steps do not interleave.
      addIoEndpointMutex.WaitOne();
      bool pipelineMissing = GetRxPipeline("PLVC_MANAGER") == null || GetTxPipeline("PLVC_MANAGER") == null;
      addIoEndpointMutex.ReleaseMutex();
      // Both the receive and the transmit pipeline named PLVC_MANAGER must exist; if either is
      // missing, the IO port has not finished adding them, nothing is created, and the caller is
      // told to try later.
      if (pipelineMissing)
      {
        ((IFunctionLoggingConsoleError)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleError("Adding TRx pieline of IO port is slow, try it later", null);
        return;
      }

      addIoEndpointMutex.WaitOne();
      // Builds the PLC processing pipeline on top of the two PLVC_MANAGER pipelines just found.
      CreatePlcProcessingPipeline("PLVC_MANAGER");
      addIoEndpointMutex.ReleaseMutex();
      // OnStartRequested only logs; the work of starting is the pipeline creation above.
      OnStartRequested();
    }
    public void Stop(string deviceid, string idsender)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("Stop called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // Stopping only writes the set-idle request through OnStopRequested; the device
      // implementation, the pipelines and the link stay as they are.
      OnStopRequested();
    }
    public void StopTerminal(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("StopTerminal called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // Writes the same set-idle request as Stop; the two differ only in what they log.
      OnStopTerminalRequested();
    }

    /// <summary>
    /// Raised when a PlvcBase device reports changed data, and also after the manager itself clears
    /// or resets device data.
    /// </summary>
    public event EventHandler DeviceDataChanged;
    private void EventHandler_DeviceDataChanged(object sender, EventArgs e)
    {
      OnDeviceDataChanged();
    }
    private void OnDeviceDataChanged()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDeviceDataChanged", null);
      // The sender is the manager, and the arguments are empty.
      this.DeviceDataChanged?.Invoke(this, new EventArgs());
    }
    public void ClearDeviceData(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("ClearDeviceData called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // Clears the data of the manager's own device implementation and then announces the change;
      // see OnDeviceDataClearEvent.
      OnDeviceDataClearEvent();
    }
    /// <summary>
    /// Forwarded from PlvcBase devices only; other IDevicePlvc implementations have no such event
    /// hooked.
    /// </summary>
    public event EventHandler DeviceDatumValueChanged;
    private void EventHandler_DeviceDatumValueChanged(object sender, EventArgs e)
    {
      OnDeviceDatumValueChanged();
    }
    private void OnDeviceDatumValueChanged()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDeviceDatumValueChanged", null);
      this.DeviceDatumValueChanged?.Invoke(this, new EventArgs());
    }
    public void ClearQueueDataOut(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("ClearQueueDataOut called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // Drops the requests waiting in the transmit pipeline; device data is not touched.
      OnClearDataOutEvent();
    }
    private void EventHandler_DataOutClearEvent(object sender, EventArgs e)
    {
      OnClearDataOutEvent();
    }
    private void OnClearDataOutEvent()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDataOutClearEvent", null);
      // ioPortLock serialises access to the transmit queue with OnResetEvent, which clears the
      // same queue.
      lock (ioPortLock)
      {
        // TryGetTxPipeline together with the null-conditional makes this a no-op when the pipeline
        // does not exist yet, for example before Start.
        TryGetTxPipeline("PLVC_MANAGER")?.ClearDataOut();
      }
    }
    private void EventHandler_DeviceDataClearEvent(object sender, EventArgs e)
    {
      OnDeviceDataClearEvent();
    }
    private void OnDeviceDataClearEvent()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDeviceDataClearEvent", null);
      // Only device implementations whose Id equals the manager's id are cleared, and afterwards
      // subscribers are told that the data changed.
      ClearDeviceData((IDevicePlvc d) => d.Id == id);
      OnDeviceDataChanged();
    }
    /// <summary>
    /// Indicates reset requested
    /// </summary>
    public void Reset(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("Reset called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // A reset clears the outgoing queue and every listed device's data and error, then puts the
      // device idle; see OnResetEvent.
      OnResetEvent();
    }
    private void EventHandler_ResetEvent(object sender, EventArgs e)
    {
      OnResetEvent();
    }
    private void OnResetEvent()
    {
      // ret becomes true only when every listed device was cleared without an exception; otherwise
      // the state of the mutexes and flags is logged and the idle request and change event are
      // skipped.
      bool ret = false;
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnResetEvent", null);
      lock (ioPortLock)
      {
        // The transmit queue is cleared first, so requests queued before the reset are not sent
        // after it; if GetIoPort returns null, this step is skipped.
        GetIoPort()?.GetTxPipeline("PLVC_MANAGER")?.ClearDataOut();
      }
      try
      {
        // A snapshot is taken before waiting on the mutex, so a device added after this line is
        // not cleared by this reset.
        List<IDevicePlvc> devices = deviceInfos.ToList();
        // The flag is true only while this thread waits on deviceInfosClearDataMutex, so the error
        // log can show whether a failure happened during that wait.
        about_to_lock_clear_data = true;
        deviceInfosClearDataMutex.WaitOne();
        about_to_lock_clear_data = false;
        try
        {
          devices.ForEach(delegate (IDevicePlvc deviceDescription)
          {
            // The first device that throws stops the loop, and later devices in the snapshot keep
            // their data and error.
            deviceDescription.DeviceDataClear();
            // Clearing also resets the device's error, so a device in error reads as NoError after
            // a reset.
            deviceDescription.Error = DeviceError.NoError;
          });
        }
        finally
        {
          // Released also when a device throws while clearing.
          deviceInfosClearDataMutex.ReleaseMutex();
        }
        // Reached only when no device threw, which makes the idle request and the change event
        // below run.
        ret = true;
        ((IFunctionLoggingConsoleDebug)GetStandardConfiguration("devicemanager", "DEVICEMANAGER")).LogConsoleDebug("ResetDevices returned successfully", null);
      }
      catch (Exception ex)
      {
        ((IFunctionLoggingConsoleError)GetStandardConfiguration("devicemanager", "DEVICEMANAGER")).LogConsoleError(ex.Message, new Tuple<string, object>[6]
        {
          new Tuple<string, object>("deviceid", id),
          new Tuple<string, object>("about_to_lock_clear_data", about_to_lock_clear_data),
          new Tuple<string, object>("devicemanager_locked", CanTake(deviceInfosMutex)),
          new Tuple<string, object>("deviceDataClearEvent_locked", CanTake(deviceInfosClearDataMutex)),
          new Tuple<string, object>("plcmutex_locked", CanTake(addIoEndpointMutex)),
          new Tuple<string, object>("about_to_lock", about_to_lock)
        });
      }

      // Idle and the change notice follow only a complete clear; on failure the exception is
      // logged and nothing is sent.
      if (ret)
      {
        OnStopRequested();
        OnDeviceDataChanged();
      }
    }
    /// <summary>
    /// Whether the mutex could be taken at once (free, or held by this thread); one taken is given
    /// back.
    /// </summary>
    private static bool CanTake(Mutex mutex)
    {
      // WaitOne(0) returns at once and gives false while another thread holds the mutex.
      if (!mutex.WaitOne(0))
        return false;
      // Because a Mutex counts recursive acquisitions, this one release undoes exactly the take
      // above and leaves any outer hold by this thread in place.
      mutex.ReleaseMutex();
      return true;
    }
    /// <summary>
    /// Indicates reset hard requested
    /// </summary>
    public void ResetHard(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("ResetHard called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // A hard reset is a single request written to the device; no state of the manager is
      // cleared, unlike Reset.
      OnResetHard();
    }
    private void EventHandler_ResetHard(object sender, EventArgs e)
    {
      OnResetHard();
    }
    private void OnResetHard()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnResetHard", null);
      // Writes the set-idle data request built for the current IOProtocol; the warning logged next
      // calls it a CPU restart.
      Write(PlcProcessingPipelineData.Create(IOProtocol).CreateRequestDataSetIdle());
      Tuple<string, object>[] tuples = new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", id)
      };
      ((IFunctionLoggingConsoleWarning)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleWarning("PLVC CPU restart", tuples);
    }
    /// <summary>
    /// Indicates reset soft requested
    /// </summary>
    public void ResetSoft(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("ResetSoft called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // A soft reset writes a protocol message and clears nothing in the manager.
      OnResetSoft();
    }
    private void EventHandler_ResetSoft(object sender, EventArgs e)
    {
      OnResetSoft();
    }
    private void OnResetSoft()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnResetSoft", null);
      // Writes the IO protocol message built for the current IOProtocol; the warning logged next
      // calls it an IO protocol restart.
      Write(PlcProcessingPipelineData.Create(IOProtocol).CreateIoProtocolMessage());
      Tuple<string, object>[] tuples = new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", id)
      };
      ((IFunctionLoggingConsoleWarning)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleWarning("IO protocol restart", tuples);
    }
    /// <summary>
    /// Indicates disconnecting requested
    /// </summary>
    public void DisconnectFromIoEndpoint(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("DisconnectFromIoEndpoint called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // Logs and hands the work to the base; SetProtocol calls this before changing the protocol
      // type and ConnectToIoEndpoint after it.
      DisconnectIoEndpoint();
    }
    /// <summary>
    /// Indicates connecting requested
    /// </summary>
    public void ConnectToIoEndpoint(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("ConnectToIoEndpoint called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // Logs and hands the work to the base; no device is started here, which is left to Start.
      ConnectIoEndpoint();
    }
    /// <summary>
    /// Indicates disable cyclic device identification requested
    /// </summary>
    public void DisableCyclicDeviceIdentification(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("DisableCyclicDeviceIdentification called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // The request goes through the same base Write path as the other protocol requests, so it
      // queues behind any requests already waiting.
      OnDisableCyclicDeviceIdentification();
    }
    private void EventHandler_DisableCyclicDeviceIdentification(object sender, EventArgs e)
    {
      OnDisableCyclicDeviceIdentification();
    }
    private void OnDisableCyclicDeviceIdentification()
    {
      // Cyclic device identification is switched off by a request built for the current
      // IOProtocol.
      Write(PlcProcessingPipelineData.Create(IOProtocol).CreateRequestSetCyclicUidOff());
    }
    /// <summary>
    /// Indicates enable cyclic device identification requested
    /// </summary>
    public void EnableCyclicDeviceIdentification(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("EnableCyclicDeviceIdentification called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // Enabling does not check whether cyclic identification is already on; the request is
      // written each time.
      OnEnableCyclicDeviceIdentification();
    }
    private void EventHandler_EnableCyclicDeviceIdentification(object sender, EventArgs e)
    {
      OnEnableCyclicDeviceIdentification();
    }
    private void OnEnableCyclicDeviceIdentification()
    {
      // Cyclic device identification is switched on by a request built for the current IOProtocol.
      Write(PlcProcessingPipelineData.Create(IOProtocol).CreateRequestSetCyclicUidOn());
    }
    /// <summary>
    /// Indicates read periodic start requested: the parameters the client (idsender, as it
    /// starts the device) reads periodically, in place of those it asked for before; the device
    /// reads those of all clients.
    /// </summary>
    public void ReadPeriodicStart(string deviceid, List<string> paramnames, int? speed, string idsender = null)
    {
      Tuple<string, object>[] logParameters = new Tuple<string, object>[3]
      {
        new Tuple<string, object>("deviceid", deviceid),
        new Tuple<string, object>("paramnames", paramnames),
        null
      };
      // The third slot, left null in the initialiser, is filled here, so the log carries all three
      // parameters.
      logParameters[2] = new Tuple<string, object>("speed", speed);
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("ReadPeriodicStart called", logParameters);
      lock (periodicReads)
        periodicReads[idsender ?? ""] = Tuple.Create(paramnames, speed);
      // Recomputes the union over every client and sends it right away, even when this client's
      // change leaves the union as it was.
      OnReadPeriodic();
    }
    /// <summary>
    /// Indicates read periodic stop requested: the client's periodic read ends, those of the
    /// other clients go on.
    /// </summary>
    public void ReadPeriodicStop(string deviceid, string idsender = null)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("ReadPeriodicStop called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      lock (periodicReads)
        periodicReads.Remove(idsender ?? "");
      OnReadPeriodic();
    }
    /// <summary>
    /// The parameters and speed of each client's periodic read, by client.
    /// </summary>
    private readonly Dictionary<string, Tuple<List<string>, int?>> periodicReads = new Dictionary<string, Tuple<List<string>, int?>>();
    /// <summary>
    /// The device reads the parameters of all clients at the fastest speed asked for; with none
    /// it stops. The union is sent under the lock, so that the one sent last is the latest.
    /// </summary>
    private void OnReadPeriodic()
    {
      lock (periodicReads)
      {
        // For example, client A asks for [x, y] and client B for [y, z], which gives [x, y, z] in
        // first-seen order after Distinct; a null parameter list counts as empty.
        List<string> paramnames = periodicReads.Values.SelectMany(p => p.Item1 ?? new List<string>()).Distinct().ToList();
        // Min over int? skips nulls: speeds 500 and 200 give 200, and only nulls give null, which
        // is passed on unchanged; with no entries, Min returns null rather than throwing.
        int? speed = periodicReads.Values.Min(p => p.Item2);
        // With no parameters left (no clients, or only empty lists), the device is told to query
        // only once, which ends the repeat.
        if (paramnames.Count > 0)
          OnReadPeriodicStart(paramnames, speed);
        else
          OnReadPeriodicStop();
      }
    }
    /// <summary>
    /// Indicates disable PLVC PLC program execution requested
    /// </summary>
    public void DisablePlcProgramExecution(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("DisablePlcProgramExecution called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // Writes the program-disable request; no state of the manager changes.
      OnDisablePlcProgramExecution();
    }
    /// <summary>
    /// Indicates enable PLVC PLC program execution service requested
    /// </summary>
    public void EnablePlcProgramExecution(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("EnablePlcProgramExecution called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // Writes the program-enable request; no state of the manager changes.
      OnEnablePlcProgramExection();
    }
    /// <summary>
    /// Indicates sending raw data requested
    /// </summary>
    public void SendRawData(string deviceid, List<Tuple<string, object>> tuples)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("SendRawData called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // The raw tuples go to each device implementation reached by DeviceCall; the manager writes
      // no request itself, and OnSendRawData only logs.
      DeviceCall(d => d.SendRawData(tuples));
      OnSendRawData();
    }
    /// <summary>
    /// Raised after a PlvcBase device reports that it was identified, once the periodic reads have
    /// been sent again.
    /// </summary>
    public event EventHandler DeviceIdentified;
    private void EventHandler_DeviceIdentified(object sender, EventArgs e)
    {
      // A device identified (anew, as after SetProtocol, or with its data built anew) reads what
      // the clients ask for.
      if (periodicReads.Count > 0)
        OnReadPeriodic();
      // Subscribers hear of the identification only after the read request for the new device is
      // written.
      OnDeviceIdentified();
    }
    private void OnDeviceIdentified()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDeviceIdentified", null);
      DeviceIdentified?.Invoke(this, new EventArgs());
    }
    private void CallEventHandler(string deviceid, EventHandler eventHandler)
    {
      // The short form passes an empty idsender.
      CallEventHandler(deviceid, eventHandler, "");
    }
    private void CallEventHandler(string deviceid, EventHandler eventHandler, string idsender)
    {
      // EHDATA carries the device id and the sender id to the handler in the place of its
      // EventArgs argument.
      EHDATA data = new EHDATA
      {
        Deviceid = deviceid,
        Idsender = idsender
      };
      object[] args = new object[2]
      {
        this,
        data
      };
      // DynamicInvoke binds late with (this, data): a handler whose parameters cannot take these
      // arguments fails at run time, and exceptions thrown inside the handler arrive wrapped in
      // TargetInvocationException.
      eventHandler.DynamicInvoke(args);
    }
    public void UpdateConfiguration(string sender, string deviceid, ConfigurationPlvc configuration, EventHandler eventHandler)
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("UpdateConfiguration", new Tuple<string, object>[3]
      {
        new Tuple<string, object>("deviceid", deviceid),
        new Tuple<string, object>("configuration", configuration),
        new Tuple<string, object>("connection", base.Connection)
      });
      // Only the stored configuration is replaced; nothing is reconnected or resent here, and
      // OnUpdateConfiguration only logs.
      this.configuration = configuration;
      OnUpdateConfiguration();
    }
    private void EventHandler_UpdateConfiguration(object sender, EventArgs e)
    {
      OnUpdateConfiguration();
    }
    private void OnUpdateConfiguration()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnUpdateConfiguration", null);
    }
    /// <summary>
    /// Indicates save to eeprom requested
    /// </summary>
    public void SaveToEeprom(string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("SaveToEeprom called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      OnSaveToEeprom();
    }
    private void EventHandler_SaveToEeprom(object sender, EventArgs e)
    {
      OnSaveToEeprom();
    }
    private void OnSaveToEeprom()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnSaveToEeprom", null);
      // Saving is a single request built for the current IOProtocol; the method does not wait for
      // the device to confirm it.
      Write(PlcProcessingPipelineData.Create(IOProtocol).CreateRequestSaveToEeprom());
    }
    private void EventHandler_DeviceDatumUpdateOnInvalidChangedEvent(object sender, EventArgs e)
    {
      OnDeviceDatumSetUpdateOnInvalidEvent();
    }
    private void OnDeviceDatumSetUpdateOnInvalidEvent()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDeviceDatumSetUpdateOnInvalidEvent", null);
    }
    /// <summary>
    /// The datum setters below pass their arguments on to the devices.
    /// </summary>
    public void SetDeviceDatumUpdateOnInvalid(string sender, string deviceid, string paramname, bool updateoninvalid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("DatumUpdateOnInvalid called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // The sender is passed along with the flag, and the method on this side only logs
      // afterwards.
      DeviceCall(d => d.SetDeviceDatumUpdateOnInvalid(sender, paramname, updateoninvalid));
      OnDeviceDatumSetUpdateOnInvalidEvent();
    }
    private void EventHandler_DeviceDatumSetTimeoutInMsEvent(object sender, EventArgs e)
    {
      OnDeviceDatumSetTimeoutInMsEvent();
    }
    private void OnDeviceDatumSetTimeoutInMsEvent()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDeviceDatumSetTimeoutInMsEvent", null);
    }
    public void SetDeviceDatumTimeoutInMs(string deviceid, string paramname, int timeout)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("CommunicationTimeout called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // The timeout is in milliseconds and is handed to each device implementation unchanged; no
      // range is checked here.
      DeviceCall(d => d.SetDeviceDatumTimeoutInMs(paramname, timeout));
      OnDeviceDatumSetTimeoutInMsEvent();
    }
    private void EventHandler_DeviceDatumSetValueEvent(object sender, EventArgs e)
    {
      OnDeviceDatumSetValueEvent();
    }
    private void OnDeviceDatumSetValueEvent()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDeviceDatumSetValueEvent", null);
    }
    public void SetDeviceDatumValue(string deviceid, string paramname, short value)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("SetDeviceDatumValue called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // A short limits the value to -32768 to 32767; SetDeviceDatumValueComputed passes an object
      // instead.
      DeviceCall(d => d.SetDeviceDatumValue(paramname, value));
      OnDeviceDatumSetValueEvent();
    }
    private void EventHandler_DeviceDatumSetValueComputedEvent(object sender, EventArgs e)
    {
      OnDeviceDatumSetValueComputedEvent();
    }
    private void OnDeviceDatumSetValueComputedEvent()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDeviceDatumSetValueComputedEvent", null);
    }
    public void SetDeviceDatumValueComputed(string deviceid, string paramname, object value)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("SetDeviceDatumValueComputed called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // The value is passed on as the same object; any conversion is left to the device
      // implementations.
      DeviceCall(d => d.SetDeviceDatumValueComputed(paramname, value));
      OnDeviceDatumSetValueComputedEvent();
    }

    public void Identify(string sender, string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("Identify called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // Each device implementation reached by DeviceCall is asked to identify itself for the
      // sender; OnIdentifyEvent only logs.
      DeviceCall(d => d.Identify(sender));
      OnIdentifyEvent();
    }

    public void IdentifyStop(string sender, string deviceid)
    {
      ((IFunctionLoggingConsoleInformation)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleInformation("IdentifyStop called", new Tuple<string, object>[1]
      {
        new Tuple<string, object>("deviceid", deviceid)
      });
      // Ends the identification the sender started, on each device implementation reached by
      // DeviceCall.
      DeviceCall(d => d.IdentifyStop(sender));
      OnIdentifyStopEvent();
    }
    #endregion

    #region Protected members
    protected override void Process()
    {
      // Nothing happens while the base's ProcessState is false.
      if (base.ProcessState)
      {
        if (!initDone)
        {
          // The flag is set before InitVlc runs, so InitVlc runs once, on the first active tick,
          // even if it throws.
          initDone = true;
          InitVlc();
        }
        // Until the device with the manager's id is ready, each tick sleeps 1 s, so the loop does
        // not spin.
        if (DeviceImplementationCreated((IDevicePlvc d) => d.Id == id && d.Ready))
        {
          // Three states: on a ready tick, a readable configuration is only marked; an unreadable
          // one triggers Read_Config and is checked again on the next tick; once marked, each
          // later tick updates the device.
          if (!readcfgOK && ConfigurationReadable())
          {
            readcfgOK = true;
          }
          else if (readcfgOK)
          {
            // Polls DeviceUpdate_id every 100 ms instead of a blocking wait; the tick stays here
            // until the mutex is free.
            while (!DeviceUpdate_id.WaitOne(0))
            {
              Thread.Sleep(100);
            }
            // Only the device with the manager's id is updated, with the mutex held across the
            // whole update.
            DeviceUpdate((IDevicePlvc d) => d.Id == id);
            DeviceUpdate_id.ReleaseMutex();
          }
          else
          {
            Read_Config();
          }
        }
        else
        {
          Thread.Sleep(1000);
        }
      }
    }
    /// <summary>
    /// Opening only logs; the processing pipeline is built in Start.
    /// </summary>
    protected override void Open()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("Open", null);
    }
    protected override void Close()
    {
      // The base close runs first, then a stop request for the PLVC_MANAGER pipeline is written
      // with a null sender.
      base.Close();
      Write(null, IOPipelineData.Create().CreateRequestStop("PLVC_MANAGER"));
      ConfigurationPlvc configuration = (ConfigurationPlvc)base.configuration;
      // Each flag decides separately whether its line goes back to Off; with both false, the rx
      // and tx levels are left as they were set.
      if (configuration.DisableRxInversionOnStop)
      {
        ((ILoggingConsoleInformation)log).LogConsoleInformation("Restore rx logic level to default");
        SetRxInversion(RxInversionEnum.Off);
      }
      if (configuration.DisableTxInversionOnStop)
      {
        ((ILoggingConsoleInformation)log).LogConsoleInformation("Restore tx logic level to default");
        SetTxInversion(TxInversionEnum.Off);
      }
    }

    protected override void ProcessDataOut(object sender, EventArgs e)
    {
      // Adds nothing to the base's handling of outgoing data.
      base.ProcessDataOut(sender, e);
    }
    protected override void ProcessTimeout()
    {
      // A client's periodic read running is a client using the manager.
      if (periodicReads.Count > 0)
        return;
      // Counts ticks without a client. The limit is the timeout in ms divided by the loop's sleep
      // time in double arithmetic: 30000 ms with 100 ms gives 300 ticks, and 250 ms with 100 ms
      // gives 2.5, so the third tick stops.
      ClientTimeoutCounter++;
      if (ClientTimeoutCounter >= configuration.ClientTimeoutInMs / (double)ProcessPausable.getSleepTimeout())
      {
        // The count starts again from zero, so a client that comes back later gets a full timeout.
        ClientTimeoutCounter = 0;
        // Same steps as Close: the pipeline stop request, then the optional restore of the rx and
        // tx inversion.
        Write(null, IOPipelineData.Create().CreateRequestStop("PLVC_MANAGER"));
        ConfigurationPlvc configuration = (ConfigurationPlvc)base.configuration;
        if (configuration.DisableRxInversionOnStop)
        {
          ((ILoggingConsoleInformation)log).LogConsoleInformation("Restore rx logic level to default");
          SetRxInversion(RxInversionEnum.Off);
        }
        if (configuration.DisableTxInversionOnStop)
        {
          ((ILoggingConsoleInformation)log).LogConsoleInformation("Restore tx logic level to default");
          SetTxInversion(TxInversionEnum.Off);
        }
        // The endpoint is removed under the mutex that Start holds while it checks for and builds
        // the pipelines.
        addIoEndpointMutex.WaitOne();
        RemoveIoEndpoint();
        addIoEndpointMutex.ReleaseMutex();
        // The manager's device implementation is destroyed, so a later Start finds none and can
        // create it anew.
        DeviceImplementationDestroyed((IDevicePlvc d) => d.Id == id);
        // Ends with the set-idle request, as Stop does.
        OnStopRequested();
      }
    }
    protected override void ProcessStatus(object sender, EventArgs e)
    {
      base.ProcessStatus(sender, e);
    }
    /// <summary>
    /// The manager passes on the events of its device implementations as its own.
    /// </summary>
    protected override void ProcessDeviceImplementationCreated(IDevicePlvc device)
    {
      device.DataCounterRxChanged += EventHandler_DataCounterRxChanged;
      device.DataCounterTxChanged += EventHandler_DataCounterTxChanged;
      device.MessageCounterRxChanged += EventHandler_MessageCounterRxChanged;
      device.MessageCounterTxChanged += EventHandler_MessageCounterTxChanged;
      // Data, datum and identification events exist only on PlvcBase, so other IDevicePlvc
      // implementations forward only the four counters.
      if (device is PlvcBase plvc)
      {
        plvc.DeviceDataChanged += EventHandler_DeviceDataChanged;
        plvc.DeviceDatumValueChanged += EventHandler_DeviceDatumValueChanged;
        plvc.DeviceIdentified += EventHandler_DeviceIdentified;
      }
    }
    protected override void ProcessDeviceImplementationDestroyed(IDevicePlvc device)
    {
      // Unsubscribes exactly what creation subscribed, so a destroyed device no longer raises the
      // manager's events.
      device.DataCounterRxChanged -= EventHandler_DataCounterRxChanged;
      device.DataCounterTxChanged -= EventHandler_DataCounterTxChanged;
      device.MessageCounterRxChanged -= EventHandler_MessageCounterRxChanged;
      device.MessageCounterTxChanged -= EventHandler_MessageCounterTxChanged;
      if (device is PlvcBase plvc)
      {
        plvc.DeviceDataChanged -= EventHandler_DeviceDataChanged;
        plvc.DeviceDatumValueChanged -= EventHandler_DeviceDatumValueChanged;
        plvc.DeviceIdentified -= EventHandler_DeviceIdentified;
      }
    }
    #endregion

    #region Private members
    private void EventHandler_GetRequested(object sender, EventArgs e)
    {
      OnGetRequested();
    }
    private void OnGetRequested()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnGetRequested", null);
    }
    private string GetId(string type, ConfigurationPlvc configuration)
    {
      // Builds a description from the InfoStream JSON: a peripheral description "X" with AR 9600
      // gives "X-running at 9600 baud"; uint.Parse throws if AR is absent or not an unsigned
      // number.
      IOInfoStream data = JSON.ToObject<IOInfoStream>(configuration.InfoStream);
      uint datarate = uint.Parse(data.Readparam("AR"));
      string value = data.Readparam("Attached Peripheral Description");
      return $"{value}-running at {datarate} baud";
    }
    protected override void ProcessDataIn(object sender, EventArgs e)
    {
      // Incoming data of the base is handed to ProcessIoObjects under PLVC_MANAGER, the one
      // pipeline name used throughout this class.
      ProcessIoObjects("PLVC_MANAGER", base.DataIn);
    }

    private void EventHandler_StartRequested(object sender, EventArgs e)
    {
      OnStartRequested();
    }
    private void OnStartRequested()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnStartRequested", null);
    }
    private void EventHandler_StopRequested(object sender, EventArgs e)
    {
      OnStopRequested();
    }
    private void OnStopRequested()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnStopRequested", null);
      // Stop, a successful Reset and the client timeout all end in this set-idle request.
      Write(PlcProcessingPipelineData.Create(IOProtocol).CreateRequestSetIdle());
    }
    private void EventHandler_StopTerminalRequested(object sender, EventArgs e)
    {
      OnStopTerminalRequested();
    }
    private void OnStopTerminalRequested()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnStopTerminalRequested", null);
      // Same request as OnStopRequested.
      Write(PlcProcessingPipelineData.Create(IOProtocol).CreateRequestSetIdle());
    }
    private void EventHandler_DisableDataInEventReception(object sender, EventArgs e)
    {
      OnDisableDataInEventReception();
    }
    private void OnDisableDataInEventReception()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDisableDataInEventReception", null);
    }
    private void EventHandler_EnableDataInEventReception(object sender, EventArgs e)
    {
      OnEnableDataInEventReception();
    }
    private void OnEnableDataInEventReception()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnEnableDataInEventReception", null);
    }
    private void EventHandler_IdentifyEvent(object sender, EventArgs e)
    {
      OnIdentifyEvent();
    }
    private void OnIdentifyEvent()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnIdentifyEvent", null);
    }
    private void EventHandler_IdentifyStopEvent(object sender, EventArgs e)
    {
      OnIdentifyStopEvent();
    }
    private void OnIdentifyStopEvent()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnIdentifyStopEvent", null);
    }
    private void OnReadPeriodicStart(List<string> paramnames, int? speed)
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnReadPeriodicStart", null);
      // A null speed, when no client gave one, is passed on unchanged to the repeat request.
      Write(PlcProcessingPipelineData.Create(IOProtocol).CreateRequestDataQueryRepeat(paramnames, speed));
    }
    private void OnReadPeriodicStop()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnReadPeriodicStop", null);
      // Querying only once is how a repeat is ended; SetProtocol and OnReadPeriodic both rely on
      // it.
      Write(PlcProcessingPipelineData.Create(IOProtocol).CreateRequestDataQueryOnlyOnce());
    }
    private void OnDisablePlcProgramExecution()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnDisablePlcProgramExecution", null);
      // Built for the current IOProtocol and written through the base like the other requests.
      Write(PlcProcessingPipelineData.Create(IOProtocol).CreateRequestDataPlcProgramDisable());
    }
    private void OnEnablePlcProgramExection()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnEnablePlcProgramExection", null);
      // Built for the current IOProtocol and written through the base like the other requests.
      Write(PlcProcessingPipelineData.Create(IOProtocol).CreateRequestDataPlcProgramEnable());
    }
    private void OnSendRawData()
    {
      ((IFunctionLoggingConsoleDebug)base.GetStandardConfiguration(base.Type, base.Id)).LogConsoleDebug("OnSendRawData", null);
    }
    #endregion
  }
}
