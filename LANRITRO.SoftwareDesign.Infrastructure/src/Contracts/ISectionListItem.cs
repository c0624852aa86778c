/*
 * One header and value text pair shown within a section list.
 */
namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;
public interface ISectionListItem
{
  string ItemHeader { get; set; }
  string ItemValue { get; set; }
}
