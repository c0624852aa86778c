using System.Collections.Generic;
using LANRITRO.Devices.Plvc;
using Xunit;

namespace LANRITRO.Tests.Plvc
{
    /// <summary>
    /// A value that is a part of the raw word is written within the parameter's range as computed.
    /// </summary>
    [Collection("Plvc")]
    public class PlvcWriteRangeTests
    {
        /// <summary>
        /// The PWM ratios (low and high byte of 0x3214) are checked as computed against 0 to 100 and
        /// written into the word read; 120 is refused.
        /// </summary>
        [Fact]
        public void APwmRatioIsWrittenIntoTheWordReadWithinItsRange()
        {
            using var link = new PlvcLink(Key.ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();
            link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "pwm_api_12", "pwm_api_13" }, 5);
            Assert.True(PlvcLink.WaitFor(() => link.Datum("pwm_api_12").IsValid && link.Datum("pwm_api_13").IsValid));

            link.Manager.SetDeviceDatumValueComputed(PlvcLink.DeviceId, "pwm_api_12", 30);
            Assert.Equal($"write 0060={0x321E}", link.Request(r => r.StartsWith("write")));
            link.Manager.SetDeviceDatumValueComputed(PlvcLink.DeviceId, "pwm_api_13", 40);
            Assert.Equal($"write 0061={0x2814}", link.Request(r => r.StartsWith("write")));
            Assert.True(PlvcLink.WaitFor(() => Equals(link.Datum("pwm_api_12").ValueComputed, 30) && Equals(link.Datum("pwm_api_13").ValueComputed, 40)));

            link.Manager.SetDeviceDatumValueComputed(PlvcLink.DeviceId, "pwm_api_13", 120);
            link.Manager.SetDeviceDatumValueComputed(PlvcLink.DeviceId, "UserParam_099", 5);
            Assert.Equal("write 0100=5", link.Request(r => r.StartsWith("write")));
        }
    }
}
