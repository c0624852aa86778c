/*
 * Plugs the outputs configuration into a Prism shell. Type registration makes
 * OutputsConfigurationView a navigation target, and initialization places toolbar views in the
 * toolbar and main menu regions, from which navigation to that view starts.
 */
using System.Diagnostics.CodeAnalysis;
using LANRITRO.IOLink.Tool.Core;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace LANRITRO.IOLink.Tool.Modules.OutputsConfiguration;

/// <summary>
///     Represents a Module with the outputs configuration.
/// </summary>
public class OutputsConfigurationModule(IRegionManager regionManager) : IModule
{
	private readonly IRegionManager regionManager = regionManager;

	/// <inheritdoc />
	public void OnInitialized(IContainerProvider containerProvider)
	{
		// Each region gets its own view instance, since one WPF element cannot be hosted in two
		// regions at once.
		ModuleHelper.AddViewToRegion(regionManager, RegionNames.ToolBarRegion, new OutputsConfigurationToolbarView(),
			"OutputsConfigurationToolbarView");
		ModuleHelper.AddViewToRegion(regionManager, RegionNames.MainMenuRegion, new OutputsConfigurationToolbarView(),
			"OutputsConfigurationToolbarView");
	}

	/// <inheritdoc />
	public void RegisterTypes(IContainerRegistry containerRegistry)
	{
		containerRegistry.RegisterForNavigation<OutputsConfigurationView>();
	}
}
