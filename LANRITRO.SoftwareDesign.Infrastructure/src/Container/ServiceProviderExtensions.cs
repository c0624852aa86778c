using System.Windows;
using LANRITRO.SoftwareDesign.Infrastructure.Extensions;
using Microsoft.Extensions.DependencyInjection;

namespace LANRITRO.SoftwareDesign.Infrastructure.Container;

public static class ServiceProviderExtensions
{
    /// <summary>
    /// Gets the view from the provider and gives it its view model (see GetViewModelType), also from
    /// the provider, as data context.
    /// </summary>
    public static object GetViewWithViewModel(this IServiceProvider serviceProvider, Type viewType)
    {
        var view = serviceProvider.GetRequiredService(viewType);
        ((FrameworkElement)view).DataContext = serviceProvider.GetRequiredService(viewType.GetViewModelType());
        return view;
    }
}
