/*
 * Restyles the chart scrollbar once its template is built. The Grid found inside it is split into
 * three columns, the template's own children go into the stretching middle column, and bordered
 * labels showing the axis data range minimum and maximum go into the outer columns.
 * OnApplyTemplate runs these steps in a fixed order on the shared _container field, then hands
 * over to the base class. Brushes are set as resource references, so they follow theme resource
 * changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using LANRITRO.SoftwareDesign.Controls.Helpers;
using SciChart.Charting.Visuals;

namespace LANRITRO.SoftwareDesign.Controls
{
  /// <summary>
  /// Represents a scrollbar for the SfChart control.
  /// </summary>
  public class SfChartScrollbar : SciChartScrollbar
  {
    static SfChartScrollbar()
    {
      // Points the default style lookup at this type, so the style keyed by SfChartScrollbar is
      // used instead of the base scrollbar's.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(SfChartScrollbar), new FrameworkPropertyMetadata(typeof(SfChartScrollbar)));
    }

    /// <summary>
    /// Set at the start of OnApplyTemplate; each helper method after it reads this Grid.
    /// </summary>
    private Grid _container;

    /// <summary>
    /// Called when the template is applied to the control.
    /// </summary>
    public override void OnApplyTemplate()
    {
      _container = this.FindChildOfType<Grid>();

      AddGridColumns();
      // Must run before AddLimitLabels, or the loop would also push the two labels into the middle
      // column.
      MoveExistingChildren();
      ResetThumbThickness();
      AddLimitLabels();
      SetBackground();

      base.OnApplyTemplate();
    }

    /// <summary>
    /// Sets the background styles for the scrollbar.
    /// </summary>
    private void SetBackground()
    {
      // GetTemplateChild gives null when the template has no PART_Border, and the next line would
      // then throw; the same holds for both thumb parts.
      var border = (Border)GetTemplateChild("PART_Border");
      // Only the top and bottom edges are drawn here, and the labels add the outer left and right
      // edges, so the three columns read as one outlined bar with rounded ends.
      border.BorderThickness = new Thickness(0, 1, 0, 1);
      border.SetResourceReference(BackgroundProperty, "Brush.SfChart.ScrollBar.Excluded");
      border.SetResourceReference(BorderBrushProperty, "Brush.SfChart.ScrollBar.BorderBrush");
    }

    /// <summary>
    /// Resets the thickness of the left and right thumbs.
    /// </summary>
    private void ResetThumbThickness()
    {
      var leftThumb = (SciChart.Charting.Visuals.SciThumb)GetTemplateChild("PART_LeftThumb");
      var rightThumb = (SciChart.Charting.Visuals.SciThumb)GetTemplateChild("PART_RightThumb");
      leftThumb.Margin = new Thickness(0);
      rightThumb.Margin = new Thickness(0);
    }

    /// <summary>
    /// Adds limit labels to the container Grid.
    /// </summary>
    private void AddLimitLabels()
    {
      var leftLabel = new Border
      {
        MinWidth = 30,
        BorderThickness = new Thickness(1, 1, 0, 1),
        CornerRadius = new CornerRadius(4, 0, 0, 4)
      };
      var rightLabel = new Border
      {
        MinWidth = 30,
        BorderThickness = new Thickness(0, 1, 1, 1),
        CornerRadius = new CornerRadius(0, 4, 4, 0)
      };

      leftLabel.SetResourceReference(BackgroundProperty, "Brush.SfChart.ScrollBar.Excluded");
      rightLabel.SetResourceReference(BackgroundProperty, "Brush.SfChart.ScrollBar.Excluded");
      leftLabel.SetResourceReference(BorderBrushProperty, "Brush.SfChart.ScrollBar.BorderBrush");
      rightLabel.SetResourceReference(BorderBrushProperty, "Brush.SfChart.ScrollBar.BorderBrush");

      var leftScrollbarLabel = new TextBlock
      {
        VerticalAlignment = VerticalAlignment.Center,
        HorizontalAlignment = HorizontalAlignment.Left,
        FontSize = 18,
        FontFamily = Application.Current.TryFindResource("FontFamily.Roboto.Regular") as FontFamily,
        Margin = new Thickness(8, 0, 8, 0)
      };
      // FindAncestor at level 1 skips the TextBlock itself and reaches this scrollbar, so the text
      // follows its Axis range. N0 rounds to a whole number with group separators: under an en-US
      // culture, a minimum of 1234.6 shows as 1,235.
      leftScrollbarLabel.SetBinding(TextBlock.TextProperty, new Binding("Axis.DataRange.Min")
        {
          RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(SfChartScrollbar), 1),
          UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
          StringFormat = "N0"
        }
      );
      var rightScrollbarLabel = new TextBlock
      {
        VerticalAlignment = VerticalAlignment.Center,
        HorizontalAlignment = HorizontalAlignment.Left,
        FontSize = 18,
        FontFamily = Application.Current.TryFindResource("FontFamily.Roboto.Regular") as FontFamily,
        Margin = new Thickness(8, 0, 8, 0)
      };
      rightScrollbarLabel.SetBinding(TextBlock.TextProperty, new Binding("Axis.DataRange.Max")
        {
          RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(SfChartScrollbar), 1),
          UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
          StringFormat = "N0",
        }
      );
      leftScrollbarLabel.SetResourceReference(TextBlock.ForegroundProperty,
        "Brush.SfChart.ScrollBar.Foreground");
      rightScrollbarLabel.SetResourceReference(TextBlock.ForegroundProperty,
        "Brush.SfChart.ScrollBar.Foreground");

      leftLabel.Child = leftScrollbarLabel;
      rightLabel.Child = rightScrollbarLabel;

      Grid.SetColumn(leftLabel, 0);
      Grid.SetColumn(rightLabel, 2);

      _container.Children.Add(leftLabel);
      _container.Children.Add(rightLabel);
    }

    /// <summary>
    /// Moves existing children of the container Grid to the second column.
    /// </summary>
    private void MoveExistingChildren()
    {
      // Runs before the labels exist, so only the template's own children land in the middle
      // column.
      foreach (UIElement item in _container.Children) Grid.SetColumn(item, 1);
    }

    /// <summary>
    /// Adds grid columns to the container Grid.
    /// </summary>
    private void AddGridColumns()
    {
      // The two Auto outer columns size to the label text, and the Star column gives all remaining
      // width to the scrollbar itself.
      _container.ColumnDefinitions.Add(new ColumnDefinition
      {
        Width = GridLength.Auto
      });
      _container.ColumnDefinitions.Add(new ColumnDefinition
      {
        Width = new GridLength(1, GridUnitType.Star)
      });
      _container.ColumnDefinitions.Add(new ColumnDefinition
      {
        Width = GridLength.Auto
      });
    }
  }
}
