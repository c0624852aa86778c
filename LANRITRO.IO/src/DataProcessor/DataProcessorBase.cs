using System;
using LANRITRO.IO.Interfaces;
using LANRITRO.Base.Interfaces;

namespace LANRITRO.IO.DataProcessor
{
    /// <summary>
    /// Queues incoming bytes and the whole frame, then hands off to ProcessDataIn while holding
    /// both locks.
    /// </summary>
    public class DataProcessorBase : BaseObjectImplementation, IDataProcessor
    {
        public string IdIoDeviceOutputInput { get; set; }

        public override void DataIn(object sender, EventArgs e)
        {
            // Locks are always taken rxBytes then rxFrames; any other code taking both must use
            // the same order to avoid deadlock.
            lock (rxBytes)
            {
                lock (rxFrames)
                {
                    // Only ProcessDataIn below takes the bytes, and it runs under these locks:
                    // bytes the frame before left unread are dropped, so a new frame never mixes
                    // with them.
                    rxBytes.Clear();

                    byte[] bytes = ((DataPublisherEventArgs)e).Data;

                    // Null or empty payloads are dropped without queuing or processing.
                    if (bytes != null && bytes.Length > 0)
                    {
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            rxBytes.Enqueue(bytes[i]);
                        }

                        rxFrames.Enqueue((DataPublisherEventArgs)e);

                        ProcessDataIn(sender, e);
                    }
                }
            }
        }
    }
}
