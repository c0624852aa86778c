namespace LANRITRO.Extensions;

/// <summary>
/// Allgemeine Rechenfunktionen
/// </summary>
public static class Functions
{
    /// <summary>
    /// Gibt an, ob <paramref name="value"/> gerade ist; 0 zählt als gerade
    /// </summary>
    public static bool IsEven(int value) => value % 2 == 0;
}
