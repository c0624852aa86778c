using System.Collections.Generic;
using LANRITRO.IOLink.IODDReader;
using LANRITRO.IOLink.Tool.Hardware.Interface;
using System.Threading;

namespace LANRITRO.IOLink.Tool.Services.Interfaces
{
    public interface IAppSettingsService
    {
        /// <summary>
        /// dictionary for storing read IODDs:
        /// Key   = deviceId (uint) + vendorId (uint) (Format "D8") for useing as hexadecimal in a nested dictionary, 
        /// value = deviceDescription
        /// </summary>
        Dictionary<string, IDeviceDescription> IoddDictionary { get; set; }
        /// <summary>
        /// Builds the key that IoddDictionary entries are stored and looked up under, so every add,
        /// lookup, contains and remove for one vendor and device must go through it to reach the
        /// same entry.
        /// </summary>
        string GetDeviceDiscriptionKey(int vendorId, int deviceId);
        /// <summary>
        /// Returns null rather than failing when no description is stored for this vendor and
        /// device.
        /// </summary>
        IDeviceDescription GetDeviceDescriptionOrNullFromDictionary(int vendorId, int deviceId);
        bool DeviceDescriptionDictionaryContains(int vendorId, int deviceId);
        void DeviceDescriptionDictionaryRemove(int vendorId, int deviceId);
        /// <summary>
        /// true if device is connected via bluetooth
        /// </summary>
        bool Connection { get; set; }
        /// <summary>
        /// true if connection handling changes any appsettingsdata like activeio devicetype etc.
        /// </summary>
        bool ConnectionHandlingIsNotBlockked { get; set; }
        /// <summary>
        /// used for lock devicehandling while changing param
        /// </summary>
        ReaderWriterLockSlim ActualizeLock { get; set; }
        string GetRole();
        void SetRole(string role);
        string GetLanguage();
        void SetLanguage(string language);
        IDevice GetDeviceOrNull();
        /// <summary>
        /// gets actual deviceDescription of connected device from attached IODD if connected 
        /// checks always and in SCU the wrong deviceId
        /// </summary>
        IDeviceDescription GetCurrentDeviceDescriptionOrNull();
        /// <summary>
        /// Stores under the key from GetDeviceDiscriptionKey for the given vendorId and deviceId,
        /// which then work with the lookup, contains and remove methods.
        /// </summary>
        void AddDeviceDescriptionToIoddDictionary(IDeviceDescription deviceDescription, int vendorId, int deviceId);
        void SetDevice(IDevice device, string reason);
        void DisconnectDevice();
        /// <summary>
        /// Takes the page name in three forms so GetNavigatedName and GetCultureNavigatedName can
        /// answer without a new navigation.
        /// </summary>
        void SetNavigatedName(string content, string contentEn, string contentDe);
        string GetNavigatedName();
        string GetCultureNavigatedName();
    }
}
