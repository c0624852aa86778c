/*
 * Public view model that adds nothing to ViewModelBase.
 */
using LANRITRO.IOLink.Tool.Core.Mvvm;

namespace LANRITRO.IOLink.Tool.Core.ViewModels;

public class OkDialogViewModel : ViewModelBase {
    public OkDialogViewModel() {
    }
}
