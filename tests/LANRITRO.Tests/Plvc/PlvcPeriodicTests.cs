using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using LANRITRO.Devices.Plvc;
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
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic, clientTimeoutInMs: 1000);
            link.WaitIdentified();
            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "Voltage1" }, 5, "watch");
            Assert.True(PlvcLink.WaitFor(() => link.Datum("Voltage1")?.IsValid == true));

            Thread.Sleep(2500);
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
            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "CAN_BAUD", "Voltage1" }, 10, "group");
            Assert.Equal("periodic start 0010 0040", link.Request(r => r.StartsWith("periodic")));
            Assert.True(PlvcLink.WaitFor(() => Equals(link.Datum("CAN_BAUD").ValueComputed, "250 kBit/s")));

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
            link.Manager.DeviceData.ValueChanged += (s, e) => { if ((s as DeviceDatum)?.ParamName == "PWM_Curr") told.Add(((DeviceDatum)s).Value); };
            using var timeout = new CancellationTokenSource(5000);

            link.Manager.SetDeviceDatumValue(PlvcLink.DeviceId, "PWM_Curr", 125);
            Assert.Equal((short)125, told.Take(timeout.Token));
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

            link.Manager.SetProtocol(PlvcLink.DeviceId, Key.ProtocolType.XModem);
            link.Manager.SetProtocol(PlvcLink.DeviceId, Key.ProtocolType.Aj71RequestPeriodic);

            Assert.Equal("periodic start 0010", link.Request(r => r.StartsWith("periodic start")));
            link.Controller.Values[0x10] = 500;
            Assert.True(PlvcLink.WaitFor(() => Equals(link.Datum("Voltage1")?.ValueComputed, 5.0)));
        }
    }
}
