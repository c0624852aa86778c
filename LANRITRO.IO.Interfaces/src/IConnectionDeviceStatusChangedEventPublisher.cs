/*
 * Exposes an event raised when a connection device's status changes.
 */
using System;

namespace LANRITRO.IO.Interfaces
{
  public interface IConnectionDeviceStatusChangedEventPublisher
  {
    event EventHandler ConnectionDeviceStatusChanged;
  }
}
