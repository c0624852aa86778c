using System;

namespace LANRITRO.Base.BasicClasses
{
	public static class DateTimeExtensions
	{
		/// <summary>
		/// Milliseconds since 0001-01-01, so two values subtract to the time between them.
		/// </summary>
		public static double TotalMilliseconds(this DateTime value) => TimeSpan.FromTicks(value.Ticks).TotalMilliseconds;
	}
}
