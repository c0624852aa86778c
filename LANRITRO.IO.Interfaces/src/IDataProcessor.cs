/*
 * Combines a device with data-in and data-out events, and with overloads that attach or detach
 * upstream publishers; the argument type selects the data direction.
 */
using LANRITRO.Base.Interfaces;

namespace LANRITRO.IO.Interfaces
{
  public interface IDataProcessor : IIoDevice, IDataInEventPublisher, IDataOutEventPublisher
  {  
    string IdIoDeviceOutputInput { get; set; }     

    void SetEventPublisher(IDataInEventPublisher publisher);

    void RemoveEventPublisher(IDataInEventPublisher publisher);

    void SetEventPublisher(IDataOutEventPublisher publisher);

    void RemoveEventPublisher(IDataOutEventPublisher publisher);
  }
}
