namespace LANRITRO.Extensions;

public static class Objects
{
    #region "Null or Default"

    /// <summary>
    /// Gibt einen Wert an, ob diese Instanz und das angegebene Objekt denselben Typ und denselben Wert aufweisen
    /// </summary>
    /// <typeparam name="T">Struktur</typeparam>
    [Obsolete("Alte Funktion")]
    public static bool IsNullOrDefault<T>(this object source) where T : struct
    {
        // A null source counts as default.
        if (source == null) { return true; }
        // Equals on the boxed source compares both type and value, so a boxed int 0 does not equal
        // default(long).
        return source.Equals(default(T)); //Das überschriebene Equals widersetzt sich der Regel für ==
    }
    #endregion
}
