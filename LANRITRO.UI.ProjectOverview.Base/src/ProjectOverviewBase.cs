using System.Windows;
using System.Windows.Media;

namespace LANRITRO.UI.ProjectOverview
{
    /// <summary>
    /// What the items of the project overview share: the configuration of the devices shown
    /// (ConfigurationIo by unique index: the devices of the projects loaded) and the look of the focused item.
    /// </summary>
    public class ProjectOverviewBase
    {
        public static ProjectOverviewBase Default { get; } = new ProjectOverviewBase();

        public ConfigurationIo Configuration { get; } = new ConfigurationIo();

        /// <summary>
        /// The same configuration, as the devices tree reads it.
        /// </summary>
        public ConfigurationIo ConfigurationPlus => Configuration;

        public static Brush GetBorderBrush()
        {
            return SystemColors.HighlightBrush;
        }
    }
}
