/*
 * Builds the designer's menu tab: one group of three buttons that act only by raising
 * OnCommandEvent with a command name, which the designer view receives through UiManager and, if
 * the bound command's CanExecute allows, runs on its own thread.
 */
using System.Windows;
using MahApps.Metro.IconPacks;
using System.Windows.Controls;
using LANRITRO.UI.Menu;

#nullable enable
namespace LANRITRO.PlugIn.UiCustomDesigner
{
	public partial class Menu : MenuTabBase
	{
		public Menu()
		{
			InitializeComponent();
			Header = "UiCustomDesigner";

			// Each command string must match a case in UserInterface.UIManager_CommandEvent, or
			// the button press is silently ignored.
			AddGroup(this, null, null, new object?[]
			{
				GetButton("Add UserInterface", PackIconModernKind.AdobeDreamweaver, (_, __) => OnCommandEvent("UiCustomDesignerAddUserInterfaceCommand"), null, null, null),
				GetButton("Load Layout", PackIconModernKind.DiskDownload, (_, __) => OnCommandEvent("UiCustomDesignerLoadProjectCommand"), null, null, null),
				GetButton("Save LAYOUT", PackIconModernKind.Save, (_, __) => OnCommandEvent("UiCustomDesignerSaveProjectCommand"), null, null, null),
			});
		}
	}
}
