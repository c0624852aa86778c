using log4net;
using LANRITRO.Base;
using LANRITRO.Devices.Can;
using LANRITRO.Devices.Plvc.Configuration;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using LANRITRO.IO.Network;
using LANRITRO.IO.Serial;

namespace LANRITRO.Devices.Plvc.Transmit.XModem
{
	/// <summary>
	/// Shared XModem logic for the controller; the CAN, network and serial subclasses add only
	/// their connection settings.
	/// </summary>
	public abstract class PlvcXModemBase
		: PlvcBase
	{
		#region Fields

		/// <summary>
		/// Fixed offset used with the timestamp helper when outgoing data is stamped.
		/// </summary>
		private static readonly uint DataAppToPlvcTimestampOffset = 104u;

		/// <summary>
		/// Reference instant that outgoing timestamps are measured from, kept in UTC.
		/// </summary>
		private static readonly DateTime DataAppToPlvcTimestampRelativeDateTime = new DateTime(1970, 1, 1, 0, 0, 0).ToUniversalTime();

		#endregion

		#region Properties

		// ReSharper disable once ConvertPropertyToExpressionBody
		// ReSharper disable once UnusedAutoPropertyAccessor.Local
		[SuppressMessage("Style", "IDE0027:Use expression body for accessors", Justification = "<Pending>")]
		public ConfigurationPlvc Configuration { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] protected set; }

		#endregion

		#region Constructors

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected PlvcXModemBase(ConfigurationPlvc configuration)
		{
		}

		#endregion

		#region Event handling

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessDataIn(object sender, EventArgs e)
		{
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessDataOut(object sender, EventArgs e)
		{
		}


		#region Helper methods

		/// <summary>
		/// Takes the current UTC time and a comparison instant so that callers fix both values;
		/// nothing is read from the clock here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static byte[] GetDataWithTimestamp(byte[] bytes, uint offset, DateTime dateTimeUtcNow, DateTime dateTimeUtcForComparison)
		{
			return null;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReportCommandWriteQueueSendDataLength(int length)
		{
		}


		#endregion

		#endregion

		#region Command handling

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessTimeout()
		{
		}


		/// <summary>
		/// Builds the ordered queue of datums for a file send; the actions are the callbacks each
		/// step uses to advance, repeat, cancel or finish.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Queue<Datum> GetSendFileDatums(byte[] bytes, int blocklength, List<int> validblocklengths, Action<EventArgs> actionprocessnext, Action<EventArgs> actionprocesscurrent, Action<EventArgs> actioncanceled, Action<EventArgs> actionfinished)
		{
			 return null;
		}


		#endregion

		#region Action handling

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionIgnore(EventArgs e)
		{
		}


		/// <summary>
		/// The event argument is optional so this can also be called directly, not just as a
		/// handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionProcessNext(EventArgs e = null)
		{
		}


		/// <summary>
		/// The event argument is optional so this can also be called directly, not just as a
		/// handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionProcessCurrent(EventArgs e = null)
		{
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionCanceled(EventArgs e)
		{
		}


		#region Sub (not public) actions

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionFinished(EventArgs e = null)
		{
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionSendCancel(EventArgs e = null)
		{
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionSendNegativeAcknowledgement(EventArgs e = null)
		{
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionDataReceived(EventArgs e)
		{
		}


		#endregion

		#endregion

		#region Helper methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetTransferDataAppToDeviceTotalLength(Dictionary<string, object> dict)
		{
			// Only entries whose datum name matches "data-app-to-device" (case-insensitive) count,
			// and each must hold a byte[] or the cast throws. Entries of 128 and 64 bytes give
			// 192; an empty dictionary gives 0.
			return dict
				.Sum(i => Datums[index: i.Key].ToString().ToLowerInvariant() == "data-app-to-device" ? ((byte[]) i.Value).Length : 0);
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetTransferDataAppToDeviceTotalLengthToDo(Queue<Datum> queueDatum)
		{
			return 0;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		[SuppressMessage("ReSharper", "UnusedMember.Local")]
		private void StoreInProtocolDataOut(Dictionary<string, object> dict)
		{
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StoreInProtocolDataIn(Dictionary<string, object> dict)
		{
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Publish(Dictionary<string, object> dict)
		{
		}


		#endregion
	}
}
