/*
 * Groups the read-only settings for a connection that carries CAN-style messages: a device handle,
 * a bit rate, send and check intervals, behaviour flags and two nested filter groups. The client
 * group sets how the channel treats its own transmitted, error and 11-bit frames. The receive
 * group bounds the accepted message IDs and picks which message types pass. Only the inherited Id
 * can be set.
 */
using System.IO.Ports;

namespace LANRITRO.IO.Interfaces
{
  public interface IConfigurationPcanUsb : IConfiguration
  {
    string ClientName { get; }

    byte DeviceHandle { get; }

    uint MinTimeInMillisecondsBetweenMessagesSent { get; }

    int IntervalInMsHardwareCheck { get; }

    int IntervalInMsLastDataInCheck { get; }

    int IntervalInMsReOpen { get; }

    ushort BaudRate { get; }

    bool ClearDataOutQueueOnOpen { get; }

    bool CheckHardwarePreWrite { get; }

    bool ResetHardwareOnError { get; }

    bool SendSyncMessages { get; }

    bool RemoveNetOnClose { get; }

    IConfigurationPcanUsbClientParameter ClientFilter { get; }

    IConfigurationPcanUsbReceiveParameter ReceiveFilter { get; }
  }

  public interface IConfigurationPcanUsbClientParameter
  {
    bool ReceiveOwnTransmittedMessages { get; }

    bool ErrorFramesActivated { get; }
    bool ExactFilteringOf11BitMessages { get; }
    bool SdoStatusWillBeReceived { get; }

    bool DualFilterMode { get; }
  }

  public interface IConfigurationPcanUsbReceiveParameter
  {
    /// <summary>
    /// Lower end of the accepted ID range, read together with ReceiveMessagesToId below.
    /// </summary>
    uint ReceiveMessagesFromId { get; }

    uint ReceiveMessagesToId { get; }

    bool ReceiveMessageTypeStandard { get; }

    bool ReceiveMessageTypeRemoteTransmitRequest { get; }

    bool ReceiveMessageTypeExtended { get; }

    bool ReceiveMessageTypeErrorFrame { get; }

    bool ReceiveMessageTypeStatus { get; }
  }
}
