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

    /// <summary>
    /// One line of a batch file split at its separator: the parameter, its raw value and,
    /// optionally, the entry's id, e.g. "CAN_BAUD=2" or "NodeId=5=7". Throws on a line that has
    /// no value or a value that is no Int16.
    /// </summary>
    public BatchElement (String[] parts)
      : this(parts[0].Trim(), Int16.Parse(parts[1].Trim(), System.Globalization.CultureInfo.InvariantCulture))
    {
      if (ParamName.Length == 0)
        throw new FormatException("no parameter");
      Id = parts.Length > 2 ? parts[2].Trim() : "";
    }

    /// <summary>
    /// The entry's id ("" without one), which the response names as its EntryId.
    /// </summary>
    public String Id { get; }

    /// <summary>
    /// The parameter the element sets, as the catalogue names it.
    /// </summary>
    public String Key => ParamName;

    public override String ToString()
    {
      return "BatchElement " + ParamName + " value:" + Value.ToString() + " confirm: " + (Confirmed == null ? "null" : Confirmed.Value.ToString());
    }
  }
}
