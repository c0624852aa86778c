/*
 * A selectable role made of an icon value, a role name and a selection flag.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface IRole
{
    FontAwesomeEnum Icon { get; set; }
    string RoleName { get; set; }
    bool IsSelected { get; set; }
}
