/*
 * Reads machine details: a fixed set of environment values, and WMI class instances queried from
 * the CIMv2 scope. Every WMI query goes through GetData, which runs the search via
 * GetManagementObjectCollection and copies each returned object into a string-keyed dictionary,
 * one per instance. The two filtered getters wrap such a list under the class name and pass it
 * through AutoAddPrefix, CleanUnwantedKeys and ExpandWildcards. Failures are logged and turned
 * into null or partial results rather than thrown.
 */
using System;
using System.Management;
using System.Collections.Generic;
using log4net;

namespace LANRITRO.Base
{
	public static partial class EnvironmentInfo
	{
		/// <summary>
		/// The logger is named after System.Environment, not this class, so its entries are filed
		/// under that name.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(System.Environment));

		public static Dictionary<string, object> Get()
		{
			// Set drops null values, so a property that yields null is missing from the result
			// rather than stored as null.
			return Dictionary.Set("LANRITRO.Base.Version", Version.AssemblyVersion)
							 .Set("Name", SystemInformation.ComputerName)
							 .Set("OSVersion", SystemInformation.OSVersion)
							 .Set("ServicePack", SystemInformation.ServicePack)
							 .Set("DNSHostName", SystemInformation.DNSHostName)
							 .Set("IsOsWow64", SystemInformation.IsOsWow64)
							 .Set("UserName", SystemInformation.UserName)
							 .Set("UICulture", SystemInformation.UICulture)
							 .Set("Path", SystemInformation.Path)
							 .Set("ProcessorCount", SystemInformation.ProcessorCount)
							 .Set("PageSize", SystemInformation.PageSize);
		}

		public static Dictionary<string, object> GetWin32_OperatingSystemInfo(params string[] keysToGet)
		{
			// keysToGet is run through AutoAddPrefix with the Win32_OperatingSystem key, and
			// "LocalDateTime" is handed to CleanUnwantedKeys as a key to skip.
			List<string> keysToLook = new List<string>(AutoAddPrefix(Constants.Win32_OperatingSystemKey, keysToGet));
			List<string> keysToSkip = new List<string>() { "LocalDateTime" };

			// GetData returns null on failure; the empty list keeps the "Win32_OperatingSystem"
			// entry present, since Set would otherwise leave it out.
			var data = GetWin32_OperatingSystemInfo() ?? new List<Dictionary<string, object>>();

			return ExpandWildcards(CleanUnwantedKeys(Dictionary.Set("Win32_OperatingSystem", data), keysToLook, true, keysToSkip), "*");
		}

		public static Dictionary<string, object> GetWin32_ComputerSystemInfo(params string[] keysToGet)
		{
			List<string> keysToLook = new List<string>(AutoAddPrefix(Constants.Win32_ComputerSystemKey, keysToGet));
			// The skip list holds the WmiObject entry and names matching WMI system properties,
			// the ones beginning with a double underscore.
			List<string> keysToSkip = new List<string>() { "WmiObject", "__CLASS", "__DERIVATION", "__DYNASTY", "__GENUS", "__NAMESPACE", "__PATH", "__PROPERTY_COUNT", "__RELPATH", "__SERVER", "__SUPERCLASS" };

			var data = GetWin32_ComputerSystemInfo() ?? new List<Dictionary<string, object>>();

			return ExpandWildcards(CleanUnwantedKeys(Dictionary.Set("Win32_ComputerSystem", data), keysToLook, true, keysToSkip), "*");
		}

		public static List<Dictionary<string, object>> GetWin32_OperatingSystemInfo()
		{
			// A null key list makes GetData copy every property of each instance.
			return GetData(WmiScope.CIMv2.ToString(), "SELECT * FROM Win32_OperatingSystem", null);
		}
		public static List<Dictionary<string, object>> GetWin32_ComputerSystemInfo()
		{
			return GetData(WmiScope.CIMv2.ToString(), "SELECT * FROM Win32_ComputerSystem", null);
		}

		public static List<Dictionary<string, object>> GetWin32_PnPEntities()
		{
			return GetData(WmiScope.CIMv2.ToString(), "SELECT * FROM Win32_PnPEntity", null);
		}
		/// <summary>
		/// whereClause is appended as is after WHERE, so it must be valid WQL; null, empty or
		/// whitespace falls back to the unfiltered query.
		/// </summary>
		public static List<Dictionary<string, object>> GetWin32_PnPEntities(string whereClause)
		{
			if (string.IsNullOrWhiteSpace(whereClause))
				return GetWin32_PnPEntities();
			else return GetData(WmiScope.CIMv2.ToString(), "SELECT * FROM Win32_PnPEntity WHERE "+whereClause, null);
		}

		public static List<Dictionary<string, object>> GetWin32_SerialPorts()
		{
			return GetData(WmiScope.CIMv2.ToString(), "SELECT * FROM Win32_SerialPort", null);
		}
		public static List<Dictionary<string, object>> GetWin32_POTSModems()
		{
			return GetData(WmiScope.CIMv2.ToString(), "SELECT * FROM Win32_POTSModem", null);
		}
		public static List<Dictionary<string, object>> GetWin32_SerialPortConfigurations()
		{
			return GetData(WmiScope.CIMv2.ToString(), "SELECT * FROM Win32_SerialPortConfiguration", null);
		}
		public static List<Dictionary<string, object>> GetWin32_PortConnectors()
		{
			return GetData(WmiScope.CIMv2.ToString(), "SELECT * FROM Win32_PortConnector", null);
		}

		/// <summary>
		/// Returns null when the search fails or yields no collection, otherwise one dictionary per
		/// instance; rows already built are kept if enumeration throws part way.
		/// </summary>
		private static List<Dictionary<string, object>> GetData(string managementScope, string objectQuery, List<string> keys)
		{
			ManagementObjectCollection coll = null;

			try
			{
				coll = GetManagementObjectCollection(managementScope, objectQuery);

				if (coll == null)
					return null;
			}
			catch (Exception ex)
			{
				log.Error("GetManagementObjectCollection", ex);
				return null;
			}

			List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();

			if (coll != null)
			{
				try
				{
					foreach (ManagementObject managementObject in coll)
					{
						Dictionary<string, object> dict = new Dictionary<string, object>();
						// Each row starts with the management object itself under WmiObjectKey.
						dict.Add(Constants.WmiObjectKey, managementObject);

						using (managementObject)
						{
							// Binds the object so its properties can be read; an exception here
							// bypasses the inner handlers, reaches the outer catch and stops the
							// loop, returning the rows gathered so far.
							managementObject.Get();

							try
							{
								// A null or empty key list copies all properties; otherwise each
								// listed key is copied in turn.
								if (keys == null || keys.Count == 0)
								{
									AddManagementObjectProperties(dict, managementObject);
								}
								else
								{
									foreach (string key in keys)
										AddManagementObjectProperties(dict, managementObject, key);
								}
							}
							catch (Exception ex)
							{
								log.Error("AddManagementObjectProperties", ex);
							}

							// A separate try, so these system keys are still attempted after the
							// copy above failed; the same list, including the
							// Win32_OperatingSystem LocalDateTime key, is used for every queried
							// class.
							try
							{
								AddManagementObjectProperties(dict, managementObject,
									Constants.WmiObjectKey,
									Constants.CLASSKey,
									Constants.DERIVATIONKey,
									Constants.GENUSKey,
									Constants.NAMESPACEKey,
									Constants.PROPERTY_COUNTKey,
									Constants.SERVERKey,
									Constants.SUPERCLASSKey,
									"Win32_OperatingSystem.LocalDateTime");
							}
							catch (Exception ex)
							{
								log.Error("AddManagementObjectProperties", ex);
							}
						}

						// Added even when both copies failed, so a row may hold only the WmiObject
						// entry.
						result.Add(dict);
					}
				}
				catch (Exception ex)
				{
					log.Error(ex);
					coll.Dispose();
				}
				finally
				{
					// Disposes the collection whether the loop finished or threw.
					coll.Dispose();
				}
			}

			return result;
		}

		private static ManagementObjectCollection GetManagementObjectCollection(string managementScope, string objectQuery)
		{
			// Any exception is logged and turned into null, so a null return is how GetData learns
			// that the search failed.
			try
			{
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(managementScope, objectQuery))
				{
					ManagementObjectCollection coll = searcher.Get();
					return coll;
				}
			}
			catch (Exception ex)
			{
				log.Error(ex);
			}
			return null;
		}

		/// <summary>
		/// Codes 0 to 31 map to fixed texts, with 25 and 26 sharing one; any other value, negatives
		/// included, gets the unknown-code text with the number, so 40 gives "Code 40 is unknown.
		/// ...".
		/// </summary>
		public static string GetWin32_PnpEntities_ConfigManagerErrorCode_Text(int code)
		{
			switch (code)
			{
				case 0:
					return "This device is working properly.";

				case 1:
					return "This device is not configured correctly.";

				case 2:
					return "Windows cannot load the driver for this device.";

				case 3:
					return "The driver for this device might be corrupted, or your system might be low on memory or other resources.";

				case 4:
					return "This device is not working properly. One of its drivers or the registry might be corrupted.";

				case 5:
					return "The driver for this device needs a resource that Windows cannot manage.";

				case 6:
					return "The boot configuration for this device conflicts with other devices.";

				case 7:
					return "Cannot filter.";

				case 8:
					return "The driver loader for the device is missing.";

				case 9:
					return "This device is not working properly. The controlling firmware is incorrectly reporting the resources for the device.";

				case 10:
					return "This device cannot start.";

				case 11:
					return "This device failed.";

				case 12:
					return "This device cannot find enough free resources that it can use.";

				case 13:
					return "Windows cannot verify this device's resources.";

				case 14:
					return "This device cannot work properly until you restart your computer.";

				case 15:
					return "This device is not working properly because there is probably a re-enumeration problem.";

				case 16:
					return "Windows cannot identify all of the resources that this device uses.";

				case 17:
					return "This device is asking for an unknown resource type.";

				case 18:
					return "Reinstall the drivers for this device.";

				case 19:
					return "Failure using the VxD loader.";

				case 20:
					return "Your registry might be corrupted.";

				case 21:
					return "System failure: Try changing the driver for this device. If that does not work, see your hardware documentation. Windows is removing this device.";

				case 22:
					return "This device is disabled.";

				case 23:
					return "System failure: Try changing the driver for this device. If that doesn't work, see your hardware documentation.";

				case 24:
					return "This device is not present, is not working properly, or does not have all its drivers installed.";

				case 25:
					return "Windows is still setting up this device.";

				case 26:
					return "Windows is still setting up this device.";

				case 27:
					return "This device does not have valid log configuration.";

				case 28:
					return "The drivers for this device are not installed.";

				case 29:
					return "This device is disabled. The device firmware did not provide the required resources.";

				case 30:
					return "This device is using an Interrupt Request (IRQ) resource that another device is using.";

				case 31:
					return "This device is not working properly because Windows cannot load the drivers required for this device.";

				default:
					break;
			}

			return $"Code {code} is unknown. Please inform the LANRITRO development team about this code, so it can be described here.";
		}
	}
}
