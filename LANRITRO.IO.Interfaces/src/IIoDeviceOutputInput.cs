/*
 * Adds incoming data, Rx and Tx counter events, and configuration updates with a callback handler
 * to an output device.
 */
using System;

namespace LANRITRO.IO.Interfaces
{
  public interface IIoDeviceOutputInput : IIoDeviceOutput, IDataInEventPublisher
  {
    void UpdateConfiguration(IConfiguration configuration, EventHandler eventHandler);

    event EventHandler DataCounterRxChanged;

    event EventHandler DataCounterTxChanged;

  }
}
