/*
 * Holds SupportsUpdateConfiguration as a nullable bool, so it can be true, false or unset.
 */
namespace LANRITRO.UI.Interfaces
{
    public interface IHasSupportsUpdateConfiguration
    {
        bool? SupportsUpdateConfiguration { get; set; }
    }
}
