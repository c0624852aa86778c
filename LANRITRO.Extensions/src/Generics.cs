namespace LANRITRO.Extensions;

/// <summary>
/// Null- und Bereichsprüfungen für beliebige Typen
/// </summary>
public static class Generics
{
    /// <summary>
    /// Gibt an, ob <paramref name="value"/> null ist; ein Werttyp ist nie null
    /// </summary>
    public static bool IsNull<T>(this T value) => value is null;

    /// <summary>
    /// Wirft eine <see cref="ArgumentNullException"/>, wenn <paramref name="value"/> null ist
    /// </summary>
    /// <exception cref="ArgumentNullException"/>
    public static void ThrowIfNull<T>(T value, string paramName)
    {
        if (value is null)
            throw new ArgumentNullException(paramName);
    }

    /// <summary>
    /// Gibt an, ob <paramref name="value"/> zwischen <paramref name="min"/> und <paramref name="max"/> liegt, beide eingeschlossen
    /// </summary>
    public static bool IsBetween<T>(this T value, T min, T max) where T : IComparable<T>
        => value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0;
}
