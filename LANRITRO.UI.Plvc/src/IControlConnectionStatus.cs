/*
 * Declares a contract exposing two independently readable and settable boolean flags.
 */
namespace LANRITRO.UI.Plvc
{
    public interface IControlConnectionStatus
    {
        bool IsActive { get; set; }
        bool IsConnected { get; set; }
    }
}
