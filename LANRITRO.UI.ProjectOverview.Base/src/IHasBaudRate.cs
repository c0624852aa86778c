/*
 * Exposes a read-only nullable integer baud rate, so implementers can report none.
 */
namespace LANRITRO.UI.ProjectOverview
{
    public interface IHasBaudRate
    {
        int? BaudRate { get; }
    }
}
