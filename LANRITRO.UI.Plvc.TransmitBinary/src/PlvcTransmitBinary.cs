/*
 * Moves a binary image, either the user parameters or the PLC program, between the application and
 * a device reached through the PLVC manager, and shows progress, transfer rate and a protocol log.
 * A read writes the PlvcDownload datum. When the manager reports that datum back as nonzero,
 * ProcessDataIn switches the link to XModem and sends STX, collects the data messages into
 * readData, and on EOT checks the size and offers to save. A write checks the chosen file's size,
 * sends it over XModem, and follows the acknowledged byte count until completion or cancel.
 * IsWorkInProgress, the direction and content flags, readData, readOnXModem and writeData are
 * shared by these paths, and every dependency-property access is marshalled to the UI thread
 * through the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using LANRITRO.Base;
using File = System.IO.File;
using LANRITRO.Devices.Plvc.Transmit;
using LANRITRO.Devices.Plvc.Transmit.XModem;

namespace LANRITRO.UI.Plvc
{
  public partial class PlvcTransmitBinary : BaseUserInterfacePlvc
  {
    /// <summary>
    /// Owner type passed to every DependencyProperty.Register call in the static constructor.
    /// </summary>
    private static readonly Type thisType;

    /// <summary>
    /// The length of a user parameter set, and the shortest and longest PLC program.
    /// </summary>
    private static readonly uint UserParameterLength;
    private static readonly uint PlcMinLength;
    private static readonly uint PlcMaxLength;

    /// <summary>
    /// Each field is the registration key behind the wrapper property of the same name further
    /// down, so bindings and GetValue/SetValue both go through it.
    /// </summary>
    public static readonly DependencyProperty TransferDirectionIsPlvcToAppProperty;
    public static readonly DependencyProperty TransferDirectionIsAppToPlvcProperty;
    public static readonly DependencyProperty TransferContentIsUserParameterProperty;
    public static readonly DependencyProperty TransferContentIsPlcProperty;
    public static readonly DependencyProperty TransferFileNameProperty;
    public static readonly DependencyProperty TransferDataInReadProperty;
    public static readonly DependencyProperty TransferDataInReadLengthProperty;
    public static readonly DependencyProperty TransferDataInReadSaveIsEnabledProperty;
    public static readonly DependencyProperty TransferDataInProtolProperty;
    public static readonly DependencyProperty TransferProtocolProperty;
    public static readonly DependencyProperty IsWorkInProgressProperty;
    public static readonly DependencyProperty TransferCounterProperty;
    public static readonly DependencyProperty TransferDeviceToAppBytesReceivedProperty;
    public static readonly DependencyProperty TransferDeviceToAppBytesReceivedDateTimeProperty;
    public static readonly DependencyProperty TransferDeviceToAppBytesPerSecondReceivedProperty;
    public static readonly DependencyProperty TransferDeviceToAppBytesPerSecondReceivedVisibilityProperty;
    public static readonly DependencyProperty TransferAppToDeviceCounterProperty;
    public static readonly DependencyProperty TransferAppToDeviceTotalLengthProperty;
    public static readonly DependencyProperty TransferAppToDeviceProgressInPercentProperty;
    public static readonly DependencyProperty TextAppToDeviceProperty;
    public static readonly DependencyProperty TextDeviceToAppProperty;

    /// <summary>
    /// Runs once, before the first instance is created or any static member is used, and fills
    /// every readonly static field above.
    /// </summary>
    static PlvcTransmitBinary()
    {
      // thisType must be assigned first, because every registration below passes it as the owner
      // type and Register throws on a null owner.
      thisType = typeof(PlvcTransmitBinary);
      // Fixed length for a user parameter set, then the lower and upper length limits for a
      // control program. All are unsigned, so none can be negative.
      UserParameterLength = 4352u;
      PlcMinLength = 1024u;
      PlcMaxLength = 389120u;

      // Each registered name must match its wrapper property name, or XAML bindings and the
      // wrapper refer to different properties. Registering one name twice on this owner throws,
      // and the static constructor then fails with a TypeInitializationException.
      TransferDirectionIsPlvcToAppProperty = DependencyProperty.Register("TransferDirectionIsPlvcToApp", typeof(Boolean), thisType, new PropertyMetadata(OnTransferDirectionIsPlvcToAppChanged));

      // The two direction flags are separate properties, not one value. The start methods and the
      // StartWork handlers always set them as a pair, and ProcessDataIn checks the matching one
      // before handling a message.
      TransferDirectionIsAppToPlvcProperty = DependencyProperty.Register("TransferDirectionIsAppToPlvc", typeof(Boolean), thisType, new PropertyMetadata(OnTransferDirectionIsAppToPlvcChanged));
      TransferContentIsUserParameterProperty =
        DependencyProperty.Register("TransferContentIsUserParameter", typeof(Boolean), thisType, new PropertyMetadata(OnTransferContentIsUserParameterChanged));
      TransferContentIsPlcProperty = DependencyProperty.Register("TransferContentIsPlc", typeof(Boolean), thisType, new PropertyMetadata(OnTransferContentIsPlcChanged));
      // Set by both file dialogs to the full path chosen, whether the dialog was for saving or for
      // opening.
      TransferFileNameProperty = DependencyProperty.Register("TransferFileName", typeof(String), thisType, new PropertyMetadata(OnTransferFileNameChanged));

      // With no default given, the byte array starts as null and its length starts as 0. Consumers
      // must handle null before the first read completes.
      TransferDataInReadProperty = DependencyProperty.Register("TransferDataInRead", typeof(Byte[]), thisType, new PropertyMetadata(OnTransferDataInReadChanged));
      // Set together with TransferDataInRead when a read ends, and reset to 0 by ResetCounter.
      TransferDataInReadLengthProperty = DependencyProperty.Register("TransferDataInReadLength", typeof(Int32), thisType, new PropertyMetadata(OnTransferDataInReadLengthChanged));
      // This is registered without metadata, so it starts as false and no change callback runs
      // when it is set.
      TransferDataInReadSaveIsEnabledProperty = DependencyProperty.Register("TransferDataInReadSaveIsEnabled", typeof(Boolean), thisType);
      // Holds the running byte-count text written after each read data message.
      TransferDataInProtolProperty = DependencyProperty.Register("TransferDataInProtol", typeof(String), thisType);

      // No default collection is supplied, so this starts as null. A default instance placed in
      // the metadata would be one object shared by every instance of this control.
      TransferProtocolProperty = DependencyProperty.Register("TransferProtocol", typeof(ObservableCollection<PlvcTransmitBinaryProtocolElement>), thisType);

      // Its change callback re-evaluates the four CanExecute flags, so every start and every end
      // of a transfer updates them.
      IsWorkInProgressProperty = DependencyProperty.Register("IsWorkInProgress", typeof(Boolean), thisType, new PropertyMetadata(OnIsWorkInProgressChanged));

      // Incremented once per data message during a read and once per command message during a
      // write, and reset by ResetCounter.
      TransferCounterProperty = DependencyProperty.Register("TransferCounter", typeof(Int32), thisType);
      // Its change callback derives the receive rate and its visibility from this byte count.
      TransferDeviceToAppBytesReceivedProperty = DependencyProperty.Register("TransferDeviceToAppBytesReceived", typeof(Int32), thisType, new PropertyMetadata(OnTransferDeviceToAppBytesReceivedChanged));

      // This is nullable, so it starts as null rather than DateTime.MinValue.
      TransferDeviceToAppBytesReceivedDateTimeProperty = DependencyProperty.Register("TransferDeviceToAppBytesReceivedDateTime", typeof(Nullable<DateTime>), thisType);

      TransferDeviceToAppBytesPerSecondReceivedProperty = DependencyProperty.Register("TransferDeviceToAppBytesPerSecondReceived", typeof(Int32), thisType);
      // With no metadata, this starts as Visibility.Visible, the zero value of the enum.
      TransferDeviceToAppBytesPerSecondReceivedVisibilityProperty = DependencyProperty.Register("TransferDeviceToAppBytesPerSecondReceivedVisibility", typeof(Visibility), thisType);

      // Both the counter and the total length have callbacks that call UpdateProgress, so the
      // percentage is recomputed whichever of the two changes.
      TransferAppToDeviceCounterProperty = DependencyProperty.Register("TransferAppToDeviceCounter", typeof(Int32), thisType, new PropertyMetadata(OnTransferAppToDeviceCounterChanged));

      TransferAppToDeviceTotalLengthProperty = DependencyProperty.Register("TransferAppToDeviceTotalLength", typeof(Int32), thisType, new PropertyMetadata(OnTransferAppToDeviceTotalLengthChanged));

      // Derived only by UpdateProgress and never set anywhere else, so it has no callback.
      TransferAppToDeviceProgressInPercentProperty = DependencyProperty.Register("TransferAppToDeviceProgressInPercent", typeof(Int32), thisType);

      TextAppToDeviceProperty = DependencyProperty.Register("TextAppToDevice", typeof(String), thisType, new PropertyMetadata(OnTextAppToDeviceChanged));
      TextDeviceToAppProperty = DependencyProperty.Register("TextDeviceToApp", typeof(String), thisType, new PropertyMetadata(OnTextDeviceToAppChanged));
    }

    /// <summary>
    /// WPF bindings call SetValue directly and skip these wrappers, so any side effect of a change
    /// belongs in the registered callback and not in the setter.
    /// </summary>
    public Boolean TransferDirectionIsPlvcToApp
    {
      get => (Boolean)GetValue(TransferDirectionIsPlvcToAppProperty);
      set => SetValue(TransferDirectionIsPlvcToAppProperty, value);
    }
    private static void OnTransferDirectionIsPlvcToAppChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public Boolean TransferDirectionIsAppToPlvc
    {
      get => (Boolean)GetValue(TransferDirectionIsAppToPlvcProperty);
      set => SetValue(TransferDirectionIsAppToPlvcProperty, value);
    }
    private static void OnTransferDirectionIsAppToPlvcChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public Boolean TransferContentIsUserParameter
    {
      get => (Boolean)GetValue(TransferContentIsUserParameterProperty);
      set => SetValue(TransferContentIsUserParameterProperty, value);
    }
    private static void OnTransferContentIsUserParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public Boolean TransferContentIsPlc
    {
      get => (Boolean)GetValue(TransferContentIsPlcProperty);
      set => SetValue(TransferContentIsPlcProperty, value);
    }
    private static void OnTransferContentIsPlcChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public String TransferFileName
    {
      get => (String)GetValue(TransferFileNameProperty);
      set => SetValue(TransferFileNameProperty, value);
    }
    private static void OnTransferFileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public Byte[] TransferDataInRead
    {
      get => (Byte[])GetValue(TransferDataInReadProperty);
      set => SetValue(TransferDataInReadProperty, value);
    }
    private static void OnTransferDataInReadChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    public Int32 TransferDataInReadLength
    {
      get => (Int32)GetValue(TransferDataInReadLengthProperty);
      set => SetValue(TransferDataInReadLengthProperty, value);
    }
    private static void OnTransferDataInReadLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    public Boolean TransferDataInReadSaveIsEnabled
    {
      get => (Boolean)GetValue(TransferDataInReadSaveIsEnabledProperty);
      set => SetValue(TransferDataInReadSaveIsEnabledProperty, value);
    }
    public String TransferDataInProtol
    {
      get => (String)GetValue(TransferDataInProtolProperty);
      set => SetValue(TransferDataInProtolProperty, value);
    }

    public ObservableCollection<PlvcTransmitBinaryProtocolElement> TransferProtocol
    {
      get => (ObservableCollection<PlvcTransmitBinaryProtocolElement>)GetValue(TransferProtocolProperty);
      set => SetValue(TransferProtocolProperty, value);
    }

    public Boolean IsWorkInProgress
    {
      get => (Boolean)GetValue(IsWorkInProgressProperty);
      set => SetValue(IsWorkInProgressProperty, value);
    }
    /// <summary>
    /// The sender is always the instance whose IsWorkInProgress changed, so the cast takes that
    /// instance and refreshes its flags.
    /// </summary>
    private static void OnIsWorkInProgressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((PlvcTransmitBinary)d).UpdateCanExecute(); }

    /// <summary>
    /// A transfer can start while none runs.
    /// </summary>
    private void UpdateCanExecute()
    {
      // All four commands share one condition. For example, while a read is running,
      // IsWorkInProgress is true and all four flags become false, even when a manager and a device
      // id are present.
      bool canExecute = !IsWorkInProgress && Manager != null && DeviceId != null;
      CanExecuteReadUserParameter = canExecute;
      CanExecuteReadPlc = canExecute;
      CanExecuteWriteUserParameter = canExecute;
      CanExecuteWritePlc = canExecute;
    }

    public Int32 TransferCounter
    {
      get => (Int32)GetValue(TransferCounterProperty);
      set => SetValue(TransferCounterProperty, value);
    }

    public Int32 TransferDeviceToAppBytesReceived
    {
      get => (Int32)GetValue(TransferDeviceToAppBytesReceivedProperty);
      set => SetValue(TransferDeviceToAppBytesReceivedProperty, value);
    }
    /// <summary>
    /// Static because WPF change callbacks are static. The instance is recovered from d.
    /// </summary>
    private static void OnTransferDeviceToAppBytesReceivedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // The rate is shown from the first byte on.
      PlvcTransmitBinary that = (PlvcTransmitBinary)d;
      DateTime now = DateTime.Now;
      // The timing restarts when no start time is set yet or when the count drops back to zero.
      // Callbacks fire only when the value actually changes, so setting 0 while it is already 0
      // does nothing here.
      if (that.TransferDeviceToAppBytesReceivedDateTime == null || (int)e.NewValue == 0)
        that.TransferDeviceToAppBytesReceivedDateTime = now;
      double seconds = (now - that.TransferDeviceToAppBytesReceivedDateTime.Value).TotalSeconds;
      // The rate is the byte count divided by the seconds since the start time, truncated to an
      // int. The first message sets the start time, so its rate is 0. For example, 5000 bytes 2.5
      // seconds later gives 2000 bytes per second. The zero check avoids dividing by zero on that
      // first message.
      that.TransferDeviceToAppBytesPerSecondReceived = seconds > 0 ? (int)((int)e.NewValue / seconds) : 0;
      that.TransferDeviceToAppBytesPerSecondReceivedVisibility = (int)e.NewValue > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    public Nullable<DateTime> TransferDeviceToAppBytesReceivedDateTime
    {
      get => (Nullable<DateTime>)GetValue(TransferDeviceToAppBytesReceivedDateTimeProperty);
      set => SetValue(TransferDeviceToAppBytesReceivedDateTimeProperty, value);
    }

    public Int32 TransferDeviceToAppBytesPerSecondReceived
    {
      get => (Int32)GetValue(TransferDeviceToAppBytesPerSecondReceivedProperty);
      set => SetValue(TransferDeviceToAppBytesPerSecondReceivedProperty, value);
    }

    public Visibility TransferDeviceToAppBytesPerSecondReceivedVisibility
    {
      get => (Visibility)GetValue(TransferDeviceToAppBytesPerSecondReceivedVisibilityProperty);
      set => SetValue(TransferDeviceToAppBytesPerSecondReceivedVisibilityProperty, value);
    }

    public Int32 TransferAppToDeviceCounter
    {
      get => (Int32)GetValue(TransferAppToDeviceCounterProperty);
      set => SetValue(TransferAppToDeviceCounterProperty, value);
    }
    private static void OnTransferAppToDeviceCounterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((PlvcTransmitBinary)d).UpdateProgress(); }

    private void UpdateProgress()
    {
      // The 100L makes the multiplication use long, so it cannot overflow Int32 for large
      // counters. For example, 2048 of 4352 bytes gives 204800 / 4352 = 47, truncated. A total of
      // 0 yields 0 instead of dividing by zero.
      TransferAppToDeviceProgressInPercent = TransferAppToDeviceTotalLength == 0 ? 0 : (int)(100L * TransferAppToDeviceCounter / TransferAppToDeviceTotalLength);
    }
    public Int32 TransferAppToDeviceTotalLength
    {
      get => (Int32)GetValue(TransferAppToDeviceTotalLengthProperty);
      set => SetValue(TransferAppToDeviceTotalLengthProperty, value);
    }
    private static void OnTransferAppToDeviceTotalLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((PlvcTransmitBinary)d).UpdateProgress(); }
    public Int32 TransferAppToDeviceProgressInPercent
    {
      get => (Int32)GetValue(TransferAppToDeviceProgressInPercentProperty);
      set => SetValue(TransferAppToDeviceProgressInPercentProperty, value);
    }

    /// <summary>
    /// The four CanExecute properties are plain fields and not dependency properties. In this code
    /// only UpdateCanExecute sets them.
    /// </summary>
    public Boolean CanExecuteReadUserParameter
    {
      get => canExecuteReadUserParameter;
      protected set { canExecuteReadUserParameter = value; }
    }
    private Boolean canExecuteReadUserParameter;

    public Boolean CanExecuteReadPlc
    {
      get => canExecuteReadPlc;
      protected set { canExecuteReadPlc = value; }
    }
    private Boolean canExecuteReadPlc;
    public Boolean CanExecuteWriteUserParameter
    {
      get => canExecuteWriteUserParameter;
      protected set { canExecuteWriteUserParameter = value; }
    }
    private Boolean canExecuteWriteUserParameter;
    public Boolean CanExecuteWritePlc
    {
      get => canExecuteWritePlc;
      protected set { canExecuteWritePlc = value; }
    }
    private Boolean canExecuteWritePlc;
    public String TextAppToDevice
    {
      get => (String)GetValue(TextAppToDeviceProperty);
      set => SetValue(TextAppToDeviceProperty, value);
    }
    private static void OnTextAppToDeviceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public String TextDeviceToApp
    {
      get => (String)GetValue(TextDeviceToAppProperty);
      set => SetValue(TextDeviceToAppProperty, value);
    }
    private static void OnTextDeviceToAppChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    /// <summary>
    /// The folder of the binary file used last, offered again by the file dialogs.
    /// </summary>
    public String DirectoryLastPlvcBinFile
    {
      // The instance property reads and writes a static field, so every instance of this control
      // shares one remembered folder for as long as the process runs.
      get
      {
        return directoryLastPlvcBinFile;
      }
      set
      {
        directoryLastPlvcBinFile = value;
      }
    }
    private static String directoryLastPlvcBinFile;

    /// <summary>
    /// InitializeComponent loads the XAML half of this partial class. Named elements stay null
    /// until it has run, so nothing before it may touch them.
    /// </summary>
    public PlvcTransmitBinary() : base()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// No periodic work is done here. Everything is driven by commands and by manager events.
    /// </summary>
    protected override void Process() { }

    /// <summary>
    /// The screen hears what the manager's device sends: the bytes of a read and the end of a
    /// transfer.
    /// </summary>
    protected override void Open()
    {
      // base.Open runs first, before the handler is attached.
      base.Open();
      if (Manager != null)
        Manager.DataInEvent += EventHandler_PlvcManager_DataOut;
      // UpdateCanExecute reads dependency properties, which only the UI thread may do, so it is
      // run through the Dispatcher.
      Dispatcher.Invoke(UpdateCanExecute);
    }

    protected override void Close()
    {
      // Detaches the handler before cancelling, so any reply the device sends to the cancel is no
      // longer handled by this screen. The handler removed is the same method that Open attached.
      if (Manager != null)
        Manager.DataInEvent -= EventHandler_PlvcManager_DataOut;
      DeInitPlvc();
      base.Close();
    }

    /// <summary>
    /// The commands of the menu: read or write the user parameters or the PLC program.
    /// </summary>
    protected override void InitDictCommandAction()
    {
      // Each command sets the content flags before starting, because the start methods and every
      // later message handler choose between user parameters and PLC program by
      // TransferContentIsUserParameter. The direction is set inside the start method itself.
      DictCommandAction[Key.Command.ReadUserParameter] = e => Dispatcher.Invoke(() => { TransferContentIsUserParameter = true; TransferContentIsPlc = false; ProcessCommandPlvcToAppStart(e); });
      DictCommandAction[Key.Command.ReadPlc] = e => Dispatcher.Invoke(() => { TransferContentIsUserParameter = false; TransferContentIsPlc = true; ProcessCommandPlvcToAppStart(e); });
      DictCommandAction[Key.Command.WriteUserParameter] = e => Dispatcher.Invoke(() => { TransferContentIsUserParameter = true; TransferContentIsPlc = false; ProcessCommandAppToPlvcStart(e); });
      DictCommandAction[Key.Command.WritePlc] = e => Dispatcher.Invoke(() => { TransferContentIsUserParameter = false; TransferContentIsPlc = true; ProcessCommandAppToPlvcStart(e); });
    }

    protected override void OnTimeout() { }

    protected override void ProcessCommandStartWork(EventArgs e)
    {
      Dispatcher.Invoke(() =>
      {
        // The generic start uses whichever direction and content flags are currently set.
        // InitSettings makes that a read of the user parameters.
        if (TransferDirectionIsPlvcToApp)
          ProcessCommandPlvcToAppStart(e);
        else
          ProcessCommandAppToPlvcStart(e);
      });
    }

    /// <summary>
    /// Cancels any running transfer on the UI thread, the same way Close does.
    /// </summary>
    protected override void ProcessCommandStopWork(EventArgs e) { Dispatcher.Invoke(DeInitPlvc); }

    /// <summary>
    /// A status change can make Manager or DeviceId available or take them away, so the command
    /// flags are recomputed.
    /// </summary>
    protected override void ProcessStatus(Object sender, EventArgs e) { Dispatcher.Invoke(UpdateCanExecute); }

    /// <summary>
    /// What the device sent: read bytes are collected and saved at the read's end, a write's
    /// progress follows the bytes acknowledged, its end is reported.
    /// </summary>
    protected override void ProcessDataIn(Object sender, EventArgs e)
    {
      // Any event that is not an ObjectEventArgs carrying a dictionary is treated as a change of
      // the manager's device data. Because that branch always returns, dict is definitely assigned
      // after the if.
      if (!((e as ObjectEventArgs)?.Object is Dictionary<string, Object> dict))
      {
        // The device took a read's transfer command (its value came back): the XModem device
        // asks the controller for what it holds (STX) and receives it.
        if (Manager?.DeviceData.Get(PlvcDownload)?.Value is short download && download != 0)
          Dispatcher.BeginInvoke(new Action(() =>
          {
            // BeginInvoke queues this without waiting. The readOnXModem guard switches the link
            // and sends STX only once per read, even if the nonzero datum is reported several
            // times, and only while a read started here is running.
            if (IsWorkInProgress && TransferDirectionIsPlvcToApp && !readOnXModem)
            {
              // Set before the switch, so that StopRead knows the link must go back to the
              // periodic device before the datum is reset.
              readOnXModem = true;
              Manager.SetProtocol(DeviceId, LANRITRO.Devices.Plvc.Key.ProtocolType.XModem);
              Manager.SendRawData(DeviceId, new List<Tuple<string, object>> { Tuple.Create("Command", (object)Command.STX) });
            }
          }));
        return;
      }
      // Invoke blocks the manager's thread until the UI thread has handled the message. This is
      // why the save dialog at the end of a read is queued separately.
      Dispatcher.Invoke(() =>
      {
        if (PlvcXModemHelper.IsTransferingDataDeviceToApp(dict) && dict.TryGetValue("DataDeviceToApp", out Object bytes) && bytes is Byte[] data && IsWorkInProgress && TransferDirectionIsPlvcToApp)
        {
          // Chunks are appended in arrival order. The running total drives the byte count, and
          // through its callback the rate as well.
          readData.AddRange(data);
          TransferDeviceToAppBytesReceived = readData.Count;
          if (TransferContentIsUserParameter)
            ProcessDataIn_Read_UserParameter_TransferProtocol_Update(dict);
          else
            ProcessDataIn_Read_Plc_TransferProtocol_Update(dict);
        }
        else if (dict.TryGetValue("Command", out Object end) && IsWorkInProgress && TransferDirectionIsPlvcToApp)
        {
          // EOT ends the read, CAN (refused, or not answered) gives it up.
          if (Command.EOT.Equals(end))
            CompleteRead();
          else
          {
            // Any command other than EOT lands here. The bytes collected so far stay in readData
            // but are not published, and the next ResetCounter clears them.
            AddProtocol("Read canceled by the PLVC");
            StopRead();
            IsWorkInProgress = false;
          }
        }
        else if (dict.ContainsKey("Command") && IsWorkInProgress && TransferDirectionIsAppToPlvc)
        {
          // Every command message during a write counts as one step in TransferCounter, whatever
          // the command is.
          if (TransferContentIsUserParameter)
            ProcessDataIn_Write_UserParameter_TransferProtocol_Update(dict);
          else
            ProcessDataIn_Write_Plc_TransferProtocol_Update(dict);
          // The acknowledged byte count, when present, moves the progress percentage through the
          // counter's callback.
          if (dict.TryGetValue("DataAppToDevice", out Object done) && done is Int32 count)
            TransferAppToDeviceCounter = count;
          // When the helper's check returns true, the write is treated as finished, and the
          // completion handler clears IsWorkInProgress.
          if (PlvcXModemHelper.IsTransferingDataAppToDevice(dict))
          {
            if (TransferContentIsUserParameter)
              ProcessDataIn_Write_UserParameter_IsComplete(writeData);
            else
              ProcessDataIn_Write_Plc_IsComplete(writeData);
          }
          else if (dict["Command"] is Command command && command == Command.PLVC_WRITE_DONE_CAN)
          {
            AddProtocol("Transfer canceled");
            IsWorkInProgress = false;
          }
          // After completion or a cancel, the link goes back to the periodic protocol. While a
          // write is still running, it stays on XModem.
          if (!IsWorkInProgress)
            Manager.SetProtocol(DeviceId, LANRITRO.Devices.Plvc.Key.ProtocolType.Aj71RequestPeriodic);
        }
      });
    }

    protected override Boolean InitSettings()
    {
      // A new collection is created on every call, so a culture change, which calls this again,
      // clears the protocol log. It also resets the screen to reading user parameters.
      TransferProtocol = new ObservableCollection<PlvcTransmitBinaryProtocolElement>();
      TransferDirectionIsPlvcToApp = true;
      TransferContentIsUserParameter = true;
      TransferDeviceToAppBytesPerSecondReceivedVisibility = Visibility.Collapsed;
      // These two texts also serve as the titles of the save and open dialogs.
      TextAppToDevice = "Write to the PLVC";
      TextDeviceToApp = "Read from the PLVC";
      return true;
    }

    /// <summary>
    /// Reapplies the defaults on the UI thread. The culture argument is not used.
    /// </summary>
    protected override void ProcessCultureChanged(CultureInfo cultrureInfo) { Dispatcher.Invoke(() => InitSettings()); }

    /// <summary>
    /// A running transfer is canceled; a write gives the link back to the periodic device.
    /// </summary>
    private void DeInitPlvc()
    {
      // Both checks run before IsWorkInProgress is cleared below. A write is cancelled by sending
      // the cancel command and returning the link to the periodic device.
      if (IsWorkInProgress && TransferDirectionIsAppToPlvc && Manager != null)
      {
        Manager.SendRawData(DeviceId, new List<Tuple<string, object>> { Tuple.Create("Command", (object)Command.PLVC_WRITE_DONE_CAN) });
        Manager.SetProtocol(DeviceId, LANRITRO.Devices.Plvc.Key.ProtocolType.Aj71RequestPeriodic);
      }
      // A read is ended through StopRead, which resets the PlvcDownload datum either directly or
      // after the periodic device is identified again.
      if (IsWorkInProgress && TransferDirectionIsPlvcToApp && Manager != null)
        StopRead();
      IsWorkInProgress = false;
    }

    /// <summary>
    /// Setting the received count to 0 first lets its callback reset the rate and hide it. The
    /// start time is then cleared, so the next read times from its first message.
    /// </summary>
    private void ResetCounter()
    {
      readData.Clear();
      TransferCounter = 0;
      TransferDeviceToAppBytesReceived = 0;
      TransferDeviceToAppBytesReceivedDateTime = null;
      TransferAppToDeviceCounter = 0;
      TransferAppToDeviceTotalLength = 0;
      TransferDataInRead = null;
      TransferDataInReadLength = 0;
      TransferDataInReadSaveIsEnabled = false;
    }

    /// <summary>
    /// Forwards the manager's DataInEvent to the same handling that the base class uses for
    /// incoming data.
    /// </summary>
    private void EventHandler_PlvcManager_DataOut(Object sender, EventArgs e) { ProcessDataIn(sender, e); }

    /// <summary>
    /// The start method sets these same two flags again, so setting them here only affects what is
    /// visible before it returns.
    /// </summary>
    private void EventHandler_StartWork_PlvcToApp(Object sender, EventArgs e)
    {
      TransferDirectionIsPlvcToApp = true;
      TransferDirectionIsAppToPlvc = false;
      ProcessCommandPlvcToAppStart(e);
    }

    private void EventHandler_StartWork_AppToPlvc(Object sender, EventArgs e)
    {
      TransferDirectionIsPlvcToApp = false;
      TransferDirectionIsAppToPlvc = true;
      ProcessCommandAppToPlvcStart(e);
    }

    /// <summary>
    /// Asks the device to send its user parameters or PLC program (the catalogue's transfer
    /// command) and collects what it sends.
    /// </summary>
    private void ProcessCommandPlvcToAppStart(EventArgs d)
    {
      // A second start while a transfer runs is ignored silently, with no protocol entry.
      if (IsWorkInProgress || Manager == null)
        return;
      TransferDirectionIsPlvcToApp = true;
      TransferDirectionIsAppToPlvc = false;
      ResetCounter();
      IsWorkInProgress = true;
      AddProtocol(TransferContentIsUserParameter ? "Reading the user parameters" : "Reading the PLC program");
      // The value is cast to short, the type the data branch of ProcessDataIn expects when it
      // reads the datum back. From here the read continues in ProcessDataIn.
      Manager.SetDeviceDatumValue(DeviceId, PlvcDownload, (short)(TransferContentIsUserParameter ? 2 : 1));
    }

    /// <summary>
    /// Sends the file chosen to the device by XModem, once it has the size of its content.
    /// </summary>
    private void ProcessCommandAppToPlvcStart(EventArgs d)
    {
      // Like the read, a write cannot start while any transfer runs or without a manager.
      if (IsWorkInProgress || Manager == null)
        return;
      TransferDirectionIsPlvcToApp = false;
      TransferDirectionIsAppToPlvc = true;
      // Cancelling the open dialog returns before anything except the direction flags has changed.
      String path = SelectFileTransferAppToPlvc();
      if (path == null)
        return;
      // The size check reads the file once, and the send reads it again below.
      if (!(TransferContentIsUserParameter ? CheckDataForUserParameter(path) : CheckDataForPlc(path)))
      {
        AddProtocol($"{Path.GetFileName(path)} has not the size of {(TransferContentIsUserParameter ? "user parameters" : "a PLC program")}");
        return;
      }
      ResetCounter();
      writeData = File.ReadAllBytes(path);
      // The total is set before IsWorkInProgress and before any acknowledgement arrives, so
      // progress is measured against the real file length.
      TransferAppToDeviceTotalLength = writeData.Length;
      // Set before sending, so that replies to this write pass the IsWorkInProgress check in
      // ProcessDataIn.
      IsWorkInProgress = true;
      AddProtocol($"Writing {Path.GetFileName(path)} ({writeData.Length} bytes)");
      // The link switches to XModem before the data is handed to the manager.
      Manager.SetProtocol(DeviceId, LANRITRO.Devices.Plvc.Key.ProtocolType.XModem);
      Manager.SendRawData(DeviceId, new List<Tuple<string, object>> { Tuple.Create("DataAppToDevice", (object)writeData) });
    }

    private String SelectFileTransferPlvcToApp()
    {
      // An empty InitialDirectory is used when no folder has been remembered yet.
      var dialog = new SaveFileDialog { Title = TextDeviceToApp, Filter = FileFilter, InitialDirectory = DirectoryLastPlvcBinFile ?? "" };
      // ShowDialog returns a nullable bool, so != true treats both false and null as a cancel.
      if (dialog.ShowDialog() != true)
        return null;
      DirectoryLastPlvcBinFile = Path.GetDirectoryName(dialog.FileName);
      TransferFileName = dialog.FileName;
      return dialog.FileName;
    }

    private String SelectFileTransferAppToPlvc()
    {
      var dialog = new OpenFileDialog { Title = TextAppToDevice, Filter = FileFilter, InitialDirectory = DirectoryLastPlvcBinFile ?? "" };
      if (dialog.ShowDialog() != true)
        return null;
      DirectoryLastPlvcBinFile = Path.GetDirectoryName(dialog.FileName);
      TransferFileName = dialog.FileName;
      return dialog.FileName;
    }

    /// <summary>
    /// User parameters are exactly UserParameterLength bytes, a PLC program from PlcMinLength
    /// to PlcMaxLength bytes.
    /// </summary>
    private Boolean CheckDataForUserParameter(String path) => HwfPlcParser.IsValidPlcData(File.ReadAllBytes(path), UserParameterLength, UserParameterLength, null);
    private Boolean CheckDataForPlc(String path) => HwfPlcParser.IsValidPlcData(File.ReadAllBytes(path), PlcMinLength, PlcMaxLength, null);
    private void ProcessDataIn_Read_Plc_IsComplete_DataOkay(Byte[] data) { ProcessDataIn_Read_IsComplete(data, "PLC program read"); }
    private void ProcessDataIn_Read_Plc_IsComplete_DataNotOkay(Byte[] data) { AddProtocol($"PLC program read with {data.Length} bytes, not from {PlcMinLength} to {PlcMaxLength}"); }
    /// <summary>
    /// Each data message counts once. The text shows only the running total, because a PLC program
    /// has no fixed length.
    /// </summary>
    private void ProcessDataIn_Read_Plc_TransferProtocol_Update(Dictionary<string, Object> dict) { TransferCounter++; TransferDataInProtol = $"{readData.Count} bytes read"; }
    private void ProcessDataIn_Read_UserParameter_IsComplete_DataOkay(Byte[] data) { ProcessDataIn_Read_IsComplete(data, "User parameters read"); }
    private void ProcessDataIn_Read_UserParameter_IsComplete_DataNotOkay(Byte[] data) { AddProtocol($"User parameters read with {data.Length} bytes, not {UserParameterLength}"); }
    /// <summary>
    /// Shows progress against the fixed size, for example "1024 of 4352 bytes read".
    /// </summary>
    private void ProcessDataIn_Read_UserParameter_TransferProtocol_Update(Dictionary<string, Object> dict) { TransferCounter++; TransferDataInProtol = $"{readData.Count} of {UserParameterLength} bytes read"; }

    /// <summary>
    /// Saves the data read to the file the user chooses.
    /// </summary>
    private void ProcessDataIn_Read_SaveData(String path, Byte[] data)
    {
      // A cancelled dialog gives a null path and nothing is written. The data stays in
      // TransferDataInRead, so the save button can still save it later.
      if (path == null || data == null)
        return;
      // WriteAllBytes creates the file or overwrites an existing one with exactly these bytes.
      File.WriteAllBytes(path, data);
      AddProtocol($"{data.Length} bytes saved to {Path.GetFileName(path)}");
    }
    /// <summary>
    /// The null-conditional length prints as empty text if writeData is null.
    /// </summary>
    private void ProcessDataIn_Write_Plc_IsComplete(Byte[] data) { IsWorkInProgress = false; AddProtocol($"PLC program written ({data?.Length} bytes)"); }
    private void ProcessDataIn_Write_Plc_TransferProtocol_Update(Dictionary<string, Object> dict) { TransferCounter++; }
    private void ProcessDataIn_Write_UserParameter_IsComplete(Byte[] data) { IsWorkInProgress = false; AddProtocol($"User parameters written ({data?.Length} bytes)"); }
    private void ProcessDataIn_Write_UserParameter_TransferProtocol_Update(Dictionary<string, Object> dict) { TransferCounter++; }

    /// <summary>
    /// The read ends: the device stops sending; data of the right size may be saved.
    /// </summary>
    private void CompleteRead()
    {
      // The collected bytes are copied into an array before the read is stopped. readData itself
      // is cleared only by the next ResetCounter.
      Byte[] data = readData.ToArray();
      if (Manager != null)
        StopRead();
      IsWorkInProgress = false;
      TransferDataInRead = data;
      TransferDataInReadLength = data.Length;
      // The same bounds as the file checks are used. For example, a PLC read of 512 bytes fails
      // the lower bound of 1024.
      bool okay = TransferContentIsUserParameter
        ? HwfPlcParser.IsValidPlcData(data, UserParameterLength, UserParameterLength, null)
        : HwfPlcParser.IsValidPlcData(data, PlcMinLength, PlcMaxLength, null);
      // Only the two okay branches enable saving and queue the save dialog. The not-okay branches
      // just log the size, although TransferDataInRead is still set above.
      if (TransferContentIsUserParameter && okay)
        ProcessDataIn_Read_UserParameter_IsComplete_DataOkay(data);
      else if (TransferContentIsUserParameter)
        ProcessDataIn_Read_UserParameter_IsComplete_DataNotOkay(data);
      else if (okay)
        ProcessDataIn_Read_Plc_IsComplete_DataOkay(data);
      else
        ProcessDataIn_Read_Plc_IsComplete_DataNotOkay(data);
    }

    /// <summary>
    /// The device's transfer command ends (PlvcDownload 0) through the AJ71 periodic device: after
    /// a read on the XModem device, once that device has the link back and is identified.
    /// </summary>
    private void StopRead()
    {
      // A read that never switched to XModem, for example one cancelled before the nonzero datum
      // was reported, resets the datum right away.
      if (!readOnXModem)
      {
        Manager.SetDeviceDatumValue(DeviceId, PlvcDownload, 0);
        return;
      }
      // Cleared before the switch, so a later message of this read cannot start XModem again.
      readOnXModem = false;
      // The handler uses this local manager, so it unsubscribes from and writes to the same
      // manager it was attached to.
      LANRITRO.Devices.Plvc.PlvcManager manager = Manager;
      // The variable is declared null first so that the lambda can refer to itself and remove
      // itself after its first call.
      EventHandler stop = null;
      stop = (sender, e) =>
      {
        manager.DeviceIdentified -= stop;
        manager.SetDeviceDatumValue(DeviceId, PlvcDownload, 0);
      };
      // The handler is attached before SetProtocol, so that an identification raised during that
      // call is still caught.
      manager.DeviceIdentified += stop;
      manager.SetProtocol(DeviceId, LANRITRO.Devices.Plvc.Key.ProtocolType.Aj71RequestPeriodic);
    }

    /// <summary>
    /// The file to save to is asked for once the device's message is handled, so that the
    /// manager, which waits for that, goes on (the AJ71 device identified, PlvcDownload 0, the
    /// other screens' values) while the dialog is open.
    /// </summary>
    private void ProcessDataIn_Read_IsComplete(Byte[] data, String text)
    {
      // The save prompt runs only after this message handler returns. The flag lets the save
      // button offer the same data again if that prompt is cancelled.
      AddProtocol($"{text} ({data.Length} bytes)");
      TransferDataInReadSaveIsEnabled = true;
      // The queued action holds the array passed in, not TransferDataInRead, so it saves exactly
      // the bytes that were checked.
      Dispatcher.BeginInvoke(new Action(() => ProcessDataIn_Read_SaveData(SelectFileTransferPlvcToApp(), data)));
    }

    private void ButtonSave_Click(Object sender, RoutedEventArgs e)
    {
      // Before any read, TransferDataInRead is null. The dialog still opens, but nothing is saved.
      ProcessDataIn_Read_SaveData(SelectFileTransferPlvcToApp(), TransferDataInRead);
    }

    private void AddProtocol(String text)
    {
      // Before InitSettings has created the collection, entries are dropped because of the
      // null-conditional call. Each entry is stamped with the local time.
      TransferProtocol?.Add(new PlvcTransmitBinaryProtocolElement(DateTime.Now, text));
    }

    /// <summary>
    /// The parameter that starts and stops a transfer of the device (the catalogue's commands
    /// BinaryTransfer*: 1 the PLC program, 2 the user parameters, 0 stop).
    /// </summary>
    private const String PlvcDownload = "PlvcDownload";
    /// <summary>
    /// The filter is made of label and pattern pairs separated by "|". The first pair is the
    /// default.
    /// </summary>
    private const String FileFilter = "Binary files (*.bin)|*.bin|All files (*.*)|*.*";
    /// <summary>
    /// Accumulates the chunks of the current read. It is cleared only by ResetCounter.
    /// </summary>
    private readonly List<Byte> readData = new List<Byte>();
    /// <summary>
    /// True from the moment STX is sent for a read until StopRead begins returning the link to the
    /// periodic device.
    /// </summary>
    private Boolean readOnXModem;
    /// <summary>
    /// Holds the bytes of the last write started. The completion messages report its length.
    /// </summary>
    private Byte[] writeData;
  } //PlvcTransmitBinary
}
