using System;
using System.Windows.Input;

namespace LANRITRO.UI.MVVM.Commands.Generic
{
    /// <summary>
    /// A command that runs its action when its condition (none: always) allows it; WPF asks the
    /// condition again whenever it looks for changes (CommandManager.RequerySuggested).
    /// </summary>
    public class CommandBase : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public CommandBase(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => execute(parameter);
    }
}
