using System;
using System.Text;
using LANRITRO.Parser.Base;
using log4net;

namespace LANRITRO.Parser
{
	public static class Analyser
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(Analyser));

		/// <summary>
		/// Finds the encoding of a file's bytes from its byte-order mark and removes the mark from
		/// the bytes. Without a mark, valid UTF-8 is read as UTF-8 and anything else as Latin-1;
		/// bytes that hold a NUL without a mark are no text and give null for both.
		/// </summary>
		public static (string text, Encoding encoding) Analyse_Bytes_MeineBOM(string path, ref byte[] bytes)
		{
			var encoding = ByteOrderMark.Detect(bytes, out int length);

			if (encoding != null)
				bytes = bytes[length..];
			else if (Array.IndexOf(bytes, (byte)0) >= 0)
			{
				log.Warn($"{path}: no text");
				return (null, null);
			}
			else
			{
				encoding = new UTF8Encoding(false, true);
				try
				{
					return (encoding.GetString(bytes), encoding);
				}
				catch (DecoderFallbackException)
				{
					encoding = Encoding.Latin1;
				}
			}

			return (encoding.GetString(bytes), encoding);
		}
	}
}
