using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls;

/// <summary>
/// Data grid of the SoftwareDesign controls.
/// </summary>
public class SfDataGrid : DataGrid
{
}
