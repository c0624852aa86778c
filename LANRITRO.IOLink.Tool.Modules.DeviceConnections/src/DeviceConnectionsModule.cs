/*
 * Prism module that registers the devices side panel view for navigation and, once initialized,
 * shows it in the left content region.
 */
using LANRITRO.IOLink.Tool.Core;
using LANRITRO.IOLink.Tool.Modules.DeviceConnections.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace LANRITRO.IOLink.Tool.Modules.DeviceConnections
{
    public class DeviceConnectionsModule : IModule
    {
        private readonly IRegionManager regionManager;

        public DeviceConnectionsModule(IRegionManager regionManager)
        {
            this.regionManager = regionManager;
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Runs after RegisterTypes, so the view name is already registered; the
            // null-conditional skips navigation when no region manager was injected.
            regionManager?.RequestNavigate(RegionNames.LeftContentRegion, nameof(DevicesCollectionView));
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<DevicesCollectionView>();
        }
    }
}
