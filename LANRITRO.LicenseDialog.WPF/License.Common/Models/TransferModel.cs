using LANRITRO.License.Common;
using LicenseCommon;

namespace LANRITRO.LicenseDialog.WPF.Models
{
    /// <summary>
    /// What the licence dialog and the licence server exchange: a request carries the dialog's model
    /// (Info), the server's answer the licence it made (License, with its file text LicenseData) and
    /// its state (Type).
    /// </summary>
    public class TransferModel
    {
        public LicenseInfo Info { get; set; }

        public FullLicense License { get; set; }

        public string LicenseData { get; set; }

        public OnlineState Type { get; set; }
    }
}
