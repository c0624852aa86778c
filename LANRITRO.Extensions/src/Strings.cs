namespace LANRITRO.Extensions;

/// <summary>
/// String Klasse erweitern
/// </summary>
public static class Strings
{
    /// <summary>
    /// Konvertiert den Teiltext in einer Zeichenfolge in eine 64-Bit-ganze Zahl mit Vorzeichen.
    /// </summary>
    /// <param name="number">Der zu konvertierende Text.</param>
    /// <remarks>Alternativer Veraltete Funktion von TryParse wobei ein TryCatch unnötig ist</remarks>
    [Obsolete("Veraltet: bitte TryParseLong(), oder ParseLong() verwenden!")]
    public static long ToLong(this string number)
    {
        // TryParse leaves result at 0 on failure, so null, empty or non-numeric text returns 0,
        // the same as "0".
        _ = long.TryParse(number, out long result);
        return result;
    }
}
