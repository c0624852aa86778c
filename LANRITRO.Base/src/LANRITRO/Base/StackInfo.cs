using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LANRITRO.Base
{
	/// <summary>
	/// A worker thread of the program as the threads screen lists it: the thread and the object it
	/// works for (a device, a manager, a screen).
	/// </summary>
	public class TaskWrapper
	{
		public TaskWrapper(Thread thread, object owner)
		{
			Thread = thread;
			Owner = owner;
		}

		public Thread Thread { get; }

		public object Owner { get; }

		/// <summary>
		/// A foreground thread: unlike the background workers it keeps the process alive.
		/// </summary>
		public bool IsSpecial => !Thread.IsBackground;

		/// <summary>
		/// The line a wrapper is shown with: name, managed thread id and state, e.g.
		/// "PlvcManager (12) Background, WaitSleepJoin".
		/// </summary>
		public static string Tag(TaskWrapper taskWrapper)
		{
			return $"{taskWrapper.Thread.Name} ({taskWrapper.Thread.ManagedThreadId}) {taskWrapper.Thread.ThreadState}";
		}
	}

	/// <summary>
	/// The worker threads of the program: each worker adds its thread when it starts one; a thread
	/// that has ended is dropped when the list is read.
	/// </summary>
	public static class StackInfo
	{
		private static readonly List<TaskWrapper> threads = new List<TaskWrapper>();

		public static void Add(TaskWrapper taskWrapper)
		{
			lock (threads)
				threads.Add(taskWrapper);
		}

		public static List<object> GetThreads()
		{
			lock (threads)
			{
				threads.RemoveAll(t => !t.Thread.IsAlive);
				return threads.Cast<object>().ToList();
			}
		}
	}
}
