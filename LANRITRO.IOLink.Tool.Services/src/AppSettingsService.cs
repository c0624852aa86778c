using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using LANRITRO.IOLink.IODDReader;
using LANRITRO.IOLink.Tool.Core;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Hardware.Interface;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using Prism.Events;
using WPFLocalizeExtension.Engine;

namespace LANRITRO.IOLink.Tool.Services;

public class AppSettingsService : IAppSettingsService
{
    #region Private field members

    /// <summary>Aggregator of all events.</summary>
    private readonly IEventAggregator eventAggregator;

    #endregion

    /// <summary>device connected.</summary>
    public bool Connection { get; set; }
    /// <summary>
    /// Nothing in this class reads or sets this flag; it starts true.
    /// </summary>
    public bool ConnectionHandlingIsNotBlockked { get; set; } = true;

    private IDevice Device { get; set; }

    /// <summary>The role of the current user.</summary>
    private string Role { get; set; } = "Observer";

    /// <summary>The language of the user interface.</summary>
    private string Language { get; set; } = "en-US";

    /// <summary>Responsible for updating all views after changes has needed.
    /// Make them thread-safe.</summary>
    public ReaderWriterLockSlim ActualizeLock { get; set; } = new();

    /// <summary>The iodd dictionary.</summary>
    public Dictionary<string, IDeviceDescription> IoddDictionary { get; set; } = new();

    /// <summary>Initializes a new instance of the <see cref="AppSettingsService"/> class.</summary>
    /// <param name="eventAggregator">The event aggregator.</param>
    public AppSettingsService(IEventAggregator eventAggregator)
    {
        this.eventAggregator = eventAggregator;
    }

    private string navigatedName = string.Empty;
    private readonly Dictionary<string, string> culturedNavigationNames = new();

    /// <summary>Gets the device discription key.</summary>
    /// <param name="vendorId">The vendor identifier.</param>
    /// <param name="deviceId">The device identifier.</param>
    public string GetDeviceDiscriptionKey(int vendorId, int deviceId)
    {
        // Vendor 26 and device 1001 give the key "26::1001"; every lookup, add and remove goes
        // through this format.
        return $"{vendorId}::{deviceId}";
    }

    /// <summary>Gets the device description from the dictionary.</summary>
    /// <param name="vendorId">The vendor identifier.</param>
    /// <param name="deviceId">The device identifier.</param>
    public IDeviceDescription GetDeviceDescriptionOrNullFromDictionary(int vendorId, int deviceId)
    {
        if (DeviceDescriptionDictionaryContains(vendorId, deviceId))
        {
            return IoddDictionary[GetDeviceDiscriptionKey(vendorId, deviceId)];
        }
        return null;
    }

    /// <summary>Checks if the IODD is in the dictionary.</summary>
    /// <param name="vendorId">The vendor identifier.</param>
    /// <param name="deviceId">The device identifier.</param>
    public bool DeviceDescriptionDictionaryContains(int vendorId, int deviceId)
    {
        return IoddDictionary.ContainsKey(GetDeviceDiscriptionKey(vendorId, deviceId));
    }

    /// <summary>Removes the IODD identifier from the dictionary.</summary>
    /// <param name="vendorId">The vendor identifier.</param>
    /// <param name="deviceId">The device identifier.</param>
    public void DeviceDescriptionDictionaryRemove(int vendorId, int deviceId)
    {
        if (DeviceDescriptionDictionaryContains(vendorId, deviceId))
        {
            IoddDictionary.Remove(GetDeviceDiscriptionKey(vendorId, deviceId));
        }
    }

    /// <summary>Adds the iodd in the dictionary.</summary>
    /// <param name="deviceDescription">The device description.</param>
    /// <param name="vendorId">The vendor identifier.</param>
    /// <param name="deviceId">The device identifier.</param>
    public void AddDeviceDescriptionToIoddDictionary(IDeviceDescription deviceDescription, int vendorId, int deviceId)
    {
        string deviceDescriptionKey = GetDeviceDiscriptionKey(vendorId, deviceId);
        if (DeviceDescriptionDictionaryContains(vendorId, deviceId))
        {
            // An existing entry for the same vendor and device is replaced, so a description
            // loaded again never throws on a duplicate key.
            IoddDictionary[deviceDescriptionKey] = deviceDescription;
        }
        else
        {
            IoddDictionary.Add(deviceDescriptionKey, deviceDescription);
        }

        // Listeners get the vendor and device pair on every add or replace, even when the same
        // description object is stored again.
        var refreshAppSettingsEvent = eventAggregator.GetEvent<RefreshIoddDeviceImagesAndTableEvent>();
        refreshAppSettingsEvent.Publish((vendorId, deviceId));
    }

    /// <summary>Gets the role.</summary>
    public string GetRole()
    {
        return Role;
    }

    /// <summary>Gets the language.</summary>
    public string GetLanguage()
    {
        return Language;
    }

    /// <summary>Gets the device.</summary>
    public IDevice GetDeviceOrNull()
    {
        // A device may still be stored while Connection is false, so callers get null unless the
        // flag is set.
        return Connection ? Device : null;
    }

    /// <summary>Gets the iodd of the current connected device.</summary>
    public IDeviceDescription GetCurrentDeviceDescriptionOrNull()
    {
        if (Connection && Device != null)
        {
            return GetDeviceDescriptionOrNullFromDictionary(Device.VendorID, Device.DeviceID);
        }

        return null;
    }

    /// <summary>Sets the role.</summary>
    /// <param name="role">The role.</param>
    public void SetRole(string role)
    {
        // Any role other than "Specialist" or "Maintenance", including null or a differently cased
        // name, falls back to "Observer".
        Role = role == "Specialist" ? "Specialist" : role == "Maintenance" ? "Maintenance" : "Observer";
        var refreshAppSettingsEvent = eventAggregator.GetEvent<RefreshComandsAndTableEvent>();
        refreshAppSettingsEvent.Publish("Roles");
    }

    /// <summary>Sets the language.</summary>
    /// <param name="languagePar">The language to set.</param>
    public void SetLanguage(string languagePar)
    {
        Language = languagePar;
        // The current device's description is switched first so its texts match before the views
        // refresh on the event below.
        GetCurrentDeviceDescriptionOrNull()?.SetLanguage(languagePar);

        // An unknown culture name makes the CultureInfo constructor throw; by then Language and
        // the device description already hold the new value and no event is published.
        LocalizeDictionary.Instance.Culture = new CultureInfo(languagePar);
        var refreshAppSettingsEvent = eventAggregator.GetEvent<RefreshComandsAndTableEvent>();
        refreshAppSettingsEvent.Publish("Language");
    }

    /// <summary>Sets the device.</summary>
    /// <param name="device">The device to set.</param>
    public void SetDevice(IDevice device, string reason)
    {
        // Skips the update and the event only when no device is stored, none is given and the flag
        // is already false, so repeated clears of an empty state publish nothing.
        if (Device != null || device != null || Connection)
        {
            Device = device;
            // The connection flag always follows the device just stored: true for any non-null
            // device, false for null.
            Connection = device != null;
            var refreshAppSettingsEvent = eventAggregator.GetEvent<RefreshComandsAndTableEvent>();
            refreshAppSettingsEvent.Publish(reason);
        }
    }

    /// <summary>Sets the device to null and the connection flag too.</summary>
    public void DisconnectDevice()
    {
        // Unlike SetDevice, this publishes "Devices" even when nothing was connected.
        Connection = false;
        Device = null;
        var refreshAppSettingsEvent = eventAggregator.GetEvent<RefreshComandsAndTableEvent>();
        refreshAppSettingsEvent.Publish("Devices");
    }

    /// <summary>Sets the Name of the Navigation Path: used for the actual view.</summary>
    public void SetNavigatedName(string content, string contentEn, string contentDe)
    {
        navigatedName = content;
        // Both cultured names are overwritten on each call, so a title from the previous view
        // never survives.
        culturedNavigationNames["en-US"] = contentEn;
        culturedNavigationNames["de-DE"] = contentDe;
        var refreshNavigateCommandsEvent = eventAggregator.GetEvent<RefreshNavigateCommandsEvent>();
        refreshNavigateCommandsEvent.Publish(navigatedName);
    }

    /// <summary>Gets the Name of the Navigation Path for the actual view.</summary>
    public string GetNavigatedName()
    {
        return navigatedName;
    }

    /// <summary>Gets the Name of the Navigation Path for the actual view and languageculture.</summary>
    public string GetCultureNavigatedName()
    {
        // Only "en-US" and "de-DE" are ever stored, so any other language yields an empty title
        // rather than the plain navigated name.
        if (!string.IsNullOrEmpty(Language) && culturedNavigationNames.ContainsKey(Language))
        {
            // Falls back to the uncultured name when the caller passed null for this language.
            return culturedNavigationNames[Language] ?? navigatedName;
        }
        return string.Empty;
    }
}
