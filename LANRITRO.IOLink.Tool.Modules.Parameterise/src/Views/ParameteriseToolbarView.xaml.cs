/*
 * Toolbar items control whose ViewSortHint "010" sets its order among the other views in the same
 * Prism region.
 */
using System.Windows.Controls;
using Prism.Regions;

namespace LANRITRO.IOLink.Tool.Modules.Parameterise.Views;

/// <summary>
/// Interaction logic for ParameteriseToolbarView.xaml
/// </summary>
[ViewSortHint("010")]
public partial class ParameteriseToolbarView : ItemsControl
{
	public ParameteriseToolbarView()
	{
		InitializeComponent();
	}
}
