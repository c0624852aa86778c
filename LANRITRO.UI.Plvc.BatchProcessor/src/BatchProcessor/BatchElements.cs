/*
 * Tracks parsed batch entries as an observable list that reports adds and removals. Queries over
 * it treat a Confirmed of false and a null Confirmed alike, as still pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace LANRITRO.UI.Plvc.BatchProcessor
{
  public class BatchElements : ObservableCollection<BatchElement>
  {
    public BatchElements() { }

    public BatchElements(IEnumerable<BatchElement> elements) : base(elements) { }

    public Int32 CountConfirmed    { get { return this.Where (p =>  p.Confirmed != null && p.Confirmed.Value == true).Count(); } }
    /// <summary>
    /// Counts both false and null, so CountConfirmed plus CountNotConfirmed always equals Count.
    /// </summary>
    public Int32 CountNotConfirmed { get { return this.Where (p => (p.Confirmed != null && p.Confirmed.Value == false) || p.Confirmed == null).Count(); } }

    /// <summary>
    /// Returns the first pending element in list order, or null when every element is confirmed or
    /// the list is empty; an element stays next until its Confirmed becomes true.
    /// </summary>
    public BatchElement GetNextElement()
    {
      return this.Where (p => (p.Confirmed != null && p.Confirmed.Value == false) || p.Confirmed == null).FirstOrDefault();
    }

    /// <summary>
    /// Keeps only the text before the first '[', so "Pin[3]" gives "Pin"; duplicates and order are
    /// kept.
    /// </summary>
    public List<String> GetParamNames()
    {
      return (from p in this select p.ParamName.Split (new Char[] { '[' })[0]).ToList();
    }

    /// <summary>
    /// Matches the whole name exactly and case-sensitively, returning the first of any duplicates
    /// or null when none match.
    /// </summary>
    public BatchElement GetElement (String paramname)
    {
      return this.Where (p => p.ParamName == paramname).FirstOrDefault();
    }
  }
}
