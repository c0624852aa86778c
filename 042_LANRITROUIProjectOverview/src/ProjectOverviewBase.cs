using System.Windows;
using System.Windows.Media;

namespace LANRITRO.UI.ProjectOverview
{
    /// <summary>
    /// What the items of the project overview share: the configuration of the devices shown
    /// (ConfigurationIo by unique index) and the look of the focused item.
    /// </summary>
    public class ProjectOverviewBase
    {
        public static ProjectOverviewBase Default { get; } = new ProjectOverviewBase();

        public ConfigurationIo Configuration { get; } = new ConfigurationIo();

        /// <summary>
        /// The configuration of the projects loaded, by device.
        /// </summary>
        public ConfigurationIo ConfigurationPlus { get; } = new ConfigurationIo();

        public static Brush GetBorderBrush()
        {
            return SystemColors.HighlightBrush;
        }
    }
}
