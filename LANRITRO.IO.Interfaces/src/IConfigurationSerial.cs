/*
 * Holds serial port settings using the System.IO.Ports enums; only PortName and the inherited Id
 * can be set.
 */
using System.IO.Ports;

namespace LANRITRO.IO.Interfaces
{
  public interface IConfigurationSerial : IConfiguration
  {  
    int BaudRate { get; }

    int DataBits { get; }

    Handshake Handshake { get; }

    Parity Parity { get; }

    string PortName { get; set; }

    StopBits StopBits { get; }
  }
}
