// Stand-in for SciChart, a chart renderer: only the types that the SoftwareDesign controls
// (LANRITRO.SoftwareDesign.Controls) build on. It draws nothing; series, axes and surfaces are what a
// chart hands in, the markers and annotations hold their settings, and a point selection picks the
// data point nearest the mouse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Core.Utility.Mouse;

namespace SciChart.Core.Extensions
{
    public static class EnumerableExtensions
    {
        public static void ForEachDo<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items.ToList())
                action(item);
        }
    }
}

namespace SciChart.Core.Utility.Mouse
{
    public class ModifierMouseArgs : EventArgs
    {
        public Point MousePoint { get; set; }

        public bool Handled { get; set; }
    }
}

namespace SciChart.Charting.Model.DataSeries
{
    public enum RangeMode
    {
        None,
        ZoomToFit
    }

    public interface IDataSeries
    {
        IList XValues { get; }

        IList YValues { get; }

        /// <summary>Asks the chart showing the series to draw it again.</summary>
        void InvalidateParentSurface(RangeMode rangeMode, bool useAnimation);
    }
}

namespace SciChart.Charting.Visuals.Axes
{
    public interface IRange
    {
        IComparable Min { get; }

        IComparable Max { get; }
    }

    /// <summary>Converts between pixel coordinates on an axis and data values.</summary>
    public interface ICoordinateCalculator<T>
    {
        T GetDataValue(double pixelCoordinate);
    }

    public interface IAxis
    {
        IRange DataRange { get; }

        ICoordinateCalculator<double> GetCurrentCoordinateCalculator();
    }
}

namespace SciChart.Charting.Visuals
{
    public interface ISciChartSurface
    {
        IEnumerable<IRenderableSeries> RenderableSeries { get; }

        ChartModifiers.ChartModifierBase ChartModifier { get; }

        AnnotationCollection Annotations { get; }
    }

    /// <summary>Scrollbar over an axis; its template holds the thumbs.</summary>
    public class SciChartScrollbar : Control
    {
        public static readonly DependencyProperty AxisProperty = DependencyProperty.Register(
            nameof(Axis), typeof(IAxis), typeof(SciChartScrollbar), new PropertyMetadata(null));

        public IAxis Axis
        {
            get => (IAxis)GetValue(AxisProperty);
            set => SetValue(AxisProperty, value);
        }
    }

    public class SciThumb : Thumb
    {
    }
}

namespace SciChart.Charting.Visuals.PointMarkers
{
    public abstract class BasePointMarker : FrameworkElement
    {
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            nameof(Fill), typeof(Color), typeof(BasePointMarker), new PropertyMetadata(Colors.Transparent));

        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            nameof(Stroke), typeof(Color), typeof(BasePointMarker), new PropertyMetadata(Colors.Transparent));

        public Color Fill
        {
            get => (Color)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        public Color Stroke
        {
            get => (Color)GetValue(StrokeProperty);
            set => SetValue(StrokeProperty, value);
        }

        public double StrokeThickness { get; set; }
    }

    public class SquarePointMarker : BasePointMarker
    {
    }
}

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public interface IRenderableSeries
    {
        IDataSeries DataSeries { get; }

        IAxis XAxis { get; }

        IAxis YAxis { get; }

        string YAxisId { get; }
    }

    public class FastLineRenderableSeries : FrameworkElement, IRenderableSeries
    {
        public IDataSeries DataSeries { get; set; }

        public IAxis XAxis { get; set; }

        public IAxis YAxis { get; set; }

        public string YAxisId { get; set; }

        /// <summary>Marker drawn at each point; null draws none.</summary>
        public BasePointMarker PointMarker { get; set; }

        public BasePointMarker SelectedPointMarker { get; set; }
    }
}

namespace SciChart.Charting.Visuals.Annotations
{
    public class AnnotationCollection : ObservableCollection<AnnotationBase>
    {
    }

    public abstract class AnnotationBase : FrameworkElement
    {
        /// <summary>
        /// X1 and Y1 are plain properties in this stub, so a XAML binding cannot target them and
        /// setting one raises no change notification; in SciChart they are dependency properties
        /// that move the annotation.
        /// </summary>
        public IComparable X1 { get; set; }

        public IComparable Y1 { get; set; }

        public string YAxisId { get; set; }
    }

    public abstract class LineAnnotationBase : AnnotationBase
    {
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            nameof(Stroke), typeof(Brush), typeof(LineAnnotationBase), new PropertyMetadata(null));

        public Brush Stroke
        {
            get => (Brush)GetValue(StrokeProperty);
            set => SetValue(StrokeProperty, value);
        }

        public double StrokeThickness { get; set; }

        public DoubleCollection StrokeDashArray { get; set; }
    }

    public class VerticalLineAnnotation : LineAnnotationBase
    {
    }

    public class HorizontalLineAnnotation : LineAnnotationBase
    {
    }
}

namespace SciChart.Charting.ChartModifiers
{
    public enum SelectionMode
    {
        Single,
        Union
    }

    public class PointMetadata
    {
        public bool IsSelected { get; set; }
    }

    /// <summary>A selected data point: its index in the series and its values.</summary>
    public class DataPointInfo
    {
        public DataPointInfo(int dataPointIndex, IRenderableSeries renderableSeries, IComparable xValue, IComparable yValue)
        {
            DataPointIndex = dataPointIndex;
            RenderableSeries = renderableSeries;
            XValue = xValue;
            YValue = yValue;
        }

        public int DataPointIndex { get; }

        public IRenderableSeries RenderableSeries { get; }

        public IComparable XValue { get; }

        public IComparable YValue { get; }

        public PointMetadata DataPointMetadata { get; } = new() { IsSelected = true };
    }

    /// <summary>Reacts to the mouse on the chart it is set on; the handlers do nothing by default.</summary>
    public abstract class ChartModifierBase : DependencyObject
    {
        public ISciChartSurface ParentSurface { get; set; }

        public object ModifierSurface { get; set; }

        public virtual void OnModifierMouseDown(ModifierMouseArgs e)
        {
        }

        public virtual void OnModifierMouseMove(ModifierMouseArgs e)
        {
        }

        public virtual void OnModifierMouseUp(ModifierMouseArgs e)
        {
        }
    }

    public class ModifierGroup : ChartModifierBase
    {
        public ObservableCollection<ChartModifierBase> ChildModifiers { get; } = new();
    }

    /// <summary>Selects series; the stand-in keeps no series selection, so there is nothing to clear.</summary>
    public class SeriesSelectionModifier : ChartModifierBase
    {
        public void DeselectAll()
        {
        }
    }

    public class DataPointSelectionModifier : ChartModifierBase
    {
        public event EventHandler SelectionChanged;

        public ObservableCollection<DataPointInfo> SelectedPointMarkers { get; } = new();

        /// <summary>
        /// In this stub only a subclass raises SelectionChanged through this method, because
        /// SelectSinglePoint changes SelectedPointMarkers without calling it; SciChart's own
        /// modifier raises the event when its selection changes.
        /// </summary>
        protected void OnSelectionChanged() => SelectionChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Selects the point of the chart's first series whose X lies nearest the mouse; Single
        /// drops the points selected before.
        /// </summary>
        protected virtual void SelectSinglePoint(Point mousePoint, SelectionMode selectionMode)
        {
            var series = ParentSurface?.RenderableSeries.FirstOrDefault();
            var xValues = series?.DataSeries?.XValues;
            if (xValues == null || xValues.Count == 0)
                return;

            var x = series.XAxis.GetCurrentCoordinateCalculator().GetDataValue(mousePoint.X);
            var index = Enumerable.Range(0, xValues.Count).MinBy(i => Math.Abs(Convert.ToDouble(xValues[i]) - x));
            if (selectionMode == SelectionMode.Single)
                SelectedPointMarkers.Clear();
            SelectedPointMarkers.Add(new DataPointInfo(index, series, (IComparable)xValues[index], (IComparable)series.DataSeries.YValues[index]));
        }
    }
}
