/*
 * Requires a readable and writable DisplayName string; the System.ComponentModel import is unused
 * here.
 */
using System.ComponentModel;

namespace LANRITRO.UI.Interfaces
{
    public interface IHasDisplayName
    {

        string DisplayName { get; set; }

    }


}
