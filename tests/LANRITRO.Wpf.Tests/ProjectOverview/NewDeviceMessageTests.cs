/*
 * Checks that NewDeviceMessage.GetData turns a connection wizard message (project id, result, then
 * key=value fields) into a device's Data under a free plvc_ id, and gives nothing for a cancelled
 * wizard. The ConfigurationIo is shared between the two calls, so what the first device leaves in
 * it decides the second device's id.
 */
using LANRITRO.ConfigurationData;
using LANRITRO.UI.ProjectOverview;
using LANRITRO.UI.ProjectOverview.Devices;
using Xunit;

namespace LANRITRO.Wpf.Tests.ProjectOverview
{
    /// <summary>
    /// The devices node (LANRITRO.UI.ProjectOverview.Devices) configures the device the connection
    /// wizard's new-device message asks for.
    /// </summary>
    public class NewDeviceMessageTests
    {
        /// <summary>
        /// The project part that opens every wizard message; the ExportAll and WizardPlvc tests
        /// build their messages on it too.
        /// </summary>
        internal const string ProjectId = "plvc_moduleGroup=UID001&plvc_oid=001&plvc_mode=new&plvc_object=plvc";

        [Fact]
        public void ANewDeviceIsConfiguredWithItsTypeAndLinkUnderAFreeId()
        {
            var configuration = new ConfigurationIo();

            // type=4 gives "Plvc 4" as both name and base device, connection=Plvc485 gives the
            // connection type "Serial", and the baud rate is kept as the string "115200".
            Data serial = NewDeviceMessage.GetData(ProjectId + ",newdevice_ok,textok=OK,type=4,hardware=th,connection=Plvc485,baudrate=115200", configuration);
            Assert.Equal("plvc_001", serial["DeviceId"].Value);
            Assert.Equal("plvc", serial["DeviceType"].Value);
            Assert.Equal("Plvc 4", serial["DeviceName"].Value);
            Assert.Equal("Plvc 4", serial["BaseDevice"].Value);
            Assert.Equal("Serial", serial["ConnectionType"].Value);
            Assert.Equal("115200", serial["ConnectionBaudrate"].Value);
            // Storing the first device under its id takes plvc_001, so the next message gets
            // plvc_002.
            configuration["plvc_001"] = serial;

            // type=16 gives "Plvc 16", hardware=can with CanNodePeak gives "CAN", and
            // deviceindex=3 is kept as the string "3".
            Data can = NewDeviceMessage.GetData(ProjectId + ",newdevice_ok,textok=OK,type=16,hardware=can,connection=CanNodePeak,baudrate=1000,deviceindex=3", configuration);
            Assert.Equal("plvc_002", can["DeviceId"].Value);
            Assert.Equal("Plvc 16", can["DeviceName"].Value);
            Assert.Equal("CAN", can["ConnectionType"].Value);
            Assert.Equal("1000", can["ConnectionBaudrate"].Value);
            Assert.Equal("3", can["DeviceIndex"].Value);
        }

        [Fact]
        public void ACancelledWizardConfiguresNoDevice()
        {
            // A newdevice_cancel result, with no fields after it, gives null instead of a Data.
            Assert.Null(NewDeviceMessage.GetData(ProjectId + ",newdevice_cancel", new ConfigurationIo()));
        }
    }
}
