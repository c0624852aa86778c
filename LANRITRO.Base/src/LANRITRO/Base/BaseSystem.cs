using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITRO.Base
{
	/// <summary>
	/// The system the program runs on, as the system screen shows it: each fact of
	/// SystemInformation is one description (a dictionary with its block, name and value), keyed
	/// by its offset.
	/// </summary>
	public static class BaseSystem
	{
		/// <summary>
		/// The fields of a description: the block it is shown under, its name and its value.
		/// </summary>
		public const string ARCHIVE_FIELD_BLOCK = "Block";
		public const string ARCHIVE_FIELD_NAME = "Name";
		public const string ARCHIVE_FIELD_VALUE = "Value";

		private static readonly (string Block, string Name, Func<object> Value)[] facts =
		{
			("Computer", nameof(SystemInformation.ComputerName), () => SystemInformation.ComputerName),
			("Computer", nameof(SystemInformation.DNSHostName), () => SystemInformation.DNSHostName),
			("Computer", nameof(SystemInformation.OSVersion), () => SystemInformation.OSVersion),
			("Computer", nameof(SystemInformation.ServicePack), () => SystemInformation.ServicePack),
			("Computer", nameof(SystemInformation.ProcessorCount), () => SystemInformation.ProcessorCount),
			("Computer", nameof(SystemInformation.PageSize), () => SystemInformation.PageSize),
			("User", nameof(SystemInformation.UserName), () => SystemInformation.UserName),
			("User", nameof(SystemInformation.UICulture), () => SystemInformation.UICulture),
			("Program", nameof(SystemInformation.Path), () => SystemInformation.Path),
			("Program", nameof(SystemInformation.IsOsWow64), () => SystemInformation.IsOsWow64),
		};

		/// <summary>
		/// "Name: value" of the fact at the offset; offset 0 is the computer's name.
		/// </summary>
		public static string PROJECTOFFSETDESC(int offset)
		{
			return $"{facts[offset].Name}: {facts[offset].Value()}";
		}

		public static Dictionary<string, object> ARCHIVEOFFSETDESC()
		{
			return Describe(facts.Select(f => (f.Block, f.Name, f.Value())));
		}

		/// <summary>
		/// One description per item, keyed by its offset ("0", "1", ...).
		/// </summary>
		public static Dictionary<string, object> Describe(IEnumerable<(string Block, string Name, object Value)> items)
		{
			return items.Select((item, offset) => (item, offset)).ToDictionary(p => p.offset.ToString(), p => (object)new Dictionary<string, object>
			{
				{ ARCHIVE_FIELD_BLOCK, p.item.Block },
				{ ARCHIVE_FIELD_NAME, p.item.Name },
				{ ARCHIVE_FIELD_VALUE, p.item.Value },
			});
		}
	}

	/// <summary>
	/// The devices of the program: the objects whose worker threads run (StackInfo).
	/// </summary>
	public static class BaseDevices
	{
		public static List<T> GET<T>()
		{
			return StackInfo.GetThreads().OfType<TaskWrapper>().Select(t => t.Owner).OfType<T>().Distinct().ToList();
		}

		/// <summary>
		/// The resources in use: each running worker in the block of its type, with its thread's
		/// name and state.
		/// </summary>
		public static Dictionary<string, object> ARCHIVEOFFSETDESC()
		{
			return BaseSystem.Describe(StackInfo.GetThreads().OfType<TaskWrapper>().Select(t => (t.Owner.GetType().Name, t.Thread.Name, (object)t.Thread.ThreadState)));
		}
	}
}
