namespace LicenseCommon
{
    public class Machine : LicenseCommonInterfaces.IMachine
    {
        public string Name { get; set; }
        public string OSVersion { get; set; }
        public string CLRVersion { get; set; }

        /// <summary>
        /// Returns the machine running this call: its name, operating system and runtime version.
        /// </summary>
        public static LicenseCommonInterfaces.IMachine GetMachine()
        {
            return new Machine()
            {
                Name = System.Environment.MachineName,
                OSVersion = System.Environment.OSVersion.VersionString,
                CLRVersion = System.Environment.Version.ToString(),
            };
        }
    }
}
