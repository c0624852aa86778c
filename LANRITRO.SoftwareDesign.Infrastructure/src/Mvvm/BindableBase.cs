using System.ComponentModel;

namespace LANRITRO.SoftwareDesign.Infrastructure.Mvvm;

/// <summary>
/// Base of the SoftwareDesign services and view models: Prism's change notification, also raised by
/// property name.
/// </summary>
public abstract class BindableBase : Prism.Mvvm.BindableBase
{
    protected void OnPropertyChanged(string propertyName) => OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
}
