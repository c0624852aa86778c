namespace LANRITRO.UI.WPF.Logo
{
	// Interaction logic for LogoClaimShort.xaml
	public partial class LogoClaimShort : LogoBase
	{
		/// <summary>
		/// InitializeComponent must run first so the elements from the markup exist before any
		/// property binding resolves.
		/// </summary>
		public LogoClaimShort()
		{
			InitializeComponent();
		}
	}
}
