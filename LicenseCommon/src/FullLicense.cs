/*
 * License payload exchanged as JSON, holding the license details, authentication entries, file
 * name and extension, and the raw license bytes.
 */
using Newtonsoft.Json;

namespace LicenseCommon
{
    public class FullLicense : LicenseCommonInterfaces.IFullLicense
    {
        /// <summary>
        /// Interface-typed properties need these converters so that deserialization knows which
        /// concrete class to create.
        /// </summary>
        [JsonConverter(typeof(ConcreteTypeConverter<LicenseInfo>))]
        public LicenseCommonInterfaces.ILicenseInfo LicenseInfo { get; set; }
        [JsonConverter(typeof(ConcreteTypeConverter<AuthenticationInfoList>))]
        public LicenseCommonInterfaces.IAuthenticationInfoList AuthenticationInfoList { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        /// <summary>
        /// Json.NET writes byte arrays as Base64 strings.
        /// </summary>
        public byte[] LicenseBytes { get; set; }
        public string NewerVersion { get; set; }
    }
}
