using System.Windows.Controls;

namespace LANRITRO.IOLink.Tool.Modules.IoddFinder.Views;

/// <summary>
/// Interaction logic for IoddFinderCmdView.xaml
/// </summary>
public partial class IoddFinderCmdView : LANRITRO.SoftwareDesign.Controls.SfMenuButton
{
	#region ctor()
	/// <summary>
	/// Initializes a new instance of the <see cref="IoddFinderCmdView"/> class.
	/// </summary>
	public IoddFinderCmdView()
	{
		// Loads the XAML layout; its root element must match this SfMenuButton base class.
		InitializeComponent();
	}
	#endregion
}
