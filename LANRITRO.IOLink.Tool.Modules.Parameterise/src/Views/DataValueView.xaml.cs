using System.Windows.Controls;

namespace LANRITRO.IOLink.Tool.Modules.Parameterise.Views;

/// <summary>
/// Interaction logic for DataValueView.xaml
/// </summary>
public partial class DataValueView : TextBox
{
	/// <summary>
	/// The markup is in DataValueView.xaml, and this constructor loads it.
	/// </summary>
	public DataValueView()
	{
		InitializeComponent();
	}
}
