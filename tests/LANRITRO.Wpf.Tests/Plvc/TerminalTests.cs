using System.Collections.Generic;
using System.Xml.Linq;
using LANRITRO.UI.Plvc.Terminal;
using LANRITRO.UI.Plvc.Terminal.Base;
using Xunit;

namespace LANRITRO.Wpf.Tests.Plvc
{
    public class TerminalTests
    {
        /// <summary>
        /// An entry of the key menu reads its bytes (decimal or hexadecimal, apart by blanks),
        /// its place and function from its Values; bytes that are no byte are refused.
        /// </summary>
        [Fact]
        public void AnEntryOfTheKeyMenuReadsTheBytesItSends()
        {
            var entry = SequenceElement.FromValues(XElement.Parse("<Values Name='Start' Assigned='KEY' Row='1' Column='2' Byte='0x31' Bytes='0x1B 49,0x5B' Function='1' />"));

            Assert.Equal("Start", entry.Name);
            Assert.Equal(1u, entry.rownumber);
            Assert.Equal(2u, entry.columnnumber);
            Assert.Equal((byte)0x31, entry.byteValue);
            Assert.Equal(new byte[] { 0x1B, 0x31, 0x5B }, entry.byteValues);
            Assert.Equal(1, entry.functionID);
            Assert.Empty(SequenceElement.FromValues(new XElement("Values")).byteValues);
            Assert.Throws<System.OverflowException>(() => SequenceElement.ParseBytes("256"));
        }

        /// <summary>
        /// The terminal's screen keeps what the controller sends: a VT100 screen clear empties
        /// it, cursor home and new lines are told on, the last line is read with its number.
        /// </summary>
        [Fact]
        public void TheScreenKeepsTheTextReceivedUntilAScreenClear()
        {
            var screen = new TerminalScreen();
            var events = new List<string>();
            screen.DataOutEvent += (s, e) => events.Add("data");
            screen.CursorHomeEvent += (s, e) => events.Add("home");
            screen.NewLineReceived += (s, e) => events.Add("line");

            screen.Write("PLVC\r\nlog");
            screen.Write("in:");
            Assert.Equal("PLVC\nlogin:", screen.Output.GetText());
            Assert.Equal(new KeyValuePair<int, string>(1, "login:"), screen.GetLastLine());

            screen.Write("old\u001b[2J\u001b[HMain menu");
            Assert.Equal("Main menu", screen.GetText());
            Assert.Equal(new[] { "data", "line", "data", "data", "home" }, events);
        }
    }
}
