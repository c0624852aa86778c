using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Runtime.CompilerServices;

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
		public static string[] GetPortNames() { return null; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string[] Sort(string[] value) {
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Dictionary<string,string> Sort(Dictionary<string,string> dict) {
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string RearrangeFriendlyName(string portname,string friendlyname) {
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetPortName(string friendlyname) {
			return null;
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
			return null;
		}
		#endregion
		#region [Environment] Windows Registry
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetFriendlyNameFromRegistry(string portname) { return null; }
		#endregion
		#region [Environment] Win32_SerialPort
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetFriendlyNameFromEnvironmentInfoWin32_SerialPort(string portname) { return null; }
		#endregion
		#region [Environment] Win32_POTSModem
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetFriendlyNameFromEnvironmentInfoWin32_POTSModem(string portname) { return null; }
		#endregion
		#region [Environment] Win32_PnPEntities
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetFriendlyNameFromEnvironmentInfoWin32_PnPEntities(string portname) { return null; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<string> GetFriendlyNamesFromEnvironmentInfoWin32_PnPEntities() {
			return null;
		}
		#endregion
		#region [Environment] Win32_Registry
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Dictionary<string,string> GetFriendlyNamesFromRegistry() { return null; }
		#endregion
		#region [Environment] Win32_SerialPort
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Dictionary<string, string> GetFriendlyNamesFromEnvironmentInfoWin32_SerialPort() { return null; }
		#endregion
		#region [Environment] Win32_POTSModem
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Dictionary<string,string> GetFriendlyNamesFromEnvironmentInfoWin32_POTSModems() {
			return null;
		}
		#endregion
		#region private
		#region [Environment] Win32_Registry
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void GetFriendlyNamesFromRegistry(string startKeyPath,Dictionary<string,string> dict,IEnumerable<string> portnames) { }
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetPortName(Dictionary<string, string> dict,string friendlyname) {
			return null;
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
			return null;
		}
		#endregion
		#region private
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool? IsOpenViaWmi(string portname) { return IsOpenViaWmi(portname, null); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool? IsOpenViaWmi(string portname,List<Dictionary<string,object>> listDict) {
			return false;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool? IsOpenViaSerialPortOpen(string portname) {
			return null;
		}
		#endregion
		#endregion
		#endregion
	}
}
