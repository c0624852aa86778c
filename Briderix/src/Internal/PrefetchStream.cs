/*
 * Serves bytes queued with AppendPending before any read reaches the wrapped stream.
 */
using System.IO;

namespace Briderix.Internal
{
	internal class PrefetchStream : WrappedStream
	{
		private MemoryStream pending = new MemoryStream();

		public PrefetchStream( Stream innerStream )
			: base( innerStream )
		{
		}

		/// <summary>
		/// Appends at the end and keeps the read position, so bytes not yet read stay first.
		/// </summary>
		public void AppendPending( byte[] buffer, int offset, int count )
		{
			long position = pending.Position;
			pending.Position = pending.Length;

			pending.Write( buffer, offset, count );
			pending.Position = position;
		}

		public override int Read( byte[] buffer, int offset, int count )
		{
			if( pending.Length == 0 )
			{
				return base.Read ( buffer, offset, count );
			}

			// Reads only from pending even when count is larger: 5 queued bytes with count 8
			// return 5. Pending is cleared once drained, so later reads go to the inner stream.
			count = pending.Read( buffer, offset, count );
			if( pending.Position == pending.Length )
			{
				pending.SetLength( 0 );
			}
			return count;
		}
	}
}
