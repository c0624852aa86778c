using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LANRITRO.SoftwareDesign.Controls
{
    /// <summary>
    /// A tab of an SfTabBar; the bar's items are tabs.
    /// </summary>
    public class SfTab : TabItem
    {
    }

    /// <summary>
    /// Arrow button at either end of an SfTabBar that scrolls the tabs which do not fit.
    /// </summary>
    public class SfTabOverflow : RepeatButton
    {
    }
}
