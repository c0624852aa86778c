namespace LANRITRO.VisualTool
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.IO.Compression;
	using System.Linq;
	using System.Security.Cryptography;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Windows;
	using System.Xml.Linq;
	using LANRITRO.UI;
	using SettingsManager = LANRITRO.VisualTool.Properties.Settings;

	/// <summary>
	/// Conversions of setting values.
	/// </summary>
	public static class CType
	{
		/// <summary>
		/// The value, else the replacement when the value is null (NS: null substitute).
		/// </summary>
		public static object NS(object value, object replacement) => value ?? replacement;
	}

	/// <summary>
	/// Encrypts the passwords of the access levels as they are stored in the settings (AES, Base64).
	/// While ExecuteWithRequiredWildcardMask is set, only a text that matches the mask (* any
	/// characters, ? one) is encrypted.
	/// </summary>
	public static class AesCrypt
	{
		private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes(typeof(AesCrypt).FullName));

		public static string ExecuteWithRequiredWildcardMask { get; set; }

		public static string Encrypt(string text)
		{
			if (ExecuteWithRequiredWildcardMask != null && !Regex.IsMatch(text ?? "", "^" + Regex.Escape(ExecuteWithRequiredWildcardMask).Replace(@"\*", ".*").Replace(@"\?", ".") + "$"))
				throw new ArgumentException(ExecuteWithRequiredWildcardMask, nameof(text));
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				return Convert.ToBase64String(aes.EncryptEcb(Encoding.UTF8.GetBytes(text ?? ""), PaddingMode.PKCS7));
			}
		}
	}

	/// <summary>
	/// The program's store of values by section, an XML file in the configuration directory
	/// (LanritroVtConfigurationDirectory\LanritroVtBaseName.store.xml): read when opened, written on Save.
	/// </summary>
	public class ConfigurationStore
	{
		public enum Mode { Read, ReadWrite }

		public static ConfigurationStore Default { get; } = new ConfigurationStore();

		private Mode mode;

		public StoreFile File { get; private set; }

		public static string Path => System.IO.Path.Combine(FileSystemManager.DefaultEnvironment.ConfigurationDirectory, SettingsManager.Default.LanritroVtBaseName + ".store.xml");

		public void Open(Mode mode)
		{
			this.mode = mode;
			File = new StoreFile(System.IO.File.Exists(Path) ? XElement.Load(Path) : new XElement("Store"));
		}

		public void Save()
		{
			if (mode != Mode.ReadWrite)
				throw new InvalidOperationException(Path);
			File.Root.Save(Path);
		}

		public void Close() => File = null;

		public class StoreFile
		{
			public StoreFile(XElement root) => Root = root;

			public XElement Root { get; }

			/// <summary>
			/// The section holds the values given, by key, in place of those it held.
			/// </summary>
			public void StoreValues(string section, Dictionary<string, object> values)
			{
				Root.Elements(section).Remove();
				Root.Add(new XElement(section, values.Select(p => new XElement("Value", new XAttribute("Key", p.Key), p.Value?.ToString()))));
			}
		}
	}

	/// <summary>
	/// The language of the program's own texts (its resources).
	/// </summary>
	public class ResxManager
	{
		public static ResxManager Default { get; } = new ResxManager();

		public string staticLanguage
		{
			get => LANRITRO.VisualTool.Resources.Main.Culture?.Name;
			set => LANRITRO.VisualTool.Resources.Main.Culture = LANRITRO.VisualTool.Properties.Resources.Culture = CultureInfo.GetCultureInfo(value);
		}
	}

	/// <summary>
	/// The language of the user interface: the UI manager's culture, which its screens follow.
	/// </summary>
	public class CultureManager
	{
		public static CultureManager Default { get; } = new CultureManager();

		public string staticLanguage
		{
			get => UiManager.Default.Culture.Name;
			set => UiManager.Default.Culture = CultureInfo.GetCultureInfo(value);
		}
	}

	/// <summary>
	/// Where the program keeps its files: the configuration directory (created when asked for)
	/// and the backup an unhandled exception saves.
	/// </summary>
	public class FileSystemManager
	{
		public static FileSystemManager DefaultEnvironment { get; } = new FileSystemManager();

		public string ConfigurationDirectory
		{
			get
			{
				string directory = System.Environment.ExpandEnvironmentVariables(SettingsManager.Default.LanritroVtConfigurationDirectory);
				Directory.CreateDirectory(directory);
				return directory;
			}
		}

		public string BackupFileName => System.IO.Path.Combine(ConfigurationDirectory, SettingsManager.Default.LanritroVtBaseName + ".backup.xml.gz");
	}

	public static class GZip
	{
		/// <summary>
		/// A stream that compresses what is written to it into the stream given, which it closes
		/// when it is closed.
		/// </summary>
		public static Stream Compress(Stream stream) => new GZipStream(stream, CompressionLevel.Optimal);
	}

	public static class BitsHelper
	{
		/// <summary>
		/// The bits of the bytes, each byte's most significant bit first.
		/// </summary>
		public static bool[] ToBits(byte[] bytes) => bytes.SelectMany(b => Enumerable.Range(0, 8).Select(i => (b & (0x80 >> i)) != 0)).ToArray();
	}

	public static class StringHelper
	{
		/// <summary>
		/// The bits as 0 and 1, a space after each byte (8 bits) unless compact.
		/// </summary>
		public static string ToString(bool[] bits, bool compact) =>
			string.Concat(bits.Select((b, i) => (b ? "1" : "0") + (!compact && i % 8 == 7 ? " " : ""))).TrimEnd();
	}

	/// <summary>
	/// The program's configuration as it starts: the store of an earlier version is taken over.
	/// </summary>
	public static class Configuration
	{
		/// <summary>
		/// Opens the store (reading it once checks it) and writes it back in the current form.
		/// </summary>
		public static void Migrate()
		{
			ConfigurationStore.Default.Open(ConfigurationStore.Mode.ReadWrite);
			ConfigurationStore.Default.Save();
			ConfigurationStore.Default.Close();
		}
	}
}

namespace LANRITRO.VisualTool.Processing
{
	using System.Windows;

	/// <summary>
	/// The data of the work in progress (the projects loaded), which an unhandled exception saves
	/// as backup; null while there is none.
	/// </summary>
	public class ProcessingManager
	{
		public static ProcessingManager DefaultEnvironment { get; } = new ProcessingManager();

		public object ExceptionData { get; set; }
	}

	/// <summary>
	/// A piece of work the program runs (Process).
	/// </summary>
	public interface IProcessor
	{
		void Execute();
	}

	public class Process
	{
		private readonly IProcessor processor;

		public Process(IProcessor processor) => this.processor = processor;

		public void Start() => processor.Execute();
	}

	/// <summary>
	/// Starts the program anew, with the argument "restarted", and ends this instance.
	/// </summary>
	public class RestartApplication : IProcessor
	{
		public static RestartApplication Construct() => new RestartApplication();

		public void Execute()
		{
			System.Diagnostics.Process.Start(System.Environment.ProcessPath, "restarted");
			Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
		}
	}
}
