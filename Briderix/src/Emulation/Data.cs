/*
 * Describes a slice of a byte array, and extends it with how to turn that slice into text, which
 * delimiter ended it and which way it travelled.
 */
using System;
using System.Text;

namespace Briderix.Emulation
{
	public class Segment
	{
		/// <summary>
		/// Stored by reference, so the slice shares the caller's array and later writes to that
		/// array show through.
		/// </summary>
		private byte[] buffer;
		private int offset;
		private int count;
 
		public byte[] Buffer
		{
			get
			{
				return buffer;
			}
		}

		public int Offset
		{
			get
			{
				return offset;
			}
		}
		
		public int Count
		{
			get
			{
				return count;
			}
		}
		
		public Segment(byte[] buffer, int offset, int count)
		{
			this.buffer=buffer;
			this.offset=offset;
			this.count=count;
		}
	}

	public class Data: Segment
	{
		private Encoding encoding;
		private string delimiter;
		private DataDirection direction;

		public DataDirection Direction
		{
			get
			{
				return this.direction;
			}
		}

		public Encoding Encoding
		{
			get
			{
				return this.encoding;
			}
		}
		
		public string Delimiter
		{
			get
			{
				return delimiter;
			}
		}

		/// <summary>
		/// Defaults to Encoding.Default, no delimiter and DataDirection.In.
		/// </summary>
		internal Data(byte[] buffer, int offset, int count): this(buffer, offset, count, Encoding.Default)
		{
		}

		internal Data(byte[] buffer, int offset, int count, Encoding encoding): this(buffer, offset, count, encoding, null, DataDirection.In)
		{
		}

		internal Data(byte[] buffer, int offset, int count, Encoding encoding, string delimiter, DataDirection direction) : base(buffer, offset, count)
		{
			this.encoding=encoding;
			this.delimiter=delimiter;
			this.direction = direction;
		}

		/// <summary>
		/// Decodes only the Count bytes starting at Offset, not the whole array.
		/// </summary>
		public override string ToString()
		{
			return this.Encoding.GetString(this.Buffer, this.Offset, this.Count);
		}
	}
}
