using System.Linq;
using System.Text;

namespace LANRITRO.Parser.Base
{
	public static class ByteOrderMark
	{
		/// <summary>
		/// UTF-32 LE comes before UTF-16 LE, whose mark FF FE begins its own.
		/// </summary>
		private static readonly Encoding[] encodings = { Encoding.UTF32, new UTF32Encoding(true, true), Encoding.UTF8, Encoding.Unicode, Encoding.BigEndianUnicode };

		/// <summary>
		/// Gives the encoding whose byte-order mark the bytes begin with and the mark's length, or
		/// null and 0 when they begin with none.
		/// </summary>
		public static Encoding Detect(byte[] bytes, out int length)
		{
			foreach (var encoding in encodings)
			{
				var preamble = encoding.GetPreamble();
				if (bytes.Length >= preamble.Length && bytes.Take(preamble.Length).SequenceEqual(preamble))
				{
					length = preamble.Length;
					return encoding;
				}
			}

			length = 0;
			return null;
		}
	}
}
