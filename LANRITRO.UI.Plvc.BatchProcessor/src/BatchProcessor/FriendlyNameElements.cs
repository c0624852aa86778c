/*
 * Gathers friendly-name elements into an observable list for binding.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANRITRO.UI.Plvc.BatchProcessor
{
  public class FriendlyNameElements : ObservableCollection<FriendlyNameElement>
  {
    public FriendlyNameElements() { }
    /// <summary>
    /// Adds the elements one by one in enumeration order.
    /// </summary>
    public FriendlyNameElements(IEnumerable<FriendlyNameElement> elements) { foreach (FriendlyNameElement element in elements) Add(element); }
  }
}
