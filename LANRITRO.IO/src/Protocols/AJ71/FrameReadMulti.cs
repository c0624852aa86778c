/*
 * Builds a request for several addresses as ASCII text: "0B00" (2816 in hex), the header counter
 * as two hex digits, a fixed run of hex text, then "00" plus four hex digits for each address. The
 * text is encoded to bytes, and a raw count byte is then placed at index 4.
 */
using System.Collections.Generic;
using System.Text;

namespace LANRITRO.IO.Protocols.AJ71
{
    public sealed class FrameReadMulti : FrameBase
    {
        private FrameReadMulti(byte headerCounter, List<ushort> addresses)
        {
            checked
            {
                // Six per address plus six; three addresses give 24. The cast is checked, so 42 or
                // more addresses (42*6+6 = 258) throw OverflowException, while 41 gives 252.
                byte count = (byte)(addresses.Count * 6 + 6);
                string characters = 2816.ToString("X4") + headerCounter.ToString("X2") + "0101FB03" + 4.ToString("X2") + 00.ToString("X2") + 00.ToString("X2") + 00.ToString("X2") + 0.ToString("X2") + 4.ToString("X2");
                foreach (ushort address in addresses)
                {
                    characters = characters + 0.ToString("X2") + address.ToString("X4");
                }
                base.Bytes = new List<byte>(Encoding.ASCII.GetBytes(characters));
                // Replaces the character at index 4 with the count as a raw byte, not as hex text.
                base.Bytes[4] = count;
            }
        }

        public static FrameReadMulti Get(byte headerCounter, List<ushort> addresses)
        {
            return new FrameReadMulti(headerCounter, addresses);
        }
    }
}
