using System;

namespace Briderix.Emulation
{
	/// <summary>
	/// The type of exception passed in Data object of the DataException event
	/// </summary>
	public class DataException : System.ApplicationException
	{
	    /// <summary>
	    /// Data that failed during processing
	    /// </summary>
	    public readonly Briderix.Emulation.Data DataRead;

		/// <summary>
		/// Keeps the data that failed so handlers can inspect it.
		/// </summary>
		internal DataException( Data dataRead,string message,Exception innerException ) : base( message,innerException )
		{
			this.DataRead = dataRead;
		} // End DataException
	} // End of DataException
} // End of namespace
