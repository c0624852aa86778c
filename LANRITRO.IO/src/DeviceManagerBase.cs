using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LANRITRO.Base;
using LANRITRO.IO.Interfaces;
namespace LANRITRO.IO
{
	/// <summary>
	/// Manager that relays start, stop and configuration requests to its devices and counts
	/// received and sent traffic.
	/// </summary>
	public abstract class DeviceManagerBase : BaseObjectImplementation, IIoManager, IDataOutEventPublisher
	{
		private static readonly System.Type thisType = typeof(DeviceManagerBase);

		/// <summary>
		/// Lock object kept separate from ListDevices for code that touches the device list.
		/// </summary>
		protected readonly object ListDevicesLocker;

		protected readonly List<IIoDeviceOutputInput> ListDevices;

		private DeviceReferences deviceReferences;

		/// <summary>
		/// Separate lock for deviceReferences, apart from the device-list lock.
		/// </summary>
		private readonly object deviceReferencesLocker;

		/// <summary>
		/// Taken at construction, so the first reference check counts from creation time.
		/// </summary>
		private DateTime dateTimeReferencesChecked = DateTime.Now;

		/// <summary>
		/// Starts at 5000 ms between reference checks.
		/// </summary>
		private int intervalReferenceCheck = 5000;

		int IIoManager.Status => status.Value;

		protected override void Process()
		{
		}

		public DateTime DateTimeReferencesChecked
		{
			get
			{
				return dateTimeReferencesChecked;
			}
			private set
			{
				dateTimeReferencesChecked = value;
			}
		}

		public int IntervalReferenceCheck
		{
			get
			{
				return intervalReferenceCheck;
			}
			set
			{
				intervalReferenceCheck = value;
			}
		}

		/// <summary>
		/// idsender names the requester and deviceid the target device. The requester gets a
		/// reference to the device, and the device runs.
		/// </summary>
		public void Start(string idsender, string deviceid)
		{
			var device = GetDevice(deviceid);
			if (device == null)
				return;
			// Under the lock of the references, so that the reference check does not stop the
			// device between the two.
			lock (deviceReferencesLocker)
			{
				deviceReferences.Set(deviceid, idsender);
				device.Start();
			}
		}

		/// <summary>
		/// Drops the requester's reference; a device no one refers to any more is stopped at the
		/// next reference check.
		/// </summary>
		public void Stop(string idsender, string deviceid)
		{
			lock (deviceReferencesLocker)
				deviceReferences.Remove(deviceid, idsender);
		}

		/// <summary>
		/// Number of requesters that refer to the device.
		/// </summary>
		public int? GetReferenceCount(string deviceid)
		{
			lock (deviceReferencesLocker)
				return deviceReferences.GetCount(deviceid);
		}

		/// <summary>
		/// Makes a device for a configuration of this manager's kind and takes it into the list;
		/// null for a configuration of another kind.
		/// </summary>
		public string Add(IConfiguration configuration)
		{
			var device = CreateDevice(configuration);
			if (device == null)
				return null;
			device.DataInEvent += DataIn;
			device.StatusChanged += EventHandler_StatusChanged;
			device.DataCounterRxChanged += EventHandler_DataCounterRxChanged;
			device.DataCounterTxChanged += EventHandler_DataCounterTxChanged;
			lock (ListDevicesLocker)
				ListDevices.Add(device);
			return device.Id;
		}

		/// <summary>
		/// The device for the configuration, or null when it is not of this manager's kind.
		/// </summary>
		protected abstract IIoDeviceOutputInput CreateDevice(IConfiguration configuration);

		/// <summary>
		/// Id of the first device that matches, or null.
		/// </summary>
		protected string SearchId(Func<IoDeviceOutputInputBase, bool> predicate)
		{
			lock (ListDevicesLocker)
				return ListDevices.OfType<IoDeviceOutputInputBase>().FirstOrDefault(predicate)?.Id;
		}

		/// <summary>
		/// Whether one of the devices runs with its port open.
		/// </summary>
		public bool DevicesRunning
		{
			get
			{
				lock (ListDevicesLocker)
					return ListDevices.OfType<BaseObjectImplementation>().Any(p => (string)p.Status.Message == Running);
			}
		}

		public IIoDeviceOutputInput GetDevice(string deviceid)
		{
			lock (ListDevicesLocker)
				return ListDevices.FirstOrDefault(p => p.Id == deviceid);
		}

		/// <summary>
		/// Derived managers must turn a configuration into its string form.
		/// </summary>
		public abstract string Get(IConfiguration configuration);

		/// <summary>
		/// The eventHandler is passed along with the request for the given device.
		/// </summary>
		public void UpdateConfiguration(string deviceid, IConfiguration configuration, EventHandler eventHandler)
		{
			GetDevice(deviceid)?.UpdateConfiguration(configuration, eventHandler);
		}

		protected override void Open()
		{
		}

		/// <summary>
		/// Stops every device; the references go with them.
		/// </summary>
		protected override void Close()
		{
			lock (ListDevicesLocker)
				ListDevices.ForEach(p => p.Stop());
			lock (deviceReferencesLocker)
				deviceReferences.Clear();
		}

		/// <summary>
		/// Data to write goes to the device its DeviceId names.
		/// </summary>
		protected override void ProcessDataOut(object sender, EventArgs e)
		{
			GetDevice((e as EventArgsDataInOut)?.DeviceId)?.DataOut(sender, e);
		}

		/// <summary>
		/// Data read by a device goes on to the subscribers, with the device as sender.
		/// </summary>
		protected override void ProcessDataIn(object sender, EventArgs e)
		{
			PublishDataInEvent(sender, e);
		}

		/// <summary>
		/// The status of a device goes on to the subscribers.
		/// </summary>
		protected override void ProcessStatus(object sender, EventArgs e)
		{
			if (sender != this)
				PublishStatusEvent(sender, e);
		}

		private void CallEventHandler(string idsender, string deviceid, EventHandler eventHandler)
		{
		}

		private EventHandler dataCounterRxChanged;

		private readonly Semaphore semaphoreDataCounterRxChanged;

		private readonly Queue<EventHandlerWrapper> queueDataCounterRxChanged;

		/// <summary>
		/// Explicit add and remove accessors are used, so subscriptions go through this code rather
		/// than a compiler-made field.
		/// </summary>
		public event EventHandler DataCounterRxChanged
		{
			add
			{
				dataCounterRxChanged += value;
			}
			remove
			{
				dataCounterRxChanged -= value;
			}
		}

		protected void EventHandler_DataCounterRxChanged(object sender, EventArgs e)
		{
			OnDataCounterRxChanged();
		}

		private void OnDataCounterRxChanged()
		{
			dataCounterRxChanged?.Invoke(this, EventArgs.Empty);
		}

		private EventHandler dataCounterTxChanged;

		private readonly Semaphore semaphoreDataCounterTxChanged;

		private readonly Queue<EventHandlerWrapper> queueDataCounterTxChanged;

		public event EventHandler DataCounterTxChanged
		{
			add
			{
				dataCounterTxChanged += value;
			}
			remove
			{
				dataCounterTxChanged -= value;
			}
		}

		protected void EventHandler_DataCounterTxChanged(object sender, EventArgs e)
		{
			OnDataCounterTxChanged();
		}

		private void OnDataCounterTxChanged()
		{
			dataCounterTxChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Start, stop and configuration requests each get their own semaphore and queue, so one
		/// kind of request does not share a queue with another.
		/// </summary>
		private readonly Semaphore semaphoreStartRequested;

		private readonly Queue<EventHandlerWrapper> queueStartRequested;

		private void EventHandler_StartRequested(object sender, EventArgs e)
		{
		}

		private void OnStartRequested()
		{
		}

		private readonly Semaphore semaphoreStopRequested;

		private readonly Queue<EventHandlerWrapper> queueStopRequested;

		private void EventHandler_StopRequested(object sender, EventArgs e)
		{
		}

		private void OnStopRequested()
		{
		}

		private readonly Semaphore semaphoreUpdateConfiguration;

		private readonly Queue<EventHandlerWrapper> queueUpdateConfiguration;

		private void EventHandler_UpdateConfiguration(object sender, EventArgs e)
		{
		}

		private void OnUpdateConfiguration()
		{
		}

		/// <summary>
		/// Every IntervalReferenceCheck ms, the devices that no requester refers to any more are
		/// stopped.
		/// </summary>
		protected override void ProcessTimeout()
		{
			if ((DateTime.Now - DateTimeReferencesChecked).TotalMilliseconds < IntervalReferenceCheck)
				return;
			DateTimeReferencesChecked = DateTime.Now;
			lock (deviceReferencesLocker)
				foreach (var deviceid in deviceReferences.GetElementIdsWithCountZero())
					GetDevice(deviceid)?.Stop();
		}

		protected DeviceManagerBase()
		{
			ListDevicesLocker = new object();
			ListDevices = new List<IIoDeviceOutputInput>();
			deviceReferences = new DeviceReferences();
			deviceReferencesLocker = new object();
		}
	}
}
