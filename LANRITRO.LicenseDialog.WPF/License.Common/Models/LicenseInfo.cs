using LANRITRO.LicenseDialog.WPF.Models.Server;

namespace LANRITRO.LicenseDialog.WPF.Models
{
    /// <summary>
    /// The licence dialog's model: the registrant's data and this machine's hardware ID that a
    /// registration sends, and the licence server's last answer.
    /// </summary>
    public class LicenseInfo : LicenseState
    {
        public string Owner { get; set; }

        public string Company { get; set; }

        public string Email { get; set; }

        public string HardwareID { get; set; }

        public bool IsPrivacyPolicyChecked { get; set; }

        public string ExceptionText { get; set; }

        public ServerResponse State { get; set; }
    }
}
