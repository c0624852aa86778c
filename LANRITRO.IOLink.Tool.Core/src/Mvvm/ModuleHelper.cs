using Prism.Regions;

namespace LANRITRO.IOLink.Tool.Core.Mvvm
{
    /// <summary>
    /// Provides helper methods for managing modules in a Prism application.
    /// </summary>
    public class ModuleHelper
    {
        /// <summary>
        /// Adds a view to a specified region in the region manager.
        /// </summary>
        /// <param name="regionManager">The region manager.</param>
        /// <param name="regionname">The name of the region.</param>
        /// <param name="view">The view to be added.</param>
        /// <param name="viewname">The name of the view.</param>
        public static void AddViewToRegion(IRegionManager regionManager, string regionname, object view, string viewname)
        {
            if (regionManager != null)
            {
                // Missing region manager or unknown region name is ignored silently, so the view
                // is simply not added.
                if (regionManager.Regions.ContainsRegionWithName(regionname))
                {
                    // Prism's Add throws if a view with the same name is already in the region.
                    regionManager.Regions[regionname].Add(view, viewname);
                }
            }
        }
    }
}
