/*
 * Holds one pin's assignment and friendly name, and raises a change notice on every property write
 * so bound views refresh. Pin0 and Value are second views onto the same two fields, so writes
 * through them notify under the underlying property names.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using log4net;

namespace LANRITRO.UI.Plvc.BatchProcessor
{
  [DebuggerDisplay("{PinAssignment} FriendlyName({FriendlyName})")]
  public class FriendlyNameElement: INotifyPropertyChanged
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(FriendlyNameElement));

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
    private String  pinAssignment;
    /// <summary>
    /// Notifies on every assignment, even when the value is unchanged.
    /// </summary>
    public  String  PinAssignment { get { return pinAssignment; } set { pinAssignment = value; NotifyPropertyChanged("PinAssignment"); } }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private String friendlyName;
    public  String FriendlyName { get { return friendlyName; } set { friendlyName = value; NotifyPropertyChanged("FriendlyName"); } }

    public FriendlyNameElement(String pinassignment, String friendlyname) { PinAssignment = pinassignment; FriendlyName = friendlyname; }

    /// <summary>
    /// Leaves PinAssignment and FriendlyName null, so Pin0 reads 0 until one is set.
    /// </summary>
    public FriendlyNameElement() { }

    /// <summary>
    /// What a pinning line of a batch file names ("PIN-ASSIGNMENT"), the pin by its number and its
    /// friendly name: "//Pinning[3]Pump" gives pin 3, "Pump".
    /// </summary>
    public String Command { get; set; }

    /// <summary>
    /// Reads the pin number from PinAssignment, with 0 for a null or non-numeric text: "3" gives 3,
    /// "A3" gives 0. Setting stores the decimal string and notifies PinAssignment.
    /// </summary>
    public Int32 Pin0 { get { return Int32.TryParse(PinAssignment, out Int32 pin) ? pin : 0; } set { PinAssignment = value.ToString(); } }

    /// <summary>
    /// Setting this notifies FriendlyName, not Value.
    /// </summary>
    public String Value { get { return FriendlyName; } set { FriendlyName = value; } }

    public override String ToString()
    {
      return "BatchElement pin:" + PinAssignment + " friendly:" + FriendlyName;
    }
  }
}
