/*
 * Prism module that puts a toolbar view into the main menu and toolbar regions and shows the
 * parameter grid in the content region. RegisterTypes registers ParameterGridView for navigation
 * under its class name, and the RequestNavigate key in OnInitialized must match that name.
 */
using LANRITRO.IOLink.Tool.Core;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace LANRITRO.IOLink.Tool.Modules.Parameterise;

public class ParameteriseModule : IModule
{
	private readonly IRegionManager regionManager;

	public ParameteriseModule(IRegionManager regionManager)
	{
		this.regionManager = regionManager;
	}

	public void OnInitialized(IContainerProvider containerProvider)
	{
		Core.Mvvm.ModuleHelper.AddViewToRegion(regionManager, RegionNames.MainMenuRegion, new LANRITRO.IOLink.Tool.Modules.Parameterise.Views.ParameteriseToolbarView(), "ParameteriseToolbarView");
		// A second instance is created because one WPF element cannot be placed in two regions at
		// once.
		Core.Mvvm.ModuleHelper.AddViewToRegion(regionManager, RegionNames.ToolBarRegion, new LANRITRO.IOLink.Tool.Modules.Parameterise.Views.ParameteriseToolbarView(), "ParameteriseToolbarView");
		regionManager?.RequestNavigate(RegionNames.ContentRegion, nameof(Views.ParameterGridView));
	}

	public void RegisterTypes(IContainerRegistry containerRegistry)
	{
		containerRegistry.RegisterForNavigation<Views.ParameterGridView>();
	}
}
