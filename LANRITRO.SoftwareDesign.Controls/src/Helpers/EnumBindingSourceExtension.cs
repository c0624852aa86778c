/*
 * Exposes the members of an enum type to XAML as an array, typically as an items source, from a
 * markup extension whose enum type comes from the constructor argument or the EnumType property.
 * The setter validates the type before storing it, and ProvideValue reads it later when the markup
 * is evaluated. A nullable enum type yields the enum's values shifted one place to the right.
 */
using System;
using System.Windows.Markup;

namespace LANRITRO.SoftwareDesign.Controls.Helpers;
public class EnumBindingSourceExtension : MarkupExtension
{
    private Type _enumType;

    public EnumBindingSourceExtension()
    {
    }

    public EnumBindingSourceExtension(Type enumType)
    {
        EnumType = enumType;
    }

    [ConstructorArgument("enumType")]
    public Type EnumType
    {
        get => _enumType;
        set
        {
            // Assigning the current value again skips validation, and null is accepted and stored
            // without a check.
            if (value != _enumType)
            {
                if (null != value)
                {
                    // A Nullable<T> is unwrapped so that, for example, typeof(Color?) passes the
                    // check as Color.
                    Type enumType = Nullable.GetUnderlyingType(value) ?? value;

                    if (!enumType.IsEnum)
                    {
                        throw new ArgumentException("Type must be an Enum.");
                    }
                }

                _enumType = value;
            }
        }
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        if (null == _enumType)
        {
            throw new InvalidOperationException("The EnumType must be specified.");
        }

        Type actualEnumType = Nullable.GetUnderlyingType(_enumType) ?? _enumType;
        Array enumValues = Enum.GetValues(actualEnumType);

        if (actualEnumType == _enumType)
        {
            return enumValues;
        }

        // For a nullable enum with 3 members the array has 4 slots: the values fill slots 1 to 3,
        // and slot 0 keeps the enum type's default zero value.
        var tempArray = Array.CreateInstance(actualEnumType, enumValues.Length + 1);

        enumValues.CopyTo(tempArray, 1);

        return tempArray;
    }
}
