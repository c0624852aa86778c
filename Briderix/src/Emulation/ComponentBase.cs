/*
 * Base for components that report results and failures through events, running each handler on the
 * thread of an ISynchronizeInvoke when one is set and otherwise on the calling thread. Work to run
 * elsewhere is wrapped in a PendingCall and run through InvokeSafely. InvokeSafely calls the
 * overridable InvokeCall and turns any exception into an Error event. The Marshal overloads feed
 * OnUserState and OnError, and both of those go through RaiseEvent without waiting for handlers.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;


namespace Briderix.Emulation
{
	[ToolboxItem(false)]
	public class ComponentBase: Component
	{
		/// <summary>
		/// Pairs a delegate with the arguments it should be invoked with, so one object can travel
		/// through a single thread-pool state parameter.
		/// </summary>
		internal class PendingCall
		{
			internal readonly object[] Arguments;
			internal readonly Delegate Target;

			internal PendingCall(Delegate method, params object[] arguments)
			{
				this.Arguments = arguments;
				this.Target = method;
			}
		}

		ISynchronizeInvoke synchronizingObject;
		EventHandler<UserStateEventArgs> userStateEvent;
		EventHandler<ErrorEventArgs> errorEvent;
		Encoding encoding = Encoding.Default;
		object tag;

		internal ComponentBase()
		{
		}

		/// <summary>
		/// A new BinaryFormatter is used for each call, so no formatter state is shared between
		/// calls.
		/// </summary>
		public object Deserialize(Stream serializedObject)
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			return binaryFormatter.Deserialize(serializedObject);
		}

		public void Serialize(object objectToSerialize, Stream destination)
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			binaryFormatter.Serialize(destination, objectToSerialize);
		}

		[Category("Marshaling Data")]
		[DefaultValue(null)]
		[Description("The object used to marshal data to the UI thread (for raising events).")]
		public ISynchronizeInvoke SynchronizingObject
		{
			get
			{
				try
				{
					// Only in the designer, and only while nothing has been set, the designer's
					// root component is adopted if it implements ISynchronizeInvoke. A component
					// placed on a form then marshals to that form without extra setup.
					if (synchronizingObject == null && DesignMode)
					{
						IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
						if (host != null && host.RootComponent != null && host.RootComponent is ISynchronizeInvoke)
						{
							synchronizingObject = host.RootComponent as ISynchronizeInvoke;
						}
					}
				}
				catch (Exception)
				{
					// Any failure while querying the designer is ignored and the property stays
					// null, so events fall back to the calling thread.
					;
				}
				return synchronizingObject;
			}
			set
			{
				synchronizingObject = value;
			}
		}

		public void Marshal(string message, object state)
		{
			this.OnUserState(new UserStateEventArgs(message, state));
		}

		public void Marshal(Exception exception)
		{
			this.OnError(new ErrorEventArgs(exception));
		}

		internal virtual void InvokeCall(PendingCall state)
		{
		}

		/// <summary>
		/// Has the WaitCallback signature so it can be queued to the thread pool directly. An
		/// exception from the work is reported through the Error event instead of escaping the pool
		/// thread.
		/// </summary>
		internal void InvokeSafely(object state)
		{
			try
			{
				InvokeCall(state as PendingCall);
			}
			catch (Exception exception)
			{
				Marshal(exception);
			}
		}

		/// <summary>
		/// Handlers receive (this, e). If a synchronizing object needs invoking, synchronous true
		/// waits through Invoke and false returns at once through BeginInvoke. Without one, the
		/// handler runs right here on the caller's thread whatever synchronous says.
		/// </summary>
		internal void RaiseEvent(Delegate method, EventArgs e, bool synchronous)
		{
			if (method != null)
			{
				if (this.SynchronizingObject != null && this.SynchronizingObject.InvokeRequired)
				{
					if (synchronous)
					{
						SynchronizingObject.Invoke(method, new object[] { this, e});
					}
					else
					{
						SynchronizingObject.BeginInvoke(method, new object[] { this, e});
					}

				}
				else
				{
					method.DynamicInvoke(new object[] { this, e});
				}
			}
		}

		/// <summary>
		/// Raised without waiting, so Marshal can return before UI-thread handlers have run.
		/// </summary>
		protected virtual void OnUserState(UserStateEventArgs e)
		{
			this.RaiseEvent(userStateEvent, e, false);
		}

		[Category("Marshaled Data")]
		[Description("Raised when Marshal(string, object) is used.")]
		public event EventHandler<UserStateEventArgs> UserState
		{
			// Synchronized accessors lock on this instance, so adding or removing a handler is
			// serialised with any other lock taken on the same object.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				userStateEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				userStateEvent -= value;
			}

		}

		protected virtual void OnError(ErrorEventArgs e)
		{
			this.RaiseEvent(errorEvent, e, false);
		}

		[Category("Marshaled Data")]
		[Description("Raised when an unhandled Exception is thrown on a worker thread or Marshal(Exception) is used.")]
		public event EventHandler<ErrorEventArgs> Error
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				errorEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				errorEvent -= value;
			}

		}
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public Encoding Encoding
		{
			get
			{
				return encoding;
			}
			set
			{
				encoding = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(null)]
		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

	}
}
