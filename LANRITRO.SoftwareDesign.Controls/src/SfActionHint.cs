using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.SoftwareDesign.Controls
{
  /// <summary>
  /// Represents an action hint control.
  /// </summary>
  public class SfActionHint : ContentControl
  {
    static SfActionHint()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(SfActionHint), new FrameworkPropertyMetadata(typeof(SfActionHint)));
    }

    /// <summary>
    /// The change callback only updates an existing Mask, so a graphic set before the template is
    /// applied is picked up by OnApplyTemplate instead.
    /// </summary>
    public static readonly DependencyProperty GraphicSourceProperty = DependencyProperty.Register(
      nameof(GraphicSource), 
      typeof(object), 
      typeof(SfActionHint),
      new FrameworkPropertyMetadata(null,
        OnGraphicSourceChanged));

    public static readonly DependencyProperty SubInfoProperty = DependencyProperty.Register(
      nameof(SubInfo), 
      typeof(string), 
      typeof(SfActionHint), new PropertyMetadata(default(string)));

    /// <summary>
    /// Width and height work as a pair: only the larger one is applied to the mask, and the other
    /// stays NaN so that uniform stretch keeps the aspect ratio.
    /// </summary>
    public static readonly DependencyProperty GraphicWidthProperty = DependencyProperty.Register(
      nameof(GraphicWidth), 
      typeof(double), 
      typeof(SfActionHint), 
      new FrameworkPropertyMetadata(0.0, 
        OnGraphicSizeChanged));

    public static readonly DependencyProperty GraphicHeightProperty = DependencyProperty.Register(
      nameof(GraphicHeight), 
      typeof(double), 
      typeof(SfActionHint), 
      new FrameworkPropertyMetadata(0.0, 
        OnGraphicSizeChanged));

    public static readonly DependencyPropertyKey MaskPropertyKey = DependencyProperty.RegisterReadOnly(
      nameof(Mask), 
      typeof(Image), 
      typeof(SfActionHint), 
      new PropertyMetadata(default(Image)));

    /// <summary>
    /// Represents the mask image displayed in the action hint.
    /// </summary>
    public Image Mask
    {
      get => (Image)GetValue(MaskPropertyKey.DependencyProperty);
      protected set => SetValue(MaskPropertyKey, value);
    }

    /// <summary>
    /// Represents the height of the graphic displayed in the action hint.
    /// </summary>
    public double GraphicHeight
    {
      get => (double)GetValue(GraphicHeightProperty);
      set => SetValue(GraphicHeightProperty, value);
    }

    /// <summary>
    /// Represents the width of the graphic displayed in the action hint.
    /// </summary>
    public double GraphicWidth
    {
      get => (double)GetValue(GraphicWidthProperty);
      set => SetValue(GraphicWidthProperty, value);
    }

    public object GraphicSource
    {
      get => GetValue(GraphicSourceProperty);
      set => SetValue(GraphicSourceProperty, value);
    }

    /// <summary>
    /// Represents the text displayed below the action hint.
    /// </summary>
    public string SubInfo
    {
      get => (string)GetValue(SubInfoProperty);
      set => SetValue(SubInfoProperty, value);
    }

    /// <summary>
    /// Occurs when the graphic source changes.
    /// </summary>
    /// <param name="d">The dependency object.</param>
    /// <param name="e">The event arguments.</param>
    private static void OnGraphicSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Before the template is applied, Mask is null and the change is ignored. Only an
      // ImageSource is shown; any other value clears the image.
      if (d is not SfActionHint { Mask: not null } sfActionHint) return;
      sfActionHint.Mask.Source = e.NewValue as ImageSource;
    }

    /// <summary>
    /// Occurs when the graphic size changes.
    /// </summary>
    /// <param name="d">The dependency object.</param>
    /// <param name="e">The event arguments.</param>
    private static void OnGraphicSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is not SfActionHint { Mask: not null } sfActionHint) return;
      sfActionHint.UpdateGraphicSize();
    }

    /// <summary>
    /// Updates the graphic size of the action hint.
    /// </summary>
    private void UpdateGraphicSize()
    {
      // A square size, for example 24 by 24, leaves both dimensions NaN, so the image takes its
      // natural or layout size. A size of 32 by 16 sets the width to 32 and leaves the height to
      // stretch.
      Mask.Width = GraphicWidth > GraphicHeight ? GraphicWidth : double.NaN;
      Mask.Height = GraphicHeight > GraphicWidth ? GraphicHeight : double.NaN;
    }

    /// <summary>
    /// Overridden method called when the control's template is applied.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // A new Image is built each time the template is applied, so the mask follows the current
      // GraphicSource and size values.
      var mask = new Image
      {
        Source = GraphicSource as ImageSource,
        Stretch = Stretch.Uniform,
        Width = GraphicWidth > GraphicHeight ? GraphicWidth : double.NaN,
        Height = GraphicHeight > GraphicWidth ? GraphicHeight : double.NaN
      };
      Mask = mask;
    }
  }
}
