using LANRITRO.IOLink.Tool.Hardware.Interface;
using Xunit;

namespace LANRITRO.Tests.Iodd
{
    public class HardwareInterfaceTests
    {
        [Fact]
        public void MSequenceRequest_CarriesHeaderDataAndChecksum()
        {
            // Read of direct parameter page address 2: CKT 0xA2, and 0x52 ^ 0xA2 = 0xF0 folds to checksum 0.
            Assert.Equal(new byte[] { 0xA2, 0x00 }, MSequence.GetRequest(MSequence.Direction.Read, MSequence.Channel.Page, 2, MSequence.Type.Type_0, new byte[0]));
            // ISDU write with type 1: 0x52 ^ 0x70 ^ 0x40 ^ 0x91 = 0xF3 folds to checksum 0x30.
            Assert.Equal(new byte[] { 0x70, 0x70, 0x91 }, MSequence.GetRequest(MSequence.Direction.Write, MSequence.Channel.ISDU, 0x10, MSequence.Type.Type_1, new byte[] { 0x91 }));
            Assert.Equal(0x2D, MSequence.getChecksum(new byte[] { 0xFF }, 1));
        }

        [Fact]
        public void Events_AreDescribedByTheirCode()
        {
            Assert.Equal("Watchdog reset", new IOLinkEvent(0x1808, IOLinkEvent.EventInstance.Application, IOLinkEvent.EventType.Warning).EventDescription);
            Assert.Equal("-", new IOLinkEvent(0x1234, IOLinkEvent.EventInstance.Unknown, IOLinkEvent.EventType.Error).EventDescription);
        }
    }
}
