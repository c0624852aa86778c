/*
 * Raises PropertyChanged with the calling member's name, so a derived view model's setter can
 * notify bindings by calling OnPropertyChanged with no argument.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LANRITRO.PlugIn.UiCustomDesigner.ViewModels
{
	public class BaseViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
