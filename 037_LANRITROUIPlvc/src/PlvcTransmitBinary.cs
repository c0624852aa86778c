using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Microsoft.Win32;
using LANRITRO.UI.Base.ExtensionMethods;
using LANRITRO.UI.Plvc.Transmit.Binary;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using LANRITRO.UI.Base.CommandLibrary;
using LANRITRO.UI.Base.Interfaces;
using LANRITRO.UI.Base.Message;
using LANRITRO.UI.Base.UserInterfaceParameter;
using LANRITRO.UI.Devices.Plvc.Info;
using LANRITRO.UI.Devices.Plvc.Manager;
using LANRITRO.Wrapper.Plvc.WrapperPlvc.Classes;
using Plvc = LANRITRO.Wrapper.Plvc.WrapperPlvc.Classes;
using Task = System.Threading.Tasks.Task;

namespace LANRITRO.UI.Plvc
{
  public partial class PlvcTransmitBinary : BaseUserInterfacePlvc
  {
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

      TransferDirectionIsAppToPlvcProperty = DependencyProperty.Register("TransferDirectionIsAppToPlvc", typeof(Boolean), thisType, new PropertyMetadata(OnTransferDirectionIsAppToPlvcChanged));
      TransferContentIsUserParameterProperty =
        DependencyProperty.Register("TransferContentIsUserParameter", typeof(Boolean), thisType, new PropertyMetadata(OnTransferContentIsUserParameterChanged));
      TransferContentIsPlcProperty = DependencyProperty.Register("TransferContentIsPlc", typeof(Boolean), thisType, new PropertyMetadata(OnTransferContentIsPlcChanged));
      TransferFileNameProperty = DependencyProperty.Register("TransferFileName", typeof(String), thisType, new PropertyMetadata(OnTransferFileNameChanged));

      // With no default given, the byte array starts as null and its length starts as 0. Consumers
      // must handle null before the first read completes.
      TransferDataInReadProperty = DependencyProperty.Register("TransferDataInRead", typeof(Byte[]), thisType, new PropertyMetadata(OnTransferDataInReadChanged));
      TransferDataInReadLengthProperty = DependencyProperty.Register("TransferDataInReadLength", typeof(Int32), thisType, new PropertyMetadata(OnTransferDataInReadLengthChanged));
      // This is registered without metadata, so it starts as false and no change callback runs
      // when it is set.
      TransferDataInReadSaveIsEnabledProperty = DependencyProperty.Register("TransferDataInReadSaveIsEnabled", typeof(Boolean), thisType);
      TransferDataInProtolProperty = DependencyProperty.Register("TransferDataInProtol", typeof(String), thisType);

      // No default collection is supplied, so this starts as null. A default instance placed in
      // the metadata would be one object shared by every instance of this control.
      TransferProtocolProperty = DependencyProperty.Register("TransferProtocol", typeof(ObservableCollection<PlvcTransmitBinaryProtocolElement>), thisType);

      IsWorkInProgressProperty = DependencyProperty.Register("IsWorkInProgress", typeof(Boolean), thisType, new PropertyMetadata(OnIsWorkInProgressChanged));

      TransferCounterProperty = DependencyProperty.Register("TransferCounter", typeof(Int32), thisType);
      TransferDeviceToAppBytesReceivedProperty = DependencyProperty.Register("TransferDeviceToAppBytesReceived", typeof(Int32), thisType, new PropertyMetadata(OnTransferDeviceToAppBytesReceivedChanged));

      // This is nullable, so it starts as null rather than DateTime.MinValue.
      TransferDeviceToAppBytesReceivedDateTimeProperty = DependencyProperty.Register("TransferDeviceToAppBytesReceivedDateTime", typeof(Nullable<DateTime>), thisType);

      TransferDeviceToAppBytesPerSecondReceivedProperty = DependencyProperty.Register("TransferDeviceToAppBytesPerSecondReceived", typeof(Int32), thisType);
      // With no metadata, this starts as Visibility.Visible, the zero value of the enum.
      TransferDeviceToAppBytesPerSecondReceivedVisibilityProperty = DependencyProperty.Register("TransferDeviceToAppBytesPerSecondReceivedVisibility", typeof(Visibility), thisType);

      TransferAppToDeviceCounterProperty = DependencyProperty.Register("TransferAppToDeviceCounter", typeof(Int32), thisType, new PropertyMetadata(OnTransferAppToDeviceCounterChanged));

      TransferAppToDeviceTotalLengthProperty = DependencyProperty.Register("TransferAppToDeviceTotalLength", typeof(Int32), thisType, new PropertyMetadata(OnTransferAppToDeviceTotalLengthChanged));

      TransferAppToDeviceProgressInPercentProperty = DependencyProperty.Register("TransferAppToDeviceProgressInPercent", typeof(Int32), thisType);

      TextAppToDeviceProperty = DependencyProperty.Register("TextAppToDevice", typeof(String), thisType, new PropertyMetadata(OnTextAppToDeviceChanged));
      TextDeviceToAppProperty = DependencyProperty.Register("TextDeviceToApp", typeof(String), thisType, new PropertyMetadata(OnTextDeviceToAppChanged));
    }

    public Boolean TransferDirectionIsPlvcToApp
    {
      get => true;
      set { }
    }
    private static void OnTransferDirectionIsPlvcToAppChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public Boolean TransferDirectionIsAppToPlvc
    {
      get => true;
      set { }
    }
    private static void OnTransferDirectionIsAppToPlvcChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public Boolean TransferContentIsUserParameter
    {
      get => true;
      set { }
    }
    private static void OnTransferContentIsUserParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public Boolean TransferContentIsPlc
    {
      get => true;
      set { }
    }
    private static void OnTransferContentIsPlcChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public String TransferFileName
    {
      get
      {
        return null;
      }
      set
      {

      }
    }
    private static void OnTransferFileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public Byte[] TransferDataInRead
    {
      get
      {
        return null;
      }
      set
      {
      }
    }
    private static void OnTransferDataInReadChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    public Int32 TransferDataInReadLength
    {
      get
      {
        return (Int32) 0;
      }
      set
      {
      }
    }
    private static void OnTransferDataInReadLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    public Boolean TransferDataInReadSaveIsEnabled
    {
      get => true;
      set { }
    }
    public String TransferDataInProtol
    {
      get
      {
        return null;
      }
      set
      {

      }
    }

    public ObservableCollection<PlvcTransmitBinaryProtocolElement> TransferProtocol
    {
      get
      {
        return null;
      }
      set
      {
      }
    }

    public Boolean IsWorkInProgress
    {
      get => true;
      set { }
    }
    private static void OnIsWorkInProgressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public Int32 TransferCounter
    {
      get
      {
        return (Int32) 0;
      }
      set
      {
      }
    }

    public Int32 TransferDeviceToAppBytesReceived
    {
      get
      {
        return (Int32) 0;
      }
      set
      {
      }
    }
    private static void OnTransferDeviceToAppBytesReceivedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public Nullable<DateTime> TransferDeviceToAppBytesReceivedDateTime
    {
      get
      {
        return null;
      }
      set
      {
      }
    }

    public Int32 TransferDeviceToAppBytesPerSecondReceived
    {
      get
      {
        return (Int32) 0;
      }
      set
      {
      }
    }

    public Visibility TransferDeviceToAppBytesPerSecondReceivedVisibility
    {
      get
      {
        return default;
      }
      set
      {
      }
    }

    public Int32 TransferAppToDeviceCounter
    {
      get
      {
        return (Int32) 0;
      }
      set
      {
      }
    }
    private static void OnTransferAppToDeviceCounterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    public Int32 TransferAppToDeviceTotalLength
    {
      get
      {
        return (Int32) 0;
      }
      set
      {
      }
    }
    private static void OnTransferAppToDeviceTotalLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    public Int32 TransferAppToDeviceProgressInPercent
    {
      get
      {
        return (Int32) 0;
      }
      set
      {
      }
    }

    public Boolean CanExecuteReadUserParameter
    {
      get => true;
      protected set { }
    }

    public Boolean CanExecuteReadPlc
    {
      get => true;
      protected set { }
    }
    public Boolean CanExecuteWriteUserParameter
    {
      get => true;
      protected set { }
    }
    public Boolean CanExecuteWritePlc
    {
      get => true;
      protected set { }
    }
    public String TextAppToDevice
    {
      get
      {
        return null;
      }
      set
      {
      }
    }
    private static void OnTextAppToDeviceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public String TextDeviceToApp
    {
      get
      {
        return null;
      }
      set
      {
      }
    }
    private static void OnTextDeviceToAppChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    public String DirectoryLastPlvcBinFile
    {
      get
      {
        return null;
      }
      set
      {
      }
    }

    /// <summary>
    /// InitializeComponent loads the XAML half of this partial class. Named elements stay null
    /// until it has run, so nothing before it may touch them.
    /// </summary>
    public PlvcTransmitBinary() : base()
    {
      this.InitializeComponent();
    }

    protected override void Process() { }
    protected override void Open() { }
    protected override void Close() { }
    protected override void InitDictCommandAction() { }

    protected override void OnTimeout() { }

    protected override void ProcessCommandStartWork(EventArgs e) { }

    protected override void ProcessCommandStopWork(EventArgs e) { }

    protected override void ProcessStatus(Object sender, EventArgs e) { }

    protected override void ProcessDataIn(Object sender, EventArgs e) { }
    protected override Boolean InitSettings() => true;

    protected override void ProcessCultureChanged(CultureInfo cultrureInfo) { }

    private void DeInitPlvc() { }

    private void ResetCounter() { }

    private void EventHandler_PlvcManager_DataOut(Object sender, EventArgs e) { }

    private void EventHandler_StartWork_PlvcToApp(Object sender, EventArgs e) { }

    private void EventHandler_StartWork_AppToPlvc(Object sender, EventArgs e) { }
    private void ProcessCommandPlvcToAppStart(EventArgs d) { }
    private void ProcessCommandAppToPlvcStart(EventArgs d) { }
    private String SelectFileTransferPlvcToApp() { return null; }
    private String SelectFileTransferAppToPlvc() { return null; }
    private Boolean CheckDataForUserParameter(String path) => true;
    private Boolean CheckDataForPlc(String path) => true;
    private void ProcessDataIn_Read_Plc_IsComplete_DataOkay(Byte[] data) { }
    private void ProcessDataIn_Read_Plc_IsComplete_DataNotOkay(Byte[] data) { }
    private void ProcessDataIn_Read_Plc_TransferProtocol_Update(Dictionary<string, Object> dict) { }
    private void ProcessDataIn_Read_UserParameter_IsComplete_DataOkay(Byte[] data) { }
    private void ProcessDataIn_Read_UserParameter_IsComplete_DataNotOkay(Byte[] data) { }
    private void ProcessDataIn_Read_UserParameter_TransferProtocol_Update(Dictionary<string, Object> dict) { }
    private void ProcessDataIn_Read_SaveData(String path, Byte[] data) { }
    private void ProcessDataIn_Write_Plc_IsComplete(Byte[] data) { }
    private void ProcessDataIn_Write_Plc_TransferProtocol_Update(Dictionary<string, Object> dict) { }
    private void ProcessDataIn_Write_UserParameter_IsComplete(Byte[] data) { }
    private void ProcessDataIn_Write_UserParameter_TransferProtocol_Update(Dictionary<string, Object> dict) { }
  } //PlvcTransmitBinary
}
