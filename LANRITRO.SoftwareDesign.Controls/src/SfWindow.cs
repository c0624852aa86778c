using System.Windows;

namespace LANRITRO.SoftwareDesign.Controls;

/// <summary>
/// Main window of a SoftwareDesign application.
/// </summary>
public class SfWindow : Window
{
}
