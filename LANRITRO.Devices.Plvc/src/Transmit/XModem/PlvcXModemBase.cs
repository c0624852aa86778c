using log4net;
using LANRITRO.Base;
using LANRITRO.Devices.Plvc.Configuration;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using LANRITRO.IO;
using LANRITRO.IO.Protocols;
using LANRITRO.IO.Protocols.XModem;
using static LANRITRO.Devices.Plvc.Transmit.XModem.Datum;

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
		private static readonly DateTime DataAppToPlvcTimestampRelativeDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Data blocks carry this many bytes; a shorter last block is filled with SUB (0x1A).
		/// </summary>
		private static readonly int BlockLength = FrameBlock.TransferSizeStd;

		private static readonly byte Fill = 0x1A;

		private static readonly ILog log = LogManager.GetLogger(typeof(PlvcXModemBase));

		/// <summary>
		/// The frames still to send, and the one sent last, waiting for its answer.
		/// </summary>
		private Queue<Datum> queueDatum = new Queue<Datum>();

		private Datum datumCurrent;

		private int transferDataAppToDeviceTotalLength;

		/// <summary>
		/// The block of a read arriving.
		/// </summary>
		private readonly List<byte> block = new List<byte>();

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
			Configuration = configuration;
			SetConfiguration(configuration);
			Type = Key.ProtocolType.XModem;
			Protocol = new ProtocolBase();
		}

		#endregion

		#region Event handling

		/// <summary>
		/// Each byte from the controller answers the frame sent last: ACK, NAK, CAN, EOT or STX
		/// run that frame's reaction; anything else, and every byte while no frame waits for its
		/// answer, is data. During a read (the frame sent last STX, ACK or NAK) a block runs from
		/// SOH over its length.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessDataIn(object sender, EventArgs e)
		{
			byte[] bytes = (e as EventArgsDataInOut)?.Data;
			if (bytes == null)
				return;
			OnMessageCounterRxChanged();
			foreach (byte b in bytes)
			{
				ResponseType responseType = GetResponseType(b);
				Datum datum = datumCurrent;
				if (datum?.Command is Command.STX or Command.PLVC_WRITE_DONE_ACK or Command.PLVC_WRITE_DONE_NAK && (block.Count > 0 || b == (byte)Command.WRITE_FRAME))
				{
					block.Add(b);
					if (block.Count == 4 + BlockLength)
						ActionBlockReceived();
				}
				else if (datum != null && datum.Reactions.TryGetValue(responseType, out Action<EventArgs> reaction))
					reaction(e);
				else if (datum == null || responseType == ResponseType.Data)
					ActionDataReceived(new ObjectEventArgs(new[] { b }));
				else
					ActionIgnore(e);
			}
		}

		private static ResponseType GetResponseType(byte b)
		{
			switch ((Command)b)
			{
				case Command.PLVC_WRITE_DONE_ACK: return ResponseType.Acknowledged;
				case Command.PLVC_WRITE_DONE_NAK: return ResponseType.NotAcknowledged;
				case Command.PLVC_WRITE_DONE_CAN: return ResponseType.Canceled;
				case Command.EOT: return ResponseType.EndOfTransmission;
				case Command.STX: return ResponseType.StartOfTransmission;
				default: return ResponseType.Data;
			}
		}

		/// <summary>
		/// Bytes given to the device by its subscribers go out as they are.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessDataOut(object sender, EventArgs e)
		{
			byte[] bytes = (e as EventArgsDataInOut)?.Data;
			if (bytes != null)
				Send(bytes);
		}

		/// <summary>
		/// Starts the transfer of the bytes under "DataAppToDevice" (e.g. a user parameter binary):
		/// stamped with the time at DataAppToPlvcTimestampOffset, sent in blocks after the write
		/// initializer and ended by EOT. A "Command" of PLVC_WRITE_DONE_CAN cancels a running
		/// transfer. A "Command" of STX starts a read: the controller sends what it holds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void SetData(Dictionary<string, object> dict)
		{
			if (dict.TryGetValue("Command", out object command) && command is Command c && c == Command.PLVC_WRITE_DONE_CAN)
			{
				ActionCanceled(EventArgs.Empty);
				return;
			}
			if (Command.STX.Equals(command))
			{
				Error = DeviceError.NoError;
				block.Clear();
				SendReceiveDatum(new DatumStartOfTransmission());
				return;
			}
			byte[] bytes = dict.Where(i => Datums[index: i.Key].ToString().ToLowerInvariant() == "data-app-to-device").Select(i => i.Value as byte[]).FirstOrDefault(b => b != null);
			if (bytes == null || !Transmit.HwfPlcParser.IsValidPlcData(bytes, 1, null, null))
			{
				log.Warn($"{Id}: no data to transfer");
				return;
			}
			transferDataAppToDeviceTotalLength = GetTransferDataAppToDeviceTotalLength(dict);
			byte[] data = GetDataWithTimestamp(bytes, DataAppToPlvcTimestampOffset, DateTime.UtcNow, DataAppToPlvcTimestampRelativeDateTime);
			queueDatum = GetSendFileDatums(data, BlockLength, new List<int> { BlockLength }, ActionProcessNext, ActionProcessCurrent, ActionCanceled, ActionFinished);
			datumCurrent = null;
			Error = DeviceError.NoError;
			ActionProcessNext();
		}


		#region Helper methods

		/// <summary>
		/// Takes the current UTC time and a comparison instant so that callers fix both values;
		/// nothing is read from the clock here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static byte[] GetDataWithTimestamp(byte[] bytes, uint offset, DateTime dateTimeUtcNow, DateTime dateTimeUtcForComparison)
		{
			// The seconds since the comparison instant, four bytes low byte first; data too short
			// to hold them are sent unstamped.
			byte[] data = (byte[])bytes.Clone();
			if (data.Length < offset + 4)
				return data;
			uint seconds = (uint)(dateTimeUtcNow - dateTimeUtcForComparison).TotalSeconds;
			for (int i = 0; i < 4; i++)
				data[offset + i] = (byte)(seconds >> (8 * i));
			return data;
		}


		/// <summary>
		/// The bytes acknowledged so far go to the subscribers with "Command" WRITE_FRAME.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReportCommandWriteQueueSendDataLength(int length)
		{
			int done = Math.Max(0, transferDataAppToDeviceTotalLength - length);
			log.Debug($"{Id}: {done} of {transferDataAppToDeviceTotalLength} bytes sent");
			Publish(new Dictionary<string, object> { { "Command", Command.WRITE_FRAME }, { "DataAppToDevice", done } });
		}


		#endregion

		#endregion

		#region Command handling

		/// <summary>
		/// A frame without answer within its time is sent again, until its retries are used up.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessTimeout()
		{
			base.ProcessTimeout();
			Datum datum = datumCurrent;
			if (datum?.DateTimeDataOut != null && (DateTime.Now - datum.DateTimeDataOut.Value).TotalMilliseconds > datum.TimeoutInMs)
			{
				if (datum.Retries + 1 >= datum.MaxRetries)
				{
					log.Warn($"{Id}: {datum} not answered");
					Error = DeviceError.Timeout;
					ActionCanceled(EventArgs.Empty);
					return;
				}
				ActionProcessCurrent();
			}
		}


		/// <summary>
		/// Builds the ordered queue of datums for a file send; the actions are the callbacks each
		/// step uses to advance, repeat, cancel or finish.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Queue<Datum> GetSendFileDatums(byte[] bytes, int blocklength, List<int> validblocklengths, Action<EventArgs> actionprocessnext, Action<EventArgs> actionprocesscurrent, Action<EventArgs> actioncanceled, Action<EventArgs> actionfinished)
		{
			// Write initializer, one frame per block (counter from 1, wrapping after 255), then
			// EOT: an ACK goes on, a NAK repeats the frame, CAN gives up; the ACK of EOT ends it.
			var queue = new Queue<Datum>();
			void Add(Datum datum, Action<EventArgs> acknowledged)
			{
				datum.Reactions[ResponseType.Acknowledged] = acknowledged;
				datum.Reactions[ResponseType.NotAcknowledged] = actionprocesscurrent;
				datum.Reactions[ResponseType.Canceled] = actioncanceled;
				queue.Enqueue(datum);
			}
			Add(new DatumWriteInitializer(), actionprocessnext);
			int counter = 0;
			for (int index = 0; index < bytes.Length; index += blocklength)
			{
				byte[] block = bytes.Skip(index).Take(blocklength).ToArray();
				if (!validblocklengths.Contains(block.Length))
					block = block.Concat(Enumerable.Repeat(Fill, validblocklengths.First(l => l >= block.Length) - block.Length)).ToArray();
				counter = (counter + 1) % 256;
				Add(new DatumWriteFrame(counter, block), actionprocessnext);
			}
			Add(new DatumEndOfTransmission(counter), actionfinished);
			return queue;
		}


		#endregion

		#region Action handling

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionIgnore(EventArgs e)
		{
			log.Debug($"{Id}: answer ignored");
		}


		/// <summary>
		/// The event argument is optional so this can also be called directly, not just as a
		/// handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionProcessNext(EventArgs e = null)
		{
			if (queueDatum.Count == 0)
			{
				ActionFinished(e);
				return;
			}
			ReportCommandWriteQueueSendDataLength(GetTransferDataAppToDeviceTotalLengthToDo(queueDatum));
			datumCurrent = queueDatum.Dequeue();
			datumCurrent.Retries = 0;
			SendDatum(datumCurrent);
		}


		/// <summary>
		/// The event argument is optional so this can also be called directly, not just as a
		/// handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionProcessCurrent(EventArgs e = null)
		{
			Datum datum = datumCurrent;
			if (datum == null)
				return;
			datum.Retries++;
			if (datum.Retries >= datum.MaxRetries)
			{
				log.Warn($"{Id}: {datum} refused {datum.Retries} times");
				Error = DeviceError.Communication;
				ActionCanceled(e);
				return;
			}
			SendDatum(datum);
		}


		/// <summary>
		/// Gives up the transfer: the controller gets CAN, the subscribers learn of it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionCanceled(EventArgs e)
		{
			queueDatum.Clear();
			datumCurrent = null;
			ActionSendCancel(e);
			if (Error == DeviceError.NoError)
				Error = DeviceError.Communication;
			Publish(new Dictionary<string, object> { { "Command", Command.PLVC_WRITE_DONE_CAN } });
		}


		#region Sub (not public) actions

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionFinished(EventArgs e = null)
		{
			queueDatum.Clear();
			datumCurrent = null;
			Publish(new Dictionary<string, object> { { "Command", Command.EOT }, { "DataAppToDevice", transferDataAppToDeviceTotalLength } });
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionSendCancel(EventArgs e = null)
		{
			SendDatum(new DatumCancel());
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionSendNegativeAcknowledgement(EventArgs e = null)
		{
			SendReceiveDatum(new DatumNegativeAcknowledgement());
		}


		/// <summary>
		/// A block of a read: one that holds together is acknowledged and its data go to the
		/// subscribers ("Command" ACK); one that does not is refused (NAK) and comes again.
		/// </summary>
		private void ActionBlockReceived()
		{
			FrameBlock frame = FrameBlock.Get(block.ToArray());
			block.Clear();
			if (frame.ResponseType != ResponseType.Data)
			{
				ActionSendNegativeAcknowledgement();
				return;
			}
			SendReceiveDatum(new DatumAcknowledgement());
			StoreInProtocolDataIn(new Dictionary<string, object> { { "Command", Command.PLVC_WRITE_DONE_ACK }, { "DataDeviceToApp", frame.Data } });
		}


		/// <summary>
		/// Data the controller sends of its own go to the subscribers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActionDataReceived(EventArgs e)
		{
			if ((e as ObjectEventArgs)?.Object is byte[] bytes)
				StoreInProtocolDataIn(new Dictionary<string, object> { { "DataDeviceToApp", bytes } });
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
			return queueDatum.Where(d => d.Command == Command.WRITE_FRAME).Sum(d => d.Data.Length);
		}


		/// <summary>
		/// Sends a frame: one command byte, or for WRITE_FRAME the XModem block.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SuppressMessage("ReSharper", "UnusedMember.Local")]
		private void StoreInProtocolDataOut(Dictionary<string, object> dict)
		{
			if (dict.Get("Command") is Datum datum)
			{
				byte[] bytes = datum.Command == Command.WRITE_FRAME
					? FrameBlock.Get((byte)datum.Counter, datum.Data).Bytes
					: new[] { (byte)datum.Command };
				Send(bytes);
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StoreInProtocolDataIn(Dictionary<string, object> dict)
		{
			Publish(dict);
		}


		/// <summary>
		/// Tells the subscribers of the transfer, e.g. its end ("Command" EOT) or cancel.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Publish(Dictionary<string, object> dict)
		{
			Publish(this, new ObjectEventArgs(dict));
		}

		/// <summary>
		/// A frame of a read waits for the controller's next block, its EOT (acknowledged, the read
		/// ends) or its CAN (the read is refused).
		/// </summary>
		private void SendReceiveDatum(Datum datum)
		{
			datum.Reactions[ResponseType.EndOfTransmission] = e => { SendDatum(new DatumAcknowledgement()); ActionFinished(e); };
			datum.Reactions[ResponseType.Canceled] = ActionCanceled;
			datumCurrent = datum;
			SendDatum(datum);
		}

		private void SendDatum(Datum datum)
		{
			log.Debug($"{Id}: {datum}");
			datum.DateTimeDataOut = DateTime.Now;
			StoreInProtocolDataOut(new Dictionary<string, object> { { "Command", datum } });
		}


		#endregion
	}
}
