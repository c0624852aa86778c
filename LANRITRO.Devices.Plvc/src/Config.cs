using LANRITRO.Devices.Plvc;

namespace LANRITRO.Configuration
{
    /// <summary>
    /// The configuration the program's parts read by key: the tables of the PLVC catalogue, which
    /// is loaded when first asked for (PlvcBase.Init).
    /// </summary>
    public static class Config
    {
        public static class Key
        {
            public static string PlvcDeviceParameters = "PlvcDeviceParameters";
            public static string PlvcDeviceDescriptions = "PlvcDeviceDescriptions";

            /// <summary>
            /// Friendly names of texts in LocalizedStrings (the PCAN-USB logger's menu).
            /// </summary>
            public static string TextDongle = "TextDongle";
            public static string TextBaudrate = "TextBaudrate";
            public static string TextReset = "TextReset";
            public static string TextExport = "TextExport";
        }

        /// <summary>
        /// The value of the key; null for a key that names none.
        /// </summary>
        public static object Get(string key)
        {
            PlvcBase.Init();
            if (key == Key.PlvcDeviceParameters)
                return PlvcBase.DeviceParameters;
            if (key == Key.PlvcDeviceDescriptions)
                return PlvcBase.DeviceDescriptions;
            return null;
        }
    }
}
