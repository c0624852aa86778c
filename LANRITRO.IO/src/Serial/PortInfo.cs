using System;
using System.Linq;
using System.Runtime.CompilerServices;
using LANRITRO.Base;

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
        public string Portname { [MethodImpl(MethodImplOptions.NoInlining)] get { return portname; } [MethodImpl(MethodImplOptions.NoInlining)] set { portname = value; } }
        string friendlyName;
        public string FriendlyName { [MethodImpl(MethodImplOptions.NoInlining)] get { return friendlyName; } [MethodImpl(MethodImplOptions.NoInlining)] set { friendlyName = value; } }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() { return $"{DisplayName}, open: {IsOpen?.ToString() ?? "?"}, configuration okay: {ConfigurationIsOkay?.ToString() ?? "?"}"; }
		/// <summary>
		/// The display name when one is known, else the port name.
		/// </summary>
		public string DisplayName { [MethodImpl(MethodImplOptions.NoInlining)] get { return string.IsNullOrEmpty(FriendlyName) ? Portname : FriendlyName; } }
		#endregion
	}
	#endregion

	#region Asynchronous operations
	/// <summary>
	/// Polls ports on three schedules: port scan, display name refresh and configuration check,
	/// each with its own last-check time and interval.
	/// </summary>
	public class PortMonitor : BaseObjectImplementation, LANRITRO.IO.Interfaces.IConnectionDeviceStatusChangedEventPublisher {
		/// <summary>
		/// Raised with the ports' publication: the serial ports changed, or a scan was asked for.
		/// </summary>
		public event EventHandler ConnectionDeviceStatusChanged;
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
		public DateTime DateTimeLastCheck { [MethodImpl(MethodImplOptions.NoInlining)] get { return dateTimeLastCheck; } [MethodImpl(MethodImplOptions.NoInlining)] set { dateTimeLastCheck = value; } }
		public uint Interval { [MethodImpl(MethodImplOptions.NoInlining)] get { return interval; } [MethodImpl(MethodImplOptions.NoInlining)] set { interval = value; } }
		public DateTime DateTimeLastCheckFriendlyNames { [MethodImpl(MethodImplOptions.NoInlining)] get { return dateTimeLastCheckFriendlyNames; } [MethodImpl(MethodImplOptions.NoInlining)] set { dateTimeLastCheckFriendlyNames = value; } }
		public uint IntervalFriendlyNameCheck { [MethodImpl(MethodImplOptions.NoInlining)] get { return intervalFriendlyNameCheck; } [MethodImpl(MethodImplOptions.NoInlining)] set { intervalFriendlyNameCheck = value; } }
		public DateTime DateTimeLastCheckConfiguration { [MethodImpl(MethodImplOptions.NoInlining)] get { return dateTimeLastCheckConfiguration; } [MethodImpl(MethodImplOptions.NoInlining)] set { dateTimeLastCheckConfiguration = value; } }
		public uint IntervalCheckConfiguration { [MethodImpl(MethodImplOptions.NoInlining)] get { return intervalCheckConfiguration; } [MethodImpl(MethodImplOptions.NoInlining)] set { intervalCheckConfiguration = value; } }
		#endregion
		#endregion
		#region methods
		#region override
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessTimeout() {
			var now = DateTime.Now;
			if ((now - DateTimeLastCheck).TotalMilliseconds >= Interval) {
				DateTimeLastCheck = now;
				CheckPorts();
			}
			if ((now - DateTimeLastCheckFriendlyNames).TotalMilliseconds >= IntervalFriendlyNameCheck) {
				DateTimeLastCheckFriendlyNames = now;
				CheckFriendlyNames();
			}
			if ((now - DateTimeLastCheckConfiguration).TotalMilliseconds >= IntervalCheckConfiguration) {
				DateTimeLastCheckConfiguration = now;
				CheckConfiguration();
			}
		}
		#endregion
		#region new
		/// <summary>
		/// The ports are scanned, and published, at the next interval tick.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RequestScan() {
			scanRequested = true;
			DateTimeLastCheck = default(DateTime);
		}
		/// <summary>
		/// Withdraws a scan that has not run yet.
		/// </summary>
		public void CancelScan() {
			scanRequested = false;
		}
		#region private
		volatile bool scanRequested;
		readonly System.Collections.Generic.List<PortInfo> portInfos = new System.Collections.Generic.List<PortInfo>();
		[MethodImpl(MethodImplOptions.NoInlining)]
		System.Collections.Generic.Dictionary<string, object> GetParameter() {
			return new System.Collections.Generic.Dictionary<string, object> {
				{ nameof(Interval), Interval },
				{ nameof(IntervalFriendlyNameCheck), IntervalFriendlyNameCheck },
				{ nameof(IntervalCheckConfiguration), IntervalCheckConfiguration },
			};
		}
		/// <summary>
		/// Publishes the ports found as a list of PortInfo, in an ObjectEventArgs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PublishPortNames(System.Collections.Generic.IEnumerable<string> portNames) {
			System.Collections.Generic.List<PortInfo> list;
			lock (portInfos)
				list = portNames.Select(p => portInfos.FirstOrDefault(i => i.Portname == p) ?? new PortInfo { Portname = p }).ToList();
			PublishDataInEvent(this, new ObjectEventArgs(list));
		}
		/// <summary>
		/// A port list that changed, or a requested scan, is published.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void CheckPorts() {
			OnStatusChanged(States.ToString(States.WorkInProgress));
			var portNames = Helper.GetPortNames();
			var changed = !portNames.SequenceEqual(portNamesFound);
			if (changed || scanRequested) {
				// Whether a port is open is tried by opening it, so only when the ports are published.
				lock (portInfos) {
					portInfos.RemoveAll(p => !portNames.Contains(p.Portname));
					foreach (var portname in portNames.Where(p => portInfos.All(i => i.Portname != p)))
						portInfos.Add(new PortInfo { Portname = portname, FriendlyName = Helper.GetFriendlyName(portname, true) });
					foreach (var portInfo in portInfos)
						portInfo.IsOpen = Helper.IsOpen(portInfo.Portname);
				}
				portNamesFound.Clear();
				portNamesFound.AddRange(portNames);
				scanRequested = false;
				PublishPortNames(portNames);
				ConnectionDeviceStatusChanged?.Invoke(this, EventArgs.Empty);
			}
			OnStatusChanged(Running);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void CheckConfiguration() {
			var isOkay = Helper.CheckConfiguration();
			lock (portInfos)
				foreach (var portInfo in portInfos)
					portInfo.ConfigurationIsOkay = isOkay;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void CheckFriendlyNames() {
			lock (portInfos)
				foreach (var portInfo in portInfos)
					portInfo.FriendlyName = Helper.GetFriendlyName(portInfo.Portname, true);
		}
		#endregion
		#endregion
		#endregion
		#region Status to string conversion
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override string StatusToString() { return $"{status.Message}: {portNamesFound.Count} ports; " + string.Join(", ", GetParameter().Select(p => $"{p.Key} {p.Value} ms")); }
		#region static class States
		public class States : LANRITRO.IO.Serial.States {
			/// <summary>
			/// 512 must not collide with any state value inherited from the base States classes.
			/// </summary>
			public static int WorkInProgress = 512;
			[MethodImpl(MethodImplOptions.NoInlining)]
			public new static string ToString(int i) { return i == WorkInProgress ? nameof(WorkInProgress) : LANRITRO.IO.Serial.States.ToString(i); }
		}
		#endregion
		#endregion
	}
	/// <summary>
	/// Comparer for port names, for use with the Sort helpers.
	/// </summary>
	public class PortNamesComparer : System.Collections.Generic.IComparer<string> {
		/// <summary>
		/// By the name before the number, then by the number: COM2 before COM10.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(string x, string y) {
			var result = string.Compare(x?.TrimEnd("0123456789".ToCharArray()), y?.TrimEnd("0123456789".ToCharArray()), StringComparison.OrdinalIgnoreCase);
			if (result != 0)
				return result;
			return Number(x).CompareTo(Number(y));
		}
		static long Number(string name) {
			var digits = new string((name ?? "").Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
			return digits.Length > 0 && long.TryParse(digits, out long number) ? number : -1;
		}
	}
    #endregion
}
