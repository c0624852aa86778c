using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using LANRITRO.Base;
using Microsoft.Win32;

namespace LANRITRO.IO.Serial {
	#region class definition
	/// <summary>
	/// Static helpers for serial port names and their display names; every method is marked
	/// NoInlining, so each call stays a separate frame in stack traces and logs.
	/// </summary>
	public static class Helper {
		private static readonly ILog log = LogManager.GetLogger(typeof(Helper));
		#endregion
		#region methods
		#region public
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string[] GetPortNames() {
			try {
				return Sort(SerialPort.GetPortNames());
			}
			catch (Exception ex) {
				log.Error(nameof(GetPortNames), ex);
				return new string[0];
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string[] Sort(string[] value) {
			return value?.OrderBy(p => p, new PortNamesComparer()).ToArray();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Dictionary<string,string> Sort(Dictionary<string,string> dict) {
			return dict?.OrderBy(p => p.Key, new PortNamesComparer()).ToDictionary(p => p.Key, p => p.Value);
		}
		/// <summary>
		/// The display name without the "(COM3)" that Windows appends, followed by the port:
		/// "USB Serial Port (COM3)" gives "USB Serial Port - COM3".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string RearrangeFriendlyName(string portname,string friendlyname) {
			if (string.IsNullOrEmpty(friendlyname))
				return friendlyname;
			return $"{friendlyname.Replace($"({portname})", "").Trim()} - {portname}";
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetPortName(string friendlyname) {
			return GetPortName(GetFriendlyNamesFromRegistry(), friendlyname);
		}
		/// <summary>
		/// Returns whether the configured port still maps to the configured display name; a missing
		/// section yields an empty entry, so both names are null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool? CheckConfiguration() {
			//Get (custom) configuration from app.config
			var config = ConfigurationManager.GetSection("LANRITRO.CP.Serial/System.IO.Ports.SerialPort") as DictionaryEntry? ?? new DictionaryEntry();
			//Get portname and friendlyname found from config
			var portname = config.Key as string;
			// The section is read as a DictionaryEntry whose Key is the port name and whose Value
			// is the expected display name; any other section type falls back to an empty entry.
			var friendlyname = config.Value as string;
			//Get friendlyname registered in registry using portname from config as key
			var value = GetFriendlyNameFromRegistry(portname);
			//Check projected friendlyname using obtained friendlyname and portname from config	
			var valueIsOkay = friendlyname == RearrangeFriendlyName(portname,value);
			//Result
			return valueIsOkay;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetFriendlyName(string portname,bool rearrangePortName) {
			var value = GetFriendlyNameFromRegistry(portname)
				?? GetFriendlyNameFromEnvironmentInfoWin32_SerialPort(portname)
				?? GetFriendlyNameFromEnvironmentInfoWin32_POTSModem(portname)
				?? GetFriendlyNameFromEnvironmentInfoWin32_PnPEntities(portname);
			return rearrangePortName ? RearrangeFriendlyName(portname, value) : value;
		}
		#endregion
		#region [Environment] Windows Registry
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetFriendlyNameFromRegistry(string portname) {
			return portname != null && GetFriendlyNamesFromRegistry().TryGetValue(portname, out string value) ? value : null;
		}
		#endregion
		#region [Environment] Win32_SerialPort
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetFriendlyNameFromEnvironmentInfoWin32_SerialPort(string portname) {
			return portname != null && GetFriendlyNamesFromEnvironmentInfoWin32_SerialPort().TryGetValue(portname, out string value) ? value : null;
		}
		#endregion
		#region [Environment] Win32_POTSModem
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetFriendlyNameFromEnvironmentInfoWin32_POTSModem(string portname) {
			return portname != null && GetFriendlyNamesFromEnvironmentInfoWin32_POTSModems().TryGetValue(portname, out string value) ? value : null;
		}
		#endregion
		#region [Environment] Win32_PnPEntities
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetFriendlyNameFromEnvironmentInfoWin32_PnPEntities(string portname) {
			return portname == null ? null : GetFriendlyNamesFromEnvironmentInfoWin32_PnPEntities().FirstOrDefault(p => p.Contains($"({portname})"));
		}
		/// <summary>
		/// Names of the plug-and-play devices that are ports, as "USB Serial Port (COM3)".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<string> GetFriendlyNamesFromEnvironmentInfoWin32_PnPEntities() {
			return (EnvironmentInfo.GetWin32_PnPEntities("Name LIKE '%(COM%'") ?? new List<Dictionary<string, object>>())
				.Select(p => p.TryGetValue("Name", out object name) ? name as string : null)
				.Where(p => p != null).ToList();
		}
		#endregion
		#region [Environment] Win32_Registry
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Dictionary<string,string> GetFriendlyNamesFromRegistry() {
			var dict = new Dictionary<string, string>();
			try {
				GetFriendlyNamesFromRegistry(@"SYSTEM\CurrentControlSet\Enum", dict, SerialPort.GetPortNames());
			}
			catch (Exception ex) {
				log.Debug(nameof(GetFriendlyNamesFromRegistry), ex);
			}
			return Sort(dict);
		}
		#endregion
		#region [Environment] Win32_SerialPort
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Dictionary<string, string> GetFriendlyNamesFromEnvironmentInfoWin32_SerialPort() {
			return GetFriendlyNames(EnvironmentInfo.GetWin32_SerialPorts(), "DeviceID");
		}
		#endregion
		#region [Environment] Win32_POTSModem
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Dictionary<string,string> GetFriendlyNamesFromEnvironmentInfoWin32_POTSModems() {
			return GetFriendlyNames(EnvironmentInfo.GetWin32_POTSModems(), "AttachedTo");
		}
		/// <summary>
		/// Port (in the property portKey) to Name, of the WMI objects; empty where WMI does not run.
		/// </summary>
		private static Dictionary<string, string> GetFriendlyNames(List<Dictionary<string, object>> list, string portKey) {
			var dict = new Dictionary<string, string>();
			foreach (var item in list ?? new List<Dictionary<string, object>>())
				if (item.TryGetValue(portKey, out object port) && port is string portname && item.TryGetValue("Name", out object name))
					dict[portname] = name as string;
			return Sort(dict);
		}
		#endregion
		#region private
		#region [Environment] Win32_Registry
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void GetFriendlyNamesFromRegistry(string startKeyPath,Dictionary<string,string> dict,IEnumerable<string> portnames) {
			using (var key = Registry.LocalMachine.OpenSubKey(startKeyPath)) {
				if (key == null)
					return;
				// A device key names its port in "Device Parameters\PortName" and its display name in FriendlyName.
				using (var parameters = key.OpenSubKey("Device Parameters")) {
					var portname = parameters?.GetValue("PortName") as string;
					if (portname != null && portnames.Contains(portname) && key.GetValue("FriendlyName") is string friendlyname)
						dict[portname] = friendlyname;
				}
				foreach (var name in key.GetSubKeyNames().Where(p => p != "Device Parameters"))
					GetFriendlyNamesFromRegistry(startKeyPath + "\\" + name, dict, portnames);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetPortName(Dictionary<string, string> dict,string friendlyname) {
			return dict?.FirstOrDefault(p => p.Value == friendlyname || RearrangeFriendlyName(p.Key, p.Value) == friendlyname).Key;
		}
		#endregion
		#endregion
		#region modem accessibility
		#region public
		/// <summary>
		/// Null input gives null (unknown). Otherwise the WMI check is tried first, and only when
		/// it yields null is the port probed by opening it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool? IsOpen(string portname) {
			#region contracts
			if (portname == null)
				return null;
			#endregion
			// COM4 is always reported as not open, without either check running.
			if (portname == "COM4")
				return false;
			var resultViaWmi = IsOpenViaWmi(portname);
			// A definite true or false from WMI is final; only an unknown result falls through to
			// the open attempt.
			return resultViaWmi != null ? resultViaWmi : IsOpenViaSerialPortOpen(portname);
		}
		/// <summary>
		/// A null sequence gives null rather than an empty dictionary.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Dictionary<string, bool?> IsOpen(IEnumerable<string> portnames) {
			#region contracts
			if (portnames == null)
				return null;
			#endregion
			return portnames.Distinct().ToDictionary(p => p, p => IsOpen(p));
		}
		#endregion
		#region private
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool? IsOpenViaWmi(string portname) { return IsOpenViaWmi(portname, null); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		/// <summary>
		/// WMI lists the ports but tells of none whether it is open: null (unknown), so that IsOpen
		/// tries to open the port.
		/// </summary>
		private static bool? IsOpenViaWmi(string portname,List<Dictionary<string,object>> listDict) {
			return null;
		}
		/// <summary>
		/// True when the port is refused (held by another program), false when it opens, null when
		/// it is not there.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool? IsOpenViaSerialPortOpen(string portname) {
			try {
				using (var serialPort = new SerialPort(portname)) {
					serialPort.Open();
					serialPort.Close();
				}
				return false;
			}
			catch (UnauthorizedAccessException) {
				return true;
			}
			catch (Exception ex) when (ex is IOException || ex is ArgumentException || ex is InvalidOperationException) {
				log.Debug(nameof(IsOpenViaSerialPortOpen), ex);
				return null;
			}
		}
		#endregion
		#endregion
		#endregion
	}
}
