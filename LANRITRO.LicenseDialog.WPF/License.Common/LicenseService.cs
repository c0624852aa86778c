using System.Threading.Tasks;
using LANRITRO.License.Common.Services.State;
using LANRITRO.LicenseDialog.WPF.Models;

namespace LANRITRO.License.Common
{
    /// <summary>
    /// Checks the licence that the licence dialog holds.
    /// </summary>
    public class LicenseService
    {
        public static LicenseService Default { get; } = new LicenseService();

        /// <summary>
        /// Checks by hand, without the licence server, that the licence the model holds is made for
        /// its hardware ID and that the licence service confirms it (as LicenseCommon.LicenseManager
        /// does for the licence files); the model is activated by the answer. A licence that passes
        /// is saved when save is true.
        /// </summary>
        public Task<bool> VerifyManualAsync(LicenseInfo info, bool save)
        {
            bool valid = info.License != null && info.License.LicenseInfo?.HardwareID == info.HardwareID
                && LANRITRO.LicenseService.LicenseService.Verify(info.License);
            info.IsActivated = valid;
            if (valid && save)
                StateService.Default.Save();
            return Task.FromResult(valid);
        }
    }
}
