using LANRITRO.UI.Devices.Plvc.DeviceInfo;
using Xunit;

namespace LANRITRO.Wpf.Tests.Plvc
{
    public class DeviceInfoTests
    {
        /// <summary>
        /// A new item is inserted at the position given (0xFFFFFFFF appends), an item known by
        /// name is updated where it is, and the list sorts by index, then by friendly name.
        /// </summary>
        [Fact]
        public void TheDeviceInformationIsSetByNameAndSortedByIndexThenName()
        {
            var data = new Data();
            data.Set("SN", "Serial number", 1234, 0xFFFFFFFF);
            data.Set("BASE_DEVICE", "Base device", "Plvc 4", 0);
            data.Set("TXT", "Text", "x", 0xFFFFFFFF);
            data.Set("IP", "IP", "10.0.0.2", 2);
            Assert.Equal(new[] { "BASE_DEVICE", "SN", "IP", "TXT" }, Names(data));

            data.Set("SN", "Serial number", 5678, 0);
            Assert.Equal(4, data.Count);
            Assert.Equal(5678, data[1].Value);
            Assert.Equal("Serial number (SN)", data[1].DisplayName);

            data[0].Index = 10000;
            data[1].Index = 16000;
            data[2].Index = 14000;
            data[3].Index = 14000;
            data.Sort();
            Assert.Equal(new[] { "BASE_DEVICE", "IP", "TXT", "SN" }, Names(data));
        }

        private static string[] Names(Data data)
        {
            var names = new string[data.Count];
            for (int i = 0; i < data.Count; i++)
                names[i] = data[i].Name;
            return names;
        }
    }
}
