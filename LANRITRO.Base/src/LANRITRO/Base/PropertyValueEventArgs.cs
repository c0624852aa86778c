using System.ComponentModel;

namespace LANRITRO.Base
{
	/// <summary>
	/// Property-changed event data that also carries the object whose property changed.
	/// </summary>
	public class PropertyValueEventArgs<T> : PropertyChangedEventArgs
	{
		public T Value { get; }

		public PropertyValueEventArgs(string propertyName, T value)
			: base(propertyName)
		{
			Value = value;
		}
	}
}
