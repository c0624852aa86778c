/*
 * Prism module that, once initialized, puts its own toolbar view instance into both the toolbar
 * region and the main menu region, and registers the firmware flasher view so the content region
 * can navigate to it by name.
 */
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Modules.FirmwareFlasher.Views;
using FA = LANRITRO.SoftwareDesign.Infrastructure.Types.FontAwesomeEnum;

namespace LANRITRO.IOLink.Tool.Modules.FirmwareFlasher
{
    public class FirmwareFlasherModule : IModule
    {
        private readonly IRegionManager regionManager;

        public FirmwareFlasherModule(IRegionManager regionManager)

        {
            this.regionManager = regionManager;
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            ModuleHelper.AddViewToRegion(regionManager, Core.RegionNames.ToolBarRegion, new FirmwareFlasherToolbarView(), "FirmwareFlasherToolbarView");
            // A second instance is created here because one WPF element cannot be hosted by two
            // regions at once.
            ModuleHelper.AddViewToRegion(regionManager, Core.RegionNames.MainMenuRegion, new FirmwareFlasherToolbarView(), "FirmwareFlasherToolbarView");

            }

        public void RegisterTypes(IContainerRegistry containerRegistry)
            {
            containerRegistry.RegisterForNavigation<Views.FirmwareFlasherView>();

            }
    }
}
