using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using log4net;

namespace LANRITRO.Base
{
	public static class Event
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(Event));

		/// <summary>
		/// Unsubscribes every handler whose Target equals the given target. It throws if target is
		/// null, and static handlers are never matched because their Target is null.
		/// </summary>
		public static void RemoveTargetFromEventHandlerInvocationList(object target, ref EventHandler eventHandler)
		{
			if (eventHandler != null)
			{
				Delegate[] delegates = eventHandler.GetInvocationList();

				EventHandler wrappedEventHandler;

				// The loop walks a snapshot array, so removing handlers from the field does not
				// upset it.
				foreach (EventHandler dlgt in delegates)
				{
					if (target.Equals(dlgt.Target))
					{
						wrappedEventHandler = dlgt;

						if (wrappedEventHandler != null)
							eventHandler -= wrappedEventHandler;
					}
				}
			}
		}

		/// <summary>
		/// After this the field becomes null, because the last removal from a delegate leaves null.
		/// </summary>
		public static void ClearInvocationList(ref EventHandler eventHandler)
		{
			if (eventHandler != null)
			{
				Delegate[] delegates = eventHandler.GetInvocationList();

				foreach (var dlgt in delegates)
					eventHandler -= (EventHandler)dlgt;
			}
		}

		public static void Publish(EventHandler eventhandler, object sender, EventArgs e)
		{
			EventHandlerWrapper w = new EventHandlerWrapper(sender, e);

			Publish(eventhandler, w);
		}

		/// <summary>
		/// Each handler of the generic event is started on its own, as in the overloads below.
		/// </summary>
		public static void Publish<T>(EventHandler<T> eventhandler, object sender, T e) where T : EventArgs
		{
			EventHandler handlers = null;

			if (eventhandler != null)
				foreach (EventHandler<T> eh in eventhandler.GetInvocationList())
					handlers += (s, a) => eh(s, (T)a);

			Publish(handlers, sender, e);
		}

		[DebuggerStepThrough]
		public static void Publish(EventHandler eventhandler, object sender, object data)
		{
			Publish(eventhandler, new EventHandlerWrapper(sender, new ObjectEventArgs(data)));
		}

		[DebuggerStepThrough]
		public static void Publish(EventHandler eventhandler, EventHandlerWrapper ew)
		{
			if (eventhandler != null)
			{
				Delegate[] dlgt = eventhandler.GetInvocationList();

				log.Debug("Predecessors: " + dlgt.Length);

				foreach (var dl in dlgt)
				{
					// Every handler is written to the debug log before it is invoked.
					log.Debug(dl.Target?.GetType().Name + " " + dl.Target);
					log.Debug(dl.Method);

					EventHandler eh = dl as EventHandler;

					// Each handler is started asynchronously on the thread pool and is not
					// awaited, so a handler's exception never reaches the caller.
					Task.Run(() => eh(ew.Sender, ew.EventArgs));
				}
			}
		}

		public static int GetInvocationListCount(EventHandler eventhandler)
		{
			if (eventhandler != null)
				return eventhandler.GetInvocationList().Count();

			return 0;
		}
	}

	public class EventHandlerWrapper : EventArgs
	{
		public object Sender { get; set; }
		public EventArgs EventArgs { get; set; }

		/// <summary>
		/// The handler a queued entry stands for, when it was made from one.
		/// </summary>
		public EventHandler Update { get; set; }

		public EventHandlerWrapper()
		{
		}

		public EventHandlerWrapper(EventHandler update)
		{
			this.Update = update;
		}

		public EventHandlerWrapper(object sender, EventArgs e)
		{
			this.Sender = sender;
			this.EventArgs = e;
		}

		/// <summary>
		/// Calls the handler the entry stands for with its sender and arguments.
		/// </summary>
		public void Invoke()
		{
			Update?.Invoke(Sender, EventArgs);
		}

		public override string ToString()
		{
			return $"{nameof(Sender)}='{this.Sender?.GetType().Name}', {nameof(EventArgs)}='{this.EventArgs?.GetType().Name}'";
		}
	}
}
