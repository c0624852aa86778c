/*
 * Exposes a plain event for device status changes that carries no typed payload.
 */
using LANRITRO.Base.Interfaces;
using System;

namespace LANRITRO.IO.Interfaces
{
  public interface IDeviceStatusChangedEventPublisher
  {
    event EventHandler DeviceStatusChanged;
  }
}
