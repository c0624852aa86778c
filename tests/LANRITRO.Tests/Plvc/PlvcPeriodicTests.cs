using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Transmit.XModem;
using Xunit;

namespace LANRITRO.Tests.Plvc
{
    /// <summary>
    /// The periodic reads of the screens of one PLVC, each by its own id, through its manager
    /// against the controller stand-in.
    /// </summary>
    [Collection("Plvc")]
    public class PlvcPeriodicTests
    {
        [Fact]
        public void WhileAPeriodicReadRunsTheClientTimeoutKeepsTheLink()
        {
            // A 1 s client timeout stops an idle link. Here the running read must keep the link
            // alive past the 2.5 s sleep.
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic, clientTimeoutInMs: 1000);
            link.WaitIdentified();
            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "Voltage1" }, 5, "watch");
            Assert.True(PlvcLink.WaitFor(() => link.Datum("Voltage1")?.IsValid == true));

            Thread.Sleep(2500);
            // Only a live read can pick up this new raw word after the sleep, and 500 must show as
            // 5.0.
            link.Controller.Values[0x10] = 500;

            Assert.True(PlvcLink.WaitFor(() => Equals(link.Datum("Voltage1")?.ValueComputed, 5.0)));
        }

        [Fact]
        public void EachClientsPeriodicReadRunsUntilItsOwnStop()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();

            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "Voltage1" }, 5, "watch");
            Assert.Equal("periodic start 0010", link.Request(r => r.StartsWith("periodic")));
            // The second client adds CAN_BAUD. Voltage1, already read for watch, appears once in
            // the union 0010 0040.
            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "CAN_BAUD", "Voltage1" }, 10, "group");
            Assert.Equal("periodic start 0010 0040", link.Request(r => r.StartsWith("periodic")));
            Assert.True(PlvcLink.WaitFor(() => Equals(link.Datum("CAN_BAUD").ValueComputed, "250 kBit/s")));

            // Stopping group restarts the read with watch's list alone rather than stopping it.
            link.Manager.ReadPeriodicStop(PlvcLink.DeviceId, "group");
            Assert.Equal("periodic start 0010", link.Request(r => r.StartsWith("periodic")));
            link.Controller.Values[0x10] = 500;
            Assert.True(PlvcLink.WaitFor(() => Equals(link.Datum("Voltage1").ValueComputed, 5.0)));

            link.Manager.ReadPeriodicStop(PlvcLink.DeviceId, "watch");
            Assert.Equal("periodic stop", link.Request(r => r.StartsWith("periodic")));
        }

        /// <summary>
        /// The batch processor confirms an element when the device tells of the value it sent.
        /// </summary>
        [Fact]
        public void AWriteAcknowledgedIsToldAlsoWhenTheDataHeldItsValue()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();
            var told = new BlockingCollection<object>();
            // Records the raw values of PWM_Curr as ValueChanged reports them and ignores other
            // parameters.
            link.Manager.DeviceData.ValueChanged += (s, e) => { if ((s as DeviceDatum)?.ParamName == "PWM_Curr") told.Add(((DeviceDatum)s).Value); };
            using var timeout = new CancellationTokenSource(5000);

            link.Manager.SetDeviceDatumValue(PlvcLink.DeviceId, "PWM_Curr", 125);
            Assert.Equal((short)125, told.Take(timeout.Token));
            // The same raw value must be told again, so a second acknowledged write of an
            // unchanged value is not lost to change detection.
            link.Manager.SetDeviceDatumValue(PlvcLink.DeviceId, "PWM_Curr", 125);
            Assert.Equal((short)125, told.Take(timeout.Token));
        }

        [Fact]
        public void AfterTheLinkWasHandedOnAndBackThePeriodicReadGoesOn()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();
            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "Voltage1" }, 5, "scope");
            Assert.Equal("periodic start 0010", link.Request(r => r.StartsWith("periodic start")));

            // Handing the link to XModem and straight back must restart scope's read with its old
            // list, without a new start call.
            link.Manager.SetProtocol(PlvcLink.DeviceId, Key.ProtocolType.XModem);
            link.Manager.SetProtocol(PlvcLink.DeviceId, Key.ProtocolType.Aj71RequestPeriodic);

            Assert.Equal("periodic start 0010", link.Request(r => r.StartsWith("periodic start")));
            link.Controller.Values[0x10] = 500;
            Assert.True(PlvcLink.WaitFor(() => Equals(link.Datum("Voltage1")?.ValueComputed, 5.0)));
        }

        /// <summary>
        /// Answers of an earlier start, still arriving after a client's list left the union, set
        /// no value of the new list.
        /// </summary>
        [Fact]
        public void OnlyTheAnswersOfTheCurrentStartSetValues()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();
            var told = new ConcurrentQueue<string>();
            // Logs every change as name=raw value, to see which answers set which datum.
            link.Manager.DeviceData.ValueChanged += (s, e) => told.Enqueue($"{(s as DeviceDatum)?.ParamName}={(s as DeviceDatum)?.Value}");

            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "CAN_BAUD" }, 1, "group");
            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "Voltage1" }, 1, "scope");
            // Ten rounds of stopping and restarting group, 30 ms apart, switch the union between
            // 0010 alone and 0010 with 0040 while answers of the earlier request may still arrive.
            for (int i = 0; i < 10; i++)
            {
                Thread.Sleep(30);
                link.Manager.ReadPeriodicStop(PlvcLink.DeviceId, "group");
                Thread.Sleep(30);
                link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "CAN_BAUD" }, 1, "group");
            }

            Assert.Contains("Voltage1=1234", told);
            // 1234 is Voltage1's raw value. Seen on CAN_BAUD, it would mean an answer was matched
            // to the wrong list.
            Assert.DoesNotContain(told, t => t is "Voltage1=3" or "CAN_BAUD=1234");
        }

        /// <summary>
        /// The controller's periodic answers stop before the XModem device takes the link: the
        /// line stays quiet and a read gets all the controller holds.
        /// </summary>
        [Fact]
        public void AReadWhileAPeriodicReadRunsGetsAllTheControllerHolds()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();
            // Download mode 2 and the bytes in Memory[2] set up what the read returns. The read is
            // compared with Memory[2] below.
            link.Controller.Values[PlvcController.Controller.DownloadMode] = 2;
            link.Controller.Memory[2] = Enumerable.Range(0, PlvcController.Controller.UserParameterLength).Select(i => (byte)(i * 3)).ToArray();
            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "Voltage1" }, 4, "scope");
            Assert.Equal("periodic start 0010", link.Request(r => r.StartsWith("periodic")));

            link.Manager.SetProtocol(PlvcLink.DeviceId, Key.ProtocolType.XModem);
            // After the switch the periodic answers must have stopped, so nothing reaches DataIn
            // within 200 ms.
            Thread.Sleep(200);
            Assert.Empty(link.DataIn);
            var steps = new List<Dictionary<string, object>>();
            // A Command of STX, rather than data to send, starts a read from the device.
            link.Manager.SendRawData(PlvcLink.DeviceId, new List<Tuple<string, object>> { Tuple.Create("Command", (object)Command.STX) });

            Assert.Equal(Command.EOT, link.Transfer(steps)["Command"]);
            // The data steps of the transfer, joined in order, must equal the controller's buffer
            // byte for byte.
            Assert.Equal(link.Controller.Memory[2], steps.Where(PlvcXModemHelper.IsTransferingDataDeviceToApp).SelectMany(s => (byte[])s["DataDeviceToApp"]).ToArray());
            // The first periodic or upload request after the start must be periodic stop, so the
            // stop comes before the upload.
            Assert.Equal("periodic stop", link.Request(r => r.StartsWith("periodic") || r == "upload"));
        }
    }
}
