/*
 * Describes a network endpoint as a text address and a port from 0 to 65535.
 */
using LANRITRO.Base.Interfaces;

namespace LANRITRO.IO.Interfaces
{
  public interface IConfigurationNetwork
  {
    string IPAddress { get; set; }
    ushort Port { get; set; }
  }
}
