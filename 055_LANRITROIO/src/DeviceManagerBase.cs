using System;
using System.Collections.Generic;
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

		protected override void Process()
		{
		}

		public DateTime DateTimeReferencesChecked
		{
			get
			{
				return DateTime.Now;
			}
			private set
			{
			}
		}

		public int IntervalReferenceCheck
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		/// <summary>
		/// idsender names the requester and deviceid the target device.
		/// </summary>
		public void Start(string idsender, string deviceid)
		{
		}

		public void Stop(string idsender, string deviceid)
		{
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
		}

		protected override void Open()
		{
		}

		protected override void Close()
		{
		}

		protected override void ProcessDataOut(object sender, EventArgs e)
		{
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
			}
			remove
			{
			}
		}

		protected void EventHandler_DataCounterRxChanged(object sender, EventArgs e)
		{
		}

		private void OnDataCounterRxChanged()
		{
		}

		private EventHandler dataCounterTxChanged;

		private readonly Semaphore semaphoreDataCounterTxChanged;

		private readonly Queue<EventHandlerWrapper> queueDataCounterTxChanged;

		public event EventHandler DataCounterTxChanged
		{
			add
			{
			}
			remove
			{
			}
		}

		protected void EventHandler_DataCounterTxChanged(object sender, EventArgs e)
		{
		}

		private void OnDataCounterTxChanged()
		{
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

		protected override void ProcessTimeout()
		{
		}

		protected DeviceManagerBase()
		{
		}
	}
}
