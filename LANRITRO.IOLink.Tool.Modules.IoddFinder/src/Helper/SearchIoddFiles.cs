/*
 * Finds an IODD device description for a connected device using three sources: the shared
 * description dictionary with the configured IODD folder, the online IoddFinder catalogue, and a
 * zip file the user picks. SearchDeviceDescriptionsWithFallBacksAsync first asks the catalogue for
 * its newest entry and then looks locally. If the catalogue entry is newer, or nothing is found
 * locally, it asks the user before downloading into the IODD folder. Each description read, and a
 * null after a cancelled file dialog, is stored in the settings service's dictionary on the UI
 * thread, and callers reread that dictionary instead of using return values.
 * IoddFinderDownloadAndTakeAsync downloads without asking.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using LANRITRO.SoftwareDesign.Infrastructure.Services;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using LANRITRO.IOLink.Tool.Hardware.Interface;
using System.IO;
using LANRITRO.IOLink.IODDReader;

namespace LANRITRO.IOLink.Tool.Modules.IoddFinder.Helper
{
    public class SearchIoddFiles
    {
        private readonly DialogService dialogService;
        private readonly ILogger logger;
        private readonly IAppSettingsService settingsService;
        private readonly IConfiguration configuration;
        /// <summary>
        /// Supplies the IODD folder path, the expected archive name for a vendor/device pair, and
        /// the tag shown in the file dialog filter.
        /// </summary>
        private readonly IZipFileHandler zipFileHandler = new ZipFileHandler();

        public SearchIoddFiles(IConfiguration configuration, IAppSettingsService settingsService, ILoggerFactory loggerFactory, DialogService dialogService)
        {
            this.dialogService = dialogService;
            this.settingsService = settingsService;
            this.configuration = configuration;
            // The logger category is the runtime type name, so a subclass logs under its own name.
            logger = loggerFactory.CreateLogger(GetType().Name);
        }

        /// <summary>
        /// Returns the description the dictionary holds for the device after all fallbacks, or null
        /// when none was found or chosen; productVendor is only used in log text.
        /// </summary>
        public async Task<IDeviceDescription> SearchDeviceDescriptionsWithFallBacksAsync(IDevice dev, string productVendor = "")
        {
            // The catalogue is queried on every call, before the local lookup; a failed request
            // just yields null, and the method then behaves as if the catalogue knew nothing.
            IoddAttributes? attributes = await GetIoddAttributesOrNullWithIoddFinderAsync(dev.VendorID, dev.DeviceID).ConfigureAwait(false);
            IDeviceDescription iodd = SearchDeviceDescriptionInIoddPathOrResources(dev, productVendor);
            if (iodd != null)
            {
                // For example, a catalogue releaseDate of 1,700,000,000,000 ms becomes 472,222
                // whole hours after 1970, and a download is offered only if that is later than the
                // local file's date.
                if (attributes != null && GetReleaseDate(attributes) > iodd.GetReleaseDate())
                {
                    try
                    {
                        string logText = Properties.Resources.IoLinkTool_IoddFinderDP + " " + GetFileName(attributes) + "\n\n" + Properties.Resources.IoLinkTool_IsNewerThan + "\n\n" + iodd.ZipFileName;
                        await AskAndDownloadIoddAsync(dev, attributes, logText).ConfigureAwait(false);
                        // AskAndDownloadIoddAsync only updates the dictionary, so the entry is
                        // reread; after a decline or failed download it still holds the local
                        // description.
                        iodd = settingsService.GetDeviceDescriptionOrNullFromDictionary(dev.VendorID, dev.DeviceID);
                    }
                    catch (Exception ex)
                    {
                        logger.LogDebug("Exception Try to Download newer Iodd: " + ex.Message);
                    }
                }
            }
            else
            {
                // kein Iodd vorhanden
                logger.LogDebug("no IODD find in Paths");
                // Reached when no local file could be read, so the catalogue entry, if any, is
                // offered first.
                if (attributes != null)
                {
                    // Downloadmöglichkeit von IoddFinder anbieten
                    try
                    {
                        string logText =                        
                             Properties.Resources.IoLinkTool_NoIoddInPaths
                             + "\n"
                             + Properties.Resources.IoLinkTool_IoddFinderDP + " " + GetFileName(attributes);
                        await AskAndDownloadIoddAsync(dev, attributes, logText).ConfigureAwait(false);
                        iodd = settingsService.GetDeviceDescriptionOrNullFromDictionary(dev.VendorID, dev.DeviceID);
                    }
                    catch (Exception ex)
                    {
                        logger.LogDebug("Exception Try to Download Iodd (no iodd in Paths): " + ex.Message);
                    }
                }

                // Still null when the catalogue had no entry, the user declined, or the download
                // or read failed; the user is then asked for a file.
                if (iodd == null)
                {
                    try
                    {
                        string logText = $"{Properties.Resources.IoLinkTool_NoIoddInPaths}   VendorId: {dev.VendorID} DeviceId: {dev.DeviceID} !";
                        // Returns false when no file was chosen; in that case a null entry has
                        // already been stored for the device.
                        bool result = SearchDeviceDescriptionInLokalFilesystem(dev, logText);
                        logger.LogDebug($"result of SearchDeviceDescriptionInLokalFilesystem: {result}");
                        iodd = settingsService.GetDeviceDescriptionOrNullFromDictionary(dev.VendorID, dev.DeviceID);
                        if (!result)
                        {
                            logger.LogDebug("dialog localFilesystem canceled");
                        }
                        else if (dev.VendorID != iodd?.GetVendorIdOrNull() || dev.DeviceID != iodd?.GetDeviceIdOrNull())
                        {
                            logger.LogWarning($"NOT matching IODD: IODD has VendorId {iodd?.GetVendorIdOrNull()} DeviceID {iodd?.GetDeviceIdOrNull()} and Device has  VendorId {dev.VendorID} DeviceID {dev.DeviceID}.");
                        }
                    }
                    catch (Exception)
                    {
                        // Reading the chosen file threw before the dictionary was reread, so iodd
                        // stays null.
                        logger.LogError($"No IOOD for Device {productVendor} with  VendorId: {dev.VendorID} DeviceId: {dev.DeviceID} !");
                    }
                }
            }

            return iodd;
        }

        /// <summary>
        /// Returns true only when the user agreed and the archive was downloaded and read; any
        /// exception, including one from reading the archive, is logged and gives false.
        /// </summary>
        private async Task<bool> AskAndDownloadIoddAsync(IDevice dev, IoddAttributes? ioddFinderAttributes, string logText)
        {
            bool result = false;
            try
            {
                logger.LogDebug("AskAndDownloadIodd:" + logText.Replace("\n", " "));
                // A true answer means the user wants the download; the dialog text is the caller's
                // message plus the download question.
                result = DialogHelper.MessageDialogResultDispatcher(
                                    Properties.Resources.IoLinkTool_IoddFinderDP,
                                    logText + "\n\n\n" + Properties.Resources.IoLinkTool_DownloadDeviceDescription);
                logger.LogDebug($"AskAndDownloadIodd:Question User Answer: {result}");
                if (result)
                {
                    // A null name, when there are no attributes, makes the download fail and
                    // return false.
                    string? fullFileName = GetFullFileNameForDownloadOrNull(ioddFinderAttributes);
                    result = await DownloadAndReadIoddFileAsync(dev.VendorID, dev.DeviceID, fullFileName).ConfigureAwait(false);
                    logger.LogDebug($"AskAndDownloadIodd: Download result: {result}");
                }
                else
                {
                    logger.LogDebug("IoddFinder-Download should not be used");
                }
            }
            catch (Exception ex)
            {
                logger.LogDebug("IoddFinder-Download failed: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Turns any exception from the path lookup or archive read into null, so the caller falls
        /// through to the catalogue and file dialog.
        /// </summary>
        private IDeviceDescription? SearchDeviceDescriptionInIoddPathOrResources(IDevice device, string productVendor)
        {
            IDeviceDescription iodd;
            try
            {
                iodd = SearchDefaultDeviceDescription(device.VendorID, device.DeviceID);
            }
            catch (Exception ex)
            {
                iodd = null;
                logger.LogInformation($"NO DeviceDescription: {productVendor}  ( VendorId: {device.VendorID} DeviceId: {device.DeviceID} ) Message: {ex.Message}");
            }

            return iodd;
        }

        private IDeviceDescription? SearchDefaultDeviceDescription(int vendorId, int deviceId)
        {
            // Only when the dictionary lacks the pair is the archive read from the configured
            // path; otherwise whatever the dictionary holds is returned without touching the file
            // system.
            if (!settingsService.DeviceDescriptionDictionaryContains(vendorId, deviceId))
            {
                // The file is read under the name the handler builds for the pair; if it does not
                // exist, the read throws and the caller logs it.
                string fileName = zipFileHandler.GetZipIoddFileName(configuration, vendorId, deviceId);
                logger.LogDebug("SearchDefault form Paths: " + fileName);
                return ReadDeviceDescriptionAndAddToDictionary(fileName, vendorId, deviceId);
            }

            return settingsService.GetDeviceDescriptionOrNullFromDictionary(vendorId, deviceId);
        }

        private bool SearchDeviceDescriptionInLokalFilesystem(IDevice device, string message)
        {
            logger.LogDebug("Search IODD in Lokal Files: " + message);
            // The filter text shows the vendor and device ids so the user can pick the matching
            // archive. The search goes on on a pool thread after the catalogue's answer, so the
            // dialog is shown on the UI thread.
            string? path = System.Windows.Application.Current?.Dispatcher.Invoke(() => DialogHelper.GetReadFileNameOrNullByDialog(Properties.Resources.IoLinkTool_SearchDeviceDescription, ".zip", $" {device.VendorID}  {device.DeviceID} {zipFileHandler.IoddTag} (*.zip)|*.zip"));
            // A null path covers both a cancelled dialog and a process with no WPF Application,
            // where the dialog is never shown.
            if (path != null)
            {
                // An unreadable archive throws here, before anything is copied, and the exception
                // reaches the caller.
                IDeviceDescription deviceDescription = ReadDeviceDescriptionAndAddToDictionary(path, device.VendorID, device.DeviceID);
                logger.LogInformation("used DeviceDescription: " + deviceDescription.ZipFileName);
                // A failed copy, for example when a file of that name is already in the IODD
                // folder, is swallowed and the selection still counts as made.
                CopyFileIntoIoddPath(path);
                return true;
            }

            logger.LogInformation("No IOOD selected");
            // Stores null for the pair, so the dictionary records that a search was done and ended
            // with no description.
            AddDeviceDescriptioToIoddDictionaryWithDispatcher(device.VendorID, device.DeviceID, null);
            return false;
        }

        private IDeviceDescription? ReadDeviceDescriptionAndAddToDictionary(string fullFileName, int vendorId, int deviceId)
        {
            // Only the first two characters of the language setting are passed, so "de-DE" becomes
            // "de"; a setting shorter than two characters throws.
            var deviceDescription = new DeviceDescription(fullFileName, settingsService.GetLanguage().Substring(0, 2));
            if (deviceDescription != null)
            {
                AddDeviceDescriptioToIoddDictionaryWithDispatcher(vendorId, deviceId, deviceDescription);
            }

            return deviceDescription;
        }

        /// <summary>
        /// Without a running WPF Application the call does nothing, so no entry is stored.
        /// </summary>
        private void AddDeviceDescriptioToIoddDictionaryWithDispatcher(int vendorId, int deviceId, IDeviceDescription? deviceDescription)
        {
            // this have to run in UI-Thread,  there it will be shown
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {
                settingsService.AddDeviceDescriptionToIoddDictionary(
                        deviceDescription,
                        vendorId,
                        deviceId);
            });
        }

        /// <summary>
        /// Copies without overwrite; every exception is discarded, so the caller never learns
        /// whether the copy happened.
        /// </summary>
        private void CopyFileIntoIoddPath(string fileName)
        {
            try
            {
                string ioddPath = zipFileHandler.GetIODDPath(configuration);
                string name = Path.GetFileName(fileName);
                File.Copy(fileName, Path.Combine(ioddPath, name));
                logger.LogInformation(name + " is copied to " + ioddPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the first catalogue entry for the pair, or null when the request, the parse or
        /// the result set fails or is empty.
        /// </summary>
        private async Task<IoddAttributes?> GetIoddAttributesOrNullWithIoddFinderAsync(int vendorId, int deviceId)
        {
            IoddFinderResponse? ioddFinderResponse = null;
            try
            {
                // The query asks for at most two IO-Link 1.1 entries sorted by version descending,
                // so the first entry is the one the catalogue ranks highest.
                string requestUri = $"{configuration["IoddFinderUrl"]}/api/iodds?size=2&page=0&sort=version,desc&allVersions=true&deviceId={deviceId}&vendorId={vendorId}&ioLinkRev=1.1&allVersions=false";
                using var client = new HttpClient();
                using HttpResponseMessage response = await client.GetAsync(requestUri);
                using HttpContent content = response.Content;
                // A non-success status is not checked; its body simply fails to parse or parses
                // without elements, and null follows.
                ioddFinderResponse = JsonConvert.DeserializeObject<IoddFinderResponse?>(await content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                ioddFinderResponse = null;
                logger.LogDebug("Error at GetIoddAttributesOrNullWithIoddFinderAsync: " + ex.Message);
            }

            // Both a null response and zero elements give null, so content is only indexed when
            // the catalogue reported at least one element.
            return ioddFinderResponse != null && ioddFinderResponse.numberOfElements > 0 ? ioddFinderResponse.content[0] : null;
        }

        /// <summary>
        /// Writes the archive stream to fullFileName, creating or truncating it; any failure,
        /// including a null or invalid name, is logged and gives false.
        /// </summary>
        private async Task<bool> DownloadIoddFileAsync(int vendorId, int deviceId, string fullFileName)
        {
            try
            {
                string requestUri = $"{configuration["IoddFinderUrl"]}/api/ioddarchive?vendorId={vendorId}&deviceId={deviceId}&ioLinkRev=1.1";
                using var client = new HttpClient();
                client.DefaultRequestHeaders.Add("X-API-KEY", "<IODDFINDER_API_KEY>");
                using Stream stream = await client.GetStreamAsync(requestUri);
                using FileStream fileStream = File.Create(fullFileName);
                stream.CopyTo(fileStream);
                return true;
            }
            catch (Exception ex)
            {
                logger.LogDebug("Error at DownloadIoddFile to " + fullFileName + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Unlike the fallback search, this asks nothing and downloads the newest catalogue entry
        /// straight away; it returns false when the catalogue has none.
        /// </summary>
        public async Task<bool> IoddFinderDownloadAndTakeAsync(int vendorId, int deviceId)
        {
            bool isOk = false;
            IoddAttributes? attributes = await GetIoddAttributesOrNullWithIoddFinderAsync(vendorId, deviceId);
            if (attributes != null)
            {
                logger.LogDebug($"ioddFinder: {attributes.driverName},  ({attributes.deviceFamily}) , ({attributes.vendorName}), {attributes.version} ");
                string? fullFileName = GetFullFileNameForDownloadOrNull(attributes);
                isOk = await DownloadAndReadIoddFileAsync(vendorId, deviceId, fullFileName).ConfigureAwait(false);
            }
            else
            {
                logger.LogInformation($"IoddFinder has nothing found for VendorId: {vendorId} DeviceID: {deviceId}");
            }

            return isOk;
        }

        /// <summary>
        /// Reads the archive only after a successful download; an exception while reading it is not
        /// caught here and reaches the caller.
        /// </summary>
        private async Task<bool> DownloadAndReadIoddFileAsync(int vendorId, int deviceId, string fullFileName)
        {
            bool isOk = await DownloadIoddFileAsync(vendorId, deviceId, fullFileName).ConfigureAwait(false);
            logger.LogInformation(isOk ? "IoddFinder: Download is OK  --> FileName = " + fullFileName : "IoddFinder: Download failed");
            if (isOk)
            {
                ReadDeviceDescriptionAndAddToDictionary(fullFileName, vendorId, deviceId);
                logger.LogInformation("used DeviceDescription from IODDFinder: " + fullFileName);
            }
            else
            {
                logger.LogInformation($"IoddFinder can not download: {Path.GetFileName(fullFileName)} for VendorId: {vendorId} DeviceID: {deviceId}");
            }

            return isOk;
        }

        /// <summary>
        /// Creates the IODD folder before returning, even when there are no attributes; a failed
        /// creation is only logged and the later file write fails instead.
        /// </summary>
        private string? GetFullFileNameForDownloadOrNull(IoddAttributes? ioddAttributes)
        {
            string ioddPath = zipFileHandler.GetIODDPath(configuration);
            if (!Directory.Exists(ioddPath))
            {
                try
                {
                    Directory.CreateDirectory(ioddPath);
                }
                catch (Exception ex)
                {
                    logger.LogError("Exception by Creating Directory: " + ex.Message);
                }
            }

            if (ioddAttributes == null)
            {
                return null;
            }

            // Path.GetFileName keeps only the last segment, so a driverName of "a/b" yields
            // "b.zip" inside the IODD folder.
            return Path.Combine(ioddPath, Path.GetFileName(GetFileName(ioddAttributes)));
        }

        private static string GetFileName(IoddAttributes ioddAttributes)
        {
            return ioddAttributes.driverName + ".zip";
        }

        private static DateTime GetReleaseDate(IoddAttributes ioddAttributes)
        {
            // releaseDate is in milliseconds; integer division by 3,600,000 drops everything below
            // a whole hour, so 5,400,000 ms becomes 1 hour, 01:00 on 1 January 1970.
            return DateTime.UnixEpoch.Add(TimeSpan.FromHours(ioddAttributes.releaseDate / 3600000L));
        }
    }
}
