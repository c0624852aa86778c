/*
 * Declares a static extension class for commands that holds no members.
 */
namespace LANRITRO.Devices.Plvc.Parameters
{
    public static class DeviceCommandExtensions
    {
    }
}
