using System.IO;
using LANRITRO.LicenseDialog.WPF.Models;

namespace LANRITRO.License.Common.Services.State
{
    /// <summary>
    /// The licence dialog's state: its model and the licence file that the licence it receives is
    /// saved to.
    /// </summary>
    public class StateService
    {
        public static StateService Default { get; } = new StateService();

        public string Path { get; set; }

        public LicenseInfo Info { get; set; }

        /// <summary>
        /// Writes the licence the model holds, its file text as the licence server sent it, to Path,
        /// making the folder when it is missing.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            File.WriteAllText(Path, Info.LicenseData);
        }
    }
}
