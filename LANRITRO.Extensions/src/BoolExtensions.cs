namespace LANRITRO.Extensions;

public static class BoolExtensions
{
    /// <summary>
    /// Drehen
    /// </summary>
    public static bool Negate(this bool value)
    {
        return (!value);
    }

    /// <summary>
    /// Zurücksetzen
    /// </summary>
    public static void Reset(this ref bool value)
    {
        value = false;
    }

    /// <summary>
    /// Setzen
    /// </summary>
    public static void Set(this ref bool value)
    {
        value = true;
    }

    /// <summary>
    /// Kippen
    /// </summary>
    public static void Toggle(this ref bool value)
    {
        value = !value;
    }

    /// <summary>
    /// Textausgabe der bool Variable
    /// </summary>
    /// <param name="TrueValue">Auszugebender Text, wenn Status True sind</param>
    /// <param name="FalseValue">Auszugebender Text, wenn Status False sind</param>
    public static string ToText(this bool value, string TrueValue, string FalseValue)
    {
        // Either text may be null. It is returned as given.
        return value ? TrueValue : FalseValue;
    }

    /// <summary>
    /// Textausgabe der bool Variable. True = "Ja", False = "Nein"
    /// </summary>
    public static string ToText(this bool value)
    {
        // The German words are fixed here. Other texts need the overload that takes them as
        // parameters.
        return value.ToText("Ja", "Nein");
    }
}
