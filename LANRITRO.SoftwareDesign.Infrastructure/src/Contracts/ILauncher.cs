/*
 * Describes the launcher state: its LauncherType and a loading flag, a disclaimer block of
 * heading, warning, body and approval message, and a role selection block of heading, sub-info and
 * an observable list of roles. The disclaimer and the role selection each have a confirm command
 * and a cancel command, all four taking an object parameter.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Mvvm;
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using System.Collections.ObjectModel;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;
public interface ILauncher
{
    public LauncherType Type { get; set; }
    public bool IsLoading { get; set; }
    public string DisclaimerHeading { get; set; }
    public string DisclaimerWarning { get; set; }
    public string DisclaimerText { get; set; }
    public string DisclaimerApprovalMessage { get; set; }
    public string RoleSelectionHeading { get; set; }
    public string RoleSelectionSubInfo { get; set; }
    public ObservableCollection<IRole> RoleSelectionRoles { get; set; }
    public DelegateCommand<object> DisclaimerApproveCommand { get; }
    public DelegateCommand<object> RoleSelectionSaveRoleCommand { get; }
    public DelegateCommand<object> CancelDisclaimerCommand { get; }
    public DelegateCommand<object> CancelRoleCommand { get; }
}
