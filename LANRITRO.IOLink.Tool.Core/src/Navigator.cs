using Prism.Regions;

namespace LANRITRO.IOLink.Tool.Core;

/// <summary>
///   The Navigator class is a custom class that is used to request the navigation of the user to a specific view
///   within the application.
/// </summary>
public class Navigator {
    private readonly IRegionManager regionManager;

    /// <summary>
    /// Receives the region manager used for Prism region navigation requests.
    /// </summary>
    public Navigator(IRegionManager regionManager) {
        this.regionManager = regionManager;
    }

    public void RequestNavigateOnStart() {
    }
}
