namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

/// <summary>
/// Editor a form item is shown with.
/// </summary>
public enum FormDataType
{
    StringInput,
    PasswordInput,
    TextArea,
    ComboBox,
    Date,
    DropDown,
    Slider,
    Stepper,
    Connection
}
