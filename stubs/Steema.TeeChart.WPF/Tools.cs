// Part of the Steema TeeChart WPF stand-in (see Chart.cs): the chart's tools.
using System;
using Steema.TeeChart.WPF.Drawing;

namespace Steema.TeeChart.WPF.Tools
{
    public class Tool
    {
        public bool Visible { get; set; } = true;
    }

    public enum CursorToolStyles
    {
        None,
        Horizontal,
        Vertical,
        CrossHair,
    }

    /// <summary>
    /// Where a cursor is now.
    /// </summary>
    public class CursorChangeEventArgs : EventArgs
    {
        public CursorChangeEventArgs(double xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }

        public double XValue { get; }

        public double YValue { get; }
    }

    /// <summary>
    /// A cursor on the chart: its values on its axes, its pen and style; moving it tells
    /// ToolBoundsChanged.
    /// </summary>
    public class CursorTool : Tool
    {
        public delegate void ToolBoundRectangleChanged(object sender, CursorChangeEventArgs e);

        public event ToolBoundRectangleChanged ToolBoundsChanged;

        private double xValue;
        private double yValue;

        public double XValue
        {
            get { return xValue; }
            set { xValue = value; OnChanged(); }
        }

        public double YValue
        {
            get { return yValue; }
            set { yValue = value; OnChanged(); }
        }

        public ChartPen Pen { get; } = new ChartPen();

        public CursorToolStyles Style { get; set; } = CursorToolStyles.CrossHair;

        public bool Follow { get; set; } = true;

        public int MagneticDistance { get; set; }

        public HAlign HVAlign { get; set; }

        public Axis XAxis { get; set; }

        public Axis YAxis { get; set; }

        public Axis CustomVertAxis { get; set; }

        /// <summary>
        /// The vertical axis the cursor is on: "Left", else its custom one.
        /// </summary>
        public string Axis => CustomVertAxis == null ? "Left" : "Custom";

        /// <summary>
        /// The cursor's position in pixels.
        /// </summary>
        public double Left => XAxis?.CalcPos(XValue) ?? 0;

        public double Top => (CustomVertAxis ?? YAxis)?.CalcPos(YValue) ?? 0;

        private void OnChanged() => ToolBoundsChanged?.Invoke(this, new CursorChangeEventArgs(xValue, yValue));
    }
}
