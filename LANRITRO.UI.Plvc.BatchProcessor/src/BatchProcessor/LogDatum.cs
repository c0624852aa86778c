/*
 * Carries one log message with an optional timestamp, notifying listeners when either changes.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using log4net;

namespace LANRITRO.UI.Plvc.BatchProcessor
{
  public class LogDatum: INotifyPropertyChanged
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(LogDatum));

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Raises nothing when no handler is attached.
    /// </summary>
    private void NotifyPropertyChanged(String info)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(info));
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime? dateTime;
    /// <summary>
    /// Null unless set from inside this class, since the setter is private and the constructor sets
    /// only Message.
    /// </summary>
    public  DateTime? DateTime { get { return dateTime; } private set { dateTime = value; NotifyPropertyChanged("DateTime"); } }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private String message;
    public String Message { get { return message; } set { message = value; NotifyPropertyChanged("Message"); } }

    /// <summary>
    /// The Message change raised here reaches no handler, since none can attach before construction
    /// ends.
    /// </summary>
    public LogDatum(String message) { Message = message; }
  }
}
