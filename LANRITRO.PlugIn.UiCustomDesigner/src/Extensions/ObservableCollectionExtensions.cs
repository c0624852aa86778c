/*
 * Sorts an ObservableCollection in place by moving items rather than replacing the collection, so
 * anything bound to it gets Move notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace LANRITRO.PlugIn.UiCustomDesigner.Extensions
{
    internal static class ObservableCollectionExtensions
    {
        public static void Sort<T>(this ObservableCollection<T> collection) where T : System.IComparable
        {
            List<T> sorted = collection.OrderBy(x => x).ToList();
            for (int i = 0; i < sorted.Count(); i++)
            {
                // Pass i moves the i-th smallest item to index i, for example [c,a,b] becomes
                // [a,c,b] and then [a,b,c].
                collection.Move(collection.IndexOf(sorted[i]), i);
            }
        }
    }
}
