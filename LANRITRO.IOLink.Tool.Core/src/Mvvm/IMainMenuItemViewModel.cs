/*
 * Declares what a main-menu entry exposes: a command that navigates, a module name and an active
 * flag.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using Prism.Commands;

namespace LANRITRO.IOLink.Tool.Core.Mvvm
{
    public interface IMainMenuItemViewModel
    {
        static FontAwesomeEnum IconName { get; }

        DelegateCommand NavigateCommand { get; }
        string ModuleName { get; }
        bool IsActive { get; }
    }
}
