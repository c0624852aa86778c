using System;
using System.Collections.Generic;
using System.Linq;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Transmit.XModem;
using Xunit;

namespace LANRITRO.Tests.Plvc
{
    /// <summary>
    /// The binary transfer's XModem steps as the transfer screen takes them through the manager:
    /// the progress of a write, and a read of what the controller stand-in holds.
    /// </summary>
    [Collection("Plvc")]
    public class PlvcXModemReceiveTests
    {
        [Fact]
        public void AWriteReportsTheBytesAcknowledgedBeforeItsEnd()
        {
            using var link = new PlvcLink(Key.ProtocolType.XModem);
            var steps = new List<Dictionary<string, object>>();

            link.Manager.SendRawData(PlvcLink.DeviceId, new List<Tuple<string, object>> { Tuple.Create("DataAppToDevice", (object)new byte[1100]) });

            // The final step reports all 1100 bytes as sent.
            Assert.Equal(1100, link.Transfer(steps)["DataAppToDevice"]);
            // WRITE_FRAME steps carry the byte count acknowledged so far. At least one count must
            // lie strictly between 0 and 1100, and the counts must never fall.
            var done = steps.Where(s => Command.WRITE_FRAME.Equals(s["Command"])).Select(s => (int)s["DataAppToDevice"]).ToList();
            Assert.Contains(done, d => d > 0 && d < 1100);
            Assert.Equal(done.OrderBy(d => d), done);
        }

        [Fact]
        public void AReadOfTheUserParametersGivesWhatTheControllerHolds()
        {
            using var link = new PlvcLink(Key.ProtocolType.XModem);
            var bytes = Enumerable.Range(0, 4352).Select(i => (byte)(i * 3)).ToArray();
            // Runs a full download, then returns to the periodic protocol and waits for
            // identification before the read is set up.
            link.Manager.SendRawData(PlvcLink.DeviceId, new List<Tuple<string, object>> { Tuple.Create("DataAppToDevice", (object)bytes) });
            Assert.Equal(Command.EOT, link.Transfer()["Command"]);
            link.Manager.SetProtocol(PlvcLink.DeviceId, Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();

            // The screen asks for the user parameters, then the XModem device for the blocks; the
            // first comes with a wrong check sum and is refused.
            link.Manager.SetDeviceDatumValue(PlvcLink.DeviceId, "PlvcDownload", 2);
            // Waits until the controller has seen the write of 2 to 0054 before the link passes to
            // XModem.
            link.Request(r => r == "write 0054=2");
            link.Manager.SetProtocol(PlvcLink.DeviceId, Key.ProtocolType.XModem);
            // The first block the controller sends carries a wrong check sum. The read must refuse
            // it and take the resent block, as the log below shows.
            link.Controller.BadBlocks = 1;
            var steps = new List<Dictionary<string, object>>();
            link.Manager.SendRawData(PlvcLink.DeviceId, new List<Tuple<string, object>> { Tuple.Create("Command", (object)Command.STX) });

            Assert.Equal(Command.EOT, link.Transfer(steps)["Command"]);
            var read = steps.Where(PlvcXModemHelper.IsTransferingDataDeviceToApp).SelectMany(s => (byte[])s["DataDeviceToApp"]).ToArray();
            Assert.Equal(link.Controller.Memory[2], read);
            Assert.Equal(new[] { "upload block 1 nak", "upload block 1 ack" }, link.Controller.Requests.Where(r => r.StartsWith("upload block")).Take(2));
            Assert.Equal("upload eot ack", link.Request(r => r == "upload eot ack"));
        }

        [Fact]
        public void AReadTheControllerRefusesOrDoesNotAnswerEnds()
        {
            using var link = new PlvcLink(Key.ProtocolType.XModem);
            link.Controller.Values[PlvcController.Controller.DownloadMode] = 1;

            link.Manager.SendRawData(PlvcLink.DeviceId, new List<Tuple<string, object>> { Tuple.Create("Command", (object)Command.STX) });
            Assert.Equal(Command.PLVC_WRITE_DONE_CAN, link.Transfer()["Command"]);
            Assert.Equal("upload refused", link.Request(r => r.StartsWith("upload")));

            // A muted controller ends the read the same way, without any answer.
            link.Controller.Mute = true;
            link.Manager.SendRawData(PlvcLink.DeviceId, new List<Tuple<string, object>> { Tuple.Create("Command", (object)Command.STX) });
            Assert.Equal(Command.PLVC_WRITE_DONE_CAN, link.Transfer()["Command"]);
        }
    }
}
