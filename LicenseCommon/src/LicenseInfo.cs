/*
 * License details identifying a tool, its registrant, the requesting user and the machine.
 */
using Newtonsoft.Json;

namespace LicenseCommon
{
    public class LicenseInfo : LicenseCommonInterfaces.ILicenseInfo
    {
        /// <summary>
        /// These converters let the interface-typed properties round-trip through JSON as their
        /// concrete classes.
        /// </summary>
        [JsonConverter(typeof(ConcreteTypeConverter<Tool>))]
        public LicenseCommonInterfaces.ITool Tool { get; set; }
        [JsonConverter(typeof(ConcreteTypeConverter<Registrant>))]
        public LicenseCommonInterfaces.IRegistrant Registrant { get; set; }
        public string HardwareID { get; set; }
        [JsonConverter(typeof(ConcreteTypeConverter<Machine>))]
        public LicenseCommonInterfaces.IMachine Machine { get; set; }
        [JsonConverter(typeof(ConcreteTypeConverter<User>))]
        public LicenseCommonInterfaces.IUser Request { get; set; }
        /// <summary>
        /// Fills in only Machine and Request from the current environment. Tool, Registrant and
        /// HardwareID stay null, as when Registrant.GetRegistrant passes it to
        /// LicenseManager.GetCurrentLicense.
        /// </summary>
        public static LicenseInfo GetLicenseInfo()
        {
            return new LicenseInfo
            {
                Machine = LicenseCommon.Machine.GetMachine(),
                Request = User.GetUser(),
            };
        }
    }
}
