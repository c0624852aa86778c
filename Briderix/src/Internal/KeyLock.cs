namespace Briderix.Internal
{
	/// <summary>
	/// Holds a key string together with its locked state.
	/// </summary>
	internal class KeyLock
	{
		/// <summary>
		/// Read-only once constructed.
		/// </summary>
		bool locked;
		string keys = string.Empty;

		public KeyLock( string keys,bool locked )
		{
			this.keys = keys;
			this.locked = locked;
		}

		public string Keys
		{
			get
			{
				return( keys );
			}
		}

		public bool Locked
		{
			get
			{
				return( locked );
			}
		}
	} // End of KeyLock
} // End of namespace
