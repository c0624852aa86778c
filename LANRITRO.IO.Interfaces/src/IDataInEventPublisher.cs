/*
 * Exposes an event that announces incoming data to its subscribers.
 */
using System;

namespace LANRITRO.IO.Interfaces
{
  public interface IDataInEventPublisher
  {
    event EventHandler DataInEvent;
    
  }
}
