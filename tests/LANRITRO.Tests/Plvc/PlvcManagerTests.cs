using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Transmit.XModem;
using Xunit;

namespace LANRITRO.Tests.Plvc
{
    /// <summary>
    /// The jobs of the PLVC manager, as the screens start them, against the controller stand-in.
    /// </summary>
    [Collection("Plvc")]
    public class PlvcManagerTests
    {
        [Fact]
        public void TheDeviceIsIdentifiedByItsTypes()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();

            // Identification sends one read of 0000 to 0004. After it, the device names, the
            // BaseDevice datum and the parameter set, including pwm_api_12 and Voltage1, must all
            // be filled.
            Assert.Equal("read 0000 0001 0002 0003 0004", link.Request(r => r.StartsWith("read")));
            Assert.Equal(PlvcLink.DeviceId, link.IdAtIdentification);
            Assert.Equal(new[] { "Plvc 4", "PWM1" }, link.Manager.DeviceData.DeviceNames);
            Assert.Equal("Plvc 4", link.Datum("BaseDevice").ValueComputed);
            Assert.Contains(link.Manager.GetDeviceParameter(PlvcLink.DeviceId).Get(), p => p.ParamName == "pwm_api_12");
            Assert.NotNull(link.Datum("Voltage1"));
        }

        [Fact]
        public void PeriodicReadGivesConvertedValuesUntilStopped()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();

            // The three names become one periodic request that lists their addresses in the list's
            // order: Voltage1 0010, DigIn 0020, CAN_BAUD 0040.
            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "Voltage1", "DigIn", "CAN_BAUD" }, 5);

            Assert.Equal("periodic start 0010 0020 0040", link.Request(r => r.StartsWith("periodic")));
            // CAN_BAUD is last in the request, so the test waits for it before checking the shown
            // values: 12.34, true and a baud text.
            Assert.True(PlvcLink.WaitFor(() => link.Datum("CAN_BAUD").IsValid));
            Assert.Equal(12.34, (double)link.Datum("Voltage1").ValueComputed, 6);
            Assert.Equal(true, link.Datum("DigIn").ValueComputed);
            Assert.Equal("250 kBit/s", link.Datum("CAN_BAUD").ValueComputed);

            link.Controller.Values[0x10] = 500;
            Assert.True(PlvcLink.WaitFor(() => Equals(link.Datum("Voltage1").ValueComputed, 5.0)));

            // Stopping sends one bare periodic stop with no addresses.
            link.Manager.ReadPeriodicStop(PlvcLink.DeviceId);
            Assert.Equal("periodic stop", link.Request(r => r.StartsWith("periodic")));
        }

        [Fact]
        public void AParameterIsWrittenAsShownAndAsRawValue()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();

            // The computed value 12.5 is written as raw 125 at 0030, a factor of 0.1. The datum's
            // raw Value then becomes the short 125.
            link.Manager.SetDeviceDatumValueComputed(PlvcLink.DeviceId, "PWM_Curr", 12.5);
            Assert.Equal("write 0030=125", link.Request(r => r.StartsWith("write")));
            Assert.True(PlvcLink.WaitFor(() => Equals(link.Datum("PWM_Curr").Value, (short)125)));

            // SetParameter takes the shown text and writes its raw index, so "500 kBit/s" becomes
            // 2.
            link.Manager.SetParameter(PlvcLink.DeviceId, "CAN_BAUD", "500 kBit/s");
            Assert.Equal("write 0040=2", link.Request(r => r.StartsWith("write")));

            // SetDeviceDatumValue writes the raw value unchanged, including a negative one.
            link.Manager.SetDeviceDatumValue(PlvcLink.DeviceId, "UserParam_099", -7);
            Assert.Equal("write 0100=-7", link.Request(r => r.StartsWith("write")));
        }

        [Fact]
        public void ResetsClearTheDataAndRestartController()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();
            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "Voltage1" }, 5);
            Assert.True(PlvcLink.WaitFor(() => link.Datum("Voltage1").IsValid));

            // A hard reset is a write of 1 to 0052.
            link.Manager.ResetHard(PlvcLink.DeviceId);
            Assert.Equal("write 0052=1", link.Request(r => r.StartsWith("write")));

            // A soft reset restarts the periodic read with the list that was running, here
            // Voltage1 at 0010.
            link.Manager.ResetSoft(PlvcLink.DeviceId);
            Assert.Equal("periodic start 0010", link.Request(r => r.StartsWith("periodic start")));

            link.Manager.ReadPeriodicStop(PlvcLink.DeviceId);
            link.Request(r => r == "periodic stop");
            // Gives answers still under way from the stopped read time to arrive before Reset
            // clears the datum.
            Thread.Sleep(100);
            // Reset clears Voltage1's raw value and marks it invalid.
            link.Manager.Reset(PlvcLink.DeviceId);
            Assert.Null(link.Datum("Voltage1").Value);
            Assert.False(link.Datum("Voltage1").IsValid);
            // Reset ends with the device going idle.
            Assert.Equal("periodic stop", link.Request(r => r.StartsWith("periodic")));
        }

        [Fact]
        public void AfterADisconnectTheDeviceIsConnectedAndIdentifiedAgain()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            // The manager updates the device's data once it was identified.
            Assert.True(PlvcLink.WaitFor(() => link.Manager.DeviceData.IdPlvc != null));

            // Disconnecting drops the device names at once. They return only after connect, Start
            // and a new identification.
            link.Manager.DisconnectFromIoEndpoint(PlvcLink.DeviceId);
            Assert.Empty(link.Manager.DeviceData.DeviceNames);
            link.Manager.ConnectToIoEndpoint(PlvcLink.DeviceId);
            link.Manager.Start(PlvcLink.DeviceId, "test");

            Assert.True(PlvcLink.WaitFor(() => link.Manager.DeviceData.DeviceNames.Length == 2), "device not identified again");
        }

        [Fact]
        public void OverThePcanUsbAdapterTheDeviceIsIdentifiedReadAndWritten()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic, overCan: true);
            link.WaitIdentified();
            Assert.Equal(new[] { "Plvc 4", "PWM1" }, link.Manager.DeviceData.DeviceNames);

            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "Voltage1", "CAN_BAUD" }, 5);
            Assert.True(PlvcLink.WaitFor(() => Equals(link.Datum("CAN_BAUD").ValueComputed, "250 kBit/s")));
            Assert.Equal(12.34, (double)link.Datum("Voltage1").ValueComputed, 6);

            link.Manager.SetDeviceDatumValueComputed(PlvcLink.DeviceId, "PWM_Curr", 12.5);
            Assert.Equal("write 0030=125", link.Request(r => r.StartsWith("write")));
            Assert.True(PlvcLink.WaitFor(() => Equals(link.Datum("PWM_Curr").Value, (short)125)));
        }

        [Fact]
        public void AUserParameterBinaryIsDownloadedByXModem()
        {
            // The transfer screen takes the link from the periodic device and gives it back.
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();
            link.Manager.SetProtocol(PlvcLink.DeviceId, Key.ProtocolType.XModem);
            // 4352 bytes at 128 bytes a block give the 34 blocks counted below. Because i*7 wraps
            // into a byte, each position has a value known in advance.
            var bytes = Enumerable.Range(0, 4352).Select(i => (byte)(i * 7)).ToArray();

            link.Manager.SendRawData(PlvcLink.DeviceId, new List<Tuple<string, object>> { Tuple.Create("DataAppToDevice", (object)bytes) });

            // A finished download reports EOT as the Command of the result.
            var result = link.Transfer();
            Assert.Equal(Command.EOT, result["Command"]);
            Assert.Equal(34, link.Controller.Requests.Count(r => r.StartsWith("block")));
            // The download stamps its time at byte 104.
            var received = link.Controller.Download;
            // Bytes 104 to 107 are left out of the comparison because the download overwrites them
            // with a UInt32 of Unix seconds, which must lie within the last minute.
            Assert.Equal(bytes.Take(104), received.Take(104));
            Assert.Equal(bytes.Skip(108), received.Skip(108));
            Assert.InRange(BitConverter.ToUInt32(received, 104), (uint)(DateTime.UtcNow.AddMinutes(-1) - DateTime.UnixEpoch).TotalSeconds, (uint)(DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds);

            // Switching back to the periodic protocol must end with the device identified again,
            // seen as two device names.
            link.Manager.SetProtocol(PlvcLink.DeviceId, Key.ProtocolType.Aj71RequestPeriodic);
            Assert.True(PlvcLink.WaitFor(() => link.Manager.DeviceData.DeviceNames.Length == 2), "periodic device not back");
        }

        [Fact]
        public void TheTerminalTalksToTheControllerOnItsOwnProtocol()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();
            link.Manager.SetProtocol(PlvcLink.DeviceId, Key.ProtocolType.BaseProtocol);

            // The u8 literal gives the ASCII bytes of help plus a carriage return, five bytes in
            // all.
            link.Manager.SendRawData(PlvcLink.DeviceId, new List<Tuple<string, object>> { Tuple.Create("DataAppToDevice", (object)"help\r"u8.ToArray()) });
            var echo = new List<byte>();
            // The 5 s token bounds each wait, so a silent controller ends the loop instead of
            // hanging it. Events that are not EventArgsDataInOut add no bytes.
            using var timeout = new CancellationTokenSource(5000);
            while (echo.Count < 5)
                echo.AddRange((link.DataIn.Take(timeout.Token) as LANRITRO.IO.EventArgsDataInOut)?.Data ?? new byte[0]);
            Assert.Equal("help\r", System.Text.Encoding.ASCII.GetString(echo.ToArray()));

            // The screen's session ends with the controller's terminal stopped, then the periodic
            // device comes back.
            link.Manager.StopTerminal(PlvcLink.DeviceId);
            link.Manager.SetProtocol(PlvcLink.DeviceId, Key.ProtocolType.Aj71RequestPeriodic);
            // The stop must reach the controller as a terminal stop request even though the
            // protocol is switched right after it.
            Assert.Equal("terminal stop", link.Request(r => r == "terminal stop"));
            Assert.True(PlvcLink.WaitFor(() => link.Manager.DeviceData.DeviceNames.Length == 2), "periodic device not back");
        }

        [Fact]
        public void AReadWithoutAnswerTimesOut()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();
            link.Controller.Mute = true;

            link.Manager.Identify("test", PlvcLink.DeviceId);

            // The identify call does not invalidate BaseDevice by itself. Only the missing answer
            // does, after a timeout, and the last shown value stays.
            Assert.True(link.Datum("BaseDevice").IsValid);
            Assert.True(PlvcLink.WaitFor(() => !link.Datum("BaseDevice").IsValid));
            Assert.Equal("Plvc 4", link.Datum("BaseDevice").ValueComputed);
        }

        [Fact]
        public void RefusedBlocksAreRepeatedUntilTheirRetriesAreUsedUp()
        {
            using var link = new PlvcLink(Key.ProtocolType.XModem);
            link.Controller.NakBlocks = 2;
            link.Manager.SendRawData(PlvcLink.DeviceId, new List<Tuple<string, object>> { Tuple.Create("DataAppToDevice", (object)new byte[300]) });
            Assert.Equal(Command.EOT, link.Transfer()["Command"]);
            // A refused block is sent again under the same number, and the blocks after it go
            // through once.
            Assert.Equal(new[] { "block 1 nak", "block 1 nak", "block 1 ack", "block 2 ack", "block 3 ack" }, link.Controller.Requests.Where(r => r.StartsWith("block")).Take(5));

            // Five refusals exceed the retries, so the transfer gives up with PLVC_WRITE_DONE_CAN
            // and sends a cancel. The two refusals above stayed within the retries.
            link.Controller.NakBlocks = 5;
            link.Manager.SendRawData(PlvcLink.DeviceId, new List<Tuple<string, object>> { Tuple.Create("DataAppToDevice", (object)new byte[300]) });
            Assert.Equal(Command.PLVC_WRITE_DONE_CAN, link.Transfer()["Command"]);
            Assert.Equal("cancel", link.Request(r => r == "cancel"));
        }

        [Fact]
        public void AValueOutOfRangeIsNotWritten()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();

            // 2000.1 is out of PWM_Curr's range and produces no write. The next write request must
            // be that of UserParam_099, which shows none came between.
            link.Manager.SetDeviceDatumValueComputed(PlvcLink.DeviceId, "PWM_Curr", 2000.1);
            link.Manager.SetDeviceDatumValueComputed(PlvcLink.DeviceId, "UserParam_099", 5);

            Assert.Equal("write 0100=5", link.Request(r => r.StartsWith("write")));
        }

        [Fact]
        public void TheLinkStopsWhenNoClientAsksWithinTheClientTimeout()
        {
            // With a 1.5 s client timeout and no further calls, the link stops and the manager's
            // parameter list empties. The wait allows 10 s.
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic, clientTimeoutInMs: 1500);
            link.WaitIdentified();

            Assert.True(PlvcLink.WaitFor(() => link.Manager.GetAllParameters(PlvcLink.DeviceId).Count() == 0, 10000));
        }
    }
}
