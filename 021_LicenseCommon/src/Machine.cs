namespace LicenseCommon
{
    public class Machine : LicenseCommonInterfaces.IMachine
    {
        public string Name { get; set; }
        public string OSVersion { get; set; }
        public string CLRVersion { get; set; }

        /// <summary>
        /// Returns the shared utility's machine object; Name, OSVersion and CLRVersion here are for
        /// deserialized copies.
        /// </summary>
        public static LicenseCommonInterfaces.IMachine GetMachine()
        {
            return LANRITRO_CommonLib.Utilities.Machine.GetMachine();
        }
    }
}
