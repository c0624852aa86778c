using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LANRITRO.Devices.Plvc;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel.WatchElement;
using Steema.TeeChart.WPF;
using Steema.TeeChart.WPF.Styles;
using Steema.TeeChart.WPF.Tools;

namespace LANRITRO.UI.Plvc
{
    /// <summary>
    /// The parameters the scope shows, their series and the device they are read from.
    /// </summary>
    public partial class PlvcScope
    {
        /// <summary>
        /// The watch elements shown (selected in a watch), the selected ones as the watch sent
        /// them, and the view of the elements the scope reads.
        /// </summary>
        private readonly List<BaseWatchElement> _listParameters = new List<BaseWatchElement>();
        private readonly List<BaseWatchElementGridViewModel> _listSelectedElements = new List<BaseWatchElementGridViewModel>();
        private List<BaseWatchElement> _paramList => _listParameters;

        /// <summary>
        /// The points of each series, by parameter.
        /// </summary>
        public ObservableCollection<SeriesCollectionChartItem> SeriesCollection { get; } = new ObservableCollection<SeriesCollectionChartItem>();

        /// <summary>
        /// When each parameter's value was drawn last.
        /// </summary>
        private readonly Dictionary<string, DateTime> dateTimesDrawn = new Dictionary<string, DateTime>();

        private readonly ScopeDevice _device;

        /// <summary>
        /// New values of the device are drawn on the series of their parameters.
        /// </summary>
        protected override void ProcessDataIn(object sender, EventArgs e)
        {
            if (Manager == null)
                return;
            var points = new List<Tuple<string, DateTime, object>>();
            foreach (BaseWatchElement element in _listParameters.ToList())
            {
                DeviceDatum datum = Manager.DeviceData.Get(element.Parameter?.Name);
                if (datum?.DateTime == null || datum.ValueComputed == null || !datum.IsValid)
                    continue;
                lock (dateTimesDrawn)
                {
                    if (dateTimesDrawn.TryGetValue(datum.ParamName, out DateTime drawn) && drawn >= datum.DateTime.Value)
                        continue;
                    dateTimesDrawn[datum.ParamName] = datum.DateTime.Value;
                }
                points.Add(Tuple.Create(datum.ParamName, datum.DateTime.Value, datum.ValueComputed));
            }
            if (points.Count == 0)
                return;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (TChart chart in new[] { _chart1, _chart2 })
                    foreach (Tuple<string, DateTime, object> point in points)
                        for (int i = 0; i < chart.Series.Count; i++)
                            if ((string)chart.Series[i].Tag == point.Item1)
                                Add(chart, i, point.Item2, point.Item3, DeleteDataOnChartMaxPointsOverflow, ChartMaxPoints, TimeInMsHistory);
            }));
        }

        /// <summary>
        /// The colour of the n-th series.
        /// </summary>
        private static Color GetDefaultColor(int index)
        {
            Color[] colors = { Colors.Red, Colors.Blue, Colors.Green, Colors.Orange, Colors.Purple, Colors.Brown, Colors.DarkCyan, Colors.Magenta };
            return colors[index % colors.Length];
        }

        /// <summary>
        /// The chart changed (e.g. its range): the cursors' values are shown anew.
        /// </summary>
        private void OnChartOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateDependencyProperties();
        }

        /// <summary>
        /// The wheel moves the cursors along the time.
        /// </summary>
        private void OnChartOnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            Scroll(e.Delta > 0 ? 1 : -1, 0);
        }

        /// <summary>
        /// The values of the cursors show while a cursor does.
        /// </summary>
        private void Chart_OnMouseMove(object sender, MouseEventArgs e)
        {
            CursorValuesVisibility = Cursor1Visibility == Visibility.Visible || Cursor2Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            CursorDiffVisibility = Cursor1Visibility == Visibility.Visible && Cursor2Visibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The device of the scope: one periodic read of the parameters shown, started anew only
        /// when they or their speed change; a parameter is one member (no indices of its own).
        /// </summary>
        private sealed class ScopeDevice
        {
            private readonly PlvcScope scope;
            private string started;

            public ScopeDevice(PlvcScope scope)
            {
                this.scope = scope;
            }

            public bool IsReading => started != null;

            public List<int> GetMemberIndex(string paramName) => null;

            public void ReadPeriodicStart(string[] paramnames, int speed)
            {
                string key = string.Join(",", paramnames) + "@" + speed;
                if (key == started)
                    return;
                started = key;
                scope.Manager?.ReadPeriodicStart(scope.DeviceId, paramnames.ToList(), speed, scope.Id);
            }

            public void Reset() => started = null;
        }
    }

    /// <summary>
    /// The points of a parameter's series.
    /// </summary>
    public class SeriesCollectionChartItem
    {
        public string ParamName { get; set; }

        public ObservableCollection<ChartPoint> Collection { get; set; }

        public void Clear() => Collection?.Clear();
    }

    /// <summary>
    /// The legend of a chart: one item per series, in the series' order.
    /// </summary>
    public class ChartLegend : ItemsControl
    {
        public ChartLegend()
        {
            ItemsSource = ListItems;
        }

        public ObservableCollection<ChartLegendItem> ListItems { get; } = new ObservableCollection<ChartLegendItem>();
    }

    public class ChartLegendItem
    {
        public ChartLegendItem(string name, Brush brush)
        {
            Name = name;
            Brush = brush;
        }

        public string Name { get; }

        public Brush Brush { get; }

        public override string ToString() => Name;
    }

    /// <summary>
    /// Requests of the user interface to the scopes: adjust or reset their time axis.
    /// </summary>
    public static class UIEvents
    {
        public static event Action UIEventTriggerAdjust;

        public static event Action UIEventTriggerReset;

        public static void TriggerAdjust() => UIEventTriggerAdjust?.Invoke();

        public static void TriggerReset() => UIEventTriggerReset?.Invoke();
    }

    /// <summary>
    /// The texts of the scope.
    /// </summary>
    public static class Strings
    {
        public const string Curve = "Curve";
    }
}
