/*
 * Checks the PLVC catalogue that PlvcBase loads, starting with display-name and value-list lookups
 * for the parameter screens and table look-ups by name, value and flags. It also covers building
 * devices from edited parameter lists, role-based read and write checks, the value converters in
 * both directions, and validation and header reading of a PLC binary. The constructor initialises
 * PlvcBase before every test. The collection attribute keeps these tests from running in parallel
 * with others of the same collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Converters;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.Devices.Plvc.Transmit;
using Xunit;

namespace LANRITRO.Tests.Plvc
{
    /// <summary>
    /// The catalogue shipped with the assembly, the role checks of its parameters, the value
    /// converters, and the PLC binary header.
    /// </summary>
    [Collection("Plvc")]
    public class CatalogueTests
    {
        public CatalogueTests()
        {
            // Init must report success, or every test in the class fails here.
            Assert.True(PlvcBase.Init());
        }

        /// <summary>
        /// What the parameter screens read of the catalogue: display names in the user's language,
        /// the values an input type or a value-text parameter can take, an input type given by
        /// its name or number.
        /// </summary>
        [Fact]
        public void TheScreensGetDisplayNamesAndValueListsOfTheCatalogue()
        {
            DeviceParameter voltage = PlvcBase.DeviceParameters.FirstOrDefault(p => p.ParamName == "Voltage1");
            Assert.Equal("Analog input 1", PlvcBase.DeviceDescriptions.Get().First(d => d.PinAssignment == "AI1").TryGetDisplayName("en-US"));
            Assert.Equal(voltage.DisplayNameDeDe, voltage.TryGetDisplayName("de-DE"));
            // A language with no display name falls back to the US English one.
            Assert.Equal(voltage.DisplayNameEnUs, voltage.TryGetDisplayName("fr-FR"));
            // Any object without display names gives null.
            Assert.Null(new object().TryGetDisplayName("de-DE"));

            var data = new DeviceData { DeviceNames = new[] { "Plvc 4" } };
            data.Add(new DeviceDatum { ParamName = "AnaTyp", ValueConverter = new AnalogInputTypesConverter() });
            // The third entry of AnaTyp's details pairs value 2 with the name of that input type.
            Assert.Equal(new KeyValuePair<int, string>(2, "Current_4_20mA"), data.GetParameterDetailsForDevices("AnaTyp")[2]);
            // CAN_BAUD gets its values even though no datum was added for it.
            Assert.Contains(data.GetParameterDetailsForDevices("CAN_BAUD"), p => p.Value == "250 kBit/s");
            // A plain numeric parameter has no value list.
            Assert.Empty(data.GetParameterDetailsForDevices("Voltage1"));

            var converter = new AnalogInputTypesConverter();
            Assert.Equal((short)2, converter.ConvertBack("Current_4_20mA", null, null));
            Assert.Equal((short)2, converter.ConvertBack("2", null, null));
            // A number that names no input type gives null.
            Assert.Null(converter.ConvertBack("99", null, null));
        }

        [Fact]
        public void TheTablesAreLookedUpByNameValueAndFlags()
        {
            Device device = PlvcBase.Devices.GetDevice("PLVC 4");
            // Asking for "PLVC 4" finds the device, whose name reads back as "plvc 4".
            Assert.Equal("plvc 4", device.Name);
            Assert.Equal("AnalogInput", device.GetDeviceParamGroup("AnalogInput").Name);
            Assert.Equal(1, device.GetChannel("AI1"));
            // Empty and null extra parts add nothing to the "device - pin" name.
            Assert.Equal("Plvc 4 - PWM1", Device.GetDisplayName("Plvc 4", "PWM1", "", null));

            Assert.Equal("PWM1", PlvcBase.DeviceTypes.GetName(DeviceTypes.GroupIdExtension1, 1));
            Assert.Equal("No Ext1", Key.Extensions.Extension1Default);
            // Four type names, one per slot, map to a base device target.
            Assert.Equal("CANIO14 PRO", PlvcBase.DeviceTypeMappings.Get("EV2S", "No Ext1", "ESX_4CS_GW", "No Ext3").BaseDeviceTarget);
            // The names of the set flags are joined with a comma; a flag that has no name gives
            // null.
            Assert.Equal("Transmit buffer full, Bus warning", PlvcBase.DeviceCanBusErrors.GetByFlags(0x0005));
            Assert.Null(PlvcBase.DeviceCanBusErrors.GetByFlags(0x0020));
            Assert.Equal(new short[] { 1 }, PlvcBase.DeviceCommands.Get(Key.Command.Identifiers.ResetHard).Values);
            Assert.Equal("Current_4_20mA", PlvcBase.DeviceAnalogInputTypes.GetByValue(2).Name);
        }

        [Fact]
        public void AGroupNameWithSpacesKeepsItsPinAssignments()
        {
            // Copies each parameter through ToDictionary and FromDictionary, so the edits below
            // change only these copies and not the catalogue.
            var parameters = PlvcBase.DeviceParameters.Get().Where(p => p.DeviceName == "Plvc 4").Select(p => DeviceParameter.FromDictionary(p.ToDictionary())).ToList();
            parameters.ForEach(p => p.ParamGroup += " ");

            Device device = Device.GetDevice("plvc 4", PlvcBase.DeviceDescriptions.Get(), parameters, PlvcBase.DeviceParamGroups.Get(), PlvcBase.DeviceTypes.Get(), PlvcBase.DeviceConverters.Get());

            // Even with a trailing space added to every group name, the pin is still listed under
            // the group without the space.
            Assert.Contains("AI1", device.GetDistinctPinAssignments("AnalogInput"));
        }

        [Fact]
        public void APinAssignmentInTwoGroupsIsListedUnderBoth()
        {
            var parameters = PlvcBase.DeviceParameters.Get().Where(p => p.DeviceName == "Plvc 4").Select(p => DeviceParameter.FromDictionary(p.ToDictionary())).ToList();
            // Moving only AnaTyp to another group leaves AI1 with parameters in two groups.
            parameters.First(p => p.ParamName == "AnaTyp").ParamGroup = "CommunicationViaCAN";

            Device device = Device.GetDevice("plvc 4", PlvcBase.DeviceDescriptions.Get(), parameters, PlvcBase.DeviceParamGroups.Get(), PlvcBase.DeviceTypes.Get(), PlvcBase.DeviceConverters.Get());

            Assert.Contains("AI1", device.GetDistinctPinAssignments("AnalogInput"));
            Assert.Contains("AI1", device.GetDistinctPinAssignments("CommunicationViaCAN"));
        }

        [Fact]
        public void AnUnknownDeviceTypeHasNoName()
        {
            // Type 999 is not in the extension-1 group, so it has no name.
            Assert.Null(PlvcBase.DeviceTypes.GetName(DeviceTypes.GroupIdExtension1, 999));
        }

        [Fact]
        public void TheRoleIsTheAccessLevelModuloFour()
        {
            DeviceParameter current = PlvcBase.DeviceParameters.First(p => p.ParamName == "PWM_Curr");
            Assert.False(current.IsWriteable(0));
            Assert.True(current.IsWriteable(1));
            // Level 5 counts as role 1, since 5 modulo 4 is 1; level 4 counts as role 0.
            Assert.True(current.IsWriteable(5));
            Assert.False(current.IsWriteable(4));
            // With no level given, writing is allowed.
            Assert.True(current.IsWriteable(null));
            Assert.Equal(1ul, current.SetAccess);

            Device device = PlvcBase.Devices.GetDevice("Plvc 4");
            // The device list applies the same check: level 0 leaves the parameter out, and level
            // 2 includes it.
            Assert.DoesNotContain(device.GetDeviceParametersWriteable(0), p => p.ParamName == "PWM_Curr");
            Assert.Contains(device.GetDeviceParametersWriteable(2), p => p.ParamName == "PWM_Curr");
            // Hidden parameters are left out of what may be read, even by the engineer.
            Assert.DoesNotContain(device.GetDeviceParametersReadable(3), p => p.ParamName == "A_Saturation");
            // The parameter on its own passes the read check; it is the device list that leaves
            // hidden parameters out.
            Assert.True(PlvcBase.DeviceParameters.First(p => p.ParamName == "A_Saturation").IsReadable(3));

            var dict = current.ToDictionary();
            // The round trip through the dictionary keeps Max.
            Assert.Equal(current.Max, DeviceParameter.FromDictionary(dict).Max);
        }

        [Fact]
        public void ConvertersWorkBothWays()
        {
            // 123 times 0.1 gives 12.3, compared to six decimal places.
            Assert.Equal(12.3, (double)new MultiplyByConverter().Convert((short)123, "0.1"), 6);
            Assert.Equal((short)123, new MultiplyByConverter().ConvertBack(12.3, (short)0, "0.1"));
            // 5000 divided by 0.1 is 50000, which is beyond short's 32767, so there is no value.
            Assert.Null(new MultiplyByConverter().ConvertBack(5000.0, (short)0, "0.1"));

            // 0x0104 has bit 0x0004 set, so the result is true.
            Assert.Equal(true, new BitMaskConverter().Convert((short)0x0104, "0x0004"));
            // False clears that bit, so 0x0104 becomes 0x0100.
            Assert.Equal((short)0x0100, new BitMaskConverter().ConvertBack(false, (short)0x0104, "0x0004"));
            // The inverted mask sets the bit on false, so 0x0104 with 0x0001 becomes 0x0105.
            Assert.Equal((short)0x0105, new BitMaskConverterInverted().ConvertBack(false, (short)0x0104, "0x0001"));

            Assert.Equal(0x12, new HighByteConverter().Convert((short)0x1234, null));
            // Replacing the high byte of 0x1234 with 0x56 gives 0x5634; replacing the low byte
            // instead gives 0x1256 below.
            Assert.Equal((short)0x5634, new HighByteConverter().ConvertBack(0x56, (short)0x1234, null));
            Assert.Equal((short)0x1256, new LowByteConverter().ConvertBack(0x56, (short)0x1234, null));
            // 256 does not fit in a byte, so there is no value.
            Assert.Null(new LowByteConverter().ConvertBack(256, (short)0x1234, null));
            // The same 16 bits are read as unsigned, so -1 becomes 65535.
            Assert.Equal((ushort)65535, new ShortUShortConverter().Convert((short)-1, null));
            Assert.Equal(50.0, new DitherFreqConverter().Convert((short)20, null));
            // Raw 20 and 50.0 convert into each other in both directions.
            Assert.Equal((short)20, new DitherFreqConverter().ConvertBack(50.0, null, null));

            // The parameter names the value-text table to look in.
            Assert.Equal("250 kBit/s", new ValueTextConverter().Convert((short)3, "PlvcDeviceCanBaudrates"));
            Assert.Equal((short)2, new ValueTextConverter().ConvertBack("500 kBit/s", null, "PlvcDeviceCanBaudrates"));
            Assert.Equal("Plvc 4", new DeviceTypeConverter().Convert((short)4, DeviceTypes.GroupIdBaseDevice));
            Assert.Equal((short)1, new DeviceTypeConverter().ConvertBack("PWM1", null, DeviceTypes.GroupIdExtension1));
            Assert.Equal("Bus off", new CanBusErrorConverter().Convert((short)16, null));

            // A datum hands its own value to its converter.
            var datum = new DeviceDatum { ValueConverter = new MultiplyByConverter(), ValueConverterParameter = "0.01" };
            datum.Value = (short)1234;
            // Setting Value is enough for ValueComputed: 1234 times 0.01 is 12.34.
            Assert.Equal(12.34, (double)datum.ValueComputed, 6);
        }

        [Fact]
        public void APlcBinaryIsCheckedAndItsHeaderRead()
        {
            // A blank 1024-byte image with the program name at offset 8, the resource name at
            // offset 40 and a Unix time in seconds at offset 104.
            var bytes = new byte[1024];
            "PROG1".Select((c, i) => bytes[8 + i] = (byte)c).ToList();
            "RES".Select((c, i) => bytes[40 + i] = (byte)c).ToList();
            BitConverter.GetBytes((uint)1_700_000_000).CopyTo(bytes, 104);

            // The last argument requires the byte at offset 8 to be 'P', the first letter of
            // PROG1.
            Assert.True(HwfPlcParser.IsValidPlcData(bytes, 1024, 389120, 128, Tuple.Create(8u, (byte)'P')));
            // Giving 2048 where 1024 passed makes the check fail.
            Assert.False(HwfPlcParser.IsValidPlcData(bytes, 2048, null, null));
            // Cut to 1000 bytes, the same image fails a check that the full image passed.
            Assert.False(HwfPlcParser.IsValidPlcData(bytes.Take(1000).ToArray(), null, null, 128));
            // 'X' is not the byte at offset 8, so the check fails.
            Assert.False(HwfPlcParser.IsValidPlcData(bytes, null, null, null, Tuple.Create(8u, (byte)'X')));
            Assert.Equal("PROG1", HwfPlcParser.GetTextProgram(bytes));
            Assert.Equal("RES", HwfPlcParser.GetTextResource(bytes));
            // The creation time is read as seconds since the Unix epoch and returned in UTC.
            Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1_700_000_000).UtcDateTime, HwfPlcParser.GetDateTimePlcCreation(bytes));
        }
    }
}
