using LANRITRO.Base.Interfaces;

namespace LANRITRO.IO.Interfaces
{
  /// <summary>
  /// Protocol stage bound to a data processor through IdDataProcessor.
  /// </summary>
  public interface IProtocol : IIoDevice, IDataInEventPublisher, IDataOutEventPublisher
  {  
    string IdDataProcessor { get; set; }     

    void SetEventPublisher(IDataInEventPublisher publisher);

    void RemoveEventPublisher(IDataInEventPublisher publisher);

    void SetEventPublisher(IDataOutEventPublisher publisher);

    void RemoveEventPublisher(IDataOutEventPublisher publisher);
  }
}
