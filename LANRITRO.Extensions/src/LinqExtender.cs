namespace LANRITRO.Extensions;

/// <summary>
/// Erweiterungen für Linq
/// </summary>
public static class LinqExtender
{
    #region "Average"

    /// <summary>
    /// Gibt den Mittelwert der Werte in einer
    /// IEnumerable&lt;TimeSpan&gt;-Sequenz zurück.
    /// </summary>
    /// <param name="value">Eine IEnumerable&lt;TimeSpan&gt;Sequenz von zu vergleichenden Werten.</param>
    /// <returns>Der Durchschnittswert der Stichprobe als <see cref="TimeSpan"/>.</returns>
    /// <exception cref="ArgumentNullException"></exception>
    public static TimeSpan Average(this IEnumerable<TimeSpan> value)
    {
        // The null check runs before the empty check, so a null sequence throws instead of
        // yielding zero.
        if (value.IsNull()) { throw new ArgumentNullException(nameof(value), "Quell IEnumerable<T> ist Null"); }

        // An empty sequence yields TimeSpan.Zero rather than the exception that Enumerable.Average
        // throws on empty input.
        if (value.IsEmpty()) { return TimeSpan.Zero; }

        // The ticks are averaged as a double and the cast to long truncates toward zero. For
        // example, 1 and 2 ticks average to 1.5, which gives 1 tick.
        return TimeSpan.FromTicks((long)value.Select(x => x.Ticks).Average());
    }

    /// <summary>
    /// Gibt den Mittelwert der Werte in einer
    /// IEnumerable&lt;TimeSpan&gt;-Sequenz zurück, die auf der
    /// jeweils eingegebenen Transformationsfunktion basiert.
    /// </summary>
    /// <typeparam name="T">Die Tabelle.</typeparam>
    /// <param name="value">Eine IEnumerable&lt;TimeSpan&gt;Sequenz von zu vergleichenden Werten.</param>
    /// <returns>Der Durchschnittswert der Stichprobe als <see cref="TimeSpan"/>.</returns>
    /// <exception cref="ArgumentNullException"></exception>
    public static TimeSpan Average<T>(this IEnumerable<T> value, Func<T, TimeSpan> selector)
    {
        // Both arguments are checked before any element is read, so a null selector throws even
        // for an empty sequence.
        if (value.IsNull()) { throw new ArgumentNullException(nameof(value), "Quell IEnumerable<T> ist Null"); }
        if (selector.IsNull()) { throw new ArgumentNullException(nameof(selector), "Übergebene Selector Funktion ist null"); }

        // An empty sequence returns zero without calling the selector.
        if (value.IsEmpty()) { return TimeSpan.Zero; }

        // Each selected TimeSpan counts by its ticks, and a fractional mean is truncated as in the
        // overload above.
        return TimeSpan.FromTicks((long)value.Select(x => selector(x).Ticks).Average());
    }

    #endregion

    #region "Sum Upper"

    /// <summary>
    /// Gibt die Summe der Werte in einer
    /// IEnumerable&lt;TimeSpan&gt;-Sequenz zurück.
    /// </summary>
    /// <param name="value">Eine IEnumerable&lt;TimeSpan&gt;Sequenz von zu vergleichenden Werten.</param>
    /// <returns>Die Summe der Sequenzw.</returns>
    /// <exception cref="ArgumentNullException"></exception>
    public static TimeSpan Sum(this IEnumerable<TimeSpan> value)
    {
        // Only a null sequence throws. An empty one returns TimeSpan.Zero.
        if (value.IsNull()) { throw new ArgumentNullException(nameof(value), "Quell IEnumerable<T> ist Null"); }

        var currentSum = TimeSpan.Zero;
        foreach (var currValue in value)
        {
            // TimeSpan addition is checked, so a total beyond TimeSpan.MaxValue throws
            // OverflowException.
            currentSum += currValue;
        }

        return currentSum;
    }

    /// <summary>
    /// Gibt die Summe der Werte in einer
    /// IEnumerable&lt;TimeSpan&gt;-Sequenz zurück, die auf der
    /// jeweils eingegebenen Transformationsfunktion basiert.
    /// </summary>
    /// <typeparam name="T">Die Tabelle.</typeparam>
    /// <param name="value">Eine IEnumerable&lt;TimeSpan&gt;Sequenz von zu vergleichenden Werten.</param>
    /// <returns>Die Summe der Sequenzw.</returns>
    /// <exception cref="ArgumentNullException"></exception>
    public static TimeSpan Sum<T>(this IEnumerable<T> value, Func<T, TimeSpan> selector)
    {
        // A null selector throws even when the sequence is empty.
        if (value.IsNull()) { throw new ArgumentNullException(nameof(value), "Quell IEnumerable<T> ist Null"); }
        if (selector.IsNull()) { throw new ArgumentNullException(nameof(selector), "Übergebene Selector Funktion ist null"); }

        var currentSum = TimeSpan.Zero;
        foreach (var currValue in value)
        {
            // The selector runs exactly once per element, in enumeration order.
            currentSum += selector(currValue);
        }

        return currentSum;
    }
    #endregion
}
