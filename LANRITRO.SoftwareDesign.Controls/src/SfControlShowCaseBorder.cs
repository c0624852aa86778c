using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls
{
  /// <summary>
  /// Represents a control that displays a border with a header and content.
  /// </summary>
  public class SfControlShowCaseBorder : ItemsControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SfControlShowCaseBorder"/> class.
    /// </summary>
    public SfControlShowCaseBorder()
    {
      // The frame does not take keyboard focus, so focus goes straight to the controls it shows.
      Focusable = false;
    }

    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header),
      typeof(object), typeof(SfControlShowCaseBorder), new PropertyMetadata(default(object)));

    /// <summary>
    /// Shares the StackPanel orientation property, so the template can bind it directly to an items
    /// panel.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty =
      StackPanel.OrientationProperty.AddOwner(typeof(SfControlShowCaseBorder));

    /// <summary>
    /// The default of zero margin applies until ItemMargin is set; the template decides how it
    /// reaches each item.
    /// </summary>
    public static readonly DependencyProperty ItemMarginProperty =
      DependencyProperty.Register(nameof(ItemMargin), typeof(Thickness),
        typeof(SfControlShowCaseBorder), new PropertyMetadata(new Thickness()));

    /// <summary>
    /// Gets or sets the margin applied to each item in the control.
    /// </summary>
    /// <value>
    /// The item margin.
    /// </value>
    public Thickness ItemMargin
    {
      get => (Thickness)GetValue(ItemMarginProperty);
      set => SetValue(ItemMarginProperty, value);
    }

    /// <summary>
    /// Gets or sets the orientation of the control.
    /// </summary>
    /// <value>
    /// The orientation.
    /// </value>
    public Orientation Orientation
    {
      get => (Orientation)GetValue(OrientationProperty);
      set => SetValue(OrientationProperty, value);
    }

    /// <summary>
    /// Gets or sets the header of the control.
    /// </summary>
    /// <value>
    /// The header.
    /// </value>
    public object Header
    {
      get => GetValue(HeaderProperty);
      set => SetValue(HeaderProperty, value);
    }
  }
}
