/*
 * Normalizes material-number strings: spaces and hyphens are removed, zeros pad it to ten
 * characters, then a space and optionally a hyphen are inserted.
 */
namespace LANRITRO.Extensions;

public static class Materials
{
    [Obsolete("Alte Funktion. LANRITRO.Types.Material verwenden")]
    public static string WithHyphen(this string materialNo)
    {
        // Index 9 counts the space inserted by Standard, so "12345" becomes "1234 500000" and then
        // "1234 5000-00".
        return materialNo.Standard().Insert(9, "-");
    }

    [Obsolete("Alte Funktion. LANRITRO.Types.Material verwenden")]
    public static string Standard(this string materialNo)
    {
        return materialNo.Replace(" ", "").Replace("-", "").PadRight(10, '0').Insert(4, " ");
    }
}
