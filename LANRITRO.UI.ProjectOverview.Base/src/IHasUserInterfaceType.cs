/*
 * Exposes a user interface type string that callers can both read and set.
 */
namespace LANRITRO.UI.ProjectOverview
{
    public interface IHasUserInterfaceType
    {
        string UserInterfaceType { get; set; }
    }
}
