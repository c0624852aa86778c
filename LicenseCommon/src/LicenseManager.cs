using System;
using System.IO;
using LicenseCommonInterfaces;
using Newtonsoft.Json;

namespace LicenseCommon
{
    /// <summary>
    /// Finds the licence of this machine among the licence files in LicenseDirectory, each a
    /// FullLicense in JSON packed with StringCompressor.
    /// </summary>
    public static class LicenseManager
    {
        public static string LicenseDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LANRITRO");
        public static string LicenseFilePattern = "*.lic";

        /// <summary>
        /// Returns the licence made for the hardware ID of info (or of its machine when info has
        /// none) that the licence service confirms, else null. A file that is no licence is passed
        /// over.
        /// </summary>
        public static IFullLicense GetCurrentLicense(ILicenseInfo info)
        {
            if (!Directory.Exists(LicenseDirectory))
                return null;

            string hardwareID = info.HardwareID ?? info.Machine.GetHardwareID();
            foreach (string file in Directory.GetFiles(LicenseDirectory, LicenseFilePattern))
            {
                FullLicense license;
                try
                {
                    license = JsonConvert.DeserializeObject<FullLicense>(File.ReadAllText(file).Decompress());
                }
                catch (Exception)
                {
                    continue;
                }

                if (license?.LicenseInfo?.HardwareID == hardwareID && LANRITRO.LicenseService.LicenseService.Verify(license))
                    return license;
            }
            return null;
        }
    }
}
