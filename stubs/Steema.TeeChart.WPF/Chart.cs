// Stand-in for the Steema TeeChart WPF chart control, which NuGet does not serve here (see
// README "Stand-ins under stubs/"). A chart is a renderer: this one holds what the project's scope
// gives it (series and their points, axes and their ranges, cursor tools, header) and computes
// what the scope reads back (axis ranges from the points, pixel and value positions), but draws
// nothing. Only the members the project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using Steema.TeeChart.WPF.Drawing;
using Steema.TeeChart.WPF.Styles;
using Steema.TeeChart.WPF.Tools;

namespace Steema.TeeChart.WPF
{
    /// <summary>
    /// A chart: its series, axes, tools and titles.
    /// </summary>
    public class TChart : Control, INotifyPropertyChanged
    {
        public TChart()
        {
            Axes = new Axes(this);
            Tools = new ToolList(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<Series> Series { get; } = new List<Series>();

        public Axes Axes { get; }

        public ToolList Tools { get; }

        public ChartTitle Header { get; } = new ChartTitle();

        public Annotation Annotation { get; } = new Annotation();

        public ExportSettings ExportTeeChartSettings { get; } = new ExportSettings();

        /// <summary>
        /// Tells the subscribers that a property of the chart changed: an axis' range (as a zoom
        /// changes it).
        /// </summary>
        internal void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// The chart's axes; the left and bottom one.
    /// </summary>
    public class Axes
    {
        internal Axes(TChart chart)
        {
            Left = new Axis(chart, false);
            Bottom = new Axis(chart, true);
        }

        public Axis Left { get; }

        public Axis Bottom { get; }
    }

    /// <summary>
    /// An axis: its range (the range of the points of the series on it, unless set) and the
    /// mapping between values and pixels along the chart's width or height.
    /// </summary>
    public class Axis
    {
        private readonly TChart chart;
        private readonly bool horizontal;
        private double? minimum;
        private double? maximum;

        public Axis(TChart chart, bool horizontal)
        {
            this.chart = chart;
            this.horizontal = horizontal;
        }

        public double Minimum => minimum ?? Values().DefaultIfEmpty(0).Min();

        public double Maximum => maximum ?? Values().DefaultIfEmpty(0).Max();

        public void SetMinMax(double min, double max)
        {
            minimum = min;
            maximum = max;
            chart.OnPropertyChanged(nameof(TChart.Axes));
        }

        /// <summary>
        /// Set: the range is that of the points again.
        /// </summary>
        public bool Automatic
        {
            get { return minimum == null && maximum == null; }
            set
            {
                if (value)
                {
                    minimum = null;
                    maximum = null;
                    chart.OnPropertyChanged(nameof(TChart.Axes));
                }
            }
        }

        public double MinimumPixel => 0;

        public double MaximumPixel => Math.Max(1, horizontal ? chart.ActualWidth : chart.ActualHeight);

        /// <summary>
        /// The value at a pixel; the vertical axis counts its pixels from the top.
        /// </summary>
        public double Pixels2Value(double pixel)
        {
            double fraction = (pixel - MinimumPixel) / (MaximumPixel - MinimumPixel);
            if (!horizontal)
                fraction = 1 - fraction;
            return Minimum + fraction * (Maximum - Minimum);
        }

        /// <summary>
        /// The pixel of a value.
        /// </summary>
        public double CalcPos(double value)
        {
            double range = Maximum - Minimum;
            double fraction = range == 0 ? 0 : (value - Minimum) / range;
            if (!horizontal)
                fraction = 1 - fraction;
            return MinimumPixel + fraction * (MaximumPixel - MinimumPixel);
        }

        private IEnumerable<double> Values()
        {
            return chart.Series.Where(s => horizontal ? s.HorizAxis == this : (s.CustomVertAxis ?? s.VertAxis) == this || s.VertAxis == this)
                .SelectMany(s => s.Points.Select(p => horizontal ? p.X : p.Y));
        }
    }

    public class ChartTitle
    {
        public string Text { get; set; }

        public ChartFont Font { get; } = new ChartFont();
    }

    public class Annotation
    {
        public bool Visible { get; set; } = true;
    }

    public class ExportSettings
    {
        public bool IncludeWatermark { get; set; } = true;

        public bool IncludeBackColor { get; set; } = true;
    }

    /// <summary>
    /// The chart's tools; a tool added takes the chart's axes unless it has its own.
    /// </summary>
    public class ToolList : List<Tool>
    {
        private readonly TChart chart;

        internal ToolList(TChart chart)
        {
            this.chart = chart;
        }

        public new void Add(Tool tool)
        {
            if (tool is CursorTool cursor)
            {
                cursor.XAxis ??= chart.Axes.Bottom;
                cursor.YAxis ??= chart.Axes.Left;
            }
            base.Add(tool);
        }
    }
}

namespace Steema.TeeChart.WPF.Drawing
{
    /// <summary>
    /// A font of the chart; GetImplicit takes the font of the control.
    /// </summary>
    public class ChartFont
    {
        public bool IsImplicit { get; private set; }

        public void GetImplicit() => IsImplicit = true;
    }

    /// <summary>
    /// A pen: colour, dash style and width (Size for lines).
    /// </summary>
    public class ChartPen
    {
        public System.Windows.Media.Color Color { get; set; }

        public System.Windows.Media.DashStyle DashStyle { get; set; }

        public double Width { get; set; } = 1;

        public double Size { get; set; } = 1;

        public void SetNewColor(System.Windows.Media.Color color) => Color = color;
    }

    public enum HAlign
    {
        Left,
        Center,
        Right,
    }
}
