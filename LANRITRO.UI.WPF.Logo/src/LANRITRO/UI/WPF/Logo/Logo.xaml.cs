namespace LANRITRO.UI.WPF.Logo
{
	// Interaction logic for Logo.xaml
	public partial class Logo : LogoBase
	{
		/// <summary>
		/// InitializeComponent must run first so the elements from the markup exist before any
		/// property binding resolves.
		/// </summary>
		public Logo()
		{
			InitializeComponent();
		}
	}
}
