using System.Collections.Generic;
using System.Linq;
using LANRITRO.Base;
using LANRITRO.Devices.Plvc;
using Xunit;

namespace LANRITRO.Tests.Plvc
{
    /// <summary>
    /// What the system and threads screens show, against the controller stand-in.
    /// </summary>
    [Collection("Plvc")]
    public class SystemInfoTests
    {
        /// <summary>
        /// The PLVC device a manager starts is listed with its thread, among the resources and
        /// with its data log, and drops out once it has stopped.
        /// </summary>
        [Fact]
        public void ARunningDeviceIsListedWithItsThreadAndDataUntilItStops()
        {
            PlvcBase device;
            using (var link = new PlvcLink(LANRITRO.Devices.Plvc.Key.ProtocolType.Aj71RequestPeriodic))
            {
                link.WaitIdentified();
                link.Manager.ReadPeriodicStart(PlvcLink.DeviceId, new List<string> { "Voltage1" }, 5);
                Assert.True(PlvcLink.WaitFor(() => link.Datum("Voltage1").IsValid));

                device = BaseDevices.GET<PlvcBase>().Single(d => d.DeviceData == link.Manager.DeviceData);
                var voltage = (Dictionary<string, object>)device.GetMemoryDescriptions(ControlDeviceMemoryType.DATALOG, new[] { "Voltage1" }).Values.Single();
                Assert.Equal(link.Datum("Voltage1").ParamGroup, voltage[BaseSystem.ARCHIVE_FIELD_BLOCK]);
                Assert.Equal(link.Datum("Voltage1").Value, voltage[BaseSystem.ARCHIVE_FIELD_VALUE]);

                var thread = StackInfo.GetThreads().OfType<TaskWrapper>().Single(t => t.Owner == device);
                Assert.False(thread.IsSpecial);
                Assert.StartsWith(thread.Thread.Name, TaskWrapper.Tag(thread));
                Assert.Contains(BaseDevices.ARCHIVEOFFSETDESC().Values.Cast<Dictionary<string, object>>(),
                    p => (string)p[BaseSystem.ARCHIVE_FIELD_BLOCK] == device.GetType().Name && (string)p[BaseSystem.ARCHIVE_FIELD_NAME] == thread.Thread.Name);
            }
            Assert.True(PlvcLink.WaitFor(() => !BaseDevices.GET<PlvcBase>().Contains(device)));
        }
    }
}
