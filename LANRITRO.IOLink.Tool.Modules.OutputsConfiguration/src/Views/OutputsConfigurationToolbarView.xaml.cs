using System.Windows.Markup;
using LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.ViewModels;

namespace LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Views;

/// <summary>
/// Interaction logic for OutputsConfigurationToolbarView.xaml.
/// </summary>
[Prism.Regions.ViewSortHint("410")]
public partial class OutputsConfigurationToolbarView : System.Windows.Controls.ItemsControl
{
	/// <summary>
	/// Initializes a new instance of the <see cref="OutputsConfigurationToolbarView"/> class.
	/// </summary>
	public OutputsConfigurationToolbarView()
	{
		// Loads the XAML; the sort hint "410" orders this entry among other views in the same
		// region as a string.
		this.InitializeComponent();
	}
}
