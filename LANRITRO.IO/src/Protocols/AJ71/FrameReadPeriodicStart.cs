/*
 * Builds and parses the request that starts a periodic read of a set of addresses at a given
 * speed. The builder emits a 17-byte binary header, with the header counter at index 3, the speed
 * at 4 and a size value at 14, followed by three bytes per address. The parser instead reads the
 * received form as ASCII: a two-digit address count at bytes 13 and 14, then six-character entries
 * from byte 19, each a two-digit marker and a four-character address. Both paths end in the same
 * constructor, so a parsed frame gets a freshly built binary Bytes rather than the bytes it was
 * given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;

namespace LANRITRO.IO.Protocols.AJ71
{
    public sealed class FrameReadPeriodicStart : FrameBase
    {
        public static readonly int FrameLengthMin = 21;

        public static readonly int IndexByteSpeed = 4;

        public static readonly int IndexByteLength0 = 13;

        public static readonly int IndexByteLength1 = 14;

        private readonly byte speed;

        private readonly int length;

        private readonly List<ushort> addresses;

        public byte Speed => speed;

        public int Length => length;

        public List<ushort> Addresses => addresses;

        /// <summary>
        /// Builds raw binary bytes, not ASCII; each address adds a zero byte followed by the
        /// address in platform byte order.
        /// </summary>
        private FrameReadPeriodicStart(byte headerCounter, byte speed, IList<ushort> addresses)
        {
            checked
            {
                // Index 14 holds the address count times six plus six, e.g. 2 addresses give 18;
                // inside checked, more than 41 addresses make the cast throw OverflowException.
                base.Bytes = new List<byte>
                {
                    0x50,
                    0,
                    1,
                    headerCounter,
                    speed,
                    1,
                    1,
                    0xFB,
                    3,
                    0,
                    0,
                    0,
                    4,
                    0,
                    (byte)(addresses.Count * 6 + 6),
                    0,
                    4
                };
                this.speed = speed;
                // Addresses is a separate list, so later changes to the caller's list do not alter
                // it.
                this.addresses = addresses.ToList();
                foreach (ushort address in addresses)
                {
                    base.Bytes.Add(0);
                    base.Bytes.AddRange(BitConverter.GetBytes(address));
                }
            }
        }

        public static FrameReadPeriodicStart Get(byte headerCounter, byte speed, List<ushort> addresses)
        {
            return new FrameReadPeriodicStart(headerCounter, speed, addresses);
        }

        public static FrameReadPeriodicStart Get(List<byte> bytes)
        {
            // The count is two ASCII decimal digits at bytes 13 and 14; a non-numeric value makes
            // Value throw.
            byte? addressesCount = ParseLength(bytes);
            // Header counter and speed are copied as the raw byte values at their indexes, not
            // parsed from characters.
            return new FrameReadPeriodicStart(bytes[IndexByteHeaderCounter], bytes[IndexByteSpeed], ParseAdresses(bytes, addressesCount.Value));
        }

        public static byte? ParseLength(IList<byte> bytes)
        {
            return FrameBase.ParseLength(bytes, IndexByteLength0, IndexByteLength1);
        }

        public static int CalculateFrameLength(int addressesCount)
        {
            checked
            {
                // For 2 addresses: 13 + 12 + 11 = 36 bytes.
                return 13 + addressesCount * 6 + 11;
            }
        }

        private static List<ushort> ParseAdresses(List<byte> bytes, int addressesCount)
        {
            List<ushort> parsed = new List<ushort>();
            checked
            {
                // The result can hold fewer than addressesCount entries, because of the length
                // check and the marker filter; a count of zero gives an empty list.
                for (int i = 0; i < addressesCount; i++)
                {
                    // Stops when the frame is too short to hold the address of entry i, whose last
                    // character is at index 24 + i*6.
                    if (bytes.Count < 25 + i * 6)
                    {
                        break;
                    }
                    // Entry i starts at 19 + i*6, e.g. entry 1 has its marker at 25–26 and its
                    // address at 27–30.
                    byte? marker = ParseByte(bytes[19 + i * 6], bytes[20 + i * 6]);
                    // Only entries whose two-digit marker is zero contribute an address; others
                    // are skipped.
                    if (marker.Value == 0)
                    {
                        ushort? address = ParseUShort(bytes[21 + i * 6], bytes[22 + i * 6], bytes[23 + i * 6], bytes[24 + i * 6]);
                        parsed.Add(address.Value);
                    }
                }
                return parsed;
            }
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            checked
            {
                stringBuilder.Append("Speed: " + speed);
                stringBuilder.Append(", Length: " + length);
                stringBuilder.Append(", NumAddress:" + addresses.Count + ", Addresses: ");
                for (int i = 0; i < addresses.Count; i++)
                {
                    ushort item = addresses[i];
                    stringBuilder.Append(item.ToHexString());
                    if (i < addresses.Count - 1)
                    {
                        stringBuilder.Append(" ");
                    }
                }
                return stringBuilder.ToString();
            }
        }
    }
}
