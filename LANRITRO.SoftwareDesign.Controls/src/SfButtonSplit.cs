using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls
{
  /// <summary>
  /// Represents a split button control.
  /// </summary>
  public class SfButtonSplit : Button
  {
    /// <summary>
    /// Typed as object, so any items source can be bound; nothing here checks or enumerates it.
    /// </summary>
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
      nameof(ItemsSource),
      typeof(object), 
      typeof(SfButtonSplit), 
      new PropertyMetadata(default(object)));

    /// <summary>
    /// Represents the collection of items available in the split button.
    /// </summary>
    public object ItemsSource
    {
      get => GetValue(ItemsSourceProperty);
      set => SetValue(ItemsSourceProperty, value);
    }
  }
}
