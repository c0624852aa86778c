/*
 * Plain IRole item holding an icon, a role name and a selection flag as auto-properties;
 * LauncherViewModel reads IsSelected to enable its role commands.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Mvvm;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.IOLink.Tool.Core.ViewModels;

public class SfRoleViewModel : BindableBase, IRole {
    public FontAwesomeEnum Icon { get; set; }

    public string RoleName { get; set; }

    public bool IsSelected { get; set; }
}
