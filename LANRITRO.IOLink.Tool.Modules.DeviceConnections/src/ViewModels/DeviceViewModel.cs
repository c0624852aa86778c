/*
 * Builds the side-panel tile for one device. The constructor reads the vendor, product, id and
 * serial texts and the device status over ISDU while holding the settings service's read lock. It
 * then starts an IODD search that it does not wait for, and reads everything again once that
 * search finishes. The IODD is looked up anew through the settings service on each access, so the
 * picture and status texts appear after a refresh that follows the search. SetStatusTexts turns
 * the status number into a localized text and a pill severity, and the DeviceStatus setter also
 * calls it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using LANRITRO.IOLink.IODDReader;
using LANRITRO.IOLink.Tool.Core;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Hardware.Interface;
using LANRITRO.IOLink.Tool.Modules.DeviceConnections.Properties;
using LANRITRO.IOLink.Tool.Modules.IoddFinder.Helper;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace LANRITRO.IOLink.Tool.Modules.DeviceConnections.ViewModels
{
    /// <summary>
    /// Tile of one connected device in the side panel: its identification read over ISDU, its
    /// picture and status texts from its IODD, its device status and events.
    /// </summary>
    public class DeviceViewModel : ViewModelBase, IDeviceTile
    {
        /// <summary>The status of a device that no longer answers.</summary>
        private const uint StatusUnreachable = 300;
        /// <summary>
        /// ISDU indexes this tile reads. Each read uses subindex 0.
        /// </summary>
        private const ushort VendorNameIndex = 0x10;
        private const ushort ProductNameIndex = 0x12;
        private const ushort ProductIdIndex = 0x13;
        private const ushort SerialNumberIndex = 0x15;
        private const ushort DeviceStatusIndex = 0x24;

        private readonly IAppSettingsService settingsService;
        private readonly ILogger logger;

        private BitmapImage imageSource;
        private string publisher, productName, productId, serialNumber, statusMessage, toolTip;
        private string labelPublisher, labelProductName, labelProductId, labelSerialNumber;
        private StatusPillState statusPill;
        private bool isSelected;
        /// <summary>
        /// RefreshIdentificationsAndStatus writes this field directly, without the setter's
        /// notification, and then calls SetStatusTexts itself.
        /// </summary>
        private uint deviceStatus;

        public DeviceViewModel(IConfiguration configuration, IAppSettingsService settingsService, ILoggerFactory loggerFactory, SearchIoddFiles searchIoddFiles, IDevice device)
        {
            this.settingsService = settingsService;
            logger = loggerFactory.CreateLogger(GetType().Name);
            Device = device;
            // Reads the hardware synchronously while the tile is built. Keys.Devices only appears
            // in the log line and does not trigger the firmware branch.
            RefreshIdentificationsAndStatus(Keys.Devices);
            // Publisher is passed to the search, so the refresh above must run first. The search
            // continues after the constructor returns.
            _ = SearchDeviceDescriptionAsync(searchIoddFiles);
        }

        public IDevice Device { get; }
        public int VendorID => Device.VendorID;
        public int DeviceID => Device.DeviceID;
        public bool IsPresent => Device.IsPresent;
        public bool IsVisible { get; set; } = true;

        /// <summary>The device status is read over ISDU.</summary>
        public bool DeviceStatusIsVisible => Device.ISDUEnabled;

        /// <summary>The IODD found for the device, null while there is none.</summary>
        public IDeviceDescription DeviceDescription => settingsService.GetDeviceDescriptionOrNullFromDictionary(VendorID, DeviceID);

        /// <summary>
        /// Refresh compares this flag with the firmware reason to decide whether the selected
        /// device is set again.
        /// </summary>
        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }

        public uint DeviceStatus
        {
            get => deviceStatus;
            set
            {
                // SetStatusTexts runs on every set, also when the value is unchanged.
                SetProperty(ref deviceStatus, value);
                SetStatusTexts();
            }
        }

        public BitmapImage ImageSource { get => imageSource; set => SetProperty(ref imageSource, value); }
        public string Publisher { get => publisher; set => SetProperty(ref publisher, value); }
        public string ProductName { get => productName; set => SetProperty(ref productName, value); }
        public string ProductId { get => productId; set => SetProperty(ref productId, value); }
        public string SerialNumber { get => serialNumber; set => SetProperty(ref serialNumber, value); }
        public string StatusMessage { get => statusMessage; set => SetProperty(ref statusMessage, value); }
        public StatusPillState StatusPill { get => statusPill; set => SetProperty(ref statusPill, value); }
        public string ToolTip { get => toolTip; set => SetProperty(ref toolTip, value); }
        public string LabelPublisher { get => labelPublisher; set => SetProperty(ref labelPublisher, value); }
        public string LabelProductName { get => labelProductName; set => SetProperty(ref labelProductName, value); }
        public string LabelProductId { get => labelProductId; set => SetProperty(ref labelProductId, value); }
        public string LabelSerialNumber { get => labelSerialNumber; set => SetProperty(ref labelSerialNumber, value); }

        /// <summary>The device status (ISDU index 0x24); throws when the device does not answer.</summary>
        public uint GetDeviceStatusFromHardware()
        {
            // The status is read as a byte, so it lies in 0 to 255. StatusUnreachable (300)
            // therefore never comes from this read, only from a caller that sets DeviceStatus.
            return Device.ReadISDUParam<byte>(DeviceStatusIndex, 0);
        }

        /// <summary>
        /// Shows the device's active events in the tile's tool tip. It logs nothing, as the status
        /// polling calls it under the lock of the device.
        /// </summary>
        public void ActualizeDeviceEvents()
        {
            // X4 pads the code to four hex digits: code 81 gives "0x0051". There is one line per
            // event, and no events give an empty tool tip.
            ToolTip = string.Join("\n", Device.ActiveEvents.Select(e => $"0x{e.EventCode:X4} {e.Type}: {e.EventDescription}"));
        }

        public void LogActiveEventsOfDevice(string prefix)
        {
            foreach (var ioLinkEvent in Device.ActiveEvents)
            {
                // The prefix is prepended exactly as given, with no separator added.
                logger.LogWarning($"{prefix}0x{ioLinkEvent.EventCode:X4} {ioLinkEvent.Type}: {ioLinkEvent.EventDescription}");
            }
        }

        /// <summary>
        /// Reads the identification and status again, e.g. after a firmware update, and takes the
        /// picture from the IODD.
        /// </summary>
        public void RefreshIdentificationsAndStatus(string reason)
        {
            logger.LogDebug($"Refresh device because of {reason}");
            try
            {
                // Hardware reads happen while the settings service's read lock is held. Several
                // readers can hold it together, while a writer waits.
                settingsService.ActualizeLock.EnterReadLock();
                // ReadTextOrEmpty catches its own failures, so only the status read can reach the
                // catch below. A failed status read leaves deviceStatus at its previous value.
                Publisher = ReadTextOrEmpty(VendorNameIndex);
                ProductName = ReadTextOrEmpty(ProductNameIndex);
                ProductId = ReadTextOrEmpty(ProductIdIndex);
                SerialNumber = ReadTextOrEmpty(SerialNumberIndex);
                // Without ISDU the status is set to 0, which shows as Ok.
                deviceStatus = DeviceStatusIsVisible ? GetDeviceStatusFromHardware() : 0;
            }
            catch (Exception e)
            {
                logger.LogDebug("Device status not read: " + e.Message);
            }
            finally
            {
                settingsService.ActualizeLock.ExitReadLock();
            }
            // The picture is chosen by the ProductId just read, outside the lock, using the IODD
            // as the settings service holds it now.
            ImageSource = ReadDeviceSymbolOrNull(DeviceDescription);
            ActualizeDeviceEvents();
            SetStatusTexts();
            // After a firmware update the selected device is set again, so that the screens read it anew.
            if (reason == Keys.Firmware && IsSelected)
            {
                settingsService.SetDevice(Device, reason);
            }
        }

        /// <summary>Labels and status text in the current language; the pill shows the status's severity.</summary>
        public void SetStatusTexts()
        {
            LabelPublisher = Resources.IoLinkTool_Vendor;
            LabelProductName = Resources.IoLinkTool_ProductName;
            LabelProductId = Resources.IoLinkTool_ProductId;
            LabelSerialNumber = Resources.IoLinkTool_SerialNumber;
            // Status 300 shows the unreachable text. Otherwise the IODD's text is used, and
            // without an IODD or a matching text the number itself is shown, e.g. "5".
            StatusMessage = DeviceStatus == StatusUnreachable ? Resources.IoLinkTool_Unreachable : DeviceDescription?.GetStatusTextOrNull(DeviceStatus) ?? DeviceStatus.ToString();
            // Any value not listed is treated as an error: 4 and 255 both give Error.
            StatusPill = DeviceStatus switch
            {
                0 => StatusPillState.Ok,
                1 => StatusPillState.Information,
                2 or 3 => StatusPillState.Warning,
                StatusUnreachable => StatusPillState.Off,
                _ => StatusPillState.Error
            };
        }

        private async Task SearchDeviceDescriptionAsync(SearchIoddFiles searchIoddFiles)
        {
            // Publisher is the vendor name read in the constructor, or empty if that read failed.
            await searchIoddFiles.SearchDeviceDescriptionsWithFallBacksAsync(Device, Publisher);
            // Runs only if the search completes without throwing. Keys.NewIodd ends up in the log
            // and does not trigger the firmware branch.
            RefreshIdentificationsAndStatus(Keys.NewIodd);
        }

        private string ReadTextOrEmpty(ushort index)
        {
            try
            {
                return Device.ReadISDUParam<string>(index, 0);
            }
            catch (Exception e)
            {
                // The index is logged in decimal, so 0x12 appears as 18.
                logger.LogDebug($"ISDU index {index} not read: {e.Message}");
                return string.Empty;
            }
        }

        private BitmapImage ReadDeviceSymbolOrNull(IDeviceDescription description)
        {
            // There is no picture when no IODD is known yet or it has no symbol for this product
            // id.
            string entryName = description?.GetDeviceSymbolOrNullByProductId(ProductId);
            if (entryName == null)
                return null;
            try
            {
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole image during EndInit, so the stream is not needed
                // afterwards.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = description.GetEntryMemoryStream(entryName);
                // The entry's stream is left at its end; the picture is decoded from its start.
                image.StreamSource.Position = 0;
                image.EndInit();
                // Freezing makes the image read-only so it can be used from other threads, e.g.
                // when the refresh runs after the awaited search.
                image.Freeze();
                return image;
            }
            catch (Exception e)
            {
                logger.LogDebug($"No device symbol {entryName}: {e.Message}");
                // A missing entry or an undecodable image leaves the tile without a picture
                // instead of failing the refresh.
                return null;
            }
        }
    }
}
