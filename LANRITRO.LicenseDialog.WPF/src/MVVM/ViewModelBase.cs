using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LANRITRO.UI.MVVM.Generic
{
    /// <summary>
    /// A view model that shows and edits a model of type T.
    /// </summary>
    public abstract class ViewModelBase<T> : INotifyPropertyChanged
    {
        public T Model { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tells the change of a property. The model's own properties tell none, and a change may
        /// come from it, so the bindings to Model are told to read it again as well.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Model)));
        }
    }
}
