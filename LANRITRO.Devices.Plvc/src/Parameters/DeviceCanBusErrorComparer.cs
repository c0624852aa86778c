/*
 * Orders CAN bus errors by numeric Value, putting null before any error; the same instance, or two
 * nulls, compare equal.
 */
#nullable disable
using System.Collections.Generic;

namespace LANRITRO.Devices.Plvc.Parameters
{
  public class DeviceCanBusErrorComparer : IComparer<DeviceCanBusError>
  {
    public int Compare(DeviceCanBusError x, DeviceCanBusError y)
    {
      if (ReferenceEquals(x, y))
        return 0;
      if (x == null)
        return -1;
      if (y == null)
        return 1;
      return x.Value.CompareTo(y.Value);
    }
  }
}
