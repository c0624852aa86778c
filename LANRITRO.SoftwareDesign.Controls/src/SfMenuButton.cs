using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls;

/// <summary>
/// Button that stands as an entry in a menu.
/// </summary>
public class SfMenuButton : Button
{
}
