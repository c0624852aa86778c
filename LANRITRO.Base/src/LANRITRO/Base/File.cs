/*
 * Wraps file I/O so failures come back as values instead of exceptions: writes return the
 * exception or null, and reads return data, null or the exception as an object that callers must
 * type-test. Reads and writes of a path run under the lock object that lockStructure.TryGetLock
 * gives for it, and text reads hand the raw bytes to Parser.Analyser.Analyse_Bytes_MeineBOM.
 * Timestamp getters share GetDateTime, chosen by a code from 0 to 5.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using log4net;

namespace LANRITRO.Base
{
	public partial class File
	{
		public static int MaxPathLength = 248; // https://docs.microsoft.com/de-de/windows/win32/fileio/naming-a-file?redirectedfrom=MSDN#maximum-path-length-limitation
		public static int MaxFilenameLength = 260; // https://docs.microsoft.com/de-de/windows/win32/fileio/naming-a-file?redirectedfrom=MSDN#maximum-path-length-limitation

		private static readonly ILog log = LogManager.GetLogger(typeof(File));

		#region Filename

		/// <summary>
		/// Only characters are tested: true when none is an invalid path or file-name character, so
		/// an empty string passes and length is not checked; null makes IsMatch throw.
		/// </summary>
		public static bool IsValidFilename(string path)
		{
			// maximum characters for a single file/directory name in windows: 260 characters

			Regex containsABadCharacter = new Regex("[" + Regex.Escape(new string(System.IO.Path.GetInvalidPathChars()) + new string(System.IO.Path.GetInvalidFileNameChars())) + "]");
			if (containsABadCharacter.IsMatch(path)) { return false; }

			return true;
		}

		#endregion

		/// <summary>
		/// Null on success, otherwise the caught exception, which is not logged here, unlike the
		/// reads.
		/// </summary>
		public static Exception TryWriteAllBytes(string path, byte[] bytes)
		{
			try
			{
				lock (lockStructure.TryGetLock(path))
				{
					System.IO.File.WriteAllBytes(path, bytes);
				}
			}
			catch (Exception ex)
			{
				return ex;
			}

			return null;
		}

		public static Exception TryWriteAllText(string path, string text)
		{
			try
			{
				// Encoding.UTF8.GetBytes writes no byte-order mark; a null text ends as a returned
				// exception.
				byte[] bytes = Encoding.UTF8.GetBytes(text);

				return TryWriteAllBytes(path, bytes);
			}
			catch (Exception ex)
			{
				return ex;
			}
		}

		/// <summary>
		/// Returns a byte[] on success or the exception, with only its message logged.
		/// </summary>
		public static object TryReadAllBytes(string path)
		{
			try
			{
				lock (lockStructure.TryGetLock(path))
				{
					return System.IO.File.ReadAllBytes(path);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				return ex;
			}
		}

		public static object TryReadAllText(string path)
		{
			var bytesOrError = TryReadAllBytes(path);

			if (bytesOrError is Exception)
				return bytesOrError;

			try
			{
				byte[] bytes = bytesOrError as byte[];

				// bytes is passed by ref, so the analyser can replace the array that is then
				// decoded.
				var otext = Parser.Analyser.Analyse_Bytes_MeineBOM(path, ref bytes);

				// Null comes back when the analyser finds no text or no encoding, so callers see
				// three outcomes: a string, null or an exception.
				if (otext.text == null)
					return null;

				if (otext.encoding != null)
				{
					return otext.encoding.GetString(bytes);
				}

				return null;
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				return ex;
			}
		}

		public static object TryReadAllLines(string path)
		{
			var bytesOrError = TryReadAllBytes(path);

			if (bytesOrError is Exception)
				return bytesOrError;

			try
			{
				byte[] bytes = bytesOrError as byte[];
				var otext = Parser.Analyser.Analyse_Bytes_MeineBOM(path, ref bytes);
				// Returns the analyser's text as produced, without the encoding check that
				// TryReadAllText applies.
				return otext.text;
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				return ex;
			}
		}

		#region Time

		public static DateTime? GetCreationTime(string path)
		{
			return GetDateTime(path, 0);
		}
		public static DateTime? GetLastAccessTime(string path)
		{
			return GetDateTime(path, 1);
		}
		public static DateTime? GetLastWriteTime(string path)
		{
			return GetDateTime(path, 2);
		}

		public static DateTime? GetCreationTimeUtc(string path)
		{
			return GetDateTime(path, 3);
		}
		public static DateTime? GetLastAccessTimeUtc(string path)
		{
			return GetDateTime(path, 4);
		}
		public static DateTime? GetLastWriteTimeUtc(string path)
		{
			return GetDateTime(path, 5);
		}

		/// <summary>
		/// Null when the file doesn't exist (a directory counts as missing), when the call throws,
		/// or for a code outside 0 to 5; GetLastWriteTimeUtc, for example, passes 5 and gets
		/// File.GetLastWriteTimeUtc.
		/// </summary>
		private static DateTime? GetDateTime(string path, int type)
		{
			try
			{
				if (System.IO.File.Exists(path))
				{
					switch (type)
					{
						case 0: return System.IO.File.GetCreationTime(path);
						case 1: return System.IO.File.GetLastAccessTime(path);
						case 2: return System.IO.File.GetLastWriteTime(path);

						case 3: return System.IO.File.GetCreationTimeUtc(path);
						case 4: return System.IO.File.GetLastAccessTimeUtc(path);
						case 5: return System.IO.File.GetLastWriteTimeUtc(path);
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex);
			}
			return null;
		}

		#endregion

		public static XElement TryXElementLoad(string filename)
		{
			try
			{
				// SetLineInfo keeps line and column numbers on the loaded nodes.
				return XElement.Load(filename, LoadOptions.SetLineInfo);
			}
			catch (System.Exception ex)
			{
				// On failure the message and filename go to the error channel and null is
				// returned; if sending throws, null is still returned.
				try
				{
					Telegram.ErrorChannel.SendData("ERR: XElement " + ex.Message + " - " + filename);
					return null;
				}
				catch
				{
					return null;
				}
			}
		}
	}
}
