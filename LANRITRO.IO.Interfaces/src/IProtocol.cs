using LANRITRO.Base.Interfaces;

namespace LANRITRO.IO.Interfaces
{
  /// <summary>
  /// Protocol stage bound to a data processor through IdDataProcessor.
  /// </summary>
  public interface IProtocol : IIoDevice, IDataInEventPublisher, IDataOutEventPublisher
  {  
    string IdDataProcessor { get; set; }     

    /// <summary>
    /// Ready to take and give data.
    /// </summary>
    bool ProtocolIsStateReady { get; }

    /// <summary>
    /// Data taken in and given out.
    /// </summary>
    long MessageCounterRx { get; }

    long MessageCounterTx { get; }

    void SetEventPublisher(IDataInEventPublisher publisher);

    void RemoveEventPublisher(IDataInEventPublisher publisher);

    void SetEventPublisher(IDataOutEventPublisher publisher);

    void RemoveEventPublisher(IDataOutEventPublisher publisher);
  }
}
