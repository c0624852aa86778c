/*
 * Filters incoming CAN frames by id and republishes each accepted one with its first two bytes
 * split off as a 16-bit value. The inherited DataIn queues one frame and then calls ProcessDataIn
 * under its locks.
 */
using System;
using System.Collections.Generic;
using LANRITRO.IO.Interfaces;
using LANRITRO.IO.Can;

namespace LANRITRO.IO.DataProcessor
{
    public class DataProcessorCan : DataProcessorBase
    {
        /// <summary>
        /// Ids a frame must carry to be passed on. While this is null, ProcessDataIn returns before
        /// dequeuing, so frames stay in the queue.
        /// </summary>
        public List<uint> ReceiveIndices { get; set; }

        public DataProcessorCan(List<uint> receiveindices)
        {
            ReceiveIndices = receiveindices;
        }

        protected override void ProcessDataIn(object sender, EventArgs e)
        {
            if (ReceiveIndices == null)
            {
                return;
            }

                // Takes exactly one frame per call, matching the single enqueue in DataIn, and its
                // bytes.
                var ef = rxFrames.Dequeue();
                rxBytes.Clear();
                uint? id = ef.Id;
                // A null Id never equals a listed value, so such a frame is logged as dropped.
                if (ReceiveIndices.Exists(p => p == id))
                {
                    var f = new Message();
                    f.Id = id.Value;
                    // BitConverter uses the machine's byte order, so on a little-endian host the
                    // bytes 0x10, 0x00 give 16.
                    UInt16 ts = BitConverter.ToUInt16(new byte[] { ef.Data[0], ef.Data[1] }, 0);
                    f.Data = new byte[ef.Data.Length - 2];
                    for (int i = 0; i < f.Data.Length; i++)
                    {
                        f.Data[i] = ef.Data[i + 2];
                    }
                    PublishDataOut(this, new DataPublisherEventArgs(f.Id, f.Data, ts));
                }
                else
                {
                    Log("Message dropped, " + ef.Id + " not in filter indices");
                }
        }

        protected override void ProcessDataOut(object sender, EventArgs e)
        {
        }
    }
}
