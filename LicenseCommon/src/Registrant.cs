namespace LicenseCommon
{
    public class Registrant : LicenseCommonInterfaces.IRegistrant
    {
        public string Owner { get; set; }
        public string Company { get; set; }
        public string Mail { get; set; }
        /// <summary>
        /// returns the registrant of the Assembly of the license, if no license is found, the registrant of the current Assembly is returned
        /// </summary>
        /// <returns>the registrant found</returns>
        public static Registrant GetRegistrant()
        {
            // Read before any other call so the assembly calling this method is the one used.
            var currentAssembly = System.Reflection.Assembly.GetCallingAssembly();
            var currentLicense = LicenseManager.GetCurrentLicense(LicenseInfo.GetLicenseInfo());
            if (currentLicense != null)
            {
                // Throws if the found license has no LicenseInfo or Tool.
                currentAssembly = currentLicense.LicenseInfo.Tool.GetAssembly();
            }
            // Gives null when GetRegistrant returns a type other than this Registrant.
            return currentAssembly.GetRegistrant() as Registrant;
        }
    }
}
