// Stand-in for the LANRITRO License Service (LanritroLicenseService.exe), the licence server that
// confirms a licence's bytes. The service is outside this code; this stand-in confirms none.
namespace LANRITRO.LicenseService
{
    public static class LicenseService
    {
        /// <summary>
        /// Always false: no licence is confirmed here.
        /// </summary>
        public static bool Verify(LicenseCommonInterfaces.IFullLicense license)
        {
            return false;
        }
    }
}
