/*
 * Plots selected watch elements as time lines on two charts, with two shared measuring cursors.
 * Selecting an element in the grid adds it to _listParameters, and CheckAndTriggerUpdateScope then
 * runs OnUpdateScope on the UI thread. That builds a Parameters list of name and brush pairs, and
 * InitSeries turns it into FastLine series, SeriesCollection entries and legend items on both
 * charts, with each series tagged by its parameter name. Afterwards a background thread starts
 * periodic device reading for standalone parameters. Incoming values pass through the Add
 * overloads, which convert them to double and trim old points. Cursor commands are marshalled to
 * the dispatcher and find the cursors by pen colour, red for cursor 1 and blue for cursor 2.
 */
using Steema.TeeChart.WPF;
using Steema.TeeChart.WPF.Tools;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Brushes = System.Windows.Media.Brushes;
using Point = System.Windows.Point;
using ComboBox = System.Windows.Controls.ComboBox;
using ListBox = System.Windows.Controls.ListBox;
using System.Resources;
using Steema.TeeChart.WPF.Styles;
using Steema.TeeChart.WPF.Drawing;
using System.Threading;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Base;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.UI.Devices.Plvc.WatchControl.Model;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel.WatchElement;
using System.Windows.Threading;

namespace LANRITRO.UI.Plvc
{
    /// <summary>
    /// Benutzerschnittstelle zur Anzeige von 
    /// Parametern/Messwerten in einem Diagramm
    /// </summary>
    public partial class PlvcScope : BaseUserInterfacePlvc
    {
        #region private classes

        /// <summary>
        /// One colour of one parameter; a parameter drawn in several colours is held as several
        /// entries with the same name.
        /// </summary>
        private class Parameter
        {
            public string ParamName { get; set; }
            public SolidColorBrush SolidColorBrush { get; set; }
            public int SeriesIndex { get; set; }

            public override string ToString()
            {
                // Joins name, brush text and index with single spaces, for example "Temp #FFFF0000
                // 0".
                return this.ParamName + " " + this.SolidColorBrush.ToString() + " " + this.SeriesIndex.ToString();
            }
        }

        /// <summary>
        /// Orders two entries by parameter name alone; brush and series index play no part.
        /// </summary>
        private class ParameterComparer
        {
            public int Compare(Parameter x, Parameter y)
            {
                // String.Compare gives a negative, zero or positive result, with a null name
                // sorting before any text.
                int i = String.Compare(x.ParamName, y.ParamName);
                return (i);
            }
        }

        /// <summary>
        /// Name and brush pairs in insertion order, built afresh by OnUpdateScope and InitSettings
        /// and handed to InitSeries.
        /// </summary>
        private class Parameters : List<Parameter>
        {
            private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Parameters));
            /// <summary>
            /// Adds one entry per brush, and SeriesIndex keeps its default of 0. For example, name
            /// "A" with two brushes gives two "A" entries, and an empty brush list adds nothing.
            /// </summary>
            public new void Add(string paramName, IList<SolidColorBrush> brushes)
            {
                for (int i = 0; i < brushes.Count; i++)
                {
                    base.Add(new Parameter { ParamName = paramName, SolidColorBrush = brushes[i] });
                }
            }


            /// <summary>
            /// Same as the public overload, but for a single brush and with the series index set;
            /// the entry goes in through List.Add(Parameter).
            /// </summary>
            private void Add(string paramName, SolidColorBrush brush, int seriesIndex)
            {
                Parameter p = new Parameter { ParamName = paramName, SolidColorBrush = brush, SeriesIndex = seriesIndex };
                Add(p);
            }

            /// <summary>
            /// Removes every entry with the name. Stepping i back after RemoveAt re-checks the slot
            /// the next entry moved into. For example, [A, A, B] with "A" removes index 0 twice and
            /// keeps B.
            /// </summary>
            public void Remove(string paramName)
            {
                for (int i = 0; i < base.Count; i++)
                {
                    if (base[i].ParamName == paramName)
                    {
                        base.RemoveAt(i);
                        i--;
                    }
                }
            }

            /// <summary>
            /// One name per entry in list order, so a parameter with two brushes appears twice.
            /// </summary>
            public string[] GetParamNames()
            {
                string[] parameternames = new string[base.Count];

                for (int i = 0; i < base.Count; i++)
                {
                    parameternames[i] = base[i].ParamName;
                }

                return (parameternames);
            }

            /// <summary>
            /// Returns the brush of the first entry with the name, or null when no entry has it.
            /// </summary>
            public SolidColorBrush GetBrush(string paramName)
            {
                for (int i = 0; i < base.Count; i++)
                {
                    if (base[i].ParamName == paramName)
                        return (base[i].SolidColorBrush);
                }

                return (null);
            }

            /// <summary>
            /// Lists the entries one per line. On an empty list the Substring length becomes
            /// negative and throws; the catch logs a warning and returns an empty string.
            /// </summary>
            public override string ToString()
            {
                try
                {
                    string s = "";
                    for (int i = 0; i < Count; i++)
                        s += this[i].ToString() + Environment.NewLine;

                    // Cuts the trailing newline left by the loop.
                    s = s.Substring(0, s.Length - Environment.NewLine.Length);
                    return (s);
                }
                catch (Exception exc)
                {
                    log.Warn(exc.ToString());
                    return ("");
                }
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Takes effect only together with ChartMaxPoints above 0, in the double Add overload.
        /// </summary>
        public bool DeleteDataOnChartMaxPointsOverflow { get; set; } = true;

        /// <summary>
        /// Largest number of points kept per series; 0 or less keeps every point.
        /// </summary>
        public int ChartMaxPoints { get; set; } = 0;

        public int TimeInMsMultiplierForSpeed { get; set; }

        /// <summary>
        /// Span in milliseconds kept behind the newest point of a series; 0 or less keeps every
        /// point whatever its age.
        /// </summary>
        public int TimeInMsHistory { get; set; }

        public int TimeOutInMsUpdateScope { get; set; }

        /// <summary>
        /// Copied to each series' NearestPointEnabled whenever InitSeries creates or updates it.
        /// </summary>
        public bool NearestPointIsEnabled { get; set; } = true;

        /// <summary>
        /// Pen width for cursors; it is read only when ChartCursorAdd creates a cursor, so a later
        /// change does not affect existing cursors.
        /// </summary>
        public double CursorWidth { get; set; }

        /// <summary>
        /// This is the Y value plotted for a true digital value (1 unless set); ValueForDigitalFalse
        /// (0 unless set) is used for false.
        /// </summary>
        public int ValueForDigitalTrue { get; set; } = 1;

        public int ValueForDigitalFalse { get; set; }

        /// <summary>
        /// These command flags start as true and can only be set from this class or a subclass.
        /// </summary>
        public bool CanExecuteAutoScale { get; protected set; } = true;

        public bool CanExecuteCursor1Hide { get; protected set; } = true;

        public bool CanExecuteCursor1Show { get; protected set; } = true;

        public bool CanExecuteCursor2Hide { get; protected set; } = true;

        public bool CanExecuteCursor2Show { get; protected set; } = true;

        public bool CanExecuteCursorAlignX { get; protected set; } = true;

        public bool CanExecuteCursorAlignY { get; protected set; } = true;

        public bool CanExecuteCursorLockX { get; protected set; } = true;

        public bool CanExecuteCursorLockXY { get; protected set; } = true;

        public bool CanExecuteCursorLockY { get; protected set; } = true;

        public bool CanExecuteCursorUnlock { get; protected set; } = true;

        public bool ConnectOnOpen { set; get; } = true;

        /// <summary>
        /// Limit on listed elements in ProcessSelectEvent; 0 means no limit.
        /// </summary>
        public int MaxNumberOfSelectedWatchElements { get; set; }

        #endregion

        #region private fields

        /// <summary>
        /// Owner type for the dependency property registrations further down.
        /// </summary>
        private static readonly Type thisType = typeof(PlvcScope);

        #endregion

        #region public functions
        
        /// <summary>
        /// The parameters shown, so a project can open the scope with them again.
        /// </summary>
        public override Dictionary<string, object> GetParameter()
        {
            // Keys come from nameof, so they read "DeviceId" and "Parameters". The list holds one
            // name per listed element in list order, and an element without a parameter
            // contributes null.
            return new Dictionary<string, object>
            {
                { nameof(DeviceId), DeviceId },
                { nameof(Parameters), _listParameters.Select(p => p.Parameter?.Name).ToList() },
            };
        }

        #endregion

        #region #constructors

        /// <summary>
        /// InitializeComponent must run first, because _chart1 and _chart2 come from the markup.
        /// DataContext is the control itself, so the markup binds straight to the cursor dependency
        /// properties. Both charts share the same property-changed and mouse-wheel handlers. The
        /// adjust and reset requests arrive through static UIEvents events.
        /// </summary>
        public PlvcScope()
        {
            InitializeComponent();
            _device = new ScopeDevice(this);

            DataContext = this;

            _chart1.PropertyChanged += OnChartOnPropertyChanged;
            _chart2.PropertyChanged += OnChartOnPropertyChanged;

            _chart1.MouseWheel += OnChartOnMouseWheel;
            _chart2.MouseWheel += OnChartOnMouseWheel;

            UIEvents.UIEventTriggerAdjust += OnAdjustRequested;
            UIEvents.UIEventTriggerReset += OnResetRequested;
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Each command handler is wrapped in Dispatcher.Invoke, so a command raised on any thread
        /// runs synchronously on the UI thread. That thread owns the charts, their tools and the
        /// dependency properties the handlers write.
        /// </summary>
        protected override void InitDictCommandAction()
        {
            DictCommandAction.Add(Commands.ScopeAutoScale, e => Dispatcher.Invoke(() => ProcessCommandEventScopeAutoScale(e)));
            DictCommandAction.Add(Commands.ScopeCursor1Hide, e => Dispatcher.Invoke(() => ProcessCommandEventScopeCursor1Hide(e)));
            DictCommandAction.Add(Commands.ScopeCursor1Show, e => Dispatcher.Invoke(() => ProcessCommandEventScopeCursor1Show(e)));
            DictCommandAction.Add(Commands.ScopeCursor2Hide, e => Dispatcher.Invoke(() => ProcessCommandEventScopeCursor2Hide(e)));
            DictCommandAction.Add(Commands.ScopeCursor2Show, e => Dispatcher.Invoke(() => ProcessCommandEventScopeCursor2Show(e)));
            DictCommandAction.Add(Commands.ScopeCursorAlignX, e => Dispatcher.Invoke(() => ProcessCommandEventScopeCursorAlignX(e)));
            DictCommandAction.Add(Commands.ScopeCursorAlignY, e => Dispatcher.Invoke(() => ProcessCommandEventScopeCursorAlignY(e)));
            DictCommandAction.Add(Commands.ScopeCursorLockX, e => Dispatcher.Invoke(() => ProcessCommandEventScopeCursorLockX(e)));
            DictCommandAction.Add(Commands.ScopeCursorLockXY, e => Dispatcher.Invoke(() => ProcessCommandEventScopeCursorLockXY(e)));
            DictCommandAction.Add(Commands.ScopeCursorLockY, e => Dispatcher.Invoke(() => ProcessCommandEventScopeCursorLockY(e)));
            DictCommandAction.Add(Commands.ScopeCursorUnlock, e => Dispatcher.Invoke(() => ProcessCommandEventScopeCursorUnLock(e)));
            DictCommandAction.Add(Commands.ScopeReset, e => Dispatcher.Invoke(() => ProcessCommandEventScopeReset(e)));
        }

        protected override void Process()
        {
            base.Process();
        }

        /// <summary>
        /// Each data-out rebuilds the series from the listed elements and restarts periodic
        /// reading.
        /// </summary>
        protected override void OnDataOut()
        {
            CheckAndTriggerUpdateScope();
        }

        /// <summary>
        /// Charts are prepared on the UI thread before base.Open, so headers and mouse-move
        /// handlers are in place before anything the base open starts.
        /// </summary>
        protected override void Open()
        {
            Dispatcher.Invoke(() =>
            {
                InitChart(_chart1);
                InitChart(_chart2);
            });
            base.Open();
        }

        protected override void Close()
        {
            // Periodic reading is stopped only when there is a manager and the device reports that
            // it is reading.
            if (Manager != null && _device.IsReading)
                Manager.ReadPeriodicStop(DeviceId, Id);
            base.Close();
        }

        /// <summary>
        /// The axes follow the history kept.
        /// </summary>
        protected override void OnTimeout()
        {
            base.OnTimeout();
        }

        /// <summary>
        /// Accepts only grid view models whose element has a parameter of one of the five listed
        /// data types; any other sender or type returns without updating the scope.
        /// </summary>
        protected override void ProcessSelectEvent(object sender, EventArgs e)
        {
            BaseWatchElementGridViewModel model = sender as BaseWatchElementGridViewModel;

            if (model == null)
                return;
            if (model.ParameterAndWatchElement.Parameter == null)
                return;

            switch (model.ParameterAndWatchElement.Parameter.DataType)
            {
                case DataType.Bool:
                case DataType.Float:
                case DataType.Integer:
                case DataType.String:
                case DataType.UInteger:
                    break;
                default:
                    return;
            }

            // The element counts as listed when any listed element holds the same parameter,
            // compared with ==. A listed one is not added again but still triggers the update
            // below.
            int count = (from p in _listParameters where p.Parameter == model.ParameterAndWatchElement.Parameter select p).Count();

            if (count == 0)
            {
                // The element is drawn in the next default colour unless it has one; frozen, as it is
                // made here on a pool thread and read on the UI thread.
                model.ParameterAndWatchElement.SolidColorBrush ??= (SolidColorBrush)new SolidColorBrush(GetDefaultColor(_listParameters.Count)).GetAsFrozen();

                // At the limit the element is deselected and the method returns without an update.
                // For example, with a limit of 4 and 4 listed, a fifth selection is undone.
                if (this.MaxNumberOfSelectedWatchElements != 0)
                {
                    if (_listParameters.Count == this.MaxNumberOfSelectedWatchElements)
                    {
                        model.ParameterAndWatchElement.IsSelected = false;
                        return;
                    }
                }

                _listParameters.Add(model.ParameterAndWatchElement);
            }

            CheckAndTriggerUpdateScope();
        }

        /// <summary>
        /// Removes the element when its parameter is listed, strips its brush from the colour lists
        /// of same-named elements, then rebuilds the series and reading.
        /// </summary>
        protected override void ProcessUnSelectEvent(object sender, EventArgs e)
        {
            BaseWatchElementGridViewModel model = sender as BaseWatchElementGridViewModel;

            int count = (from p in _listParameters where p.Parameter == model.ParameterAndWatchElement.Parameter select p).Count();
            if (count != 0)
                _listParameters.Remove(model.ParameterAndWatchElement);

            // Runs whether or not the element was listed.
            UpdateParamName(model.ParameterAndWatchElement.Parameter.Name,model.ParameterAndWatchElement.SolidColorBrush);

            CheckAndTriggerUpdateScope();
        }

        /// <summary>
        /// Resets the device first, so the update below restarts reading from a fresh state.
        /// </summary>
        protected override void ProcessCommandStartWork(EventArgs e)
        {
            _device.Reset();
            CheckAndTriggerUpdateScope();
        }

        /// <summary>
        /// Stops periodic reading through the manager and resets the device; series and points stay
        /// on the charts.
        /// </summary>
        protected override void ProcessCommandStopWork(EventArgs e)
        {
            if (Manager != null)
                Manager.ReadPeriodicStop(DeviceId, Id);
            _device.Reset();
        }

        protected override void ProcessIsActiveChanged(bool isActive)
        {

        }

        /// <summary>
        /// Handler attached to IsActiveChanged. InitSettings and OnUpdateScope detach it while they
        /// rebuild series and attach it again afterwards.
        /// </summary>
        private void ProcessIsActiveChanged(object sender, EventArgs e)
        {
            ProcessIsActiveChanged(IsActive);
        }

        /// <summary>
        /// On disconnect each SeriesCollection entry is cleared while the series stay in place; on
        /// connect nothing happens here.
        /// </summary>
        protected override void ProcessIsConnectedChanged(bool isconnected)
        {            
            if(!isconnected)
            {
                foreach (var item in SeriesCollection)
                    item.Clear();
            }
        }

        /// <summary>
        /// Rebuilds both charts from the listed elements and always returns true.
        /// </summary>
        protected override bool InitSettings()
        {
            IsActiveChanged -= ProcessIsActiveChanged;

            Parameters parameters = new Parameters();
            foreach (BaseWatchElement watchelement in _listParameters)
            {
                // With a null device the indices are null too, and the element takes the else
                // branch.
                List<int> indices = _device?.GetMemberIndex(watchelement.Parameter.Name);
                if (indices != null)
                {
                    // Each device index writes the parameter's Index, so the last index remains.
                    // The colour is read from _chart1's series at that index, so the chart must
                    // already hold at least index + 1 series.
                    foreach (int index in indices)
                    {
                        watchelement.Parameter.Index = index;
                        Color drawingColor = _chart1.Series[index].Color;
                        var brush = new SolidColorBrush(
                            Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B));

                        // Passing the brush copy as a one-element array adds exactly one entry per
                        // index.
                        parameters.Add(watchelement.Parameter.Name, new[] { brush });
                    }
                }
                else
                {
                    // Without device indices, the next free series position after the parameters
                    // listed before is used, and the default color is picked by that same count.
                    int index = SeriesCollection.Count + parameters.Count;
                    // For example, 3 SeriesCollection entries and 1 entry collected so far give
                    // index 4 and colour GetDefaultColor(4).
                    watchelement.Parameter.Index = index;
                    watchelement.SolidColorBrush = new SolidColorBrush(GetDefaultColor(index));
                    parameters.Add(watchelement.Parameter.Name, new[] { watchelement.SolidColorBrush });
                }
            }

            // Both charts get the same list, so each has one series per parameter name.
            InitSeries(_chart1, parameters, NearestPointIsEnabled);
            InitSeries(_chart2, parameters, NearestPointIsEnabled);

            IsActiveChanged += ProcessIsActiveChanged;

            return (true);
        }

        /// <summary>
        /// Rebuilds the series on the UI thread, then decides on a background thread what to read
        /// periodically. The empty catch covers only what runs before Start returns, not the body
        /// of the new thread.
        /// </summary>
        private void CheckAndTriggerUpdateScope()
        {
                try
                {
                    // The series follow the parameters listed.
                    Dispatcher.Invoke(OnUpdateScope);

                    // The default view is enumerated rather than _paramList directly, so a filter
                    // set on that view decides which items count.
                    var viewParamList = CollectionViewSource.GetDefaultView(_paramList);

                    Thread threadUpdateScope = new Thread(delegate ()
                    {                        
                        // Device parameters marked standalone active take precedence. Their names
                        // are read at the speed of the first such parameter, and a missing speed
                        // becomes 0, which ReadPeriodicStart ignores.
                        if (viewParamList.OfType<DeviceParameter>()
                            .Where(p => p.UIStandaloneActive).Any())
                        {
                            ReadPeriodicStart(viewParamList.OfType<DeviceParameter>().Where(p => p.UIStandaloneActive).Select(p => p.Name).ToArray(), viewParamList.OfType<DeviceParameter>().FirstOrDefault(p => p.UIStandaloneActive)?.UIStandaloneSpeed ?? 0);
                        }
                        else if (viewParamList.OfType<BaseWatchElement>()
                            .Where(p => p.Parameter != null &&
                                        p.IsBindableOptions)
                            .Any(p => p.SelectedWatchElementOption.ToString() == "Standalone"))
                        {
                            ReadPeriodicStart(viewParamList.OfType<BaseWatchElement>()
                                               .Where(p => p.Parameter != null &&
                                                           p.IsBindableOptions &&
                                                           p.SelectedWatchElementOption.ToString() == "Standalone")
                                               .Select(x => x.Parameter.Name).ToArray(), viewParamList.OfType<BaseWatchElement>()
                                                                                                .Where(p => p.Parameter != null &&
                                                                                                            p.IsBindableOptions &&
                                                                                                            p.SelectedWatchElementOption.ToString() == "Standalone").FirstOrDefault().Parameter?.UIStandaloneSpeed);
                        }
                    });

                    // As a background thread it does not keep the process alive at shutdown.
                    threadUpdateScope.IsBackground = true;
                    threadUpdateScope.Start();
                }
                catch { }
        }

        /// <summary>
        /// Forwards only a speed that is set and above 0. For example, 100 starts reading, while
        /// null, 0 or -5 do nothing; with a null device nothing is sent either.
        /// </summary>
        private void ReadPeriodicStart(string[] paramnames, int? speed)
        {
            if (speed.HasValue)
            {
                if (speed > 0)
                {
                    _device?.ReadPeriodicStart(paramnames, speed.Value);
                }
            }
        }

        /// <summary>
        /// Each new line uses _chart1's left and bottom axes and _chart2's left axis as its custom
        /// vertical axis, whichever chart it is added to. The pointer is hidden and the pen is set
        /// to width 0.5. Color comes from the argument, copied channel by channel. Tag stays empty
        /// until InitSeries writes the parameter name into it.
        /// </summary>
        private FastLine GetSeries(Color color)
        {
            FastLine fastline = new FastLine(_chart1.Axes.Left, _chart1.Axes.Bottom)
            {
                Tag = ""
            };
            fastline.Pointer.Style = PointerStyle.Triangle;
            fastline.Pointer.Visible = false;
            fastline.CustomVertAxis = _chart2.Axes.Left;
            fastline.LinePen.SetNewColor(Color.FromRgb(255, 255, 0));
            fastline.LinePen.Size = 0.5;
            fastline.Color = Color.FromArgb(color.A, color.R, color.G, color.B);
            fastline.ToolTipEnabled = true;
            fastline.NearestPointAutoDisplayColors = false;

            return (fastline);
        }

        /// <summary>
        /// Converts a boxed value by its TypeCode and returns whether a point was added. Booleans
        /// go to the digital overload and the eleven numeric types become doubles; for example,
        /// (short)5 is plotted as 5.0. Strings, chars, decimals, dates and any other type return
        /// false and add nothing. A null value throws at GetType.
        /// </summary>
        private bool Add(TChart chart, int seriesIndex, DateTime dateTime, object o, bool deleteDataOnChartMaxPointsOverflow, int chartMaxPoints, int timeInMsHistory)
        {
            
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.Boolean:
                    Add(chart, seriesIndex, dateTime, (bool)o, deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
                    break;
                case TypeCode.Double:
                    Add(chart, seriesIndex, dateTime, (double)o, deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
                    break;
                case TypeCode.Single:
                    // Widening a float keeps its binary value, so 0.1f is plotted as
                    // 0.100000001490116.
                    Add(chart, seriesIndex, dateTime, Convert.ToDouble((float)o), deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
                    break;
                case TypeCode.SByte:
                    Add(chart, seriesIndex, dateTime, Convert.ToDouble((sbyte)o), deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
                    break;
                case TypeCode.Byte:
                    Add(chart, seriesIndex, dateTime, Convert.ToDouble((byte)o), deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
                    break;
                case TypeCode.Int16:
                    Add(chart, seriesIndex, dateTime, Convert.ToDouble((Int16)o), deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
                    break;
                case TypeCode.UInt16:
                    Add(chart, seriesIndex, dateTime, Convert.ToDouble((UInt16)o), deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
                    break;
                case TypeCode.Int32:
                    Add(chart, seriesIndex, dateTime, Convert.ToDouble((Int32)o), deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
                    break;
                case TypeCode.UInt32:
                    Add(chart, seriesIndex, dateTime, Convert.ToDouble((UInt32)o), deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
                    break;
                case TypeCode.Int64:
                    Add(chart, seriesIndex, dateTime, Convert.ToDouble((Int64)o), deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
                    break;
                case TypeCode.UInt64:
                    // Values above 2^53 lose their low digits in the double.
                    Add(chart, seriesIndex, dateTime, Convert.ToDouble((UInt64)o), deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Maps a digital state to ValueForDigitalTrue or ValueForDigitalFalse, so with the
        /// defaults true is plotted as 1.0 and false as 0.0.
        /// </summary>
        private void Add(TChart chart, int seriesIndex, DateTime dateTime, bool state, bool deleteDataOnChartMaxPointsOverflow, int chartMaxPoints, int timeInMsHistory)
        {
            if (state == true)
                Add(chart, seriesIndex, dateTime, ValueForDigitalTrue, deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
            else
                Add(chart, seriesIndex, dateTime, ValueForDigitalFalse, deleteDataOnChartMaxPointsOverflow, chartMaxPoints, timeInMsHistory);
        }

        /// <summary>
        /// The series lookup and cast sit outside the try, so a bad index or a series of another
        /// type throws to the caller. Errors while adding or trimming are only written to the
        /// console.
        /// </summary>
        private void Add(TChart chart, int seriesIndex, DateTime dateTime, double y, bool deleteDataOnChartMaxPointsOverflow, int chartMaxPoints, int timeInMsHistory)
        {
            FastLine fastline = (FastLine)chart.Series[seriesIndex];
            try
            {
                fastline.Add(y, dateTime);
                // Beyond the maximum number of points, or older than the history kept, the oldest
                // points are dropped.
                while (deleteDataOnChartMaxPointsOverflow && chartMaxPoints > 0 && fastline.Points.Count > chartMaxPoints)
                    fastline.Points.RemoveAt(0);
                // The history limit is in milliseconds of DateTime ticks, the same scale
                // Cursor1_Change turns back into ticks. For example, a 5000 ms history with the
                // newest point at 1,000,000 ms gives 995,000, and leading points with X below that
                // are removed.
                double oldest = (dateTime.Ticks / (double)TimeSpan.TicksPerMillisecond) - timeInMsHistory;
                while (timeInMsHistory > 0 && fastline.Points.Count > 0 && fastline.Points[0].X < oldest)
                    fastline.Points.RemoveAt(0);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Empties SeriesCollection and removes every series from both charts; the next InitSeries
        /// creates them anew.
        /// </summary>
        private void Reset()
        {
            SeriesCollection.Clear();
            _chart1.Series.Clear();
            _chart2.Series.Clear();
        }

        /// <summary>
        /// Makes the chart's series match the parameter list in two passes. The first removes
        /// series whose Tag names no parameter, walking backwards so RemoveAt never shifts an index
        /// not yet visited. The second creates a series for each name without one, or updates the
        /// matching series. Because both charts call this, SeriesCollection gets an entry for every
        /// series created on either chart.
        /// </summary>
        private void InitSeries(TChart chart, Parameters parameters, bool nearestPointIsEnabled)
        {
            // remove deactivated parameters
            var parameternames = parameters.GetParamNames();
            // Each chart has its own legend, chosen by which chart was passed in.
            ChartLegend legend = chart == _chart1 ? legend1 : legend2;
            for(int i = chart.Series.Count - 1; i >= 0; i--)
            {
                // Index i addresses the chart's series and its legend's ListItems, which stay
                // index-aligned; the series' entry of SeriesCollection holds its points.
                if(!parameternames.Contains(chart.Series[i].Tag as string))
                {
                    // The entry is found by reference to the series' point collection, before
                    // RemoveAt takes the series away.
                    SeriesCollectionChartItem item = SeriesCollection.FirstOrDefault(p => p.Collection == chart.Series[i].Points);
                    chart.Series.RemoveAt(i);
                    if (i < legend.ListItems.Count)
                        legend.ListItems.RemoveAt(i);

                    if (item != null)
                    {
                        item.Collection.Clear();
                        SeriesCollection.Remove(item);
                    }
                }
            }

            // Add or update series for new parameters
            foreach (Parameter parameter in parameters)
            {
                FastLine fastline;
                var chartSeriesIndex = -1;
                // The loop does not stop at a match, so the last series with the tag wins.
                for (int i = 0; i < chart.Series.Count; ++i)
                {
                    if ((string)chart.Series[i].Tag == parameter.ParamName)
                    {
                        chartSeriesIndex = i;
                    }
                }

                // For a parameter listed with several brushes, the first entry creates the series
                // and each later entry recolours it, so the last brush decides the colour.
                if (chartSeriesIndex == -1)
                {
                    Color color = ((SolidColorBrush)parameter.SolidColorBrush).Color;

                    fastline = GetSeries(color);
                    fastline.Tag = parameter.ParamName != null ? parameter.ParamName : "";
                    fastline.NearestPointEnabled = nearestPointIsEnabled;

                    chart.Series.Add(fastline);
                    chart.Series[chart.Series.Count - 1].Tag = parameter.ParamName != null ? parameter.ParamName : "";

                    // Holds the series' own point collection, which the disconnect handler clears
                    // and the first pass matches by reference.
                    var seriesCollectionChartItem = new SeriesCollectionChartItem();
                    seriesCollectionChartItem.ParamName = (string)fastline.Tag;
                    seriesCollectionChartItem.Collection = fastline.Points;
                    SeriesCollection.Add(seriesCollectionChartItem);
                    // The legend item shows the tag and the parameter's brush, and is appended at
                    // the same position as the series.
                    legend.ListItems.Add(new ChartLegendItem(fastline.Tag as string, parameter.SolidColorBrush));
                }
                else
                {
                    // An existing series keeps its points; only colour, tag, nearest-point setting
                    // and the name on SeriesCollection at that index are rewritten.
                    fastline = (FastLine)chart.Series[chartSeriesIndex];
                    fastline.Color = Color.FromArgb(((SolidColorBrush)parameter.SolidColorBrush).Color.A,
                        ((SolidColorBrush)parameter.SolidColorBrush).Color.R,
                        ((SolidColorBrush)parameter.SolidColorBrush).Color.G,
                        ((SolidColorBrush)parameter.SolidColorBrush).Color.B);
                    fastline.Tag = parameter.ParamName;
                    fastline.NearestPointEnabled = nearestPointIsEnabled;

                    SeriesCollection[chartSeriesIndex].ParamName = parameter.ParamName;

                }
                // The title goes to the parameter's own series, found or created above.
                fastline.Title = parameter.ParamName;
            }
        }

        /// <summary>
        /// Runs on the UI thread through CheckAndTriggerUpdateScope. An element with no colour list
        /// contributes its single SolidColorBrush. An element with a list contributes a new brush
        /// copied from each entry, so a list emptied by UpdateParamName contributes nothing, and
        /// InitSeries then removes its series.
        /// </summary>
        private void OnUpdateScope()
        {
            var parameters = new Parameters();
            foreach (BaseWatchElement p in _listParameters)
            {
                var col = new ObservableCollection<SolidColorBrush>();
                if (p.ParameterColors == null)
                {
                    col.Add(p.SolidColorBrush);
                }
                else
                {
                    foreach (var x in p.ParameterColors)
                    {
                        var brush = new SolidColorBrush(Color.FromArgb(x.Color.A, x.Color.R, x.Color.G, x.Color.B));
                        col.Add(brush);
                    }
                }
                parameters.Add(p.Parameter.Name,
                    col
                );
            }

            // The activity handler is detached while both charts are rebuilt and attached again
            // afterwards.
            IsActiveChanged -= ProcessIsActiveChanged;

            InitSeries(_chart1, parameters, NearestPointIsEnabled);
            InitSeries(_chart2, parameters, NearestPointIsEnabled);

            IsActiveChanged += ProcessIsActiveChanged;
        }

        private void OnExportScopeToExcel()
        {
        }

#endregion

#region public dependencyproperties

/// <summary>
/// Plain flags without change notification; both start as true, which ChartCursorLock shows as a
/// cross hair. Scroll moves a cursor only along a locked direction.
/// </summary>
public bool CursorVerticalLocked { get; private set; } = true;

public bool CursorHorizontalLocked { get; private set; } = true;

        #region CursorValuesVisibility

        /// <summary>
        /// Collapsed at start. Either show command makes it visible, and a hide command collapses
        /// it only when both cursors are collapsed.
        /// </summary>
        public static DependencyProperty CursorValuesVisibilityProperty = DependencyProperty.Register(
            "CursorValuesVisibility", typeof(Visibility), thisType, new PropertyMetadata(Visibility.Collapsed));

        public Visibility CursorValuesVisibility
        {
            get { return (Visibility)GetValue(CursorValuesVisibilityProperty); }
            set { SetValue(CursorValuesVisibilityProperty, value); }
        }

        #endregion
        #region Cursor1Y

        /// <summary>
        /// Written by Cursor1_Change with the cursor's Y value, and read by
        /// UpdateDependencyProperties.
        /// </summary>
        public static DependencyProperty Cursor1YProperty =
            DependencyProperty.Register(nameof(Cursor1Y), typeof(double), thisType);

        public double Cursor1Y
        {
            get { return (double)GetValue(Cursor1YProperty); }
            set { SetValue(Cursor1YProperty, value); }
        }

        #endregion
        #region Cursor1DateTime

        /// <summary>
        /// Written by Cursor1_Change from the cursor's X value, read as milliseconds.
        /// </summary>
        public static DependencyProperty Cursor1DateTimeProperty =
            DependencyProperty.Register(nameof(Cursor1DateTime), typeof(DateTime), thisType);

        public DateTime Cursor1DateTime
        {
            get { return (DateTime)GetValue(Cursor1DateTimeProperty); }
            set { SetValue(Cursor1DateTimeProperty, value); }
        }

        #endregion
        #region Cursor1Visibility

        /// <summary>
        /// Collapsed until the cursor 1 show command; the registered callback does nothing.
        /// </summary>
        public static DependencyProperty Cursor1VisibilityProperty = DependencyProperty.Register(
            nameof(Cursor1Visibility), typeof(Visibility), thisType,
            new PropertyMetadata(Visibility.Collapsed, new PropertyChangedCallback(OnCursorVisibilityChanged)));

        public Visibility Cursor1Visibility
        {
            get { return (Visibility)GetValue(Cursor1VisibilityProperty); }
            set { SetValue(Cursor1VisibilityProperty, value); }
        }

        public static void OnCursorVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// The same tool instance is added to both charts, so moving, hiding or restyling it acts
        /// on both. Cursor 1 is red and cursor 2 is blue, and the show, hide and align commands
        /// tell them apart by that pen colour alone. Any index other than 1 or 2 adds nothing.
        /// </summary>
        private void ChartCursorAdd(int index)
        {
            if (index == 1)
            {
                var cursorTool = new CursorTool
                {
                    Pen =
                    {
                        Color = Colors.Red,
                        DashStyle = DashStyles.Solid,
                        Width = CursorWidth,
                    },
                    Follow = false,
                    MagneticDistance = 50,
                    HVAlign = HAlign.Left
                };

                // Moving this cursor updates Cursor1Y and Cursor1DateTime.
                cursorTool.ToolBoundsChanged += new CursorTool.ToolBoundRectangleChanged(Cursor1_Change);

                _chart1.Tools.Add(cursorTool);
                _chart2.Tools.Add(cursorTool);
            }
            else if (index == 2)
            {
                var cursorTool = new CursorTool
                {
                    Pen =
                    {
                        Color = Colors.Blue,
                        DashStyle = DashStyles.Solid,
                        Width = CursorWidth,
                    },
                    Follow = false,
                    MagneticDistance = 50,
                    HVAlign = HAlign.Left

                };

                cursorTool.ToolBoundsChanged += new CursorTool.ToolBoundRectangleChanged(Cursor2_Change);

                _chart1.Tools.Add(cursorTool);
                _chart2.Tools.Add(cursorTool);
            }
        }

        /// <summary>
        /// Removes the tool from the given chart only; if it was shared, the other chart keeps it.
        /// </summary>
        private void ChartCursorRemove(TChart chart, CursorTool cursorTool)
        {
            chart.Tools.Remove(cursorTool);
        }

        /// <summary>
        /// "H" and "V" toggle one flag, "X" locks horizontal only and "Y" locks vertical only. Any
        /// other text, such as "XY" or "", sets both flags. The flags then set the style of every
        /// cursor: both give CrossHair, horizontal only gives Vertical, vertical only gives
        /// Horizontal, and neither gives None.
        /// </summary>
        private void ChartCursorLock(string orientation)
        {
            if (orientation == "H")
            {
                if (CursorHorizontalLocked)
                {
                    CursorHorizontalLocked = false;
                }
                else
                {
                    CursorHorizontalLocked = true;
                }
            }
            else if (orientation == "V")
            {
                if (CursorVerticalLocked)
                {
                    CursorVerticalLocked = false;
                }
                else
                {
                    CursorVerticalLocked = true;
                }
            }
            else if (orientation == "X")
            {
                CursorHorizontalLocked = true;
                CursorVerticalLocked = false;
            }
            else if (orientation == "Y")
            {
                CursorHorizontalLocked = false;
                CursorVerticalLocked = true;
            }
            else
            {
                CursorHorizontalLocked = true;
                CursorVerticalLocked = true;
            }

            for (int i = 0; i < _chart1.Tools.Count; i++)
            {
                if (_chart1.Tools[i] is CursorTool)
                {
                    CursorTool cursorTool = (CursorTool)_chart1.Tools[i];
                    if (CursorHorizontalLocked && CursorVerticalLocked)
                    {
                        cursorTool.Style = CursorToolStyles.CrossHair;
                    }
                    else if (CursorHorizontalLocked)
                    {
                        cursorTool.Style = CursorToolStyles.Vertical;
                    }
                    else if (CursorVerticalLocked)
                    {
                        cursorTool.Style = CursorToolStyles.Horizontal;
                    }
                    else
                    {
                        cursorTool.Style = CursorToolStyles.None;
                    }
                }
            }

            // Cursors are shared with _chart1, so this loop sets the same style again on the same
            // tools.
            for (int i = 0; i < _chart2.Tools.Count; i++)
            {
                if (_chart2.Tools[i] is CursorTool)
                {
                    CursorTool cursorTool = (CursorTool)_chart2.Tools[i];
                    if (CursorHorizontalLocked && CursorVerticalLocked)
                    {
                        cursorTool.Style = CursorToolStyles.CrossHair;
                    }
                    else if (CursorHorizontalLocked)
                    {
                        cursorTool.Style = CursorToolStyles.Vertical;
                    }
                    else if (CursorVerticalLocked)
                    {
                        cursorTool.Style = CursorToolStyles.Horizontal;
                    }
                    else
                    {
                        cursorTool.Style = CursorToolStyles.None;
                    }
                }
            }
        }

        /// <summary>
        /// "H" moves cursor 2 to cursor 1's X value and "V" to its Y value; any other text changes
        /// nothing.
        /// </summary>
        private void ChartCursorAlign(CursorTool cursorTool1, CursorTool cursorTool2, string orientation)
        {
            if (orientation == "H")
            {
                cursorTool2.XValue = cursorTool1.XValue;

                // Besides the position, cursor 2 also takes over cursor 1's dash style; its pen
                // color stays, as it tells the cursors apart.
                cursorTool2.Pen.DashStyle = cursorTool1.Pen.DashStyle;
            }
            else if (orientation == "V")
            {
                cursorTool2.YValue = cursorTool1.YValue;

                cursorTool2.Pen.DashStyle = cursorTool1.Pen.DashStyle;
            }
        }

        /// <summary>
        /// XValue times 10E3, which is 10,000, turns milliseconds into ticks. For example, 1000
        /// gives 10,000,000 ticks, one second after DateTime.MinValue. A negative or too large
        /// value makes the DateTime constructor throw.
        /// </summary>
        private void Cursor1_Change(object sender, CursorChangeEventArgs e)
        {
            Cursor1Y = e.YValue;
            Cursor1DateTime = new DateTime((long)(e.XValue * 10E3));
        }

        /// <summary>
        /// Same conversion as Cursor1_Change, for the blue cursor.
        /// </summary>
        private void Cursor2_Change(object sender, CursorChangeEventArgs e)
        {
            Cursor2Y = e.YValue;
            Cursor2DateTime = new DateTime((long)(e.XValue * 10E3));
        }

        #endregion
        #region Cursor2Y

        /// <summary>
        /// Written by Cursor2_Change and subtracted from Cursor1Y by UpdateDependencyProperties.
        /// </summary>
        public static DependencyProperty Cursor2YProperty =
            DependencyProperty.Register(nameof(Cursor2Y), typeof(double), thisType);

        public double Cursor2Y
        {
            get { return (double)GetValue(Cursor2YProperty); }
            set { SetValue(Cursor2YProperty, value); }
        }

        #endregion
        #region Cursor2DateTime

        public static DependencyProperty Cursor2DateTimeProperty =
            DependencyProperty.Register(nameof(Cursor2DateTime), typeof(DateTime), thisType);

        public DateTime Cursor2DateTime
        {
            get { return (DateTime)GetValue(Cursor2DateTimeProperty); }
            set { SetValue(Cursor2DateTimeProperty, value); }
        }

        #endregion
        #region Cursor2Visibility

        /// <summary>
        /// Collapsed until the cursor 2 show command.
        /// </summary>
        public static DependencyProperty Cursor2VisibilityProperty = DependencyProperty.Register(
            nameof(Cursor2Visibility), typeof(Visibility), thisType,
            new PropertyMetadata(Visibility.Collapsed, new PropertyChangedCallback(OnCursorVisibilityChanged)));

        public Visibility Cursor2Visibility
        {
            get { return (Visibility)GetValue(Cursor2VisibilityProperty); }
            set { SetValue(Cursor2VisibilityProperty, value); }
        }
        #endregion
        #region CursorDiffY

        /// <summary>
        /// Cursor 1's Y minus cursor 2's Y.
        /// </summary>
        public static DependencyProperty CursorDiffYProperty =
            DependencyProperty.Register(nameof(CursorDiffY), typeof(double), thisType);

        public double CursorDiffY
        {
            get { return (double)GetValue(CursorDiffYProperty); }
            set { SetValue(CursorDiffYProperty, value); }
        }

        #endregion
        #region CursorDateTimeDiff

        /// <summary>
        /// Time from cursor 2 to cursor 1, in milliseconds.
        /// </summary>
        public static DependencyProperty CursorDateTimeDiffProperty =
            DependencyProperty.Register(nameof(CursorDateTimeDiff), typeof(double), thisType);

        public double CursorDateTimeDiff
        {
            get { return (double)GetValue(CursorDateTimeDiffProperty); }
            set { SetValue(CursorDateTimeDiffProperty, value); }
        }

        #endregion
        #region CursorDiffVisibility

        /// <summary>
        /// Registered without metadata, so it starts at default(Visibility), which is Visible.
        /// </summary>
        public static DependencyProperty CursorDiffVisibilityProperty = DependencyProperty.Register(
            nameof(CursorDiffVisibility), typeof(Visibility), thisType);

        public Visibility CursorDiffVisibility
        {
            get { return (Visibility)GetValue(CursorDiffVisibilityProperty); }
            set { SetValue(CursorDiffVisibilityProperty, value); }
        }
        #endregion


        /// <summary>
        /// For example, cursors at Y 2.5 and 1.0 give 1.5. Cursor 1 three seconds after cursor 2
        /// gives 30,000,000 ticks divided by 10,000, which is 3000 ms; a cursor 1 earlier than
        /// cursor 2 gives a negative value.
        /// </summary>
        private void UpdateDependencyProperties()
        {
            CursorDiffY = Cursor1Y - Cursor2Y;
            CursorDateTimeDiff = (double)(Cursor1DateTime.Ticks - Cursor2DateTime.Ticks) / 10E3;
        }

        /// <summary>
        /// Called on each Open. MouseMove is unsubscribed before it is subscribed, so repeated
        /// opens leave one handler. Focusable lets the chart take the keys that ChartKeyDown
        /// handles.
        /// </summary>
        private void InitChart(TChart chart)
        {
            chart.ExportTeeChartSettings.IncludeWatermark = false;
            chart.ExportTeeChartSettings.IncludeBackColor = false;
            chart.Annotation.Visible = false;

            chart.Header.Text = Strings.Curve;
            chart.Header.Font.GetImplicit();

            chart.MouseMove -= Chart_OnMouseMove;
            chart.MouseMove += Chart_OnMouseMove;
            chart.Focusable = true;
        }

        /// <summary>
        /// Moves every cursor one step of 1% of the axis pixel span along each locked direction.
        /// For example, an axis from 100 to 700 pixels moves it 6 pixels. Only the sign of each
        /// argument matters, and a zero argument still moves by a negative step. Going through
        /// _chart1's tools covers _chart2 as well, as the tools are shared.
        /// </summary>
        private void Scroll(double horizontal, double vertical)
        {
            for (var i = 0; i < _chart1.Tools.Count; i++)
                if (_chart1.Tools[i] is CursorTool cursorTool)
                {
                    if (CursorHorizontalLocked)
                    {
                        double deltaShift = 0;
                        var shiftInPercent = (cursorTool.XAxis.MaximumPixel - cursorTool.XAxis.MinimumPixel) * 0.01;

                        if (horizontal > 0)
                            deltaShift = shiftInPercent;
                        else
                            deltaShift = -shiftInPercent;

                        var xValue = cursorTool.XAxis.Pixels2Value(cursorTool.Left + deltaShift);

                        // The new X is clamped to the bottom axis range.
                        if (xValue < cursorTool.XAxis.Minimum)
                            xValue = cursorTool.XAxis.Minimum;

                        if (xValue > cursorTool.XAxis.Maximum)
                            xValue = cursorTool.XAxis.Maximum;

                        cursorTool.XValue = xValue;
                    }

                    if (CursorVerticalLocked)
                    {
                        double shiftInPercent;
                        // A cursor on the left axis uses that axis; any other cursor uses the
                        // custom vertical axis for the step and the pixel conversion.
                        if (cursorTool.Axis == "Left")
                            shiftInPercent = (cursorTool.YAxis.MaximumPixel - cursorTool.YAxis.MinimumPixel) * 0.01;
                        else
                            shiftInPercent = (cursorTool.CustomVertAxis.MaximumPixel -
                                             cursorTool.CustomVertAxis.MinimumPixel) * 0.01;

                        double deltaShift = 0;

                        if (vertical > 0)
                        {
                            deltaShift = shiftInPercent;
                        }
                        else
                        {
                            deltaShift = -shiftInPercent;
                        }

                        double yValue = 0;

                        if (cursorTool.Axis == "Left")
                            yValue = cursorTool.YAxis.Pixels2Value(cursorTool.Top + deltaShift);
                        else
                            yValue = cursorTool.CustomVertAxis.Pixels2Value(
                                cursorTool.Top + deltaShift);

                        // The clamp always uses the cursor's YAxis range, even when the value came
                        // from the custom vertical axis.
                        if (yValue < cursorTool.YAxis.Minimum)
                            yValue = cursorTool.YAxis.Minimum;

                        if (yValue > cursorTool.YAxis.Maximum)
                            yValue = cursorTool.YAxis.Maximum;

                        cursorTool.YValue = yValue;
                    }
                }
                
        }

        /// <summary>
        /// Sets the export flags of the chart that received the key.
        /// </summary>
        private void ChartAsJepToClipboard(TChart chart)
        {
            chart.ExportTeeChartSettings.IncludeBackColor = false;
            chart.ExportTeeChartSettings.IncludeWatermark = false;
        }

        /// <summary>
        /// Arrow keys are marked handled, so they move the cursors instead of focus; Left and Up
        /// pass +1, Right and Down pass -1. C is left unhandled.
        /// </summary>
        private void ChartKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.C:
                    ChartAsJepToClipboard((TChart)sender);
                    break;
                case System.Windows.Input.Key.Left:
                    e.Handled = true;
                    Scroll(1, 0);
                    break;
                case System.Windows.Input.Key.Right:
                    e.Handled = true;
                    Scroll(-1, 0);
                    break;
                case System.Windows.Input.Key.Up:
                    e.Handled = true;
                    Scroll(0, 1);
                    break;
                case System.Windows.Input.Key.Down:
                    e.Handled = true;
                    Scroll(0, -1);
                    break;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Applies each bottom axis's current minimum and maximum again through SetMinMax; the
        /// auto-scale command sets the axes back to automatic.
        /// </summary>
        private void OnAdjustRequested()
        {
            _chart1.Axes.Bottom.SetMinMax(_chart1.Axes.Bottom.Minimum, _chart1.Axes.Bottom.Maximum);
            _chart2.Axes.Bottom.SetMinMax(_chart2.Axes.Bottom.Minimum, _chart2.Axes.Bottom.Maximum);
        }

        /// <summary>
        /// Does the same as OnAdjustRequested.
        /// </summary>
        private void OnResetRequested()
        {
            _chart1.Axes.Bottom.SetMinMax(_chart1.Axes.Bottom.Minimum, _chart1.Axes.Bottom.Maximum);
            _chart2.Axes.Bottom.SetMinMax(_chart2.Axes.Bottom.Minimum, _chart2.Axes.Bottom.Maximum);
        }

        private void ProcessCommandEventScopeAutoScale(EventArgs e)
        {
            // The axes take the range of the points again.
            foreach (TChart chart in new[] { _chart1, _chart2 })
            {
                chart.Axes.Left.Automatic = true;
                chart.Axes.Bottom.Automatic = true;
            }
        }

        /// <summary>
        /// Hides every red cursor on both charts and recomputes the differences.
        /// </summary>
        private void ProcessCommandEventScopeCursor1Hide(EventArgs e)
        {
            Visibility visibility = Visibility.Collapsed;
            Cursor1Visibility = visibility;
            for(int i = 0; i < _chart1.Tools.Count; i++)
            {
                if (_chart1.Tools[i] is CursorTool)
                { 
                    var cursorTool = (CursorTool)_chart1.Tools[i];
                    if (cursorTool.Pen.Color == Colors.Red)
                    {
                        cursorTool.Visible = false;
                    }
                }
            }
            for (int i = 0; i < _chart2.Tools.Count; i++)
            {
                if (_chart2.Tools[i] is CursorTool)
                {
                    var cursorTool = (CursorTool)_chart2.Tools[i];
                    if (cursorTool.Pen.Color == Colors.Red)
                    {
                        cursorTool.Visible = false;
                    }
                }
            }
            if (Cursor1Visibility == Visibility.Collapsed && Cursor2Visibility == Visibility.Collapsed)
                CursorValuesVisibility = Visibility.Collapsed;

            UpdateDependencyProperties();
        }

        /// <summary>
        /// Makes cursor 1 and the values panel visible. A red cursor is created only when _chart1
        /// has none, and the new one is added to both charts.
        /// </summary>
        private void ProcessCommandEventScopeCursor1Show(EventArgs e)
        {

            Visibility visibility = Visibility.Visible;
            Cursor1Visibility = visibility;
            CursorValuesVisibility = visibility;

            bool foundCursor = false;
            for (int i = 0; i < _chart1.Tools.Count; i++)
            {
                if (_chart1.Tools[i] is CursorTool)
                {
                    var cursorTool = (CursorTool)_chart1.Tools[i];

                    if (cursorTool.Pen.Color == Colors.Red)
                    {
                        foundCursor = true;
                        cursorTool.Visible = true;
                    }
                }
            }

            for (int i = 0; i < _chart2.Tools.Count; i++)
            {
                if (_chart2.Tools[i] is CursorTool)
                {
                    var cursorTool = (CursorTool)_chart2.Tools[i];

                    if (cursorTool.Pen.Color == Colors.Red)
                    {
                        cursorTool.Visible = true;
                    }
                }
            }

            if (!foundCursor)
                ChartCursorAdd(1);
            
            UpdateDependencyProperties();
        }

        /// <summary>
        /// Like the cursor 1 hide command, for the blue cursor.
        /// </summary>
        private void ProcessCommandEventScopeCursor2Hide(EventArgs e)
        {
            Visibility visibility = Visibility.Collapsed;
            Cursor2Visibility = visibility;
            for(int i = 0; i < _chart1.Tools.Count; i++)
            {
                if (_chart1.Tools[i] is CursorTool)
                {
                    var cursorTool = (CursorTool)_chart1.Tools[i];
                    if (cursorTool.Pen.Color == Colors.Blue)
                    {
                        cursorTool.Visible = false;
                    }
                }
            }
            for (int i = 0; i < _chart2.Tools.Count; i++)
            {
                if (_chart2.Tools[i] is CursorTool)
                {
                    var cursorTool = (CursorTool)_chart2.Tools[i];
                    if (cursorTool.Pen.Color == Colors.Blue)
                    {
                        cursorTool.Visible = false;
                    }
                }
            }
            if (Cursor1Visibility == Visibility.Collapsed && Cursor2Visibility == Visibility.Collapsed)
                CursorValuesVisibility = Visibility.Collapsed;


            UpdateDependencyProperties();
        }

        /// <summary>
        /// Like the cursor 1 show command, for the blue cursor, which is created only when _chart1
        /// has none.
        /// </summary>
        private void ProcessCommandEventScopeCursor2Show(EventArgs e)
        {
            Visibility visibility = Visibility.Visible;
            Cursor2Visibility = visibility;
            CursorValuesVisibility = visibility;

            bool foundCursor = false;
            for (int i = 0; i < _chart1.Tools.Count; i++)
            {
                if (_chart1.Tools[i] is CursorTool)
                {
                    var cursorTool = (CursorTool)_chart1.Tools[i];

                    if (cursorTool.Pen.Color == Colors.Blue)
                    {
                        foundCursor = true;
                        cursorTool.Visible = true;
                    }
                }
            }

            for (int i = 0; i < _chart2.Tools.Count; i++)
            {
                if (_chart2.Tools[i] is CursorTool)
                {
                    var cursorTool = (CursorTool)_chart2.Tools[i];

                    if (cursorTool.Pen.Color == Colors.Blue)
                    {
                        cursorTool.Visible = true;
                    }
                }
            }

            if (!foundCursor)
                ChartCursorAdd(2);
            
            UpdateDependencyProperties();
        }

        /// <summary>
        /// Looks for the red and blue cursors on _chart1, which share them with _chart2, and gives
        /// cursor 2 cursor 1's X. If either is missing nothing moves, but the differences are still
        /// recomputed.
        /// </summary>
        private void ProcessCommandEventScopeCursorAlignX(EventArgs e)
        {
            CursorTool cursorTool1 = null;
            CursorTool cursorTool2 = null;
            for (int i = 0; i < _chart1.Tools.Count; i++)
            {
                if (_chart1.Tools[i] is CursorTool)
                {
                    var cursorTool = (CursorTool)_chart1.Tools[i];
                    if (cursorTool.Pen.Color == Colors.Red)
                    {
                        cursorTool1 = cursorTool;
                    }
                    if (cursorTool.Pen.Color == Colors.Blue)
                    {
                        cursorTool2 = cursorTool;
                    }
                }
            }
            if (cursorTool1 != null && cursorTool2 != null)
                ChartCursorAlign(cursorTool1, cursorTool2, "H");

            UpdateDependencyProperties();
        }

        /// <summary>
        /// The pair is searched on _chart1 and then on _chart2. Since the tools are shared, the
        /// second pass finds the same pair and copies the same Y again.
        /// </summary>
        private void ProcessCommandEventScopeCursorAlignY(EventArgs e)
        {
            CursorTool cursorTool1 = null;
            CursorTool cursorTool2 = null;
            for (int i = 0; i < _chart1.Tools.Count; i++)
            {
                if (_chart1.Tools[i] is CursorTool)
                {
                    var cursorTool = (CursorTool)_chart1.Tools[i];
                    if (cursorTool.Pen.Color == Colors.Red)
                    {
                        cursorTool1 = cursorTool;
                    }
                    if (cursorTool.Pen.Color == Colors.Blue)
                    {
                        cursorTool2 = cursorTool;
                    }
                }
            }
            if (cursorTool1 != null && cursorTool2 != null)
                ChartCursorAlign(cursorTool1, cursorTool2, "V");
            for (int i = 0; i < _chart2.Tools.Count; i++)
            {
                if (_chart2.Tools[i] is CursorTool)
                {
                    var cursorTool = (CursorTool)_chart2.Tools[i];
                    if (cursorTool.Pen.Color == Colors.Red)
                    {
                        cursorTool1 = cursorTool;
                    }
                    if (cursorTool.Pen.Color == Colors.Blue)
                    {
                        cursorTool2 = cursorTool;
                    }
                }
            }
            if (cursorTool1 != null && cursorTool2 != null)
                ChartCursorAlign(cursorTool1, cursorTool2, "V");

            UpdateDependencyProperties();
        }

        private void ProcessCommandEventScopeCursorLockX(EventArgs e)
        {
            // Locks horizontal movement only, which gives the Vertical cursor style.
            ChartCursorLock("X");
        }

        private void ProcessCommandEventScopeCursorLockXY(EventArgs e)
        {
            // "XY" falls to the final branch of ChartCursorLock and locks both directions.
            ChartCursorLock("XY");
        }

        private void ProcessCommandEventScopeCursorLockY(EventArgs e)
        {
            // Locks vertical movement only, which gives the Horizontal cursor style.
            ChartCursorLock("Y");
        }

        private void ProcessCommandEventScopeCursorUnLock(EventArgs e)
        {
            // The empty text also falls to the final branch, so both directions end up locked.
            ChartCursorLock("");
        }

        /// <summary>
        /// Deselects every listed element, then removes all series from both charts and empties
        /// SeriesCollection.
        /// </summary>
        private void ProcessCommandEventScopeReset(EventArgs e)
        {
            foreach (BaseWatchElement we in _listParameters)
                we.IsSelected = false;

            Reset();
        }

        /// <summary>
        /// Removes the brush from the color lists of every selected view model and every listed
        /// watch element with that name; an element without a list (drawn in its SolidColorBrush
        /// alone, as OnUpdateScope reads it) has none to remove.
        /// </summary>
        private void UpdateParamName(string paramName, SolidColorBrush brush)
        {
            foreach (BaseWatchElementGridViewModel we in _listSelectedElements)
            {
                if (we.ParameterAndWatchElement.Parameter.Name == paramName)
                {
                    // The null check skips elements without a colour list; an element whose list
                    // lacks the brush is left unchanged.
                    if (we.ParameterAndWatchElement.ParameterColors?.Contains(brush) == true)
                        we.ParameterAndWatchElement.ParameterColors.Remove(brush);
                }
            }

            foreach (BaseWatchElement we in _listParameters)
            {
                if (we.Parameter.Name == paramName)
                {
                    if (we.ParameterColors?.Contains(brush) == true)
                        we.ParameterColors.Remove(brush);
                }
            }
        }

        /// <summary>
        /// Returns true whatever the arguments.
        /// </summary>
        private static bool GetCanExecuteStart(bool isconnected, ICollection parameters, int maxNumberOfSelectedElements)
        {
            return true;
        }

        #endregion

    }
}
