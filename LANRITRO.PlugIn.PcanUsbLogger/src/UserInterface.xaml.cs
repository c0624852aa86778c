/*
 * Takes queued data and status events for this UserInterface and applies them to collections and
 * properties on the dispatcher thread. OnDataIn dequeues one wrapper under a lock on queueDataIn
 * and reads the length, type, endpoint id, element index, timestamp and raw bytes from its
 * dictionary. If all of these are present and the endpoint equals IdIoEndPoint, it updates Data
 * and the seventeen DataPlvc lists. With AddNewData false, Data keeps one row per index that is
 * updated in place; with it true, each filtered frame of a selected index is appended as a new
 * row. EventHandler_IoManager_StatusChanged enqueues matching status events into queueStatus and
 * releases semaphoreStatus, and OnStatusChanged dequeues them to set IsConnected.
 */
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.IO.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Media;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    /// <summary>
    /// Interaction logic for UserInterface.xaml
    /// </summary>
    public partial class UserInterface : IDataInEventPublisher
    {
        /// <summary>
        /// Handles one wrapper from queueDataIn per call. The queue lock is held only for the
        /// dequeue, so enqueuing code is blocked only briefly while the rest of the method runs.
        /// </summary>
        private void OnDataIn()
        {
            EventHandlerWrapper eventHandlerWrapper;
            // Locking queueDataIn serializes this dequeue with any code that enqueues into the
            // same queue object.
            lock (queueDataIn)
            {
                eventHandlerWrapper = queueDataIn.DequeueIfNotEmpty();
            }

            var dict = eventHandlerWrapper.GetDictionary();

            if (dict != null)
            {
                // Dispatcher.Invoke is synchronous, so this thread waits until ProcessDataInAj71
                // has returned on the UI thread before the fields below are read.
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                {
                    if (AddNewData)
                    {
                        // A new Dictionary with the same entries is passed, so ProcessDataInAj71
                        // can add or remove keys without touching the instance read below.
                        ProcessDataInAj71(new Dictionary<string, object>(dict));
                    }
                });
            }

            // Each field is read into a value that the check below tests against null. If any one
            // is null, no UI work is queued for this frame.
            var length = dict.TryGetByte(Key.Length);
            var type = dict.TryGetByte(Key.Type);
            var idIoEndPoint = dict.TryGetString(Key.IdIoEndPoint);
            var indexElement = dict.TryGetUInt(Key.Id);
            var timestampMillis = dict.TryGetUInt(Key.TimestampMillis);

            var data = dict.AsArrayByte(Key.RawData);

            // All values must be present, DateTimeDataIn must hold a DateTime, and the frame must
            // come from this instance's endpoint. Frames from other endpoint ids stop here.
            if (indexElement != null && data != null &&
                timestampMillis != null &&
                length != null && type != null && dict.Check(Key.DateTimeDataIn, typeof(DateTime)) && idIoEndPoint == IdIoEndPoint)
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                {
                    // With AddNewData false, Data works as a latest-value table with one row per
                    // index, and every DataPlvc list is emptied on each accepted frame.
                    if (!AddNewData)
                    {
                        // Each DataPlvc list has its own lock object. The locks are taken one
                        // after another, never nested, so no two of them are held at the same time
                        // here.
                        lock (lockDataPlvc00)
                        {
                            DataPlvc00.Clear();
                        }
                        lock (lockDataPlvc01)
                        {
                            DataPlvc01.Clear();
                        }
                        lock (lockDataPlvc02)
                        {
                            DataPlvc02.Clear();
                        }
                        lock (lockDataPlvc03)
                        {
                            DataPlvc03.Clear();
                        }
                        lock (lockDataPlvc04)
                        {
                            DataPlvc04.Clear();
                        }
                        lock (lockDataPlvc05)
                        {
                            DataPlvc05.Clear();
                        }
                        lock (lockDataPlvc06)
                        {
                            DataPlvc06.Clear();
                        }
                        lock (lockDataPlvc07)
                        {
                            DataPlvc07.Clear();
                        }
                        lock (lockDataPlvc08)
                        {
                            DataPlvc08.Clear();
                        }
                        lock (lockDataPlvc09)
                        {
                            DataPlvc09.Clear();
                        }
                        lock (lockDataPlvc10)
                        {
                            DataPlvc10.Clear();
                        }
                        lock (lockDataPlvc11)
                        {
                            DataPlvc11.Clear();
                        }
                        lock (lockDataPlvc12)
                        {
                            DataPlvc12.Clear();
                        }
                        lock (lockDataPlvc13)
                        {
                            DataPlvc13.Clear();
                        }
                        lock (lockDataPlvc14)
                        {
                            DataPlvc14.Clear();
                        }
                        lock (lockDataPlvc15)
                        {
                            DataPlvc15.Clear();
                        }
                        lock (lockDataPlvc16)
                        {
                            DataPlvc16.Clear();
                        }

                        // The raw bytes are copied into a fresh List, so the row holds its own
                        // list rather than the dictionary's array.
                        var dataInList = dict.AsArrayByte(Key.RawData).ToList();
                        lock (lockData)
                        {
                            // A row is added only for an index not yet present; null entries in
                            // Data are skipped while searching.
                            if (!Data.Any(p => p != null && p.ElementIndex == indexElement.Value))
                            {
                                // A new row takes DateTime.Now as its arrival time, not the
                                // dictionary's DateTimeDataIn, and gets no time difference because
                                // there is no earlier row for this index.
                                var listElement = new ListElement()
                                {
                                    ElementIndex = indexElement.Value,
                                    ElementDateTimeDataIn = DateTime.Now,
                                    ElementValue = dataInList,
                                    ElementValueLength = length.Value,
                                    ElementBrush = Brushes.White
                                };

                                Data.Add(listElement);

                                // After each insert, Data is rebuilt in ascending ElementIndex
                                // order. For example, rows 5 and 2 plus a new 3 become 2, 3, 5.
                                // Clearing and re-adding keeps the same collection object rather
                                // than replacing it.
                                var listSortedByIndex = Data.OrderBy(p => p.ElementIndex).ToList();
                                Data.Clear();
                                foreach (var element in listSortedByIndex)
                                {
                                    Data.Add(element);
                                }
                            }
                            else
                            {
                                // The old arrival time is saved before it is overwritten so the
                                // gap can be computed. "F0" drops the fraction, so a gap of 250.4
                                // ms shows as "250 ms".
                                var timeDiffToPrevOld = Data.First(p => p != null && p.ElementIndex == indexElement.Value).ElementDateTimeDataIn;

                                Data.First(p => p != null && p.ElementIndex == indexElement.Value).ElementDateTimeDataIn = DateTime.Now;
                                Data.First(p => p != null && p.ElementIndex == indexElement.Value).ElementTimeDiffToPrev = (Data.First(p => p.ElementIndex == indexElement.Value).ElementDateTimeDataIn - timeDiffToPrevOld).TotalMilliseconds.ToString("F0") + " ms";
                                // Value and length are replaced in place on the existing row;
                                // ElementType and ElementBrush are left as they were.
                                Data.First(p => p != null && p.ElementIndex == indexElement.Value).ElementValue = dataInList;
                                Data.First(p => p != null && p.ElementIndex == indexElement.Value).ElementValueLength = length.Value;
                            }
                        }
                    }
                    else if (indicesSelected.Contains(indexElement.Value))
                    {
                        // With AddNewData true, only indices contained in indicesSelected are
                        // logged, and every frame that passes the byte filter becomes a new row.
                        var dataInList = dict.AsArrayByte(Key.RawData).ToList();
                        // This branch uses the frame's own DateTimeDataIn rather than
                        // DateTime.Now. The check above confirmed its type, so this cast does not
                        // fail on type.
                        var dateTimeDataIn = (DateTime)dict[Key.DateTimeDataIn];

                        Dictionary<int, byte> dictByteFilterClone;
                        // The filter is copied while its lock is held, so CheckByteFilter runs on
                        // a snapshot without holding the lock, and concurrent edits to
                        // dictByteFilter do not affect this frame.
                        lock (dictByteFilter)
                        {
                            dictByteFilterClone = new Dictionary<int, byte>(dictByteFilter);
                        }
                        if (CheckByteFilter(dictByteFilterClone, dataInList))
                        {
                            // IsActive is set only when the value from
                            // dateTimeUpdateIsActive.TotalMillisecondsToNow exceeds 100. Resetting
                            // the timestamp here limits how often the property is written while
                            // frames keep arriving.
                            if (dateTimeUpdateIsActive.TotalMillisecondsToNow() > 100)
                            {
                                dateTimeUpdateIsActive = DateTime.Now;
                                IsActive = true;
                            }

                            lock (Data)
                            {
                                // The gap is measured against the latest row with the same index,
                                // so the first frame of an index gets a null
                                // ElementTimeDiffToPrev. Rounding to 0 decimals turns 12.6 into
                                // "13 ms".
                                var dataLastWithSameIndex = Data.LastOrDefault(p => p.ElementIndex == indexElement.Value);
                                object timeDiffToPrev = null;
                                if (dataLastWithSameIndex != null)
                                {
                                    timeDiffToPrev = Math.Round((dateTimeDataIn - dataLastWithSameIndex.ElementDateTimeDataIn).TotalMilliseconds, 0).ToString() + " ms";
                                }

                                // Shading flips when the index differs from the last row and stays
                                // the same when it repeats. For example, indices A, A, B, A get
                                // White, White, LightGray, White.
                                var dataLast = Data.LastOrDefault();
                                var brush = Brushes.White;
                                if (dataLast != null && dataLast.ElementIndex != indexElement.Value)
                                {
                                    brush = dataLast.ElementBrush == Brushes.White ? Brushes.LightGray : Brushes.White;
                                }
                                else if (dataLast != null && dataLast.ElementIndex == indexElement.Value)
                                {
                                    brush = dataLast.ElementBrush == Brushes.White ? Brushes.White : Brushes.LightGray;
                                }

                                var listElement = new ListElement()
                                {
                                    ElementDateTimeDataIn = dateTimeDataIn,
                                    ElementIndex = indexElement.Value,
                                    ElementValue = dataInList,
                                    ElementValueLength = length.Value,
                                    ElementType = type.GetValueOrDefault(),
                                    ElementTimeDiffToPrev = timeDiffToPrev,
                                    ElementBrush = brush
                                };

                                Data.Add(listElement);

                                // A separate ListElement is built for the DataPlvc lists, so the
                                // brush change below does not alter the row in Data. Both elements
                                // refer to the same dataInList.
                                var listElementPlvc = new ListElement()
                                {
                                    ElementDateTimeDataIn = dateTimeDataIn,
                                    ElementIndex = indexElement.Value,
                                    ElementValue = dataInList,
                                    ElementValueLength = length.Value,
                                    ElementType = type.Value,
                                    ElementTimeDiffToPrev = timeDiffToPrev,
                                    ElementBrush = brush
                                };
                                // In the DataPlvc lists the alternating brush is replaced: rows
                                // whose index equals CanIndexPlvcDataOut are LightGray and all
                                // others are White.
                                listElementPlvc.ElementBrush = listElementPlvc.ElementIndex == CanIndexPlvcDataOut ? Brushes.LightGray : Brushes.White;

                                // List k, for k from 0 to 16, is tested with slot k and index
                                // CanIndexPlvcDataInBase + k. For example, with a base of 0x200,
                                // list 3 is tested against 0x203. The tests are independent ifs,
                                // so one element can be added to several lists.
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 0, CanIndexPlvcDataInBase))
                                {
                                    // Each add is guarded by its own list's lock, the same object
                                    // used when the lists are cleared in the other branch.
                                    lock (lockDataPlvc00)
                                    {
                                        DataPlvc00.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 1, CanIndexPlvcDataInBase + 1))
                                {
                                    lock (lockDataPlvc01)
                                    {
                                        DataPlvc01.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 2, CanIndexPlvcDataInBase + 2))
                                {
                                    lock (lockDataPlvc02)
                                    {
                                        DataPlvc02.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 3, CanIndexPlvcDataInBase + 3))
                                {
                                    lock (lockDataPlvc03)
                                    {
                                        DataPlvc03.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 4, CanIndexPlvcDataInBase + 4))
                                {
                                    lock (lockDataPlvc04)
                                    {
                                        DataPlvc04.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 5, CanIndexPlvcDataInBase + 5))
                                {
                                    lock (lockDataPlvc05)
                                    {
                                        DataPlvc05.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 6, CanIndexPlvcDataInBase + 6))
                                {
                                    lock (lockDataPlvc06)
                                    {
                                        DataPlvc06.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 7, CanIndexPlvcDataInBase + 7))
                                {
                                    lock (lockDataPlvc07)
                                    {
                                        DataPlvc07.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 8, CanIndexPlvcDataInBase + 8))
                                {
                                    lock (lockDataPlvc08)
                                    {
                                        DataPlvc08.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 9, CanIndexPlvcDataInBase + 9))
                                {
                                    lock (lockDataPlvc09)
                                    {
                                        DataPlvc09.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 10, CanIndexPlvcDataInBase + 10))
                                {
                                    lock (lockDataPlvc10)
                                    {
                                        DataPlvc10.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 11, CanIndexPlvcDataInBase + 11))
                                {
                                    lock (lockDataPlvc11)
                                    {
                                        DataPlvc11.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 12, CanIndexPlvcDataInBase + 12))
                                {
                                    lock (lockDataPlvc12)
                                    {
                                        DataPlvc12.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 13, CanIndexPlvcDataInBase + 13))
                                {
                                    lock (lockDataPlvc13)
                                    {
                                        DataPlvc13.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 14, CanIndexPlvcDataInBase + 14))
                                {
                                    lock (lockDataPlvc14)
                                    {
                                        DataPlvc14.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 15, CanIndexPlvcDataInBase + 15))
                                {
                                    lock (lockDataPlvc15)
                                    {
                                        DataPlvc15.Add(listElementPlvc);
                                    }
                                }
                                if (DataMatchesPlvc(listElementPlvc, CanIndexPlvcDataOut, 16, CanIndexPlvcDataInBase + 16))
                                {
                                    lock (lockDataPlvc16)
                                    {
                                        DataPlvc16.Add(listElementPlvc);
                                    }
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Builds the status dictionary from the event arguments, stamped with the current time.
        /// Nothing else happens here: the IsConnected update is left to OnStatusChanged.
        /// </summary>
        private void EventHandler_IoManager_StatusChanged(object sender, EventArgs e)
        {
            var dict = DataInDictionary.Get(e, DateTime.Now);
            var id = dict?.TryGetString(Key.IdIoEndPoint);

            // A null dictionary gives a null id, so the event is ignored if the id is null or
            // empty or differs from IdIoEndPoint.
            if (id == IdIoEndPoint && id.IsNotNullOrEmpty())
            {
                // The dictionary is wrapped together with the original sender, so the consumer
                // receives the same wrapper type used for data events.
                var eventHandlerWrapper = new EventHandlerWrapper(sender, new ObjectEventArgs(dict));

                lock (queueStatus)
                {
                    queueStatus.Enqueue(eventHandlerWrapper);
                }

                // The semaphore is released once per enqueued item and only after the enqueue, so
                // a consumer waiting on semaphoreStatus finds the item already in queueStatus.
                semaphoreStatus.Release();
            }
        }

        /// <summary>
        /// Handles one queued status item per call. A null wrapper leaves all state unchanged.
        /// </summary>
        private void OnStatusChanged()
        {
            EventHandlerWrapper eventHandlerWrapper;
            lock (queueStatus)
            {
                eventHandlerWrapper = queueStatus.DequeueIfNotEmpty();
            }

            if (eventHandlerWrapper != null)
            {
                // IsConnected changes only when the status carries an IsConnected entry; other
                // status items leave it as it was.
                var isConnected = eventHandlerWrapper.GetDictionary().TryGetBool(Key.IsConnected);
                if (isConnected != null)
                {
                    IsConnected = isConnected.Value;
                }
            }
        }
    }
}
