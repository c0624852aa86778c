/*
 * Defines a manager that starts or stops every device, or one device named by ID on behalf of a
 * sender. It reports status, forwards incoming data and counter events, and applies configuration
 * updates by device ID. Get maps a configuration to a string.
 */
using System;

namespace LANRITRO.IO.Interfaces
{
  public interface IIoManager
  {   
    string Id { get; }
    int Status { get; }

    void Start();

    void Stop();

    void Start(string idsender, string deviceId);

    void Stop(string idsender, string deviceId);

    string Get(IConfiguration configuration);

    void UpdateConfiguration(string deviceid, IConfiguration configuration, EventHandler eventHandler);

    event EventHandler DataInEvent;

    event EventHandler StatusChanged;

    event EventHandler DataCounterRxChanged;

    event EventHandler DataCounterTxChanged;

    void SetEventPublisher(IDataOutEventPublisher publisher);

    void RemoveEventPublisher(IDataOutEventPublisher publisher);
  }
}
