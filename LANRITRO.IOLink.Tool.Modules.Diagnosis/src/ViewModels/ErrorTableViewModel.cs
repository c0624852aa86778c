/*
 * Backs the error table with a grid visibility flag that starts true and the name of the error
 * parameter shown. It also holds an observable collection of error record view models that the
 * table can bind to.
 */
using LANRITRO.IOLink.Tool.Core.Mvvm;
using System.Collections.ObjectModel;

namespace LANRITRO.IOLink.Tool.Modules.Diagnosis.ViewModels
{
    public class ErrorTableViewModel : ViewModelBase
    {

        private bool isVisibleGrid = true;
        public bool IsVisibleGrid
        {
            get { return isVisibleGrid; }
            set { SetProperty(ref isVisibleGrid, value); }
        }

        private string errorsParameterName;
        public string ErrorsParameterName
        {
            get { return errorsParameterName; }
            set { SetProperty(ref errorsParameterName, value); }
        }
        public ObservableCollection<ErrorRecordViewModel> ErrorsAndWarnings { get; } = new ObservableCollection<ErrorRecordViewModel>();
    }
}
