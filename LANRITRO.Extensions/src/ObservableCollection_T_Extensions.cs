using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// provides sorting functionality for ObservableCollection<typeparamref name="T"/>
    /// </summary>
    public static class ObservableCollection_T_Extensions
    {
        /// <summary>
        /// Sorts a given <see cref="ObservableCollection{T}"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="comparison"></param>
        public static void Sort<T>(this ObservableCollection<T> collection, Comparison<T> comparison)
        {
            // Sorts a copy, then moves the items into place, so the collection raises Move
            // notifications and keeps its identity instead of being replaced.
            List<T> sorted = new(collection);
            sorted.Sort(comparison);
            // After step i, positions 0..i hold the sorted prefix; the linear search makes this quadratic in
            // the item count.
            for (int i = 0; i < sorted.Count; i++)
            {
                int j = i;
                while (!EqualityComparer<T>.Default.Equals(collection[j], sorted[i]))
                    j++;
                collection.Move(j, i);
            }
        }

        /// <summary>
        /// Sorts a given <see cref="ObservableCollection{T}"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        public static void Sort<T>(this ObservableCollection<T> collection)
        {
            // Comparer<T>.Default uses IComparable<T>, or IComparable, on the items.
            Sort(collection, Comparer<T>.Default);
        }

        /// <summary>
        /// Sorts a given <see cref="ObservableCollection{T}"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="comparer"></param>
        public static void Sort<T>(this ObservableCollection<T> collection, IComparer<T> comparer)
        {
            // The Compare method group converts to Comparison<T>.
            Sort(collection, comparer.Compare);
        }
    }
}
