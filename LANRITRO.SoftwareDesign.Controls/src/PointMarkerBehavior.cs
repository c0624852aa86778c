using Microsoft.Xaml.Behaviors;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;
using System.Windows;

namespace LANRITRO.SoftwareDesign.Controls
{
  /// <summary>
  /// Represents a behavior that allows controlling the visibility of point markers on a FastLineRenderableSeries.
  /// </summary>
  public class PointMarkerBehavior : Behavior<FastLineRenderableSeries>
  {
    /// <summary>
    /// Markers appear only while this is true. The callback runs only on a change, so the default
    /// value of false never runs it.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
      nameof(IsEnabled), typeof(bool), typeof(PointMarkerBehavior),
      new FrameworkPropertyMetadata(false,
        FrameworkPropertyMetadataOptions.None, PropertyChangedCallback));

    public bool IsEnabled
    {
      get => (bool) GetValue(IsEnabledProperty);
      set => SetValue(IsEnabledProperty, value);
    }

    /// <summary>
    /// Called when the property value has changed.
    /// </summary>
    /// <param name="d">The dependency object.</param>
    /// <param name="e">The event data that describes the property value change.</param>
    private static void PropertyChangedCallback(DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      if (d is not PointMarkerBehavior behavior) return;

      // This needs AssociatedObject to be attached; a change before attachment is applied in OnAttached.
      if (behavior.AssociatedObject == null) return;
      behavior.ChangeVisibilityOfMarkers((bool) e.NewValue);
    }

    /// <summary>
    /// Applies the current value once the behavior is attached.
    /// </summary>
    protected override void OnAttached()
    {
      base.OnAttached();
      if (IsEnabled) ChangeVisibilityOfMarkers(true);
    }

    /// <summary>
    /// Changes the visibility of the markers.
    /// </summary>
    /// <param name="isVisible">The new value.</param>
    private void ChangeVisibilityOfMarkers(bool isVisible)
    {
      if (isVisible)
      {
        // Normal markers are 14 by 14 squares with a 1-pixel border. Selected markers are the same
        // size, with no border and a different fill.
        var squarePointMarker = new SquarePointMarker() { Width = 14, Height = 14 };
        squarePointMarker.StrokeThickness = 1;
        squarePointMarker.SetResourceReference(BasePointMarker.FillProperty, "Color.SfChart.GraphPoint.Edit.Background");
        squarePointMarker.SetResourceReference(BasePointMarker.StrokeProperty, "Color.SfChart.GraphPoint.Edit.BorderBrush");

        var selectedSquarePointMarker = new SquarePointMarker() { Width = 14, Height = 14 };
        selectedSquarePointMarker.StrokeThickness = 0;
        selectedSquarePointMarker.SetResourceReference(BasePointMarker.FillProperty, "Color.SfChart.GraphPoint.Edit.Background.ActiveSelected");

        AssociatedObject.PointMarker = squarePointMarker;
        AssociatedObject.SelectedPointMarker = selectedSquarePointMarker;
      }
      else
      {
        AssociatedObject.PointMarker = null;
        AssociatedObject.SelectedPointMarker = null;
      }
    }
  }
}
