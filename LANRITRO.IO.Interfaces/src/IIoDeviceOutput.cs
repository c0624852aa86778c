/*
 * DataOut matches EventHandler's signature, so it can be the handler for data-out publishers
 * attached through SetEventPublisher.
 */
using LANRITRO.Base.Interfaces;
using System;

namespace LANRITRO.IO.Interfaces
{
  public interface IIoDeviceOutput : IIoDevice
  {    
    void SetEventPublisher(IDataOutEventPublisher publisher);

    void RemoveEventPublisher(IDataOutEventPublisher publisher);

    void DataOut(object sender, EventArgs e);   
  }
}
