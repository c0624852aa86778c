/*
 * Exception for communication protocol errors, with the standard ApplicationException constructors
 * including the serialization one; TelnetStream raises System.Net.ProtocolViolationException
 * instead.
 */
using System;
using System.Runtime.Serialization;

namespace Briderix.Emulation
{
	[Serializable]
	public class ProtocolException : System.ApplicationException
	{
		#region Constructors
		public ProtocolException()
			: base( "A communications protocol error has occurred." )
		{
		}

		public ProtocolException( string message )
			: base( message )
		{
		}

		public ProtocolException( string message, Exception e )
			: base( message, e )
		{
		}

		protected ProtocolException( SerializationInfo serializationInfo, StreamingContext context )
			: base( serializationInfo, context )
		{
		}
		#endregion
	}
}
