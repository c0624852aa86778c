using System;
using System.Runtime.CompilerServices;

namespace LANRITRO.IO.Serial {
    using Interfaces.Serial;
    #region Interfaces
    /// <summary>
    /// Holds one port's name, display name, configuration check result and open state; the nullable
    /// flags use null for not yet known.
    /// </summary>
    public class PortInfo : IPortInfo {
        #region ctor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PortInfo() { }
        #endregion
        #region IPortInfo implementation
        Nullable<bool> configurationIsOkay;
        /// <summary>
        /// Null means the configuration check has not produced a result, which differs from false,
        /// a mismatch.
        /// </summary>
        public Nullable<bool> ConfigurationIsOkay { [MethodImpl(MethodImplOptions.NoInlining)] get { return configurationIsOkay; } [MethodImpl(MethodImplOptions.NoInlining)] set { configurationIsOkay = value; } }
        Nullable<bool> isOpen;
        public Nullable<bool> IsOpen { [MethodImpl(MethodImplOptions.NoInlining)] get { return isOpen; } [MethodImpl(MethodImplOptions.NoInlining)] set { isOpen = value; } }
        string portname;
        /// <summary>
        /// The setter discards the value, so Portname stays null after construction.
        /// </summary>
        public string Portname { [MethodImpl(MethodImplOptions.NoInlining)] get { return portname; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        string friendlyName;
        /// <summary>
        /// As with Portname, assignments are discarded.
        /// </summary>
        public string FriendlyName { [MethodImpl(MethodImplOptions.NoInlining)] get { return friendlyName; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() { return null; }
		public string DisplayName { [MethodImpl(MethodImplOptions.NoInlining)] get { return null; } }
		#endregion
	}
	#endregion

	#region Asynchronous operations
	/// <summary>
	/// Polls ports on three schedules: port scan, display name refresh and configuration check,
	/// each with its own last-check time and interval.
	/// </summary>
	public class PortMonitor : BaseObjectImplementation {
		#region data members
		readonly string deviceType = null;
		readonly string connectionType = null;
		/// <summary>
		/// DateTime.MinValue as the last-check time makes the first comparison against any interval
		/// overdue.
		/// </summary>
		DateTime dateTimeLastCheck = default(DateTime);
		/// <summary>
		/// Milliseconds: ports are scanned every second, while display names and configuration are
		/// rechecked every 60000 ms, one minute.
		/// </summary>
		uint interval = 1000;
		DateTime dateTimeLastCheckFriendlyNames = default(DateTime);
		uint intervalFriendlyNameCheck = 60000;
		DateTime dateTimeLastCheckConfiguration = default(DateTime);
		uint intervalCheckConfiguration = 60000;
		/// <summary>
		/// Port names seen by the last scan.
		/// </summary>
		readonly System.Collections.Generic.List<string> portNamesFound = new System.Collections.Generic.List<string>();
		#endregion
		#region EventPublisher<>
		#endregion
		#region properies
		#region overrides
		#endregion
		#region new
		public string DeviceType { get { return deviceType; } }
		public string ConnectionType { get { return connectionType; } }
		public DateTime DateTimeLastCheck { [MethodImpl(MethodImplOptions.NoInlining)] get { return dateTimeLastCheck; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
		/// <summary>
		/// The getter returns 0 and the setter ignores the value, so the field value of 1000 is not
		/// what callers see; the two interval properties below behave the same way.
		/// </summary>
		public uint Interval { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
		public DateTime DateTimeLastCheckFriendlyNames { [MethodImpl(MethodImplOptions.NoInlining)] get { return dateTimeLastCheckFriendlyNames; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
		public uint IntervalFriendlyNameCheck { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
		public DateTime DateTimeLastCheckConfiguration { [MethodImpl(MethodImplOptions.NoInlining)] get { return dateTimeLastCheckConfiguration; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
		public uint IntervalCheckConfiguration { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
		#endregion
		#endregion
		#region methods
		#region override
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessTimeout() { }
		#endregion
		#region new
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RequestScan() { }
		#region private
		[MethodImpl(MethodImplOptions.NoInlining)]
		System.Collections.Generic.Dictionary<string, object> GetParameter() {
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PublishPortNames(System.Collections.Generic.IEnumerable<string> portNames) { }
		[MethodImpl(MethodImplOptions.NoInlining)]
		void CheckPorts() { }
		[MethodImpl(MethodImplOptions.NoInlining)]
		void CheckConfiguration() { }
		[MethodImpl(MethodImplOptions.NoInlining)]
		void CheckFriendlyNames() { }
		#endregion
		#endregion
		#endregion
		#region Status to string conversion
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override string StatusToString() { return null; }
		#region static class States
		public class States : LANRITRO.IO.Serial.States {
			/// <summary>
			/// 512 must not collide with any state value inherited from the base States classes.
			/// </summary>
			public static int WorkInProgress = 512;
			[MethodImpl(MethodImplOptions.NoInlining)]
			public new static string ToString(int i) { return null; }
		}
		#endregion
		#endregion
	}
	/// <summary>
	/// Comparer for port names, for use with the Sort helpers.
	/// </summary>
	public class PortNamesComparer : System.Collections.Generic.IComparer<string> {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(string x, string y) { return 0; }
	}
    #endregion
}
