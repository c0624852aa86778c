/*
 * Holds a configuration's Id and raises PropertyChanged, named by the calling member, only when Id
 * is set to a different value; the protected constructor leaves creation to subclasses.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LANRITRO.IO.Interfaces;
namespace LANRITRO.IO
{
	public class Configuration : IConfiguration, INotifyPropertyChanged
	{
		private string id;

		public string Id
		{
			get
			{
				return id;
			}
			set
			{
				if (id != value)
				{
					id = value;
					OnPropertyChanged();
				}
			}
		}

		protected Configuration()
		{
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
