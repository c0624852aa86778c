using System;
using System.Diagnostics;
using System.Linq;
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
		/// This generic overload has an empty body and raises nothing.
		/// </summary>
		public static void Publish<T>(EventHandler<T> eventhandler, object sender, T e) where T : EventArgs
		{
		}

		[DebuggerStepThrough]
		public static void Publish(EventHandler eventhandler, object sender, object data)
		{
			Publish(eventhandler, new EventHandlerWrapper(sender, new OwnEventArgs(data)));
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

					// Each handler is started asynchronously through BeginInvoke and is not
					// awaited. No EndInvoke is called, so a handler's exception never reaches the
					// caller.
					eh.BeginInvoke(ew.Sender, ew.EventArgs, null, null);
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

		public EventHandlerWrapper(object sender, EventArgs e)
		{
			this.Sender = sender;
			this.EventArgs = e;
		}

		public override string ToString()
		{
			return $"{nameof(Sender)}='{this.Sender?.GetType().Name}', {nameof(EventArgs)}='{this.EventArgs?.GetType().Name}'";
		}
	}
}
