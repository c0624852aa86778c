using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls;

/// <summary>
/// Menu of a window, one entry per item, e.g. the views of the main menu region.
/// </summary>
public class SfMenu : ItemsControl
{
}
