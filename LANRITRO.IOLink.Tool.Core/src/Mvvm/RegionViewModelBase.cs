/*
 * Gives region view models default Prism navigation behaviour: every navigation request is
 * confirmed, every instance counts as a reusable navigation target, and the navigated-to and
 * navigated-from hooks do nothing until a subclass overrides them.
 */
using Prism.Regions;
using System;

namespace LANRITRO.IOLink.Tool.Core.Mvvm
{
    /// <summary>
    /// Base class for ViewModels used within a Prism region.
    /// </summary>
    public class RegionViewModelBase : ViewModelBase, INavigationAware, IConfirmNavigationRequest
    {
        protected IRegionManager RegionManager { get; }

        public RegionViewModelBase(IRegionManager regionManager)
        {
            RegionManager = regionManager;
        }

        public virtual void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            // An override must still call the callback, passing false to stop navigation away from
            // this view.
            continuationCallback(true);
        }

        public virtual bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }
    }
}
