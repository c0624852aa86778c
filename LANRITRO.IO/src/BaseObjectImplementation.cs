using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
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
	public abstract class BaseObjectImplementation : IEventPublisherStatusChanged, IHasStatus, IIdentifiable, IStartable, IStoppable, INotifyPropertyChanged
	{
		private static readonly System.Type thisType = typeof(BaseObjectImplementation);

		protected ILog log;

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

		/// <summary>
		/// The status as its message text (Started, Running, Ready, Stopped).
		/// </summary>
		protected readonly StatusBase status = new StatusBase();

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
				return stopRequested;
			}
			protected set
			{
				stopRequested = value;
			}
		}

		public int ProcessInterval
		{
			get
			{
				return processInterval;
			}
			set
			{
				processInterval = value;
			}
		}

		public StatusBase Status
		{
			get
			{
				return status;
			}
		}

		int IHasStatus.Status => status.Value;

		public int StatusUpdateIntervalInMs
		{
			get
			{
				return statusUpdateIntervalInMs;
			}
			set
			{
				statusUpdateIntervalInMs = value;
			}
		}

		public string Id
		{
			get
			{
				return id;
			}
		}

		protected BaseObjectImplementation()
		{
			log = LogManager.GetLogger(GetType());
			id = $"{GetType().Name}-{Guid.NewGuid()}";
			AutoResetEventStop = new AutoResetEvent(false);
			SemaphoreDataOut = new Semaphore(0, int.MaxValue);
			QueueDataOut = new Queue<EventHandlerWrapper>();
			SemaphoreDataIn = new Semaphore(0, int.MaxValue);
			QueueDataIn = new Queue<EventHandlerWrapper>();
			SemaphoreStatus = new Semaphore(0, int.MaxValue);
			QueueStatus = new Queue<EventHandlerWrapper>();
			SemaphoreError = new Semaphore(0, int.MaxValue);
		}

		public void Start()
		{
			lock (AutoResetEventStop)
			{
				if (thread != null && thread.IsAlive)
				{
					// A stop under way ends first, so that this start is not lost.
					if (!stopRequested || thread == Thread.CurrentThread)
						return;
					thread.Join();
				}
				stopRequested = false;
				AutoResetEventStop.Reset();
				thread = new Thread(Run) { IsBackground = true, Name = Name };
				thread.Start();
				StackInfo.Add(new TaskWrapper(thread, this));
			}
		}

		public void Stop()
		{
			stopRequested = true;
			AutoResetEventStop.Set();
		}

		/// <summary>
		/// Returns a bool so callers can tell whether the thread ended.
		/// </summary>
		public bool Join()
		{
			thread?.Join();
			return true;
		}

		/// <summary>
		/// The timeout is in milliseconds; the bool result tells whether the thread ended within
		/// it.
		/// </summary>
		public bool Join(int milliseconds)
		{
			return thread?.Join(milliseconds) ?? true;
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
				return onDataOutPeeksIntoQueue;
			}
			set
			{
				onDataOutPeeksIntoQueue = value;
			}
		}

		public event EventHandler DataOutEvent
		{
			add { dataOutEvent += value; }
			remove { dataOutEvent -= value; }
		}

		/// <summary>
		/// Overloaded for data-out, data-in and status publishers; the parameter type picks the
		/// overload.
		/// </summary>
		public void SetEventPublisher(IDataOutEventPublisher publisher)
		{
			publisher.DataOutEvent += DataOut;
		}

		public void RemoveEventPublisher(IDataOutEventPublisher publisher)
		{
			publisher.DataOutEvent -= DataOut;
		}

		public virtual void DataOut(object sender, EventArgs e)
		{
			Put(QueueDataOut, SemaphoreDataOut, sender, e);
		}

		/// <summary>
		/// When peeking, the entry stays queued while it is processed, so ClearQueueDataOut also
		/// drops the one in work.
		/// </summary>
		protected virtual void OnDataOut()
		{
			EventHandlerWrapper ehw;
			lock (QueueDataOut)
			{
				if (QueueDataOut.Count == 0)
					return;
				ehw = OnDataOutPeeksIntoQueue ? QueueDataOut.Peek() : QueueDataOut.Dequeue();
			}
			ProcessDataOut(ehw.Sender, ehw.EventArgs);
			if (OnDataOutPeeksIntoQueue)
				lock (QueueDataOut)
					if (QueueDataOut.Count > 0 && QueueDataOut.Peek() == ehw)
						QueueDataOut.Dequeue();
		}

		protected virtual void ProcessDataOut(object sender, EventArgs e)
		{
		}

		protected void PublishDataOutEvent(object sender, EventArgs e)
		{
			dataOutEvent?.Invoke(sender, e);
		}

		private EventHandler dataInEvent;

		protected readonly Semaphore SemaphoreDataIn;

		protected readonly Queue<EventHandlerWrapper> QueueDataIn;

		public event EventHandler DataInEvent
		{
			add { dataInEvent += value; }
			remove { dataInEvent -= value; }
		}

		public void SetEventPublisher(IDataInEventPublisher publisher)
		{
			publisher.DataInEvent += DataIn;
		}

		public void RemoveEventPublisher(IDataInEventPublisher publisher)
		{
			publisher.DataInEvent -= DataIn;
		}

		public virtual void DataIn(object sender, EventArgs e)
		{
			Put(QueueDataIn, SemaphoreDataIn, sender, e);
		}

		/// <summary>
		/// Devices override this to read their port when it signals data.
		/// </summary>
		protected virtual void OnDataIn()
		{
			var ehw = Take(QueueDataIn);
			if (ehw != null)
				ProcessDataIn(ehw.Sender, ehw.EventArgs);
		}

		protected virtual void ProcessDataIn(object sender, EventArgs e)
		{
		}

		protected void PublishDataInEvent(object sender, EventArgs e)
		{
			dataInEvent?.Invoke(sender, e);
		}

		private EventHandler statusChanged;

		protected readonly Semaphore SemaphoreStatus;

		protected readonly Queue<EventHandlerWrapper> QueueStatus;

		public event EventHandler StatusChanged
		{
			add { statusChanged += value; }
			remove { statusChanged -= value; }
		}

		public void SetEventPublisher(IEventPublisherStatusChanged publisher)
		{
			publisher.StatusChanged += EventHandler_StatusChanged;
		}

		public void RemoveEventPublisher(IEventPublisherStatusChanged publisher)
		{
			publisher.StatusChanged -= EventHandler_StatusChanged;
		}

		protected virtual void EventHandler_StatusChanged(object sender, EventArgs e)
		{
			Put(QueueStatus, SemaphoreStatus, sender, e);
		}

		protected virtual void OnStatusChanged()
		{
			var ehw = Take(QueueStatus);
			if (ehw != null)
				ProcessStatus(ehw.Sender, ehw.EventArgs);
		}

		/// <summary>
		/// Runs for the status events of the publishers set, and for this object's own status
		/// changes, with this object as sender.
		/// </summary>
		protected virtual void ProcessStatus(object sender, EventArgs e)
		{
		}

		protected void PublishStatusEvent(object sender, EventArgs e)
		{
			statusChanged?.Invoke(sender, e);
		}

		protected void OnTimeout()
		{
			ProcessTimeout();
		}

		protected virtual void ProcessTimeout()
		{
		}

		protected readonly Semaphore SemaphoreError;

		protected void EventHandler_Error(object sender, EventArgs e)
		{
			SemaphoreError.Release();
		}

		protected void OnError()
		{
			ProcessError();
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
			Clear(QueueDataOut, SemaphoreDataOut);
		}

		protected void ClearQueueDataIn()
		{
			Clear(QueueDataIn, SemaphoreDataIn);
		}

		protected void ClearQueueStatus()
		{
			Clear(QueueStatus, SemaphoreStatus);
		}

		/// <summary>
		/// Overridable so derived classes can choose how the numeric Status appears in ToString.
		/// </summary>
		protected virtual string StatusToString()
		{
			return status.Message as string;
		}

		public override string ToString()
		{
			return $"{Id}: {StatusToString()}";
		}

		#region worker thread, messages, status text, logging

		public bool IsRunning => thread?.IsAlive == true && !stopRequested;

		public string Name => GetType().Name;

		protected static readonly string Running = StatusBase.Running;
		protected static readonly string Ready = StatusBase.Ready;

		private readonly Semaphore semaphoreMessage = new Semaphore(0, int.MaxValue);
		private readonly Queue<EventHandlerWrapper> queueMessage = new Queue<EventHandlerWrapper>();

		/// <summary>
		/// Bytes and frames received and not yet processed.
		/// </summary>
		protected readonly Queue<byte> rxBytes = new Queue<byte>();
		protected readonly Queue<DataPublisherEventArgs> rxFrames = new Queue<DataPublisherEventArgs>();

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The worker: Open, then wait for queued work or the next interval, then Close. The
		/// status goes Started, Running and, at the end, Stopped.
		/// </summary>
		private void Run()
		{
			OnStatusChanged(StatusBase.Started);
			Try(Open);
			OnStatusChanged(StatusBase.Running);
			var handles = new WaitHandle[] { AutoResetEventStop, SemaphoreDataOut, SemaphoreDataIn, SemaphoreStatus, SemaphoreError, semaphoreMessage };
			var stopwatch = Stopwatch.StartNew();
			while (!stopRequested)
			{
				var index = WaitHandle.WaitAny(handles, Math.Max(0, ProcessInterval - (int)stopwatch.ElapsedMilliseconds));
				if (stopRequested)
					break;
				switch (index)
				{
					case 1: Try(OnDataOut); break;
					case 2: Try(OnDataIn); break;
					case 3: Try(OnStatusChanged); break;
					case 4: Try(OnError); break;
					case 5: Try(OnMessage); break;
				}
				if (stopwatch.ElapsedMilliseconds >= ProcessInterval)
				{
					stopwatch.Restart();
					Try(OnTimeout);
				}
				Try(Process);
			}
			Try(Close);
			OnStatusChanged(StatusBase.Stopped);
		}

		private void Try(Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				log.Error($"{Name}.{action.Method.Name}", ex);
			}
		}

		private static void Put(Queue<EventHandlerWrapper> queue, Semaphore semaphore, object sender, EventArgs e)
		{
			lock (queue)
				queue.Enqueue(new EventHandlerWrapper(sender, e));
			semaphore.Release();
		}

		private static EventHandlerWrapper Take(Queue<EventHandlerWrapper> queue)
		{
			lock (queue)
				return queue.Count > 0 ? queue.Dequeue() : null;
		}

		private static void Clear(Queue<EventHandlerWrapper> queue, Semaphore semaphore)
		{
			lock (queue)
				for (; queue.Count > 0; queue.Dequeue())
					semaphore.WaitOne(0);
		}

		/// <summary>
		/// Queues a call of the handler on the worker thread, with the arguments as an
		/// ObjectEventArgs; false when the worker does not run.
		/// </summary>
		protected bool PutMessage(EventHandler handler, object[] args)
		{
			if (!IsRunning)
				return false;
			lock (queueMessage)
				queueMessage.Enqueue(new EventHandlerWrapper(handler) { Sender = this, EventArgs = new ObjectEventArgs(args) });
			semaphoreMessage.Release();
			return true;
		}

		private void OnMessage()
		{
			Take(queueMessage)?.Invoke();
		}

		/// <summary>
		/// Sets the status text; the status event goes out when it changes, or again once
		/// StatusUpdateIntervalInMs has passed. A change also runs ProcessStatus with this object
		/// as sender.
		/// </summary>
		protected void OnStatusChanged(string message)
		{
			var changed = !Equals(status.Message, message);
			if (!changed && (DateTime.Now - StatusPublishedDateTime).TotalMilliseconds < StatusUpdateIntervalInMs)
				return;
			status.Message = message;
			StatusPublishedDateTime = DateTime.Now;
			var e = new EventArgsDataInOut(this, status.Value);
			if (changed)
				Try(() => ProcessStatus(this, e));
			PublishStatusEvent(this, e);
		}

		/// <summary>
		/// Publishes what a device read: size bytes of data, with this object as source.
		/// </summary>
		protected void OnDataIn(byte[] data, int size)
		{
			if (size <= 0)
				return;
			PublishDataInEvent(this, new EventArgsDataInOut(this, data));
		}

		/// <summary>
		/// Publishes the result of processing incoming data to the DataInEvent subscribers.
		/// </summary>
		protected void PublishDataOut(object sender, EventArgs e)
		{
			PublishDataInEvent(sender, e);
		}

		/// <summary>
		/// Publishes frames bound for the CAN device to the DataOutEvent subscribers.
		/// </summary>
		protected void PublishDataOutCan(object sender, EventArgs e)
		{
			PublishDataOutEvent(sender, e);
		}

		/// <summary>
		/// Runs the queued entries, unless another caller holds the semaphore and runs them; the
		/// queue is also made known to the AsyncPredicateSemaphore of that semaphore.
		/// </summary>
		protected void Release(Queue<EventHandlerWrapper> queue, Semaphore semaphore)
		{
			AsyncPredicateSemaphore<EventHandlerWrapper>.Register(semaphore, queue);
			if (!semaphore.WaitOne(0))
				return;
			try
			{
				lock (queue)
					for (; queue.Count > 0;)
						queue.Dequeue().Invoke();
			}
			finally
			{
				semaphore.Release();
			}
		}

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Sets the property to the new value and tells of the change, if it is one.
		/// </summary>
		protected void OnPropertyChanged(PropertyInfo property, string oldValue, string newValue)
		{
			if (oldValue == newValue)
				return;
			property.SetValue(this, newValue);
			OnPropertyChanged(property.Name);
		}

		protected void Log(string message)
		{
			log.Info(message);
		}

		protected void LogInfo(string message)
		{
			log.Info(message);
		}

		protected void LogWarn(string message)
		{
			log.Warn(message);
		}

		protected void LogDebug(string message)
		{
			log.Debug(message);
		}

		/// <summary>
		/// Trace of the event plumbing, written only while debug logging is on.
		/// </summary>
		protected void InternalLog(string message, Action<string> write)
		{
			if (log.IsDebugEnabled)
				write(message);
		}

		#endregion
	}
}
