/*
 * Decides whether the components in this assembly may run, with separate paths for design time,
 * for COM hosts and for ordinary runtime use. At runtime CheckLicense detects the hosting
 * environment from loaded assembly names, searches embedded ".licenses" resources for a serialized
 * key, and passes the key to EvaluateLicenseKey, which either sets the shared isLicensed flag,
 * notifies the user, or throws. For COM hosts a ".license" file next to the executable pairs a
 * SHA-1 of the host's first bytes with a key. Notify writes every message to the event log but
 * rate-limits dialogs and web alerts through the shared lastNotification timestamp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Briderix.Internal;

namespace Encryption
{
	internal class LicenseHelper
	{
		/// <summary>
		/// Only this many leading bytes of the host executable are hashed, so a COM license file
		/// stays valid while those bytes are unchanged.
		/// </summary>
		private const int HashedByteCount = 50000;

		/// <summary>
		/// Milliseconds, because it is assigned to a Windows Forms Timer.Interval; one reminder per
		/// minute.
		/// </summary>
		private const int ReminderInterval = 60000;

		private const string ContactText = "\r\nPlease contact Briderix (vendor.example or 555-0100)\r\nfor support and licensing.";

		/// <summary>
		/// Set once by StartReminder and re-shown on every timer tick.
		/// </summary>
		private static string reminderMessage;

		private static Timer reminderTimer;

		/// <summary>
		/// Starts at DateTime.MinValue, so the first Notify call always passes the five-minute
		/// throttle.
		/// </summary>
		private static DateTime lastNotification;

		/// <summary>
		/// Shared by the whole AppDomain; once set, CheckLicense skips runtime validation, and no
		/// shown code clears it.
		/// </summary>
		internal static bool isLicensed = false;

		/// <summary>
		/// Entry point for licensed types; design-time checks are repeated on every call because
		/// the isLicensed shortcut is only consulted at runtime.
		/// </summary>
		internal static void CheckLicense(Type type)
		{
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			{
				LicenseHelper.CheckDesignTimeLicense(type);
				return;
			}
			if (LicenseHelper.isLicensed)
			{
				return;
			}
			// Either sets isLicensed, shows or logs a notice, or throws a LicenseException or
			// LicenseFailure back to the caller.
			LicenseHelper.ValidateRuntimeLicense(type);
		}

		/// <summary>
		/// Every path returns true, so design time is never blocked; the branches only decide
		/// whether to save a key, write a COM license file or start a reminder.
		/// </summary>
		private static bool CheckDesignTimeLicense(Type type)
		{
			// When an assembly whose full name starts with "lc," is loaded, a runtime key is
			// stored in the current license context so it ends up embedded in the consuming
			// application.
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.FullName.ToLower().StartsWith("lc,"))
				{
					LicenseHelper.SaveDesignTimeKey();
					return true;
				}
			}
			if (Process.GetCurrentProcess().ProcessName.ToLower().Equals("devenv"))
			{
				return true;
			}
			if (Process.GetCurrentProcess().ProcessName.ToLower().Equals("vb6"))
			{
				return true;
			}
			// A valid COM license file for the current host ends the check without further action.
			if (LicenseHelper.CheckComLicenseFile(type))
			{
				return true;
			}
			// With a license resource present, the host gets a fresh COM license file; without
			// one, the user is reminded every minute to generate one.
			if (LicenseHelper.HasLicenseResource())
			{
				LicenseHelper.WriteComLicenseFile(Process.GetCurrentProcess().MainModule.FileName);
			}
			else
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendLine(LicenseHelper.Thankyou);
				stringBuilder.Append(string.Concat(new string[]
				{
					"COM license file [",
					Path.GetFileName(LicenseHelper.GetComLicenseFilePath()),
					"] not found.\r\n\r\nPlease run: <BriderixComLC.exe ",
					Path.GetFileName(LicenseHelper.GetAssemblyPath(Assembly.GetExecutingAssembly())),
					" ",
					Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName),
					">\r\nand deploy the generated license file with your application.\r\n\r\nTrial licenses are valid for 7 days."
				}));
				LicenseHelper.StartReminder(stringBuilder.ToString());
			}
			return true;
		}

		/// <summary>
		/// Returns the first match in assembly load order, so one loaded assembly decides the
		/// result; AppRun is the fallback when nothing matches.
		/// </summary>
		private static LicenseHelper.Environment DetectEnvironment()
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				string toLower = assembly.FullName.ToLower();

				if (toLower.StartsWith("vshost"))
				{
					return LicenseHelper.Environment.AppDev;
				}
				if (toLower.StartsWith("webdev.webhost"))
				{
					return LicenseHelper.Environment.WebDev;
				}
				if (toLower.StartsWith("app_web") || toLower.StartsWith("app_code") || toLower.StartsWith("system.web.services"))
				{
					return LicenseHelper.Environment.WebRun;
				}
				if (toLower.StartsWith("powershell_ise") || toLower.StartsWith("microsoft.powershell.consolehost"))
				{
					return LicenseHelper.Environment.PowerShell;
				}
				if (toLower.StartsWith("microsoft.visualstudio.qualitytools.") || toLower.StartsWith("nunit.core"))
				{
					return LicenseHelper.Environment.Test;
				}
			}
			return LicenseHelper.Environment.AppRun;
		}

		private static void SaveDesignTimeKey()
		{
			LicenseManager.CurrentContext.SetSavedLicenseKey(typeof(LicenseMarker), LicenseHelper.CreateRuntimeLicenseKey());
		}

		/// <summary>
		/// Search and evaluation are split so EvaluateLicenseKey can also be reused by the COM path
		/// with its own key and source name.
		/// </summary>
		private static void ValidateRuntimeLicense(Type type)
		{
			LicenseHelper.Environment environment = LicenseHelper.DetectEnvironment();
			bool foundInOtherAssembly = false;
			string sourceName = string.Empty;
			string text = LicenseHelper.FindLicenseKey(type, environment, ref foundInOtherAssembly, ref sourceName);
			LicenseHelper.EvaluateLicenseKey(text, type, environment, foundInOtherAssembly, sourceName);
		}

		/// <summary>
		/// Returns the first key found in any license stream of the assembly, or null; any
		/// exception, including a stream that does not hold the expected Hashtable, abandons the
		/// rest of this assembly's streams and yields null.
		/// </summary>
		private static string FindLicenseKeyInAssembly(Type type, Assembly assembly, ref string sourceName)
		{
			string result;
			try
			{
				FileInfo fileInfo = new FileInfo(LicenseHelper.GetAssemblyPath(assembly));
				foreach (Stream stream in LicenseHelper.GetLicenseStreams(fileInfo.Name, assembly))
				{
					// Set as soon as a license stream exists, even if it holds no matching key, so
					// the name may refer to an assembly without a key.
					sourceName = fileInfo.Name;
					string text = LicenseHelper.ReadLicenseKey(type, fileInfo.Name, stream);
					if (text != null)
					{
						return text;
					}
				}
			}
			catch
			{
			}
			result = null;
			return result;
		}

		/// <summary>
		/// Scans in AppDomain order and stops at the first assembly that yields a key.
		/// </summary>
		private static string FindLicenseKeyInLoadedAssemblies(Type type, ref string sourceName)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				string text = LicenseHelper.FindLicenseKeyInAssembly(type, assembly, ref sourceName);
				if (text != null)
				{
					return text;
				}
			}
			return null;
		}

		/// <summary>
		/// The timer must be assigned before the direct OnReminderTick call, because that handler
		/// stops and restarts it; the direct call shows the first reminder at once.
		/// </summary>
		private static void StartReminder(string message)
		{
			LicenseHelper.reminderMessage = message;
			LicenseHelper.reminderTimer = new Timer();
			LicenseHelper.reminderTimer.Tick += new EventHandler(LicenseHelper.OnReminderTick);
			LicenseHelper.reminderTimer.Interval = ReminderInterval;
			LicenseHelper.OnReminderTick(null, null);
		}

		/// <summary>
		/// Stopping during Notify means the next minute is counted from when the (possibly modal)
		/// notification returns, not from the previous tick.
		/// </summary>
		private static void OnReminderTick(object sender, EventArgs e)
		{
			LicenseHelper.reminderTimer.Stop();
			LicenseHelper.Notify(LicenseHelper.reminderMessage, LicenseHelper.Environment.Com, EventLogEntryType.Error);
			LicenseHelper.reminderTimer.Start();
		}

		/// <summary>
		/// Expects three lines: a description, a base64 SHA-1 of the host's first HashedByteCount
		/// bytes, and the license key. A missing or unreadable file returns false; a hash mismatch
		/// deletes the file and returns false.
		/// </summary>
		private static bool CheckComLicenseFile(Type type)
		{
			string licenseKey;
			try
			{
				StreamReader streamReader = new StreamReader(new FileStream(LicenseHelper.GetComLicenseFilePath(), FileMode.Open));
				BinaryReader binaryReader = new BinaryReader(new FileStream(Process.GetCurrentProcess().MainModule.FileName, FileMode.Open, FileAccess.Read));
				SHA1 sha1 = new SHA1CryptoServiceProvider();
				// Hashing the host's leading bytes ties the license file to that one executable.
				byte[] array = sha1.ComputeHash(binaryReader.ReadBytes(HashedByteCount));
				binaryReader.Close();
				streamReader.ReadLine();
				byte[] array2 = Convert.FromBase64String(streamReader.ReadLine());
				licenseKey = streamReader.ReadLine();
				streamReader.Close();
				// Comparing byte by byte against the stored hash; the first differing byte marks
				// the file as belonging to a different or changed executable.
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i] != array2[i])
					{
						File.Delete(LicenseHelper.GetComLicenseFilePath());
						StringBuilder stringBuilder = new StringBuilder();
						stringBuilder.Append("COM license file [" + Path.GetFileName(LicenseHelper.GetComLicenseFilePath()) + "] out of date.\r\n\r\nIt has been removed.");
						LicenseHelper.Notify(stringBuilder.ToString(), LicenseHelper.Environment.Com, EventLogEntryType.Information);
						return false;
					}
				}
			}
			catch
			{
				return false;
			}
			try
			{
				// Evaluated as Com, so a missing key is silently accepted and an expired trial
				// tells the user to regenerate the file.
				LicenseHelper.EvaluateLicenseKey(licenseKey, type, LicenseHelper.Environment.Com, false, Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName));
				return true;
			}
			catch
			{
				// Any evaluation failure, such as an expired trial, removes the file so the next
				// design-time check can write a new one.
				File.Delete(LicenseHelper.GetComLicenseFilePath());
				return false;
			}
		}

		/// <summary>
		/// Writes the format that CheckComLicenseFile reads back and returns the path written.
		/// </summary>
		private static string WriteComLicenseFile(string executablePath)
		{
			SHA1 sha1 = new SHA1CryptoServiceProvider();
			BinaryReader binaryReader = new BinaryReader(new FileStream(executablePath, FileMode.Open, FileAccess.Read));
			byte[] array = sha1.ComputeHash(binaryReader.ReadBytes(HashedByteCount));
			binaryReader.Close();
			StreamWriter streamWriter = new StreamWriter(new FileStream(LicenseHelper.GetComLicenseFilePathFor(executablePath), FileMode.Create));
			string text = LicenseHelper.CreateRuntimeLicenseKey();
			// Keys starting with "T" come from the trial branch of CreateRuntimeLicenseKey, so
			// only the description line differs.
			if (text.StartsWith("T"))
			{
				streamWriter.WriteLine(LicenseHelper.GetProductVersionName() + " COM interface trial license for " + Path.GetFileName(executablePath));
			}
			else
			{
				streamWriter.WriteLine(LicenseHelper.GetProductVersionName() + " COM interface runtime license for " + Path.GetFileName(executablePath));
			}
			streamWriter.WriteLine(Convert.ToBase64String(array));
			streamWriter.WriteLine(text);
			streamWriter.Close();
			return LicenseHelper.GetComLicenseFilePathFor(executablePath);
		}

		/// <summary>
		/// Builds "&lt;host directory&gt;\&lt;this assembly's name&gt;.&lt;process
		/// name&gt;.license"; for example host C:\App\host.exe and assembly Briderix.dll give
		/// C:\App\Briderix.host.license.
		/// </summary>
		private static string GetComLicenseFilePath()
		{
			string directoryName = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
			string processName = Process.GetCurrentProcess().ProcessName;
			string fileName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);
			return Path.ChangeExtension(directoryName + "\\" + fileName, processName + ".license");
		}

		/// <summary>
		/// Same shape as GetComLicenseFilePath, but derived from a given executable path, using its
		/// file name without extension.
		/// </summary>
		private static string GetComLicenseFilePathFor(string executablePath)
		{
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(executablePath);
			string fileName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);
			return Path.ChangeExtension(Path.GetDirectoryName(executablePath) + "\\" + fileName, fileNameWithoutExtension + ".license");
		}

		/// <summary>
		/// The serialized resource is an object array whose second element is a Hashtable of
		/// license keys; the first entry whose name contains LicenseMarker's full name, compared
		/// case-insensitively, supplies the key.
		/// </summary>
		private static string ReadLicenseKey(Type type, string resourceName, Stream stream)
		{
			object[] array = new BinaryFormatter().Deserialize(stream) as object[];
			if (!(array[1] is Hashtable))
			{
				throw new LicenseException(type, null, "Serialized license is not a Hashtable.");
			}
			Hashtable hashtable = array[1] as Hashtable;
			foreach (string text in hashtable.Keys)
			{
				if (text.ToUpper().Contains(typeof(LicenseMarker).FullName.ToUpper()))
				{
					return hashtable[text] as string;
				}
			}
			return null;
		}

		/// <summary>
		/// Lookup order: entry assembly, then for web, test and PowerShell hosts all loaded
		/// assemblies as if local, then all loaded assemblies for any host, marking that last kind
		/// of hit as found elsewhere.
		/// </summary>
		private static string FindLicenseKey(Type type, LicenseHelper.Environment environment, ref bool foundInOtherAssembly, ref string sourceName)
		{
			string text = null;
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			// No entry assembly exists, for example, when managed code is hosted from unmanaged
			// code.
			if (entryAssembly != null)
			{
				text = LicenseHelper.FindLicenseKeyInAssembly(type, entryAssembly, ref sourceName);
			}
			if (text == null)
			{
				switch (environment)
				{
					case LicenseHelper.Environment.WebDev:
					case LicenseHelper.Environment.WebRun:
					case LicenseHelper.Environment.Test:
					case LicenseHelper.Environment.PowerShell:
						text = LicenseHelper.FindLicenseKeyInLoadedAssemblies(type, ref sourceName);
						break;
				}
			}
			if (text == null)
			{
				text = LicenseHelper.FindLicenseKeyInLoadedAssemblies(type, ref sourceName);
				if (text != null)
				{
					// Tells EvaluateLicenseKey that the key belongs to another application, which
					// needs a plugin-capable license.
					foundInOtherAssembly = true;
				}
			}
			return text;
		}

		/// <summary>
		/// The event log entry is written every time; only the visible part is throttled to once
		/// per five minutes.
		/// </summary>
		private static void Notify(string message, LicenseHelper.Environment environment, EventLogEntryType entryType)
		{
			LicenseHelper.WriteEventLog(message, entryType);
			TimeSpan timeSpan = DateTime.Now.Subtract(LicenseHelper.lastNotification);
			if (timeSpan.TotalMinutes > 5.0)
			{
				LicenseHelper.lastNotification = DateTime.Now;
				// Web requests get a script alert in the page instead of a dialog on the server.
				if (environment == LicenseHelper.Environment.WebRun)
				{
					LicenseHelper.ShowWebAlert(message);
					return;
				}
				// Service processes and web service hosts get no dialog, only the event log entry.
				if (!LicenseHelper.IsServiceProcess())
				{
					if (entryType == EventLogEntryType.Error)
					{
						LicenseHelper.ShowMessage(message, MessageBoxIcon.Hand);
						return;
					}
					if (entryType == EventLogEntryType.Warning)
					{
						LicenseHelper.ShowMessage(message, MessageBoxIcon.Exclamation);
						return;
					}
					LicenseHelper.ShowMessage(message, MessageBoxIcon.Asterisk);
				}
			}
		}

		/// <summary>
		/// Detects services by loaded assembly names rather than by asking the process.
		/// </summary>
		private static bool IsServiceProcess()
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				string toLower = assembly.FullName.ToLower();
				if (toLower.StartsWith("system.serviceprocess") || toLower.StartsWith("system.web.services"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Resolves System.Web types by name through reflection, so this assembly needs no
		/// compile-time reference to System.Web.
		/// </summary>
		private static void ShowWebAlert(string message)
		{
			Type type = Type.GetType("System.Web.X, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a".Replace("X", "HttpContext"));
			Type type2 = Type.GetType("System.Web.X, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a".Replace("X", "HttpRequest"));
			Type type3 = Type.GetType("System.Web.X, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a".Replace("X", "HttpResponse"));
			object target = type.InvokeMember("Current", BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.Public, null, null, null);
			object target2 = type.InvokeMember("Request", BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public, null, target, null);
			object target3 = type.InvokeMember("Response", BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public, null, target, null);
			Uri uri = type2.InvokeMember("Url", BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public, null, target2, null) as Uri;
			// Web service responses are not HTML pages, so .asmx requests are logged as a warning
			// instead of getting a script.
			if (uri.AbsolutePath.ToLower().Contains(".asmx"))
			{
				LicenseHelper.WriteEventLog(message, EventLogEntryType.Warning);
				return;
			}
			// Single quotes and CRLF pairs are escaped so the message fits inside the JavaScript
			// string literal.
			type3.InvokeMember("Write", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, target3, new object[]
			{
				"<script language='javascript'>alert('" + message.Replace("'", "\\'").Replace("\r\n", "\\r\\n") + "');</script>"
			});
		}

		/// <summary>
		/// Falls back to the ".NET Runtime" source with event id 1000 if the component's own source
		/// cannot be written, and ignores failure of both.
		/// </summary>
		private static void WriteEventLog(string message, EventLogEntryType entryType)
		{
			try
			{
				EventLog.WriteEntry("Briderix Components", message, entryType);
			}
			catch
			{
				try
				{
					EventLog.WriteEntry(".NET Runtime", message, entryType, 1000);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The dialog is captioned with the product name and major.minor version.
		/// </summary>
		private static void ShowMessage(string message, MessageBoxIcon icon)
		{
			MessageBox.Show(message, LicenseHelper.GetProductVersionName(), MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
		}

		/// <summary>
		/// Returns the key from the assembly's LicenseProduct when one can be constructed;
		/// otherwise activates a trial, shows a dialog and logs it.
		/// </summary>
		private static string CreateRuntimeLicenseKey()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(LicenseHelper.Thankyou);
			string result;
			try
			{
				LicenseProduct licenseProduct = new LicenseProduct(Assembly.GetExecutingAssembly());
				stringBuilder.Append(string.Concat(new string[]
				{
					"License key added as a licensed resource on ",
					DateTime.Now.ToString(),
					"."
				}));
				LicenseHelper.WriteEventLog(stringBuilder.ToString(), EventLogEntryType.Information);
				result = licenseProduct.LicenseKey;
			}
			catch
			{
				stringBuilder.AppendLine("A new 7-day runtime trial license is active.");
				stringBuilder.Append(ContactText);
				LicenseHelper.ShowMessage(stringBuilder.ToString(), MessageBoxIcon.Asterisk);
				stringBuilder = new StringBuilder();
				stringBuilder.AppendLine(LicenseHelper.Thankyou);
				stringBuilder.AppendLine("A free 7-day trial license was activated on " + DateTime.Now.ToString() + ".");
				stringBuilder.AppendLine("It will expire on " + DateTime.Now.AddDays(7.0).ToString() + ".");
				stringBuilder.Append(ContactText);
				LicenseHelper.WriteEventLog(stringBuilder.ToString(), EventLogEntryType.Information);
				// Trial keys are "T" followed by the expiry instant in ticks, seven days from now;
				// EvaluateLicenseKey parses them back with Convert.ToInt64.
				result = "T" + DateTime.Now.AddDays(7.0).Ticks.ToString();
			}
			return result;
		}

		private static string Thankyou
		{
			get
			{
				return "Thank you for using " + LicenseHelper.GetProductVersionName() + ".";
			}
		}

		/// <summary>
		/// True exactly when a LicenseProduct can be constructed from this assembly without
		/// throwing.
		/// </summary>
		private static bool HasLicenseResource()
		{
			bool result;
			try
			{
				new LicenseProduct(Assembly.GetExecutingAssembly());
				result = true;
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// With no key: Com does nothing, PowerShell without a license resource gets a trial notice
		/// and is licensed, and other hosts are told to add licenses.licx, as a notice if a license
		/// resource exists or as a thrown LicenseException otherwise.
		/// </summary>
		private static void EvaluateLicenseKey(string licenseKey, Type type, LicenseHelper.Environment environment, bool foundInOtherAssembly, string sourceName)
		{
			if (licenseKey == null)
			{
				switch (environment)
				{
					// No error is raised for COM hosts, but isLicensed stays false, so the check
					// repeats on later calls.
					case LicenseHelper.Environment.Com:
						break;
					// If a license resource does exist, the switch simply ends without setting
					// isLicensed or notifying.
					case LicenseHelper.Environment.PowerShell:
						if (!LicenseHelper.HasLicenseResource())
						{
							StringBuilder stringBuilder = new StringBuilder();
							stringBuilder.AppendLine(LicenseHelper.Thankyou);
							stringBuilder.AppendLine("A free 30-day PowerShell trial development license is in use.");
							stringBuilder.Append(ContactText);
							LicenseHelper.ShowMessage(stringBuilder.ToString(), MessageBoxIcon.Asterisk);
							LicenseHelper.isLicensed = true;
							return;
						}
						break;
					default:
						{
							StringBuilder stringBuilder2 = new StringBuilder();
							stringBuilder2.AppendLine(LicenseHelper.GetLicensedTypeName(type));
							stringBuilder2.Append("is missing from your project's 'licenses.licx' file. ");
							stringBuilder2.Append("If your project does not already include this file, add a new text ");
							stringBuilder2.Append("file named 'licenses.licx' to your PROJECT (not the Solution) and ");
							stringBuilder2.Append("ensure the 'Build Action' is set to 'Embedded Resource'. ");
							stringBuilder2.Append("Then add the line shown at top (without the quotes) and rebuild all. ");
							stringBuilder2.Append("Refer to the \"Licensing and Trial Operation\" section of the documentation for further assistance.");
							if (LicenseHelper.HasLicenseResource())
							{
								LicenseHelper.Notify(stringBuilder2.ToString(), environment, EventLogEntryType.Information);
								return;
							}
							throw new LicenseException(type, null, stringBuilder2.ToString());
						}
				}
			}
			else
			{
				if (licenseKey.StartsWith("T"))
				{
					// The digits after "T" are the expiry instant in ticks.
					DateTime dateTime = new DateTime(Convert.ToInt64(licenseKey.Substring(1)));
					TimeSpan timeSpan = dateTime.Subtract(DateTime.Now);
					// Negative means expired; more than 8 days ahead is also rejected because a
					// freshly issued key is at most 7 days out.
					if (timeSpan.TotalDays < 0.0 || timeSpan.TotalDays > 8.0)
					{
						StringBuilder stringBuilder3 = new StringBuilder();
						stringBuilder3.AppendLine(LicenseHelper.Thankyou);
						stringBuilder3.AppendLine("Your free 7-day trial period has expired.");
						if (environment == LicenseHelper.Environment.Com)
						{
							stringBuilder3.AppendLine("To reset the 7-day trial period, use BriderixComLC.exe to generate a new license file.");
						}
						else
						{
							stringBuilder3.AppendLine("You can rebuild " + sourceName + " to reset the trial period.");
						}
						stringBuilder3.Append(ContactText);
						LicenseHelper.Notify(stringBuilder3.ToString(), environment, EventLogEntryType.Error);
						throw new LicenseException(type, null, stringBuilder3.ToString());
					}
					// Days counts whole days, so 2.6 days remaining gives 2 and shows "2.6 days
					// remain" as a warning.
					if (timeSpan.Days < 3)
					{
						// Only development hosts are marked licensed here; elsewhere the warning
						// path leaves isLicensed false so the check and its throttled notice
						// repeat.
						if (environment == LicenseHelper.Environment.WebDev || environment == LicenseHelper.Environment.AppDev)
						{
							LicenseHelper.isLicensed = true;
						}
						StringBuilder stringBuilder4 = new StringBuilder();
						stringBuilder4.AppendLine(LicenseHelper.Thankyou);
						stringBuilder4.AppendLine(timeSpan.TotalDays.ToString("F1") + " days remain in this free trial period.");
						LicenseHelper.Notify(stringBuilder4.ToString(), environment, EventLogEntryType.Warning);
						return;
					}
					// Three or more whole days left: licensed without any notice.
					LicenseHelper.isLicensed = true;
					return;
				}
				else
				{
					// The constructor throws for malformed keys or a wrong product, version or
					// hash, and that exception propagates to the caller.
					ProductLicense productLicense = new ProductLicense(licenseKey);
					// A key taken from another application's resources is only accepted without
					// complaint if it is a plugin license.
					if (foundInOtherAssembly && !productLicense.IsPlugin)
					{
						string text;
						Assembly entryAssembly = Assembly.GetEntryAssembly();
						if (entryAssembly == null)
						{
							text = string.Concat(new string[]
							{
								"The developer license found in '",
								sourceName,
								"' is not an Extended Developer License, which is required to distribute ",
								LicenseHelper.GetProductVersionName(),
								" with 3rd party applications."
							});
						}
						else
						{
							FileInfo fileInfo = new FileInfo(LicenseHelper.GetAssemblyPath(entryAssembly));
							text = string.Concat(new string[]
							{
								LicenseHelper.GetProductVersionName(),
								": An Extended Developer License is required to distribute this product with a development tool. Consider licensing ",
								fileInfo.Name,
								" by adding '",
								LicenseHelper.GetLicensedTypeName(type),
								"' to that project's licenses.licx. See the documentation under 'Licensing and Trial Operation.'"
							});
						}
						// With a license resource present the problem is only reported; without
						// one, loading fails.
						if (LicenseHelper.HasLicenseResource())
						{
							LicenseHelper.Notify(text, environment, EventLogEntryType.Information);
						}
						else
						{
							throw new LicenseFailure(text);
						}
					}
					// Reached after all non-trial checks, including the reported-only case above.
					LicenseHelper.isLicensed = true;
					return;
				}
			}
		}

		/// <summary>
		/// Produces the licenses.licx line users are told to add, for example 'Namespace.Type,
		/// Briderix' for Briderix.dll; the last four characters of the file name are dropped as the
		/// extension.
		/// </summary>
		internal static string GetLicensedTypeName(Type type)
		{
			FileInfo fileInfo = new FileInfo(LicenseHelper.GetAssemblyPath(Assembly.GetExecutingAssembly()));
			return string.Concat(new string[]
			{
				"'",
				type.FullName,
				", ",
				fileInfo.Name.Substring(0, fileInfo.Name.Length - 4),
				"'"
			});
		}

		/// <summary>
		/// Product attribute plus major.minor version, for example "Product 2.5".
		/// </summary>
		internal static string GetProductVersionName()
		{
			AssemblyProductAttribute assemblyProductAttribute = (AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute));
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			return assemblyProductAttribute.Product + " " + version.Major + "." + version.Minor;
		}

		/// <summary>
		/// EscapedCodeBase is a URI, so it is converted to a local file path.
		/// </summary>
		internal static string GetAssemblyPath(Assembly assembly)
		{
			return new Uri(assembly.EscapedCodeBase).LocalPath;
		}

		/// <summary>
		/// ProductLicense requires the key's product code to start with this assembly configuration
		/// value.
		/// </summary>
		internal static string GetBuildConfiguration()
		{
			AssemblyConfigurationAttribute assemblyConfigurationAttribute = (AssemblyConfigurationAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyConfigurationAttribute));
			return assemblyConfigurationAttribute.Configuration;
		}

		/// <summary>
		/// Loads the assembly from disk with LoadFrom before reading its resources.
		/// </summary>
		private static List<Stream> GetLicenseStreams(FileInfo fileInfo)
		{
			return LicenseHelper.GetLicenseStreams(fileInfo.Name, Assembly.LoadFrom(fileInfo.FullName));
		}

		/// <summary>
		/// Collects every resource whose name ends in ".LICENSES", case-insensitively; errors are
		/// swallowed and whatever was collected is returned.
		/// </summary>
		internal static List<Stream> GetLicenseStreams(string name, Assembly assembly)
		{
			List<Stream> list = new List<Stream>();
			try
			{
				string[] manifestResourceNames = assembly.GetManifestResourceNames();
				foreach (string text in manifestResourceNames)
				{
					if (text.ToUpper().EndsWith(".LICENSES"))
					{
						list.Add(assembly.GetManifestResourceStream(text));
					}
				}
			}
			catch
			{
			}
			return list;
		}

		/// <summary>
		/// Reads the computer name through reflection, hashes it, and packs the first four hash
		/// bytes big-endian, so bytes 0x12, 0x34, 0x56, 0x78 give 0x12345678.
		/// </summary>
		internal static uint GetMachineHash()
		{
			try
			{
				Type type = Type.GetType("System.Windows.Forms.SystemInformation, System.Windows.Forms, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
				if (null == type)
				{
					throw new ApplicationException("Could not load: System.Windows.Forms.SystemInformation, System.Windows.Forms, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
				}
				object target = type.InvokeMember("ComputerName", BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.Public, null, null, null);
				byte[] array = HashAlgorithm.Create().ComputeHash(Encoding.Default.GetBytes(target as string));
				return ((uint)array[0] << 24) + ((uint)array[1] << 16) + ((uint)array[2] << 8) + array[3];
			}
			catch
			{
			}
			// Returned whenever any step above throws.
			return 123456789u;
		}

		/// <summary>
		/// Hosting contexts that steer key lookup, evaluation and how notices are shown.
		/// </summary>
		private enum Environment
		{
			LicDev,

			AppDev,

			AppRun,

			WebDev,

			WebRun,

			Test,

			CF,

			PowerShell,

			Com
		}
	}
}
