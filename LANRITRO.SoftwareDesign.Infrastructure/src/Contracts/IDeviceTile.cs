/*
 * Describes a device tile for the side panel: an image, publisher, product name, product id,
 * serial number, a status message with its StatusPillState and a tooltip, plus four caption
 * strings kept apart from the values they label.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using System.Windows.Media.Imaging;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface IDeviceTile : ISidePanelListItemBase
{
    BitmapImage ImageSource { get; set; }
    string Publisher { get; set; }
    string ProductName { get; set; }
    string ProductId { get; set; }
    string SerialNumber { get; set; }
    string StatusMessage { get; set; }
    StatusPillState StatusPill { get; set; }
    string ToolTip { get; set; }

    string LabelPublisher { get; set; }
    string LabelProductName { get; set; }
    string LabelProductId { get; set; }
    string LabelSerialNumber { get; set; }
}
