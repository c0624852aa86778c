using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls;

/// <summary>
/// Bar at the top of a window; its content is the title and the window's menus.
/// </summary>
public class SfHeader : ContentControl
{
}
