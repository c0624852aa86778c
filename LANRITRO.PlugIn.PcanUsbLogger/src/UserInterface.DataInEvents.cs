/*
 * Turns incoming device data into typed AJ71 list elements and adds them to per-device lists shown
 * on the UI. The IO manager handler only stamps incoming data with the arrival time, queues it and
 * signals a semaphore. The protocol handler turns a frame into a key/value dictionary through
 * GetDictionary and reads the device index from it. On the UI thread it then picks an element
 * class from the Command or ResponseType stored under the Type key. While an address is selected,
 * requests are filtered by that address and their counter is kept, so that only answers with the
 * same counter are listed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using log4net;
using LANRITRO.Base;
using LANRITRO.Base.Extensions;
using LANRITRO.Base.Extensions.Object;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.UI;
using LANRITRO.IO.Interfaces;
using LANRITRO.IO.Protocols;
using LANRITRO.IO.Protocols.AJ71;
using LANRITRO.PlugIn.Base;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
	/// <summary>
	/// This class provides the main GUI.
	/// </summary>
	public partial class UserInterface : BaseUserInterface, IDataInEventPublisher
	{
		// Ajet
		private short? indexAj71Selected = null;
		/// <summary>
		/// Counter of the last request that passed the address filter; null after a request was
		/// rejected. AnswerTypeD and Answer frames are compared against it while an address is
		/// selected.
		/// </summary>
		private byte? indexAj71SelectedHeaderCounterToConfirm = null;

		/// <summary>
		/// Per device index, the bindable list that receives every accepted element; a device whose
		/// index has no entry here has its frames logged as errors and dropped.
		/// </summary>
		private Dictionary<int, BindingList<ListElementAj71Base>> dictProtocolAj71;
		/// <summary>
		/// Per device index, the visibility of that device's list; it is set to Visible by each
		/// frame that reaches a known case of either switch.
		/// </summary>
		private Dictionary<int, Visibility> dictVisibilityAj71;

		#region IDataInEventPublisher

		/// <summary>
		/// Runs for each frame an AJ71 protocol reports. The dictionary is built on the calling
		/// thread, but the element is created and added inside Dispatcher.Invoke, so every change
		/// to the bound lists and the filter fields happens on the UI thread.
		/// </summary>
		private void EventHandler_ProtocolAj71_DataInEvent(object sender, EventArgs e)
		{
			// The frame is taken from the Object of ObjectEventArgs; a sender that is not a
			// ProtocolAj71 or event args of another type pass null into GetDictionary.
			var dict = GetDictionary(sender as ProtocolAj71, (e as ObjectEventArgs)?.Object as IFrame);

			// The device index decides which list gets the element; without it the frame is logged
			// and nothing is shown.
			var deviceIndexTmp = dict.TryGetInt(Key.Device);
			if (deviceIndexTmp.HasValue)
			{
				var deviceIndex = deviceIndexTmp.Value;

				// Membership is checked before dispatching, so the indexer calls inside the lambda
				// find the key, unless the dictionary changes in between.
				if (dictProtocolAj71.ContainsKey(deviceIndex))
				{
					// Invoke is synchronous: the reporting thread waits until the UI thread has
					// added the element, so frames are listed in the order they were reported.
					Dispatcher.Invoke
					(DispatcherPriority.Normal,
					new ThreadStart
					(() =>
					{
						// Frame types of the Command enum are requests sent to the device; those
						// of ResponseType, below, are what came back.
						if (dict.Check(Key.Type, typeof(Command)))
						{
							var elementType = (Command)dict[Key.Type];
							switch (elementType)
							{
								case Command.ReadTypeD:
									{
										var elem = new ListElementAj71ReadTypeD()
										{
											ElementType = dict[Key.Type]
										};

										// Optional fields are copied only when present with the
										// expected type, so a missing timestamp, id or counter
										// leaves the element's default value.
										if (dict.Check(Key.DateTimeDataIn, typeof(DateTime)))
										{
											elem.ElementDateTimeDataIn = (DateTime)dict[Key.DateTimeDataIn];
										}

										var index = dict.TryGetUInt(Key.Id);
										if (index.HasValue)
											elem.ElementIndex = index.Value;

										var counter = dict.TryGetByte(Key.Counter);
										if (counter.HasValue)
											elem.ElementCounter = counter.Value;

										// The int device index is cast to byte; an index above 255
										// would wrap, since the cast is unchecked by default.
										elem.ElementDeviceIndex = (byte?)deviceIndex;
										elem.ElementReadAddress = dict.TryGetObject(Key.Address);
										elem.ElementReadLength = dict.TryGetObject(Key.Length);
										elem.ElementValue = dict.AsListByte(Key.Bytes);

										// The address and the selected index are compared as text,
										// so a boxed address of any numeric type matches. For
										// example, with the selection at 100, a read of address
										// 100 with counter 7 is listed and stores 7, while a read
										// of address 200 is not listed.
										if (!indexAj71Selected.HasValue || (elem.ElementReadAddress?.ToString() ?? "") == indexAj71Selected.ToString())
										{
											// Stored even while no address is selected, so the
											// counter is already up to date when a selection is
											// made.
											indexAj71SelectedHeaderCounterToConfirm = elem.ElementCounter;
											dictProtocolAj71[deviceIndex].Add(elem);
										}
										else
										{
											// Clearing the counter means the answers that follow a
											// rejected request are dropped too, because answers
											// are only listed when a counter is stored.
											indexAj71SelectedHeaderCounterToConfirm = null;
										}

										dictVisibilityAj71[deviceIndex] = Visibility.Visible;
										// Each case returns from the lambda, so the Visible flag
										// above is set once per accepted or rejected frame.
										return;
									}
								case Command.Read:
									{
										var elem = new ListElementAj71Read()
										{
											ElementType = dict[Key.Type]
										};

										if (dict.Check(Key.DateTimeDataIn, typeof(DateTime)))
										{
											elem.ElementDateTimeDataIn = (DateTime)dict[Key.DateTimeDataIn];
										}

										var index = dict.TryGetUInt(Key.Id);
										if (index.HasValue)
											elem.ElementIndex = index.Value;

										var counter = dict.TryGetByte(Key.Counter);
										if (counter.HasValue)
											elem.ElementCounter = counter.Value;

										elem.ElementDeviceIndex = (byte?)deviceIndex;
										elem.ElementReadAddress = dict.TryGetObject(Key.Address);
										elem.ElementReadLength = dict.TryGetObject(Key.Length);
										elem.ElementValue = dict.AsListByte(Key.Bytes);

										if (!indexAj71Selected.HasValue || (elem.ElementReadAddress?.ToString() ?? "") == indexAj71Selected.ToString())
										{
											indexAj71SelectedHeaderCounterToConfirm = elem.ElementCounter;
											dictProtocolAj71[deviceIndex].Add(elem);
										}
										else
										{
											indexAj71SelectedHeaderCounterToConfirm = null;
										}

										dictVisibilityAj71[deviceIndex] = Visibility.Visible;
										return;
									}
								case Command.Write:
									{
										var elem = new ListElementAj71Write()
										{
											ElementType = dict[Key.Type]
										};

										if (dict.Check(Key.DateTimeDataIn, typeof(DateTime)))
										{
											elem.ElementDateTimeDataIn = (DateTime)dict[Key.DateTimeDataIn];
										}

										var index = dict.TryGetUInt(Key.Id);
										if (index.HasValue)
											elem.ElementIndex = index.Value;

										var counter = dict.TryGetByte(Key.Counter);
										if (counter.HasValue)
											elem.ElementCounter = counter.Value;

										elem.ElementDeviceIndex = (byte?)deviceIndex;
										elem.ElementWriteAddress = dict.TryGetObject(Key.Address);
										elem.ElementWriteLength = dict.TryGetObject(Key.Length);
										elem.ElementValue = dict.AsListByte(Key.Bytes);
										elem.ElementData = dict.AsListShort(Key.Data);

										if (!indexAj71Selected.HasValue || (elem.ElementWriteAddress?.ToString() ?? "") == indexAj71Selected.ToString())
										{
											indexAj71SelectedHeaderCounterToConfirm = elem.ElementCounter;
											dictProtocolAj71[deviceIndex].Add(elem);
										}
										else
										{
											indexAj71SelectedHeaderCounterToConfirm = null;
										}

										dictVisibilityAj71[deviceIndex] = Visibility.Visible;
										return;
									}
								// Periodic start and stop requests are not filtered by address and
								// leave the stored counter unchanged.
								case Command.ReadPeriodicStart:
									{
										var elem = new ListElementAj71ReadPeriodicStart()
										{
											ElementType = dict[Key.Type]
										};

										if (dict.Check(Key.DateTimeDataIn, typeof(DateTime)))
										{
											elem.ElementDateTimeDataIn = (DateTime)dict[Key.DateTimeDataIn];
										}

										var index = dict.TryGetUInt(Key.Id);
										if (index.HasValue)
											elem.ElementIndex = index.Value;

										var counter = dict.TryGetByte(Key.Counter);
										if (counter.HasValue)
											elem.ElementCounter = counter.Value;

										elem.ElementDeviceIndex = (byte?)deviceIndex;
										elem.ElementValue = dict.AsListByte(Key.Bytes);
										elem.ElementAdresses = dict.AsListUShort(Key.Addresses);

										dictProtocolAj71[deviceIndex].Add(elem);
										dictVisibilityAj71[deviceIndex] = Visibility.Visible;
										return;
									}
								case Command.ReadPeriodicStop:
									{
										var elem = new ListElementAj71ReadPeriodicStop()
										{
											ElementType = dict[Key.Type]
										};

										if (dict.Check(Key.DateTimeDataIn, typeof(DateTime)))
										{
											elem.ElementDateTimeDataIn = (DateTime)dict[Key.DateTimeDataIn];
										}

										var index = dict.TryGetUInt(Key.Id);
										if (index.HasValue)
											elem.ElementIndex = index.Value;

										var counter = dict.TryGetByte(Key.Counter);
										if (counter.HasValue)
											elem.ElementCounter = counter.Value;

										elem.ElementDeviceIndex = (byte?)deviceIndex;
										elem.ElementValue = dict.AsListByte(Key.Bytes);

										dictProtocolAj71[deviceIndex].Add(elem);
										dictVisibilityAj71[deviceIndex] = Visibility.Visible;
										return;
									}
								default:
									{
										// A Command value with no case here is logged and never
										// shown.
										Log.Error("Id(" + Id + ") {Code 1D9DBB68-458C-4314-A384-8CD89460E6B1}");
										return;
									}
							}
						}
						else if (dict.Check(Key.Type, typeof(ResponseType)))
						{
							// The ResponseType cases mirror the request cases; only the two answer
							// kinds are filtered.
							var elementType = (ResponseType)dict[Key.Type];
							switch (elementType)
							{
								case ResponseType.AnswerTypeD:
									{
										var elem = new ListElementAj71AnswerTypeD()
										{
											ElementType = dict[Key.Type]
										};

										if (dict.Check(Key.DateTimeDataIn, typeof(DateTime)))
										{
											elem.ElementDateTimeDataIn = (DateTime)dict[Key.DateTimeDataIn];
										}

										var index = dict.TryGetUInt(Key.Id);
										if (index.HasValue)
											elem.ElementIndex = index.Value;

										var counter = dict.TryGetByte(Key.Counter);
										if (counter.HasValue)
											elem.ElementCounter = counter.Value;

										elem.ElementDeviceIndex = (byte?)deviceIndex;
										elem.ElementValue = dict.AsListByte(Key.Bytes);
										elem.ElementData = dict.TryGetString(Key.Data);

										// With no address selected, every answer is listed.
										if (!indexAj71Selected.HasValue)
										{
											dictProtocolAj71[deviceIndex].Add(elem);
										}
										else
										{
											// If the last request was rejected, the counter is
											// null and this answer is dropped.
											if (indexAj71SelectedHeaderCounterToConfirm.HasValue)
											{
												// Counters are compared as text. For example, a
												// stored 7 matches an answer with counter 7, but an
												// answer with counter 8 is dropped.
												if (indexAj71SelectedHeaderCounterToConfirm.ToString() == elem.ElementCounter.ToString())
												{
													dictProtocolAj71[deviceIndex].Add(elem);
												}
											}
										}

										dictVisibilityAj71[deviceIndex] = Visibility.Visible;
										return;
									}
								case ResponseType.Answer:
									{
										var elem = new ListElementAj71Answer()
										{
											ElementType = dict[Key.Type]
										};

										if (dict.Check(Key.DateTimeDataIn, typeof(DateTime)))
										{
											elem.ElementDateTimeDataIn = (DateTime)dict[Key.DateTimeDataIn];
										}

										var index = dict.TryGetUInt(Key.Id);
										if (index.HasValue)
											elem.ElementIndex = index.Value;

										var counter = dict.TryGetByte(Key.Counter);
										if (counter.HasValue)
											elem.ElementCounter = counter.Value;

										elem.ElementDeviceIndex = (byte?)deviceIndex;
										elem.ElementValue = dict.AsListByte(Key.Bytes);
										elem.ElementData = dict.AsListShort(Key.Data);

										if (!indexAj71Selected.HasValue)
										{
											dictProtocolAj71[deviceIndex].Add(elem);
										}
										else
										{
											if (indexAj71SelectedHeaderCounterToConfirm.HasValue)
											{
												if (indexAj71SelectedHeaderCounterToConfirm.ToString() == elem.ElementCounter.ToString())
												{
													dictProtocolAj71[deviceIndex].Add(elem);
												}
											}
										}

										dictVisibilityAj71[deviceIndex] = Visibility.Visible;
										return;
									}
								case ResponseType.Acknowledged:
									{
										// Acknowledged and ReadPeriodicAnswer elements get a fixed
										// type label instead of the value from the dictionary.
										var elem = new ListElementAj71Acknowledged()
										{
											ElementType = "Ack"
										};

										if (dict.Check(Key.DateTimeDataIn, typeof(DateTime)))
										{
											elem.ElementDateTimeDataIn = (DateTime)dict[Key.DateTimeDataIn];
										}

										var index = dict.TryGetUInt(Key.Id);
										if (index.HasValue)
											elem.ElementIndex = index.Value;

										var counter = dict.TryGetByte(Key.Counter);
										if (counter.HasValue)
											elem.ElementCounter = counter.Value;

										elem.ElementDeviceIndex = (byte?)deviceIndex;
										elem.ElementValue = dict.AsListByte(Key.Bytes);

										dictProtocolAj71[deviceIndex].Add(elem);
										dictVisibilityAj71[deviceIndex] = Visibility.Visible;
										return;
									}
								case ResponseType.ReadPeriodicAnswer:
									{
										var elem = new ListElementAj71ReadPeriodicAnswer()
										{
											ElementType = "ReadPeriodicAnswer"
										};

										if (dict.Check(Key.DateTimeDataIn, typeof(DateTime)))
										{
											elem.ElementDateTimeDataIn = (DateTime)dict[Key.DateTimeDataIn];
										}

										var index = dict.TryGetUInt(Key.Id);
										if (index.HasValue)
											elem.ElementIndex = index.Value;

										var counter = dict.TryGetByte(Key.Counter);
										if (counter.HasValue)
											elem.ElementCounter = counter.Value;

										// The speed is copied only for periodic answers and only
										// when it can be read as a byte.
										var speed = dict.TryGetByte(Key.Speed);
										if (speed.HasValue)
											elem.ElementSpeed = speed.Value;

										elem.ElementDeviceIndex = (byte?)deviceIndex;
										elem.ElementData = dict.AsListShort(Key.Data);
										elem.ElementValue = dict.AsListByte(Key.Bytes);

										dictProtocolAj71[deviceIndex].Add(elem);
										dictVisibilityAj71[deviceIndex] = Visibility.Visible;
										return;
									}
								// Bytes that could not be parsed are always listed, whatever the
								// selection, so they stay visible for diagnosis.
								case ResponseType.BytesNotProcessed:
									{
										var elem = new ListElementAj71NotProcessed()
										{
											ElementType = dict[Key.Type]
										};

										if (dict.Check(Key.DateTimeDataIn, typeof(DateTime)))
										{
											elem.ElementDateTimeDataIn = (DateTime)dict[Key.DateTimeDataIn];
										}

										var index = dict.TryGetUInt(Key.Id);
										if (index.HasValue)
											elem.ElementIndex = index.Value;

										var counter = dict.TryGetByte(Key.Counter);
										if (counter.HasValue)
											elem.ElementCounter = counter.Value;

										elem.ElementDeviceIndex = (byte?)deviceIndex;
										elem.ElementValue = dict.AsListByte(Key.Bytes);

										dictProtocolAj71[deviceIndex].Add(elem);
										dictVisibilityAj71[deviceIndex] = Visibility.Visible;
										return;
									}
								default:
									{
										Log.Error("Id(" + Id + ") {Code 3AED8D6C-9C35-4655-8BE1-8E36D87CFDD8}");
										return;
									}
							}
						}
						else
						{
							// The Type entry is neither a Command nor a ResponseType; the whole
							// event is dumped to the log.
							Log.Error("Id(" + Id + ") {E0E0D088-5C61-4205-87B6-5FF479EBFE38} " + e.Dump());
						}
					}
					));
				}
				else
				{
					// Frames from a device without a list are logged with the event dump.
					Log.Error("Id(" + Id + ") _dictProtocolAj71.ContainsKey(" + deviceIndex + ") == false. {1D86A8B5-6F92-4AFA-B860-D9AD00D3165F} " + e.Dump());
				}
			}
			else
			{
				// Reached when no device index can be read from the dictionary, which includes the
				// case where GetDictionary found no matching processor.
				Log.Error("Id(" + Id + ") dict.IsParsableInt(" + Key.Device + ")==false {71D5FC1B-583B-44DD-81C8-D569D6D4FB17} " + e.Dump());
			}
		}


		/// <summary>
		/// Runs on the thread that raises the event and only queues the data, so that thread does
		/// not wait for processing or the UI.
		/// </summary>
		private void EventHandler_IoManager_DataInEvent(object sender, EventArgs e)
		{
			lock (queueDataIn)
			{
				// DateTime.Now is taken at arrival, so the timestamp does not include the time an
				// item waits in the queue.
				queueDataIn.Enqueue(sender, new ObjectEventArgs(DataInDictionary.Get(e, DateTime.Now)));
			}

			// Released after the item is enqueued and the lock is left, so a thread woken by the
			// semaphore finds the item already in the queue.
			semaphoreDataIn.Release();
		}

		/// <summary>
		/// The dictionary of a frame that the AJ71 protocol of a device found, in the data the
		/// device sent (its data-out id) or received (its data-in id); null for another protocol.
		/// </summary>
		private Dictionary<string, object> GetDictionary(ProtocolAj71 protocol, IFrame frame)
		{
			// The data-out map is searched first, so a processor id present in both maps is
			// treated as data-out. ToList takes a snapshot, so the loop does not fail if the
			// dictionary is changed while it runs.
			foreach (var p in dictPlvcDataOutIdDataProcessor.ToList())
				if (p.Value == protocol?.IdDataProcessor)
					return DataInDictionary.Get(frame, p.Key, CanIndexPlvcDataOut, DateTime.Now);
			// The CAN index is the data-in base plus the key. For example, key 2 gives the base
			// plus 2.
			foreach (var p in dictPlvcDataInIdDataProcessor.ToList())
				if (p.Value == protocol?.IdDataProcessor)
					return DataInDictionary.Get(frame, p.Key, CanIndexPlvcDataInBase + (uint)p.Key, DateTime.Now);
			// Null is returned when no processor id matches; the caller then finds no device index
			// and logs an error.
			return null;
		}

		#endregion
	}
}
