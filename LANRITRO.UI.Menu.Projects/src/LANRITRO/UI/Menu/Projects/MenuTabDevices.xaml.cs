/*
 * Menu tab whose devices button asks for the manual connection wizard through RequestUi.
 * Initialisation always succeeds, and the tab supplies no parameters.
 */
using System.Windows;
using System.Collections.Generic;
using LANRITRO.UI.Base;

namespace LANRITRO.UI.Menu.Projects
{
	/// <summary>
	/// Interaction logic for MenuTabDevices.xaml
	/// </summary>
	public partial class MenuTabDevices : MenuTabBase
	{
		private static readonly System.Type thisType = typeof(MenuTabDevices);

		#region CanExecuteDeviceWizard
		/// <summary>
		/// Returns true regardless of any assignment, because the setter ignores its value and the
		/// registered dependency property is never read.
		/// </summary>
		public bool CanExecuteDeviceWizard
		{
			get
			{
				return true;
			}
			set
			{
			}
		}
		public static readonly DependencyProperty CanExecuteDeviceWizardProperty = DependencyProperty.Register("CanExecuteDeviceWizard", typeof(bool), thisType, new PropertyMetadata(new PropertyChangedCallback(OnCanExecuteDeviceWizardChanged)));

		private static void OnCanExecuteDeviceWizardChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{

		}
		#endregion

		private string ipAdress;
		public string ProjectId
		{
			get;
			private set;
		}

		public MenuTabDevices()
		{
			this.InitializeComponent();
		}
		/// <summary>
		/// Reports success without using the passed object.
		/// </summary>
		public override bool Init(object o)
		{
			return true;
		}
		/// <summary>
		/// Returns null rather than an empty dictionary, so callers get no parameter collection at
		/// all.
		/// </summary>
		protected override Dictionary<string, object> GetParameter()
		{
			return null;
		}

		/// <summary>
		/// Opens the connection wizard, which adds a device.
		/// </summary>
		private void ButtonDevices_Click(object sender, RoutedEventArgs e)
		{
			RequestUi(LANRITRO.UI.Key.ConnectionWizardManual);
		}
	}
}
