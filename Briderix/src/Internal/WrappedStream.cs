/*
 * Stream that forwards every member to baseStream, so subclasses such as PrefetchStream and
 * TelnetStream override only Read or Write and reach the inner stream through base calls.
 */
using System;
using System.IO;

namespace Briderix.Internal
{
	internal class WrappedStream : Stream
	{
		/********************************************
		 * Variables
		 ********************************************/
		#region Variables
		internal Stream		baseStream;
		#endregion
		/********************************************
		 * Constructors
		 ********************************************/
		#region Constructors
		public WrappedStream( Stream innerStream )
		{
			// A null inner stream is rejected here with NullReferenceException instead of failing
			// on first use.
			if( innerStream == null )
			{
				throw new NullReferenceException();
			}
			baseStream = innerStream;
		}

		/// <summary>
		/// Leaves baseStream unset; it must be assigned before any other member is used, since each
		/// one dereferences it.
		/// </summary>
		public WrappedStream()
		{
		}
		#endregion
		/********************************************
		 * Properties
		 ********************************************/
		#region Properties
		public override bool CanRead
		{
			get { return baseStream.CanRead; }
		}

		public override bool CanSeek
		{
			get { return baseStream.CanSeek; }
		}

		public override bool CanWrite
		{
			get { return baseStream.CanWrite; }
		}

		/// <summary>
		/// Position and Length come from the inner stream, so they do not count bytes that a
		/// subclass holds back or adds.
		/// </summary>
		public override long Position
		{
			get { return baseStream.Position; }
			set { baseStream.Position = value; }
		}

		public override long Length
		{
			get { return baseStream.Length; }
		}
		#endregion
		/********************************************
		 * Methods
		 ********************************************/
		#region Methods
		public override void Close()
		{
			// Closing the wrapper also closes the inner stream.
			baseStream.Close();
		}

		public override long Seek( long offset, SeekOrigin origin )
		{
			return baseStream.Seek( offset, origin );
		}

		public override void SetLength( long length )
		{
			baseStream.SetLength( length );
		}

		public override int Read( byte[] buffer, int offset, int count )
		{
			return baseStream.Read( buffer, offset, count );
		}

		public override void Write( byte[] buffer, int offset, int count )
		{
			baseStream.Write( buffer, offset, count );
		}

		public override void Flush()
		{
			baseStream.Flush();
		}
		#endregion
	}
}
