/*
 * Carries a license request: the tool, the registrant and a readable summary of who asks and from
 * where. It can convert in both directions with LicenseInfo.
 */
namespace LicenseCommon
{
    using Newtonsoft.Json;
    using System;

    public class Inquiry
    {
        [JsonConverter(typeof(ConcreteTypeConverter<Tool>))]
        public LicenseCommonInterfaces.ITool Tool { get; set; }
        [JsonConverter(typeof(ConcreteTypeConverter<Registrant>))]
        public LicenseCommonInterfaces.IRegistrant Registrant { get; set; }
        public string RequestInfo { get; set; }
        /// <summary>
        /// Reads info.Request and info.Machine, so it throws if either is null. The timestamp is
        /// the local time when the text is built.
        /// </summary>
        public static Inquiry GetInquiry(LicenseCommonInterfaces.ILicenseInfo info)
        {
            return new Inquiry()
            {
                Tool = info.Tool,
                Registrant = info.Registrant,
                RequestInfo = $@"
{info.Request.UserName} from {info.Machine.Name} on {DateTime.Now}

Hardware ID: {info.HardwareID}
",
            };
        }

        /// <summary>
        /// Only Tool and Registrant come from the inquiry. The machine, hardware ID and user
        /// describe the computer running this call, and GetMachine is called twice, giving two
        /// separate Machine objects.
        /// </summary>
        public LicenseCommonInterfaces.ILicenseInfo GetLicenseInfo()
        {
            return new LicenseInfo()
            {
                Tool = this.Tool,
                Registrant = this.Registrant,
                HardwareID = Machine.GetMachine().GetHardwareID(),
                Machine = Machine.GetMachine(),
                Request = User.GetUser(),
            };
        }
    }
}
