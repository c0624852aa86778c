using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls;

/// <summary>
/// Row of segments side by side, e.g. the views of a toolbar region.
/// </summary>
public class SfSegmentedControl : ItemsControl
{
}
