using System.Collections.Generic;

namespace LANRITRO.Base
{
	/// <summary>
	/// Id of a translatable text.
	/// </summary>
	public readonly struct ObjectId
	{
		public int Value { get; }

		public ObjectId(int value)
		{
			Value = value;
		}

		public override string ToString() => Value.ToString();
	}

	/// <summary>
	/// Registry of translatable texts: a name gets an id, and the id gives the text shown to the
	/// user.
	/// </summary>
	public static class Translation
	{
		private static readonly object locker = new object();
		private static readonly Dictionary<string, ObjectId> ids = new Dictionary<string, ObjectId>();
		private static readonly Dictionary<int, string> texts = new Dictionary<int, string>();

		/// <summary>
		/// Registers a name with its text, or replaces the text of a known name.
		/// </summary>
		public static ObjectId Set(string name, string text)
		{
			lock (locker)
			{
				if (!ids.TryGetValue(name, out ObjectId id))
				{
					id = new ObjectId(ids.Count + 1);
					ids.Add(name, id);
				}
				texts[id.Value] = text;
				return id;
			}
		}

		public static ObjectId? GetResourceId(string name)
		{
			lock (locker)
				return name != null && ids.TryGetValue(name, out ObjectId id) ? id : (ObjectId?)null;
		}

		public static bool TryGetString(ObjectId id, out string text)
		{
			lock (locker)
				return texts.TryGetValue(id.Value, out text);
		}
	}

	/// <summary>
	/// One value of a value-text table with the names it is known by; NativeName holds the
	/// translated text once looked up.
	/// </summary>
	public class ValueText
	{
		public int Value;
		public List<string> Names = new List<string>();
		public string NativeName;
	}
}
