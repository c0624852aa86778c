/*
 * Loads a test IODD package and checks what DeviceDescription and IoddHelper read from it. This
 * covers texts in the chosen language with fallbacks, menus per user role and the variables they
 * lead to, and variables by id and by index, including standard-definition references. It also
 * covers variable records with type, length and limits, error and event descriptions, and
 * identity, image names and zip entries. Each test loads its own freshly written zip, so a change
 * one test makes to the package never reaches another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Iodd.V1_1;
using LANRITRO.IOLink.IODDReader;
using Xunit;

namespace LANRITRO.Tests.Iodd
{
    public class DeviceDescriptionTests
    {
        private static DeviceDescription Load(string language = "en")
        {
            // A new temp directory per call keeps each zip separate, which matters because one
            // test rewrites an entry.
            return new DeviceDescription(TestIodd.WriteZip(TestIodd.NewDirectory()), language);
        }

        [Fact]
        public void Texts_FollowTheLanguage_DeviceTextsBeforeStandardTexts()
        {
            var iodd = Load();
            // The device's own text is found, and a standard text id resolves too.
            Assert.Equal("Pressure limit", iodd.GetTextByTextId("TN_V_Pressure"));
            Assert.Equal("Vendor Name", iodd.GetTextByTextId("STD_TN_VendorName"));
            Assert.Equal("Failure", iodd.GetStatusTextOrNull(4));

            iodd.SetLanguage("de-DE");
            Assert.Equal("Druckgrenze", iodd.GetTextByTextId("TN_V_Pressure"));
            Assert.Equal("Herstellername", iodd.GetTextByTextId("STD_TN_VendorName"));
            Assert.Equal("Ausfall", iodd.GetStatusTextOrNull(4));

            // A language the package lacks falls back to its primary language.
            iodd.SetLanguage("fr");
            Assert.Equal("Pressure limit", iodd.GetTextByTextId("TN_V_Pressure"));

            // An unknown id gives an empty string here, but null from the OrNull variant.
            Assert.Equal(string.Empty, iodd.GetTextByTextId("TN_Unknown"));
            Assert.Null(iodd.GetTextOrNullByTextId("TN_Unknown"));
            Assert.Null(iodd.GetStatusTextOrNull(9));
        }

        [Fact]
        public void MenusOfEachRole_LeadToTheirVariables()
        {
            var iodd = Load();

            // As the parameter grid gathers them: the role's menus and every menu they refer to.
            List<string> VariablesOf(string role, List<Tuple<MenuT, string>> menus)
            {
                MenuSetT set = iodd.GetMenuSetOrNullByRole(role);
                foreach (var top in new[] { set.IdentificationMenu, set.ObservationMenu, set.ParameterMenu, set.DiagnosisMenu })
                {
                    MenuT menu = iodd.GetMenuOrNullByMenuId(top.menuId);
                    // The top menu's name text is passed as the group for that menu and for every
                    // menu reached from it.
                    IoddHelper.AddMenusToList(iodd, menus, menu, iodd.GetTextByTextId(menu?.Name?.textId));
                }
                var ids = new List<string>();
                // Collects the variable ids of every gathered menu into ids.
                IoddHelper.GetAllVariableIdsOfMenus(iodd, ids, menus);
                return ids;
            }

            Assert.Equal(new[] { "V_VendorName", "V_ProductName", "V_DeviceStatus" }, VariablesOf(IoddKeys.Observer, new()));
            Assert.Equal(new[] { "V_VendorName", "V_ProductName", "V_Offset" }, VariablesOf(IoddKeys.Maintenance, new()));
            var specialistMenus = new List<Tuple<MenuT, string>>();
            Assert.Equal(new[] { "V_VendorName", "V_ProductName", "V_DeviceStatus", "V_Pressure", "V_Offset" },
                VariablesOf(IoddKeys.Specialist, specialistMenus));
            // A sub menu is grouped under the top menu it was reached from.
            Assert.Equal("Parameters", specialistMenus.Single(m => m.Item1.id == "M_Param_Adv").Item2);
            // An unknown role yields the same variables as the observer role.
            Assert.Equal(new[] { "V_VendorName", "V_ProductName", "V_DeviceStatus" }, VariablesOf("Unknown", new()));
        }

        [Fact]
        public void Variables_AreFoundByIdAndIndex_InDeviceAndStandardDefinitions()
        {
            var iodd = Load();
            // Variables are found by id and by index alike, whether they are defined by the device
            // or by the standard definitions.
            Assert.Equal((ushort)64, iodd.GetVariableOrNullById("V_Pressure").index);
            Assert.Equal((ushort)16, iodd.GetVariableOrNullById("V_VendorName").index);
            Assert.Equal("V_Pressure", iodd.GetVariableOrNullByIndex(64).id);
            Assert.Equal("V_DeviceStatus", iodd.GetVariableOrNullByIndex(36).id);
            Assert.Equal(new[] { "V_VendorName", "V_ProductName", "V_DeviceStatus", "V_DetailedDeviceStatus", "V_ProcessDataInput", "V_Pressure", "V_Offset" },
                iodd.GetAllVariables().Select(v => v.id));
            // Only these two are writeable; all the other variables are read-only.
            Assert.Equal(new[] { "V_Pressure", "V_Offset" }, iodd.GetAllWriteableVariables().Select(v => v.id));
        }

        [Fact]
        public void StandardVariableReferences_ResolveByIndexAndId_WithTypeRightsAndNames()
        {
            // Every reference resolves, so look-ups by index meet no null entry on their way to a
            // device variable.
            var iodd = Load("de");
            // Loaded in German, so the record names below come out in German.
            Assert.Equal("V_Offset", iodd.GetVariableOrNullByIndex(65).id);

            var input = new IoddVariableRecord();
            // Index 40 with subindex 0 fills in the id, the type, the access rights and a German
            // name.
            Assert.True(input.InitializeWithIndexSubindex(iodd, 40, 0));
            Assert.Equal(("V_ProcessDataInput", "OctetStringT", "ro", "Prozesseingangsdaten"),
                (input.ParameterId, input.ParameterDataTypeName, input.ParameterRights, input.ParameterName));
            var status = new IoddVariableRecord();
            Assert.True(status.InitializeWithId(iodd, "V_DetailedDeviceStatus"));
            // Initialising by id fills in the index from the definitions.
            Assert.Equal(((ushort)37, "ArrayT", "Detaillierter Gerätestatus"), (status.Index, status.ParameterDataTypeName, status.ParameterName));
        }

        [Fact]
        public void StandardVariableReference_UnknownToTheStandardDefinitions_IsPassedOver()
        {
            string zip = TestIodd.WriteZip(TestIodd.NewDirectory());
            // Opens the package for update and adds, right after V_ProductName, a reference to a
            // variable id that no standard definition has.
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Update))
            {
                ZipArchiveEntry entry = archive.GetEntry("LANRITRO-TestDevice-IODD1.1.xml");
                string xml;
                using (var reader = new StreamReader(entry.Open()))
                    xml = reader.ReadToEnd();
                // The old entry is deleted and a new one of the same name is written, so the
                // archive holds only the edited XML.
                entry.Delete();
                using (var writer = new StreamWriter(archive.CreateEntry("LANRITRO-TestDevice-IODD1.1.xml").Open()))
                    writer.Write(xml.Replace("<StdVariableRef id=\"V_ProductName\"/>", "<StdVariableRef id=\"V_ProductName\"/><StdVariableRef id=\"V_NotInTheStandardDefinitions\"/>"));
            }
            var iodd = new DeviceDescription(zip, "en");

            // Look-ups by index and the writeable list still work; the unknown reference is passed
            // over.
            Assert.Equal("V_Pressure", iodd.GetVariableOrNullByIndex(64).id);
            Assert.Equal(new[] { "V_Pressure", "V_Offset" }, iodd.GetAllWriteableVariables().Select(v => v.id));
        }

        [Fact]
        public void VariableRecords_CarryTypeLengthLimitsAndTexts()
        {
            var iodd = Load();
            var pressure = new IoddVariableRecord();
            Assert.True(pressure.InitializeWithId(iodd, "V_Pressure"));
            // A 16-bit unsigned integer that can be read and written, with limits 0 to 400.
            Assert.Equal(("UIntegerT", 16, "rw", "Pressure limit"), (pressure.ParameterDataTypeName, pressure.ParameterLength, pressure.ParameterRights, pressure.ParameterName));
            Assert.Equal(0UL, pressure.ParameterLow);
            Assert.Equal(400UL, pressure.ParameterUp);

            // An integer declared without values takes the limits of its bit length, 12 bits giving 16-bit limits.
            var offset = new IoddVariableRecord();
            Assert.True(offset.InitializeWithIndexSubindex(iodd, 65, 0));
            Assert.Equal(("V_Offset", (long)short.MinValue, (long)short.MaxValue), (offset.ParameterId, offset.ParameterLow, offset.ParameterUp));

            // A range declared after an enumerated value still gives the limits.
            var valueThenRange = new VariableT { Item = new IntegerT { bitLength = 8, Items = { new IntegerValueT { value = 1 }, new IntegerValueRangeT { lowerValue = -5, upperValue = 5 } } } };
            // The limits come back boxed as long and are taken from the range, even though a
            // single value comes first.
            Assert.Equal(((object)-5L, (object)5L), (IoddHelper.GetLowerValue(valueThenRange, 8), IoddHelper.GetUpperValue(valueThenRange, 8)));

            var vendorName = new IoddVariableRecord();
            Assert.True(vendorName.InitializeWithId(iodd, "V_VendorName"));
            // The vendor name has a length of 64 but no upper limit.
            Assert.Equal((64, (object)null), (vendorName.ParameterLength, vendorName.ParameterUp));
        }

        [Fact]
        public void UnknownVariables_AreNullOrAnErrorRecord()
        {
            var iodd = Load();
            Assert.Null(iodd.GetVariableOrNullById("V_Unknown"));
            Assert.Null(iodd.GetVariableOrNullByIndex(999));
            Assert.False(new IoddVariableRecord().InitializeWithId(iodd, "V_Unknown"));

            var record = new IoddVariableRecord();
            // A failed initialise still records the index, the subindex and the given text as the
            // name, and sets the value to "Error".
            Assert.False(record.InitializeWithIndexSubindex(iodd, 999, 2, "No such index"));
            Assert.Equal(((ushort)999, (byte)2, "No such index", "Error"), (record.Index, record.Subindex, record.ParameterName, record.ParameterValue));
        }

        [Fact]
        public void ErrorTypesAndEvents_AreFoundInDeviceAndStandardDefinitions()
        {
            var iodd = Load();
            Assert.Equal("Sensor fault", iodd.GetTextByTextId(iodd.GetErrorDescriptionOrNullByErrorCode(129, 1).Name.textId));
            Assert.Equal("Index not available", iodd.GetTextByTextId(iodd.GetErrorDescriptionOrNullByErrorCode(128, 17).Name.textId));
            // A combination of code and additional code that is not defined gives null.
            Assert.Null(iodd.GetErrorDescriptionOrNullByErrorCode(128, 99));

            EventDescT deviceEvent = iodd.GetEventDescriptionOrNullByEventCode(0x1800);
            // The event description carries both its name and its type, here a warning.
            Assert.Equal(("Monitoring fault", EventDescTType.Warning), (iodd.GetTextByTextId(deviceEvent.Name.textId), deviceEvent.type));
            Assert.Equal("Temperature fault", iodd.GetTextByTextId(iodd.GetEventDescriptionOrNullByEventCode(0x4000).Name.textId));
            // Event code 0x7777 is defined nowhere, so the result is null.
            Assert.Null(iodd.GetEventDescriptionOrNullByEventCode(0x7777));
        }

        [Fact]
        public void IdentityImagesAndZipEntries_AreRead()
        {
            var iodd = Load();
            // The ids match the constants that TestIodd writes into the XML.
            Assert.Equal((1503u, 4711u), (iodd.GetVendorIdOrNull(), iodd.GetDeviceIdOrNull()));
            Assert.Equal(new DateTime(2023, 5, 1), iodd.GetReleaseDate());
            Assert.Equal(("TD-1-pic.png", "TD-1-icon.png", "LANRITRO-logo.png"),
                (iodd.GetDeviceSymbolOrNullByProductId("TD-1"), iodd.GetDeviceIconOrNullByProductId("TD-1"), iodd.GetDeviceVendorLogoOrNull()));
            // A product id the package does not declare gives null.
            Assert.Null(iodd.GetDeviceSymbolOrNullByProductId("TD-2"));

            // "picture" is the content WriteZip gives the picture entry.
            Assert.Equal("picture", Encoding.UTF8.GetString(iodd.GetEntryMemoryStream("TD-1-pic.png").ToArray()));
            iodd.WriteEntryStream(new MemoryStream(Encoding.UTF8.GetBytes("new picture")), "TD-1-pic.png");
            // Writing replaces the entry inside the zip, and reading it back shows the new
            // content.
            Assert.Equal("new picture", Encoding.UTF8.GetString(iodd.GetEntryMemoryStream("TD-1-pic.png").ToArray()));
        }
    }
}
