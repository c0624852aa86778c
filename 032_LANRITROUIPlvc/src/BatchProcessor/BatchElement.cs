using System;
using System.Diagnostics;
using System.ComponentModel;
using log4net;

namespace LANRITRO.UI.Plvc.BatchProcessor
{
  /// <summary>
  /// Shows parameter name, value and confirmation state in the debugger's watch and locals windows.
  /// </summary>
  [DebuggerDisplay("{ParamName} Value({Value}) Confirmed({Confirmed})")]
  public class BatchElement : INotifyPropertyChanged
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(BatchElement));

    public event PropertyChangedEventHandler   PropertyChanged;
    private void NotifyPropertyChanged(String info)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(info));
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int16  _value;
    public  Int16  Value       { get { return _value;     } private set { _value     = value; NotifyPropertyChanged("Value");     } }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private String  _paramname;
    public  String  ParamName  { get { return _paramname;  } set     { _paramname  = value; NotifyPropertyChanged("ParamName"); } }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Boolean? _confirmed;
    public  Boolean? Confirmed { get { return _confirmed;  } set     { _confirmed  = value; NotifyPropertyChanged("Confirmed"); } }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32?   _retries;
    public  Int32?   Retries   { get { return _retries;   } set     { _retries    = value; NotifyPropertyChanged("Retries");   } }

    /// <summary>
    /// Null while Retries is null, otherwise true once Retries reaches MaxRetries: Retries 3 with
    /// MaxRetries 3 gives true. Raises no change notification of its own.
    /// </summary>
    public  Boolean? RetriesExceeded { get { return _retries==null?null:new Boolean?(_retries >= _maxRetries); } }

    private Int32 _maxRetries;
    /// <summary>
    /// Defaults to 0, so any Retries value of 0 or more counts as exceeded until this is set.
    /// </summary>
    public Int32 MaxRetries { get { return _maxRetries; } set { _maxRetries = value; } }

    public BatchElement (String paramname, Int16 value) { ParamName = paramname; Value = value; }

    public override String ToString()
    {
      return "BatchElement " + ParamName + " value:" + Value.ToString() + " confirm: " + (Confirmed == null ? "null" : Confirmed.Value.ToString());
    }
  }
}
