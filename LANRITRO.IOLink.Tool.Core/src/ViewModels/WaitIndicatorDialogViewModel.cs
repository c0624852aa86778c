/*
 * Internal view model adding no members to ViewModelBase.
 */
using LANRITRO.IOLink.Tool.Core.Mvvm;

namespace LANRITRO.IOLink.Tool.Core.ViewModels;

internal class WaitIndicatorDialogViewModel : ViewModelBase {
    public WaitIndicatorDialogViewModel() {
    }
}
