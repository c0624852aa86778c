/*
 * Adds an outgoing path to the CAN filter. A payload is cut into 6-byte pieces, and each piece is
 * published as its own CAN message under CanIdPlvc with message type 1. Incoming frames are
 * handled by the inherited DataProcessorCan logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRITRO.IO.Interfaces;
using LANRITRO.IO.Can;

namespace LANRITRO.IO.DataProcessor
{
    public class DataProcessorCanPlvc : DataProcessorCan
    {
        public byte DeviceIndex { get; set; }
        public uint CanIdPlvc { get; set; }
        public byte LastByteOffset { get; set; }
        public byte DeviceIndexUnInitialized { get; set; }
        public byte LastByteUnInitialized { get; set; }

        public DataProcessorCanPlvc(List<uint> receiveindices) : base(receiveindices)
        {
        }

        protected override void ProcessDataOut(object sender, EventArgs e)
        {
            byte[] data = ((DataPublisherEventArgs)e).Data;

            // There is one message per started group of six bytes, so 14 bytes give ceil(14/6) = 3
            // messages and an empty payload gives none.
            for (int i = 0; i < (int)Math.Ceiling(data.Length / 6.0); i++)
            {
                var length = new byte[] { (byte)(6 + LastByteUnInitialized + 1) };
                var byteOffset = new byte[] { 6 };
                var remainingbytes = data.Length - 6 * i;
                var extractedbytes = new byte[6];

                for (int j = 0; j < 6; j++)
                {
                    // For a 14-byte payload, the third message has only 2 bytes left, so positions
                    // 2 to 5 are filled with DeviceIndexUnInitialized.
                    if (j < remainingbytes)
                        extractedbytes[j] = data[j + 6 * i];
                    else
                        extractedbytes[j] = DeviceIndexUnInitialized;
                }

                Message message = new Message();
                message.Id = CanIdPlvc;
                // Eight bytes in all: the length byte, the six data bytes, then the constant 6.
                message.Data = length.Concat(extractedbytes.Concat(byteOffset).ToArray()).ToArray();
                message.MessageType = 1;

                PublishDataOutCan(this, new DataPublisherEventArgs(message.Id, message.Data, message.MessageType));
            }
        }
    }
}
