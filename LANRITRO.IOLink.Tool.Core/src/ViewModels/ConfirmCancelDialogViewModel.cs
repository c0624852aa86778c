/*
 * Internal view model with an empty constructor, adding no members to ViewModelBase.
 */
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Core.Properties;
using Prism.Mvvm;

namespace LANRITRO.IOLink.Tool.Core.ViewModels;

internal class ConfirmCancelDialogViewModel : ViewModelBase {
    public ConfirmCancelDialogViewModel() {
    }
}
