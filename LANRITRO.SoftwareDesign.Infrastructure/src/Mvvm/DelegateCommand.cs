namespace LANRITRO.SoftwareDesign.Infrastructure.Mvvm;

/// <summary>
/// Command with a parameter of type T; its CanExecute is asked again on RaiseCanExecuteChanged.
/// </summary>
public class DelegateCommand<T> : Prism.Commands.DelegateCommand<T>
{
    public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null) : base(execute, canExecute)
    {
    }
}
