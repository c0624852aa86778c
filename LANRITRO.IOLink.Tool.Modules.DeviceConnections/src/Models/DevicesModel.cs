using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LANRITRO.IOLink.Tool.Hardware.Interface;
using Microsoft.Extensions.Logging;

namespace LANRITRO.IOLink.Tool.Modules.DeviceConnections.Models
{
    /// <summary>
    /// The IO-Link hardware: its driver is the device manager found in the assemblies beside the
    /// program, as the program finds its modules; the devices it offers are opened on connect and
    /// closed on disconnect.
    /// </summary>
    public class DevicesModel
    {
        private readonly ILogger logger;
        private IDeviceManager deviceManager;
        private List<IDevice> devices = new();

        public DevicesModel(ILoggerFactory loggerFactory)
        {
            logger = loggerFactory.CreateLogger(GetType().Name);
        }

        /// <summary>
        /// The devices present, opened; null when no driver is found, empty when it offers no device.
        /// </summary>
        public IEnumerable<IDevice> Connect()
        {
            deviceManager ??= FindDeviceManagerOrNull();
            if (deviceManager == null)
                return null;

            devices = deviceManager.GetDevices().Where(d => d.IsPresent).ToList();
            devices.ForEach(d => d.Open());
            logger.LogDebug($"Connect: {devices.Count} device(s)");
            return devices;
        }

        public void Disconnect()
        {
            devices.ForEach(d => d.Close());
            devices.Clear();
        }

        /// <summary>The connected devices that are still present.</summary>
        public int GetActualDeviceCount()
        {
            return devices.Count(d => d.IsPresent);
        }

        private IDeviceManager FindDeviceManagerOrNull()
        {
            string hardwareInterface = typeof(IDeviceManager).Assembly.GetName().Name;
            foreach (var file in Directory.EnumerateFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    var assembly = Assembly.LoadFrom(file);
                    if (assembly.GetReferencedAssemblies().All(a => a.Name != hardwareInterface))
                        continue;
                    var driver = assembly.GetTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && typeof(IDeviceManager).IsAssignableFrom(t));
                    if (driver != null)
                    {
                        logger.LogInformation("IO-Link driver: " + driver.FullName);
                        return (IDeviceManager)Activator.CreateInstance(driver);
                    }
                }
                catch (Exception e)
                {
                    // a native library, or one whose types need what this process does not load
                    logger.LogDebug($"No driver in {file}: {e.Message}");
                }
            }
            return null;
        }
    }
}
