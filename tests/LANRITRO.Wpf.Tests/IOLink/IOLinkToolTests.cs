/*
 * Exercises the IO-Link tool's models and view models against the test device of TestIodd. The
 * device is opened and handed to AppSettingsService in the constructor, and xUnit builds a new
 * instance for every test, so each test starts with a fresh device and EventAggregator. Models
 * read and write the device's ISDU parameters by index and subindex, and they report through Prism
 * events that the tests subscribe to. The covered areas are settings and roles, the driver lookup,
 * the parameter editor, parameter files, the error list, error names from an IODD, and background
 * reading of output variables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Serialization;
using IOLinkDevice;
using LANRITRO.IOLink.IODDReader;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Modules.DeviceConnections.Models;
using LANRITRO.IOLink.Tool.Modules.Diagnosis.Models;
using LANRITRO.IOLink.Tool.Modules.Diagnosis.ViewModels;
using LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Models;
using LANRITRO.IOLink.Tool.Modules.Parameterise.Models;
using LANRITRO.IOLink.Tool.Modules.Parameterise.ViewModels;
using LANRITRO.IOLink.Tool.Services;
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using LANRITRO.Tests.Iodd;
using Microsoft.Extensions.Logging.Abstractions;
using Prism.Events;
using Xunit;

namespace LANRITRO.Wpf.Tests.IOLink
{
    public class IOLinkToolTests
    {
        private readonly EventAggregator events = new();
        private readonly AppSettingsService settings;
        /// <summary>
        /// The ids of TestIodd make the device match the IODD that the error record test registers.
        /// </summary>
        private readonly Device device = new(TestIodd.VendorId, TestIodd.DeviceId);

        public IOLinkToolTests()
        {
            settings = new AppSettingsService(events);
            device.Open();
            // "Devices" is the reason passed with this SetDevice; it happens before any test
            // subscribes, so no test ever sees it.
            settings.SetDevice(device, "Devices");
        }

        [Fact]
        public void SettingsService_KeysByVendorAndDevice_RolesFallBackToObserver()
        {
            var reasons = new List<string>();
            events.GetEvent<RefreshComandsAndTableEvent>().Subscribe(reasons.Add);

            // Description keys take the form "vendor::device", for example 26 and 1001 give
            // "26::1001".
            Assert.Equal("26::1001", settings.GetDeviceDiscriptionKey(26, 1001));
            // Even a null description makes the key present.
            settings.AddDeviceDescriptionToIoddDictionary(null, 26, 1001);
            Assert.True(settings.DeviceDescriptionDictionaryContains(26, 1001));
            settings.DeviceDescriptionDictionaryRemove(26, 1001);
            Assert.False(settings.DeviceDescriptionDictionaryContains(26, 1001));

            settings.SetRole("Specialist");
            Assert.Equal("Specialist", settings.GetRole());
            // Role names match case-sensitively, and an unknown role falls back to Observer.
            settings.SetRole("specialist");
            Assert.Equal("Observer", settings.GetRole());

            settings.DisconnectDevice();
            Assert.Null(settings.GetDeviceOrNull());
            // Each SetRole publishes "Roles" and the disconnect publishes "Devices", in call
            // order.
            Assert.Equal(new[] { "Roles", "Roles", "Devices" }, reasons);
        }

        [Fact]
        public void DevicesModel_FindsTheDriverBesideTheProgram_AndOpensItsDevices()
        {
            var model = new DevicesModel(NullLoggerFactory.Instance);

            var found = model.Connect().ToList();
            // The driver beside the program reports a single device with vendor 1503 and device
            // 4711, already opened by Connect.
            Assert.Equal((1503, 4711), (found.Single().VendorID, found.Single().DeviceID));
            Assert.True(found.Single().IsOpen);
            Assert.Equal(1, model.GetActualDeviceCount());

            model.Disconnect();
            // Disconnect closes the devices that Connect opened and empties the count.
            Assert.False(found.Single().IsOpen);
            Assert.Equal(0, model.GetActualDeviceCount());
        }

        /// <summary>
        /// Builds an editable rw parameter at index 0x41 with the given type, bit length and
        /// bounds, and starts the editor from the value the model reads off the device.
        /// </summary>
        private DataValueViewModel Editor(string type, int bits, object low, object up)
        {
            var model = new ParameterRecordModel();
            model.ParRecord = new IoddVariableRecord { Index = 0x41, ParameterDataTypeName = type, ParameterLength = bits, ParameterRights = "rw", ParameterLow = low, ParameterUp = up };
            return new DataValueViewModel(model, model.ReadValueWithDataType(device), settings, NullLoggerFactory.Instance);
        }

        [Fact]
        public void ParameterEditor_ShowsDecimalAndHex_WritesInputInTheBytesOfItsBits()
        {
            // With hex on, a signed value is masked to its bit length: -1 in 8 bits shows as 0xFF.
            Assert.Equal("0xFF", DataValueViewModel.SignedToStringHex(true, -1, 8));
            // 0x1234 keeps only its low 10 bits, 0x1234 & 0x3FF = 0x234.
            Assert.Equal("0x234", DataValueViewModel.UnsignedToStringHex(true, 0x1234, 10));
            Assert.Equal("-5", DataValueViewModel.SignedToStringHex(false, -5, 12));

            // A 12-bit integer takes two bytes on the device.
            var offset = Editor("IntegerT", 12, -2048L, 2047L);
            // -16 is written in two's complement over two bytes with the high byte first, 0xFFF0.
            offset.ValText = "-16";
            Assert.Equal(new byte[] { 0xFF, 0xF0 }, device.ReadISDUParam<byte[]>(0x41, 0));
            // A trailing h also marks hex, and 7FFh = 2047 is the upper bound, which is accepted.
            offset.ValText = "7FFh";
            Assert.Equal(2047L, device.ReadISDUParam<long>(0x41, 0));
            Assert.Equal("0x7FF", offset.ValToolTip);
            Assert.False(offset.HasErrors);
        }

        [Fact]
        public void ParameterEditor_RefusesValuesOutOfRangeOrUnreadable_AndWritesNothing()
        {
            var pressure = Editor("UIntegerT", 16, 0UL, 400UL);

            // 401 is above the upper bound of 400: the setter throws and records an error.
            Assert.Throws<ArgumentException>(() => pressure.ValText = "401");
            Assert.True(pressure.HasErrors);
            // A 0x prefix and an h suffix together are refused, as is a blank entry.
            Assert.Throws<ArgumentException>(() => pressure.ValText = "0x1Ah");
            Assert.Throws<ArgumentException>(() => pressure.ValText = " ");
            // None of the refused entries reached the device.
            Assert.Equal(0UL, device.ReadISDUParam<ulong>(0x41, 0));

            // 0x190 = 400 is in range, is shown back in decimal, and clears the error.
            pressure.ValText = "0x190";
            Assert.Equal("400", pressure.ValText);
            Assert.False(pressure.HasErrors);
        }

        [Fact]
        public void ParameterFile_IsXmlWithOneAttributedElementPerParameter()
        {
            var file = new ParameterFileModel { VendorId = "1503", ParameterInFile = new[] { new ParameterListParameter { Index = 64, SubIndex = 0, Value = "100", Name = "Pressure limit", VariablenId = "V_Pressure" } } };
            var serializer = new XmlSerializer(typeof(ParameterFileModel));
            var text = new StringWriter();
            serializer.Serialize(text, file);

            // Every parameter is one Parameter element that carries all its fields as attributes.
            Assert.Contains("<Parameter Index=\"64\" SubIndex=\"0\" Value=\"100\" Name=\"Pressure limit\" VariablenId=\"V_Pressure\" />", text.ToString());
            var read = (ParameterFileModel)serializer.Deserialize(new StringReader(text.ToString()));
            Assert.Equal(("1503", "V_Pressure", "100"), (read.VendorId, read.ParameterInFile.Single().VariablenId, read.ParameterInFile.Single().Value));
        }

        [Fact]
        public void ErrorList_DecodesRecordsUntilTheFirstEmptyOne()
        {
            // Index 0x51 holds the device's current time stamp, 1000.
            device.WriteISDUParam<uint>(0x51, 0, 1000);
            // Records are 9 bytes: module id, code, additional code, a two-byte line (0x012C =
            // 300) and a four-byte time stamp (0x00000320 = 800), high byte first.
            device.WriteISDUParam(0x50, 0, new byte[] { 3, 129, 1, 0x01, 0x2C, 0, 0, 0x03, 0x20 });
            device.WriteISDUParam(0x50, 1, new byte[] { 4, 0x18, 0x00, 0, 7, 0, 0, 0, 0 });
            // The all-zero record at subindex 2 ends the list, so the record at subindex 3 is
            // never read.
            device.WriteISDUParam(0x50, 2, new byte[9]);
            device.WriteISDUParam(0x50, 3, new byte[] { 5, 1, 1, 0, 0, 0, 0, 0, 1 });
            var published = new List<ErrorRecordModel>();
            // The change event is found by its full type name and GetEvent is invoked for it
            // through reflection, so the test can subscribe to it.
            var changes = typeof(ErrorListModel).Assembly.GetType("LANRITRO.IOLink.Tool.Modules.Diagnosis.Models.ErrorRecordChangesEvent");
            ((PubSubEvent<ErrorRecordModel>)typeof(EventAggregator).GetMethod("GetEvent").MakeGenericMethod(changes).Invoke(events, null)).Subscribe(published.Add);

            new ErrorListModel(settings, events).ReadErrorListFromHardware(0x50, 0x51, false);

            Assert.Equal(new ushort[] { 0, 1, 2 }, published.Select(r => r.SubIndex));
            // The empty record is still published, marked invalid.
            Assert.Equal(new[] { true, true, false }, published.Select(r => r.IsValid));
            var first = published[0];
            Assert.Equal((3, 129, 1, 300, 800U, 1000U), (first.FirmwareModuleId, (int)first.ErrorCode, (int)first.ErrorAdditionalCode, first.FirmwareModuleLine, first.ErrorTimeStamp, first.TimeStampNow));
        }

        /// <summary>
        /// CallerFilePath fills in the path of this source file at compile time.
        /// </summary>
        private static string SourceFile([CallerFilePath] string path = "") => path;

        [Fact]
        public void ErrorRecord_NamesItsCodeFromTheIodd_WithTheSeverityColour()
        {
            // TestIodd finds its XML beside the source file named.
            string zip = TestIodd.WriteZip(TestIodd.NewDirectory(), source: Path.Combine(Path.GetDirectoryName(SourceFile()), "../../LANRITRO.Tests/Iodd/TestIodd.cs"));
            // Registers the IODD under the test device's ids, so error records can look up their
            // names in it.
            settings.AddDeviceDescriptionToIoddDictionary(new DeviceDescription(zip), TestIodd.VendorId, TestIodd.DeviceId);
            ErrorRecordViewModel Record(byte code, byte additionalCode) =>
                new(settings, NullLoggerFactory.Instance, new ErrorRecordModel(settings, 0x50, 0) { ErrorCode = code, ErrorAdditionalCode = additionalCode, ErrorTimeStamp = 800, TimeStampNow = 4525 });

            var error = Record(129, 1);
            // Code 129/1 is named from the IODD with the red state, and 0x18/0x00 is a warning in
            // orange.
            Assert.Equal(("Sensor fault", StatusTagState.ControlRed), (error.ErrorName, error.State));
            var warning = Record(0x18, 0x00);
            Assert.Equal(("Monitoring fault", StatusTagState.ControlOrange), (warning.ErrorName, warning.State));
            var unknown = Record(1, 1);
            // A code the IODD does not know gets the placeholder "  -" and red.
            Assert.Equal(("  -", StatusTagState.ControlRed), (unknown.ErrorName, unknown.State));
            warning.SetDeltaTime();
            // The gap 4525 - 800 = 3725 seconds reads 01:02:05.
            Assert.Equal("01:02:05", warning.DeltaTime);
        }

        [Fact]
        public void OutputsConfiguration_ReadsTheOutputsVariablesInTheBackground()
        {
            var status = new IoddVariableRecord { Index = 0x40, ParameterDataTypeName = "UIntegerT" };
            var read = new ManualResetEventSlim();
            // Every variable value that is read is announced by a SetVariableValueEvent, which
            // releases the wait.
            events.GetEvent<SetVariableValueEvent>().Subscribe(changed => read.Set());
            var model = new OutputsConfigurationModel(settings, NullLoggerFactory.Instance, events);
            model.SetVariableInDictionary(1, "Status", status);

            // Started off the test's synchronization context, which would wait for the endless loop.
            System.Threading.Tasks.Task.Run(model.ReadAllVariablesAsync);
            // While AsyncReadingShouldWorking is false the loop reads nothing, so no event arrives
            // within a second.
            Assert.False(read.Wait(1000));
            model.AsyncReadingShouldWorking = true;
            Assert.True(read.Wait(5000));
            // Switching the flag back stops the reading loop from reading further.
            model.AsyncReadingShouldWorking = false;

            // The value read from index 0x40 of the test device is written into the variable
            // record itself.
            Assert.Equal(100UL, status.ParameterValue);
        }
    }
}
