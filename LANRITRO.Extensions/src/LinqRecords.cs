namespace LANRITRO.Extensions;

/// <summary>
/// Ein Wert und wie oft er vorkommt; Linq.Modus gruppiert damit
/// </summary>
internal record ValueCount<TNumber, TQuantity>(TNumber Number, TQuantity Quantity);

/// <summary>
/// Ein Element mit seinem Sortierschlüssel; Linq.Shuffle sortiert damit
/// </summary>
internal record KeyedItem<TNumber, TItem>(TNumber Number, TItem Item);
