using System;
using System.Collections.Generic;

namespace LANRITRO.Base
{
	/// <summary>
	/// Runs an action only a limited number of times per key type over the life of the process,
	/// e.g. Only&lt;AssignmentWarning&gt;.Times(5).Do(...) logs the first five warnings and drops the rest.
	/// </summary>
	public sealed class Only<T>
	{
		private static readonly object locker = new object();
		private static int count;
		private readonly int times;

		private Only(int times)
		{
			this.times = times;
		}

		public static Only<T> Times(int times)
		{
			return new Only<T>(times);
		}

		/// <summary>
		/// Returns true when the action ran.
		/// </summary>
		public bool Do(Action action)
		{
			lock (locker)
			{
				if (count >= times)
					return false;
				count++;
			}
			action();
			return true;
		}
	}

	/// <summary>
	/// Key type for Only: warnings about a value assignment.
	/// </summary>
	public sealed class AssignmentWarning
	{
	}
}
