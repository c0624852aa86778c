/*
 * Defines a device configuration that carries only a string identifier, plus a nested static class
 * of string keys that name device parts.
 */
namespace LANRITRO.Devices
{
    public class ConfigurationDevice
    {
        private string _id;
        public string Id { get => _id; set => _id = value; }

        public override string ToString()
        {
            return (null);
        }
    }

    public static class Key
    {
        public static class DevicePart
        {
            /// <summary>
            /// The other keys each equal their own name, but this key holds "0".
            /// </summary>
            public static string GrundGeraet = "0";
            public static string BaseDevice = "BaseDevice";
            public static string Extension1 = "Extension1";
            public static string Extension2 = "Extension2";
            public static string Extension3 = "Extension3";
        }
    }
}
