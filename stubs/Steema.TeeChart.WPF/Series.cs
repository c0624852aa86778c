// Part of the Steema TeeChart WPF stand-in (see Chart.cs): series and their points.
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Steema.TeeChart.WPF.Drawing;

namespace Steema.TeeChart.WPF.Styles
{
    /// <summary>
    /// A point of a series: x (a time, in milliseconds from DateTime.MinValue) and y.
    /// </summary>
    public class ChartPoint
    {
        public ChartPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }

    /// <summary>
    /// A series of points on a horizontal and a vertical axis, or on a vertical axis of its own.
    /// </summary>
    public class Series
    {
        public Series(Axis vertAxis, Axis horizAxis)
        {
            VertAxis = vertAxis;
            HorizAxis = horizAxis;
        }

        public Axis VertAxis { get; }

        public Axis HorizAxis { get; }

        public Axis CustomVertAxis { get; set; }

        public ObservableCollection<ChartPoint> Points { get; } = new ObservableCollection<ChartPoint>();

        public Color Color { get; set; }

        public object Tag { get; set; }

        public string Title { get; set; }

        public bool ToolTipEnabled { get; set; }

        public void Add(double y, DateTime x) => Points.Add(new ChartPoint(x.Ticks / (double)TimeSpan.TicksPerMillisecond, y));

        public void Clear() => Points.Clear();
    }

    /// <summary>
    /// A line series drawn fast: the line's pen, the pointer at its points and the nearest point
    /// shown under the mouse.
    /// </summary>
    public class FastLine : Series
    {
        public FastLine(Axis vertAxis, Axis horizAxis)
            : base(vertAxis, horizAxis)
        {
        }

        public ChartPen LinePen { get; } = new ChartPen();

        public SeriesPointer Pointer { get; } = new SeriesPointer();

        public bool NearestPointEnabled { get; set; }

        public bool NearestPointAutoDisplayColors { get; set; } = true;
    }

    public class SeriesPointer
    {
        public PointerStyle Style { get; set; }

        public bool Visible { get; set; } = true;
    }

    public enum PointerStyle
    {
        Rectangle,
        Circle,
        Triangle,
    }
}
