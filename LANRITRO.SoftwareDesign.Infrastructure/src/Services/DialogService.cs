using LANRITRO.SoftwareDesign.Infrastructure.Container;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Mvvm;
using Microsoft.Extensions.DependencyInjection;
using LANRITRO.SoftwareDesign.Infrastructure.Extensions;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services
{
    /// <summary>Service which provides dialogs.</summary>
    public class DialogService : BindableBase
    {
        /// <summary>Initializes a new instance of the <see cref="DialogService"/> class.</summary>
        public DialogService(IServiceCollection serviceCollection)
        {
            // Registrations go into this collection, so dialogs must be registered before the
            // service provider is built from it.
            _serviceCollection = serviceCollection;
        }

        /// <summary>Gets the current dialog.</summary>
        public IDialog? CurrentDialog
        {
            get => _currentDialog;
            private set
            {
                // The equality check avoids a change notification when the same dialog, or null
                // again, is assigned.
                if (Equals(_currentDialog, value))
                    return;

                _currentDialog = value;
                OnPropertyChanged(nameof(CurrentDialog));
            }
        }

        /// <summary>Gets the service provicer to provide the views with the viewmodel properly.</summary>
        /// <value>The service provicer.</value>
        protected IServiceProvider ServiceProvicer => ((IApplication)System.Windows.Application.Current).ServiceProvider;

        /// <summary>
        /// Registers a view as dialog.
        /// </summary>
        /// <param name="dialogType">Type of the view/dialog.</param>
        public void Register(Type dialogType)
        {
            // Both the view and its view model are transient, so every call to show a dialog
            // creates fresh instances.
            _serviceCollection.AddTransient(dialogType).AddTransient(dialogType.GetViewModelType());
        }

        /// <summary>Shows the dialog/view.</summary>
        /// <param name="dialogType">Type of the dialog/view.</param>
        /// <returns></returns>
        public async Task<bool?> ShowDialog(Type dialogType)
        {
            return await ShowDialog((IDialog)ServiceProvicer.GetViewWithViewModel(dialogType));
        }

        /// <summary>Shows the dialog/view with specific header and content.</summary>
        /// <param name="dialogType">Type of the dialog/view.</param>
        /// <param name="header">The dialog header.</param>
        /// <param name="content">The dialog text.</param>
        /// <returns></returns>
        public async Task<bool?> ShowDialog(Type dialogType, string header, string content)
        {
            // The resolved view must implement IDialog, or the cast throws InvalidCastException.
            var dialog = ((IDialog)ServiceProvicer.GetViewWithViewModel(dialogType));
            dialog.Header = header;
            dialog.Content = content;

            return await ShowDialog(dialog);
        }

        /// <summary>Shows a common MessageBox with Headertext and Message.</summary>
        /// <param name="header">The dialog header.</param>
        /// <param name="content">The dialog text.</param>
        /// <returns></returns>
        public async Task<bool?> ShowMessageBox(string header, string content)
        {
            // A message box is whatever IDialog is registered in the provider; GetRequiredService
            // throws when none is registered.
            var dialog = ServiceProvicer.GetRequiredService<IDialog>();
            dialog.Header = header;
            dialog.Content = content;

            return await ShowDialog(dialog);
        }

        /// <summary>Shows a dialog.</summary>
        /// <param name="dialog">The dialog.</param>
        /// <returns></returns>
        private async Task<bool?> ShowDialog(IDialog dialog)
        {
            // The returned task completes only when the dialog raises Closed, with the dialog
            // result it passes.
            var tcs = new TaskCompletionSource<bool?>();

            // SetResult throws if Closed is raised a second time, since the handler stays
            // attached.
            dialog.Closed += (sender, dialogResult) =>
            {
                tcs.SetResult(dialogResult);
                CurrentDialog = null;
            };

            // Setting CurrentDialog is what makes the dialog visible to whatever binds to this
            // property.
            CurrentDialog = dialog;
            return await tcs.Task;
        }

        /// <summary>Field for holding the current dialog</summary>
        private IDialog? _currentDialog;

        /// <summary>The service collection</summary>
        private readonly IServiceCollection _serviceCollection;
    }

    /// <summary>Extension class for extending the <see cref="DialogService"/> with a fluent interface.</summary>
    public static class DialogServiceExtensions
    {
        /// <summary>Registers the the specified Type as dialog/view.</summary>
        /// <typeparam name="ViewType">Type of the view/dialog.</typeparam>
        /// <param name="dialogService">The dialog service.</param>
        /// <returns>The same dialog service</returns>
        public static DialogService Register<ViewType>(this DialogService dialogService)
        {
            dialogService.Register(typeof(ViewType));
            return dialogService;
        }
    }
}
