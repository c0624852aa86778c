using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Core.Extensions;
using SciChart.Core.Utility.Mouse;

namespace LANRITRO.SoftwareDesign.Controls
{
  /// <summary>
  /// Represents a modifier for editing data points in a SciChart SurfaceChart.
  /// </summary>
  public class SimpleDataPointEditModifier : SeriesSelectionModifier
  {
    private MouseDownDataPointSelectionModifier _dataPointSelectionModifier;
    private Point _lastMousePoint;

    private PointEditInfo? _pointBeingEdited;

    private IRenderableSeries _selectedSeries;

    /// <summary>
    /// Handles the mouse down event of the SciChart SurfaceChart.
    /// </summary>
    /// <param name="e">The ModifierMouseArgs containing details of the mouse event.</param>
    public override void OnModifierMouseDown(ModifierMouseArgs e)
    {
      // The first renderable series is used until a point is selected; with no series, the event is
      // passed through.
      var selectedSeries = ParentSurface.RenderableSeries.FirstOrDefault();
      _lastMousePoint = e.MousePoint;
      if (selectedSeries == null)
      {
        e.Handled = false;
        return;
      }

      _selectedSeries = selectedSeries;

      // The chart modifier must be a ModifierGroup containing a
      // MouseDownDataPointSelectionModifier, otherwise this throws. The handler is added on every
      // mouse down and removed on mouse up.
      _dataPointSelectionModifier =
        (ParentSurface.ChartModifier as ModifierGroup).ChildModifiers.FirstOrDefault(x =>
          x.GetType() == typeof(MouseDownDataPointSelectionModifier)) as MouseDownDataPointSelectionModifier;
      _dataPointSelectionModifier.SelectionChanged += OnSelectionChanged;
      if (_dataPointSelectionModifier.SelectedPointMarkers.Any()) SetDataPointInfo();
    }

    private void OnSelectionChanged(object sender, System.EventArgs e)
    {
      if (_dataPointSelectionModifier.SelectedPointMarkers.Any()) SetDataPointInfo();
    }

    /// <summary>
    /// Sets the information about the data point being edited.
    /// </summary>
    private void SetDataPointInfo()
    {
      var info = _dataPointSelectionModifier.SelectedPointMarkers.FirstOrDefault();
      if (info is null) return;
      if (info.RenderableSeries != null) _selectedSeries = info.RenderableSeries;
      _pointBeingEdited = new PointEditInfo
      {
        DataPointInfo = info,
        DataSeries = _selectedSeries.DataSeries
      };
    }

    /// <summary>
    /// Handles the mouse move event of the SciChart SurfaceChart.
    /// </summary>
    /// <param name="e">The ModifierMouseArgs containing details of the mouse event.</param>
    public override void OnModifierMouseMove(ModifierMouseArgs e)
    {
      base.OnModifierMouseMove(e);
      if (_pointBeingEdited == null)
      {
        e.Handled = false;
        return;
      }

      var mousePoint = e.MousePoint;
      // The mouse movement is changed into data units on the series' own axes, so the point moves
      // by the drag delta rather than jumping to the cursor.
      var newYPos = _selectedSeries.YAxis.GetCurrentCoordinateCalculator().GetDataValue(mousePoint.Y);
      var lastYPos = _selectedSeries.YAxis.GetCurrentCoordinateCalculator().GetDataValue(_lastMousePoint.Y);
      var newXPos = _selectedSeries.XAxis.GetCurrentCoordinateCalculator().GetDataValue(mousePoint.X);
      var lastXPos = _selectedSeries.XAxis.GetCurrentCoordinateCalculator().GetDataValue(_lastMousePoint.X);
      var deltaY = newYPos - lastYPos;
      var deltaX = newXPos - lastXPos;
      OffsetPointAt(deltaY, deltaX);
      _lastMousePoint = mousePoint;
    }

    /// <summary>
    /// Offsets the position of the point being edited.
    /// </summary>
    /// <param name="deltaY">The change in Y position.</param>
    /// <param name="deltaX">The change in X position.</param>
    public void OffsetPointAt(double deltaY, double deltaX)
    {
      // This returns only when a value is present with no point info. A null edit value passes
      // through and fails on the next line.
      if (_pointBeingEdited is {DataPointInfo: null}) return;
      var index = _pointBeingEdited.Value.DataPointInfo.DataPointIndex;
      var series = _pointBeingEdited.Value.DataSeries;
      var yPos = (double)series.YValues[index];
      yPos += deltaY;
      series.YValues[index] = yPos;
      var xPos = (double)series.XValues[index];
      xPos += deltaX;
      // X is kept inside its neighbours so the series stays sorted by X. Y is not limited.
      var validXPos = ValidateXPos(index, series.XValues, xPos);
      series.XValues[index] = validXPos;
      // RangeMode.None redraws the chart without rescaling the axes during the drag.
      _pointBeingEdited.Value.DataSeries.InvalidateParentSurface(RangeMode.None, true);
      _dataPointSelectionModifier.UpdateCrosshairs();
    }

    /// <summary>
    /// Validates the new X position of the point being edited.
    /// </summary>
    /// <param name="currentIndex">The index of the current point.</param>
    /// <param name="xValues">The collection of X values.</param>
    /// <param name="nextXPos">The new X position.</param>
    /// <returns>The validated X position.</returns>
    private double ValidateXPos(int currentIndex, IList xValues, double nextXPos)
    {
      // If the point passes its right neighbour, it is held just below that neighbour's X.
      // Likewise it is held just above the left neighbour. The first point and the last point are
      // each limited on one side only.
      if (currentIndex < xValues.Count - 1)
      {
        var nextNext = 0;
        nextNext = currentIndex + 1;
        var currentX = (double)xValues[nextNext];
        if (nextXPos > currentX) return currentX - double.Epsilon;
      }

      if (currentIndex <= 0) return nextXPos;
      var prev = 0;
      prev = currentIndex - 1;
      var prevX = (double)xValues[prev];
      if (prevX > nextXPos) return prevX + double.Epsilon;
      return nextXPos;
    }

    /// <summary>
    /// Handles the mouse up event of the SciChart SurfaceChart.
    /// </summary>
    /// <param name="e">The ModifierMouseArgs containing details of the mouse event.</param>
    public override void OnModifierMouseUp(ModifierMouseArgs e)
    {
      // Nothing to clean up unless a mouse down found the selection modifier.
      if (_dataPointSelectionModifier == null) return;
      _dataPointSelectionModifier.SelectedPointMarkers.ForEachDo(x => x.DataPointMetadata.IsSelected = false);
      _dataPointSelectionModifier.SelectedPointMarkers.Clear();
      _pointBeingEdited = null;
      // Unsubscribing here balances the subscription made on mouse down, so handlers do not pile
      // up.
      if (_dataPointSelectionModifier != null) _dataPointSelectionModifier.SelectionChanged -= OnSelectionChanged;
      _dataPointSelectionModifier.RemoveCrosshairs();
      DeselectAll();
    }

    /// <summary>
    /// Pairs the selected point with the series it belongs to, captured when the selection is made.
    /// </summary>
    private struct PointEditInfo
    {
      public DataPointInfo DataPointInfo;
      public IDataSeries DataSeries;

      public PointEditInfo(DataPointInfo dataPointInfo, IDataSeries dataSeries)
      {
        DataPointInfo = dataPointInfo;
        DataSeries = dataSeries;
      }
    }
  }

  /// <summary>
  /// Represents a modifier that allows selecting a single data point using the mouse down event.
  /// </summary>
  public class MouseDownDataPointSelectionModifier : DataPointSelectionModifier
  {
    /// <summary>
    /// Initializes a new instance of the MouseDownDataPointSelectionModifier class.
    /// </summary>
    public MouseDownDataPointSelectionModifier()
    {
      // Each selection change redraws the crosshairs through the selected point.
      SelectionChanged += (s, e) => UpdateCrosshairs();
    }

    /// <summary>
    /// Handles the OnModifierMouseDown event for the MouseDownDataPointSelectionModifier.
    /// </summary>
    /// <param name="e">The ModifierMouseArgs that contains the event data.</param>
    public override void OnModifierMouseDown(ModifierMouseArgs e)
    {
      // The point is selected under the current mouse position, in single-selection mode, before
      // the base handler runs, so SimpleDataPointEditModifier already sees it.
      SelectSinglePoint(Mouse.GetPosition(ModifierSurface as IInputElement), SelectionMode.Single);
      OnSelectionChanged();
      base.OnModifierMouseDown(e);
    }

    /// <summary>
    /// Selects a single data point based on the mouse position.
    /// </summary>
    /// <param name="mousePoint">The position of the mouse.</param>
    /// <param name="selectionMode">The selection mode.</param>
    protected override void SelectSinglePoint(Point mousePoint, SelectionMode selectionMode)
    {
      base.SelectSinglePoint(mousePoint, selectionMode);
    }

    /// <summary>
    /// Handles the mouse up event and performs the necessary actions.
    /// </summary>
    /// <param name="e">The mouse event arguments.</param>
    public override void OnModifierMouseUp(ModifierMouseArgs e)
    {
      // On release, the selection is cleared so that the next press starts fresh; the base handler
      // runs in both cases.
      if (SelectedPointMarkers.Any())
      {
        SelectedPointMarkers.ForEachDo(x => x.DataPointMetadata.IsSelected = false);
        SelectedPointMarkers.Clear();
        base.OnModifierMouseUp(e);
      }
      else
      {
        base.OnModifierMouseUp(e);
      }
    }

    /// <summary>
    /// Removes crosshairs from the chart.
    /// </summary>
    public void RemoveCrosshairs()
    {
      // Clears all annotations on the surface, not only the crosshair lines.
      var annotations = ParentSurface.Annotations;
      annotations.Clear();
    }

    /// <summary>
    /// Updates the crosshairs based on the selected data point marker.
    /// </summary>
    public void UpdateCrosshairs()
    {
      // Nothing is drawn when no marker is selected. Otherwise both lines are rebuilt, on the
      // selected series' Y axis.
      var selectedDataPointMarker = SelectedPointMarkers.FirstOrDefault();
      if (selectedDataPointMarker is not null)
      {
        RemoveCrosshairs();
        var annotationCollection = ParentSurface.Annotations;
        var verticalLine = new VerticalLineAnnotation
        {
          Y1 = selectedDataPointMarker.YValue,
          X1 = selectedDataPointMarker.XValue,
          YAxisId = selectedDataPointMarker.RenderableSeries.YAxisId,
          StrokeThickness = 0.7,
          StrokeDashArray = new DoubleCollection
          {
            7,
            4
          }
        };
        verticalLine.SetResourceReference(LineAnnotationBase.StrokeProperty, "Brush.SfChart.IndicatorLine");
        annotationCollection.Add(verticalLine);
        var horizontalLine = new HorizontalLineAnnotation
        {
          Y1 = selectedDataPointMarker.YValue,
          X1 = selectedDataPointMarker.XValue,
          YAxisId = selectedDataPointMarker.RenderableSeries.YAxisId,
          StrokeThickness = 0.7,
          StrokeDashArray = new DoubleCollection
          {
            7,
            4
          },
          Stroke = Application.Current.TryFindResource("Brush.SfChart.IndicatorLine") as SolidColorBrush
        };
        // The resource reference replaces the Stroke set in the initializer and keeps following
        // theme changes.
        horizontalLine.SetResourceReference(LineAnnotationBase.StrokeProperty, "Brush.SfChart.IndicatorLine");
        annotationCollection.Add(horizontalLine);
      }
    }
  }
}
