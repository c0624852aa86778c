/*
 * Gives any frame type one shared way to expose its raw bytes.
 */
using System.Collections.Generic;

namespace LANRITRO.IO.Protocols.AJ71
{
    public interface IFrame
    {
        List<byte> Bytes { get; }
    }
}
