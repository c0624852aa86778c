/*
 * A help page with a header and flags marking it as the current, first or last page.
 */
namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface IContextualHelpPage
{
    string Header { get; set; }
    bool IsCurrent { get; set; }
    bool IsFirst { get; set; }
    bool IsLast { get; set; }
}
