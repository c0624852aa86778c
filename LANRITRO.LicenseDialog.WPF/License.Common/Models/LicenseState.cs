using LANRITRO.License.Common;
using LicenseCommon;

namespace LANRITRO.LicenseDialog.WPF.Models
{
    /// <summary>
    /// What the licence dialog has reached: its licence info page, the licence the server sent and
    /// whether it is activated. The dialog's model, LicenseInfo, derives from it, which lets the page
    /// flag keep the name LicenseInfo that the dialog calls.
    /// </summary>
    public class LicenseState
    {
        /// <summary>
        /// True while the licence info page, the registrant's data, is shown.
        /// </summary>
        public bool LicenseInfo { get; set; }

        public bool IsRegistered { get; set; }

        public bool IsActivated { get; set; }

        public bool Activateable { get; set; }

        public OnlineState Type { get; set; }

        public FullLicense License { get; set; }

        /// <summary>
        /// The licence file's text, as LicenseCommon.LicenseManager reads it.
        /// </summary>
        public string LicenseData { get; set; }
    }
}
