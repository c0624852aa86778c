using System;
using System.Collections.Generic;
using System.Threading;
using log4net;
using log4net.Config;
using LANRITRO.Base;
using LANRITRO.Base.Interfaces;
using LANRITRO.IO.Interfaces;
namespace LANRITRO.IO
{
	/// <summary>
	/// Base for device workers: owns one thread plus queued data-out, data-in, status and error
	/// handling, each with its own semaphore.
	/// </summary>
	public abstract class BaseObjectImplementation : IEventPublisherStatusChanged, IHasStatus, IIdentifiable, IStartable, IStoppable
	{
		private static readonly System.Type thisType = typeof(BaseObjectImplementation);

		protected ILog Log;

		/// <summary>
		/// Lets a stop request wake the worker during its wait instead of waiting out a full
		/// interval.
		/// </summary>
		protected readonly AutoResetEvent AutoResetEventStop;

		/// <summary>
		/// Volatile because it is written by the caller of Stop and read by the worker thread.
		/// </summary>
		private volatile bool stopRequested;

		private Thread thread;

		/// <summary>
		/// Starts at 100 ms between Process calls.
		/// </summary>
		private int processInterval = 100;

		private int status = 0;

		/// <summary>
		/// Taken at construction, so the first status-interval check counts from creation time.
		/// </summary>
		protected DateTime StatusPublishedDateTime = DateTime.Now;

		/// <summary>
		/// Starts at 0.
		/// </summary>
		private int statusUpdateIntervalInMs = 0;

		private readonly string id;

		public bool StopRequested
		{
			get
			{
				return true;
			}
			protected set
			{
			}
		}

		public int ProcessInterval
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public int Status
		{
			get
			{
				return 0;
			}
			protected set
			{
			}
		}

		public int StatusUpdateIntervalInMs
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public string Id
		{
			get
			{
				return "";
			}
		}

		protected BaseObjectImplementation()
		{
		}

		public void Start()
		{
		}

		public void Stop()
		{
		}

		/// <summary>
		/// Returns a bool so callers can tell whether the thread ended.
		/// </summary>
		public bool Join()
		{
			return true;
		}

		/// <summary>
		/// The timeout is in milliseconds; the bool result tells whether the thread ended within
		/// it.
		/// </summary>
		public bool Join(int milliseconds)
		{
			return true;
		}

		protected virtual void Process()
		{
		}

		/// <summary>
		/// Starts as true.
		/// </summary>
		private bool onDataOutPeeksIntoQueue = true;

		private EventHandler dataOutEvent;

		/// <summary>
		/// Each event kind pairs a semaphore with a queue of wrapped handler calls, so the
		/// publisher is kept apart from the processing code.
		/// </summary>
		protected readonly Semaphore SemaphoreDataOut;

		protected readonly Queue<EventHandlerWrapper> QueueDataOut;

		public bool OnDataOutPeeksIntoQueue
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public event EventHandler DataOutEvent;

		/// <summary>
		/// Overloaded for data-out, data-in and status publishers; the parameter type picks the
		/// overload.
		/// </summary>
		public void SetEventPublisher(IDataOutEventPublisher publisher)
		{
		}

		public void RemoveEventPublisher(IDataOutEventPublisher publisher)
		{
		}

		public virtual void DataOut(object sender, EventArgs e)
		{
		}

		protected virtual void OnDataOut()
		{
		}

		protected virtual void ProcessDataOut(object sender, EventArgs e)
		{
		}

		protected void PublishDataOutEvent(object sender, EventArgs e)
		{
		}

		private EventHandler dataInEvent;

		protected readonly Semaphore SemaphoreDataIn;

		protected readonly Queue<EventHandlerWrapper> QueueDataIn;

		public event EventHandler DataInEvent;

		public void SetEventPublisher(IDataInEventPublisher publisher)
		{
		}

		public void RemoveEventPublisher(IDataInEventPublisher publisher)
		{
		}

		public virtual void DataIn(object sender, EventArgs e)
		{
		}

		protected virtual void OnDataIn()
		{
		}

		protected virtual void ProcessDataIn(object sender, EventArgs e)
		{
		}

		protected void PublishDataInEvent(object sender, EventArgs e)
		{
		}

		private EventHandler statusChanged;

		protected readonly Semaphore SemaphoreStatus;

		protected readonly Queue<EventHandlerWrapper> QueueStatus;

		public event EventHandler StatusChanged;

		public void SetEventPublisher(IEventPublisherStatusChanged publisher)
		{
		}

		public void RemoveEventPublisher(IEventPublisherStatusChanged publisher)
		{
		}

		protected virtual void EventHandler_StatusChanged(object sender, EventArgs e)
		{
		}

		protected virtual void OnStatusChanged()
		{
		}

		protected virtual void ProcessStatus(object sender, EventArgs e)
		{
		}

		protected void PublishStatusEvent(object sender, EventArgs e)
		{
		}

		protected void OnTimeout()
		{
		}

		protected virtual void ProcessTimeout()
		{
		}

		protected readonly Semaphore SemaphoreError;

		protected void EventHandler_Error(object sender, EventArgs e)
		{
		}

		protected void OnError()
		{
		}

		protected virtual void ProcessError()
		{
		}

		protected virtual void Open()
		{
		}

		protected virtual void Close()
		{
		}

		protected void ClearQueueDataOut()
		{
		}

		protected void ClearQueueDataIn()
		{
		}

		protected void ClearQueueStatus()
		{
		}

		/// <summary>
		/// Overridable so derived classes can choose how the numeric Status appears in ToString.
		/// </summary>
		protected virtual string StatusToString()
		{
			return default(string);
		}

		public override string ToString()
		{
			return default(string);
		}
	}
}
