/*
 * Declares three attached properties for watermark text, a Style and a FontAwesomeEnum icon, each
 * with static Get/Set accessors for XAML. The text and the style default to null, and the icon
 * defaults to FontAwesomeEnum.None.
 */
using System.Windows;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Controls.Attached;

public static class Watermark {
    public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached("Watermark", typeof(string), typeof(Watermark), new FrameworkPropertyMetadata(null));
    public static readonly DependencyProperty WatermarkStyleProperty = DependencyProperty.RegisterAttached("WatermarkStyle", typeof(Style), typeof(Watermark), new FrameworkPropertyMetadata(null));
    public static readonly DependencyProperty WatermarkIconProperty = DependencyProperty.RegisterAttached("WatermarkIcon", typeof(FontAwesomeEnum), typeof(Watermark), new PropertyMetadata(FontAwesomeEnum.None));

    /// <summary>
    /// The text and style accessors take a UIElement, while the icon accessors accept any
    /// DependencyObject. XAML can therefore set the text and the style only on UIElements.
    /// </summary>
    public static string GetWatermark(UIElement element) {
        return (string)element.GetValue(WatermarkProperty);
    }

    public static FontAwesomeEnum GetWatermarkIcon(DependencyObject element) {
        return (FontAwesomeEnum)element.GetValue(WatermarkIconProperty);
    }

    public static Style GetWatermarkStyle(UIElement element) {
        return (Style)element.GetValue(WatermarkStyleProperty);
    }

    public static void SetWatermark(UIElement element, string value) {
        element.SetValue(WatermarkProperty, value);
    }

    public static void SetWatermarkIcon(DependencyObject element, FontAwesomeEnum value) {
        element.SetValue(WatermarkIconProperty, value);
    }

    public static void SetWatermarkStyle(UIElement element, Style value) {
        element.SetValue(WatermarkStyleProperty, value);
    }
}
