/*
 * A list item that adds an init-only icon, flag and command to the content base.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using System.Windows.Input;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;
 
public interface ISfListItem : ISfListItemBase
{
  FontAwesomeEnum Icon { get; init; }
  Flags Flag { get; init; }
  ICommand Command { get; init; }
}
