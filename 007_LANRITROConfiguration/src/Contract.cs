using System;

namespace LANRITRO.Configuration
{
	/// <summary>
	/// Argument checks that throw ArgumentNullException for a null value.
	/// </summary>
	public static class Contract
	{
		public static void IsNotNull(object value)
		{
			if (value == null)
				throw new ArgumentNullException();
		}

		public static void IsNotNull(string name, object value)
		{
			if (value == null)
				throw new ArgumentNullException(name);
		}
	}
}
