/*
 * Keeps log messages in arrival order; Set appends a new entry each call.
 */
using System;
using System.Collections.ObjectModel;

namespace LANRITRO.UI.Plvc.BatchProcessor
{
  public class LogData : ObservableCollection<LogDatum>
  {
    public void Set(String message)
    {
      this.Add(new LogDatum(message));
    }
  }
}
