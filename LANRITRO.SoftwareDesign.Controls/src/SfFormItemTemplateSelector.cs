/*
 * Maps a form item's FormDataType to one of nine template properties that are set from XAML. The
 * choice depends only on DataType, not on the item's runtime type. Any template left unset is
 * returned as null.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

#endregion

namespace LANRITRO.SoftwareDesign.Controls;

/// <summary>
/// Dynamically selects the appropriate template based on <see cref="FormDataType"/>.
/// </summary>
public class SfFormItemTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// One template per FormDataType arm below; ComboBox and DropDown are distinct values with
    /// separate templates.
    /// </summary>
    public DataTemplate TextFieldTemplate { get; set; }
    public DataTemplate TextAreaTemplate { get; set; }
    public DataTemplate PasswordFieldTemplate { get; set; }
    public DataTemplate ComboBoxTemplate { get; set; }
    public DataTemplate DatePickerTemplate { get; set; }
    public DataTemplate DropDownTemplate { get; set; }
    public DataTemplate SliderTemplate { get; set; }
    public DataTemplate StepperTemplate { get; set; }
    public DataTemplate ConnectionTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // If the item is null or not an IFormItemElement, the cast yields null, so reading
        // DataType throws NullReferenceException before the switch runs.
        var formItemElement = item as IFormItemElement;

        // A DataType outside the listed members reaches the discard arm and throws
        // ArgumentOutOfRangeException.
        return formItemElement.DataType switch
        {
            FormDataType.StringInput => TextFieldTemplate,
            FormDataType.PasswordInput => PasswordFieldTemplate,
            FormDataType.TextArea => TextAreaTemplate,
            FormDataType.ComboBox => ComboBoxTemplate,
            FormDataType.Date => DatePickerTemplate,
            FormDataType.DropDown => DropDownTemplate,
            FormDataType.Slider => SliderTemplate,
            FormDataType.Stepper => StepperTemplate,
            FormDataType.Connection => ConnectionTemplate,
            _ => throw new ArgumentOutOfRangeException(nameof(item), item,
                $"Item of type {item?.GetType()} is not supported.")
        };
    }
}
