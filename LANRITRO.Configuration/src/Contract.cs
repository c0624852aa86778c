using LANRITRO.Extensions;

namespace LANRITRO.Configuration
{
	/// <summary>
	/// Argument checks that throw ArgumentNullException for a null value.
	/// </summary>
	public static class Contract
	{
		public static void IsNotNull(object value)
		{
			Generics.ThrowIfNull(value, null);
		}

		public static void IsNotNull(string name, object value)
		{
			Generics.ThrowIfNull(value, name);
		}
	}
}
