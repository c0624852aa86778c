namespace LANRITRO.UI.WPF.Logo
{
	// Interaction logic for LogoClaimLong.xaml
	public partial class LogoClaimLong : LogoBase
	{
		/// <summary>
		/// InitializeComponent must run first so the elements from the markup exist before any
		/// property binding resolves.
		/// </summary>
		public LogoClaimLong()
		{
			InitializeComponent();
		}
	}
}
