/*
 * Exposes an event that announces outgoing data to its subscribers.
 */
using System;

namespace LANRITRO.IO.Interfaces
{
  public interface IDataOutEventPublisher
  {
    event EventHandler DataOutEvent;
  }
}
