/*
 * Registers an attached Thickness property, with a default of 0 on every side, plus the static
 * Get/Set pair that XAML needs to read and write it on any DependencyObject.
 */
using System.Windows;

namespace LANRITRO.SoftwareDesign.Controls.Attached;

public static class ValidationExtension {
    public static readonly DependencyProperty ValidationButtonMarginProperty = DependencyProperty.RegisterAttached("ValidationButtonMargin", typeof(Thickness), typeof(ValidationExtension), new PropertyMetadata(new Thickness()));

    public static void SetValidationButtonMargin(DependencyObject element, Thickness value) {
        element.SetValue(ValidationButtonMarginProperty, value);
    }

    public static Thickness GetValidationButtonMargin(DependencyObject element) {
        return (Thickness)element.GetValue(ValidationButtonMarginProperty);
    }
}
