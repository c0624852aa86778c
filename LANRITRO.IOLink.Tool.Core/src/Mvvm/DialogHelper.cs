using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace LANRITRO.IOLink.Tool.Core.Mvvm
{    
    /// <summary>
    /// Utility class to handle the dialogs of the application. 
    /// </summary>
    public static class DialogHelper
    {
        /// <summary>
        /// Shows a message dialog asynchronously.
        /// </summary>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="message">The message to be displayed.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public static async Task<bool> MessageDialogConfirmAsync(string title, string message)
        {
            // The cast requires the running WPF application to implement IApplication; any other
            // Application subclass throws InvalidCastException here.
            var serviceProvider = ((IApplication)Application.Current).ServiceProvider;
            var dialogService = serviceProvider.GetService<DialogService>();
            // Without a registered DialogService no dialog is shown and the call reports false,
            // the same as a cancel.
            if (dialogService is null)
                return false;

            // The view is resolved only so its runtime type can be passed on; GetRequiredService
            // throws if the view is not registered.
            var confirmDialog = serviceProvider.GetRequiredService<Views.OkDialogView>();

            // A null dialog result, e.g. the dialog closed without a choice, is treated as false.
            return await dialogService.ShowDialog(confirmDialog?.GetType(), title, message) ?? false;
        }

        /// <summary>
        /// Shows a message dialog asynchronously and returns whether the user confirms or cancels the action.
        /// </summary>
        /// <param name="confirm"> If false, ask Yes and No, if true, ask OK and Cancel.</param>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="message">The message to be displayed.</param>
        /// <returns>
        /// A task that represents the asynchronous operation. 
        /// The task result is a boolean indicating whether the user confirmed the action (true) or canceled it (false).
        /// </returns>
        public static async Task<bool> MessageDialogConfirmCancelAsync(bool confirm, string title, string message)
        {
            
            var serviceProvider = ((IApplication)Application.Current).ServiceProvider;
            var dialogService = serviceProvider.GetService<DialogService>();
            if (dialogService is null)
                return false;

            // True selects the OK/Cancel view, false the Yes/No view; both must be registered or
            // resolution throws.
            IDialog confirmDialog = (confirm)? serviceProvider.GetRequiredService<Views.ConfirmCancelDialogView>() : serviceProvider.GetRequiredService<Views.YesNoDialogView>();

            // The null check above already returned, so the conditional access only matters for
            // the final null-to-false mapping.
            return await dialogService?.ShowDialog(confirmDialog.GetType(), title, message) ?? false;
        }

        /// <summary>
        /// Dispatches the asynchronous operation to the UI thread and waits for the result.
        /// This method is used to display a modal dialog view.
        /// </summary>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="message">The message to be displayed to the user.</param>
        /// <returns>A boolean value indicating whether the message dialog result is true or false.</returns>
        public static bool MessageDialogResultDispatcher(string title, string message)
        {
            var serviceProvider = ((IApplication)Application.Current).ServiceProvider;
            var dialogService = serviceProvider.GetService<DialogService>();
            if (dialogService is null)
                return false;

            // Invoke runs the async lambda on the UI thread and returns its Task; reading Result
            // then blocks the calling thread until the dialog closes.
            return (Application.Current?.Dispatcher.Invoke(async () =>
              {
                  // ConfigureAwait(false) lets the continuation finish off the UI thread, so the
                  // blocking Result above does not wait on a dispatcher it is holding.
                  return await MessageDialogResultInternAsync(title, message).ConfigureAwait(false);
              })).Result;
        }

        /// <summary>
        /// Displays a message dialog asynchronously and returns the result.
        /// </summary>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="message">The message to be displayed.</param>
        /// <returns>The result of the message dialog.</returns>
        private static async Task<bool> MessageDialogResultInternAsync(string title, string message)
        {
            var serviceProvider = ((IApplication)Application.Current).ServiceProvider;
            var dialogService = serviceProvider.GetService<DialogService>();
            if (dialogService is null)
                return false;

            // The synchronous dispatcher path always uses the Yes/No dialog.
            var yesNoDialog = serviceProvider.GetRequiredService<Views.YesNoDialogView>();

            return await dialogService?.ShowDialog(yesNoDialog.GetType(), title, message) ?? false;
        }
     
        /// <summary>
        /// Gets the file name for reading based on the specified parameters, or null if no file is selected.
        /// </summary>
        /// <param name="title">The title of the file dialog.</param>
        /// <param name="defaultExt">The default file extension.</param>
        /// <param name="filter">The file filter pattern.</param>
        /// <returns>The selected file name, or null if no file is selected.</returns>
        public static string GetReadFileNameOrNullByDialog(string title, string defaultExt, string filter)
        {
            string filename = null;

            // Only one existing file on an existing path can be chosen; names are validated by the
            // dialog.
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                CheckFileExists = true,
                CheckPathExists = true,
                Multiselect = false,
                ValidateNames = true,
                Title = title,
                DefaultExt = defaultExt,
                Filter = filter
            };

            // ShowDialog returns null or false on cancel; only an explicit true yields a file
            // name.
            bool? result = openFileDialog.ShowDialog();
            if (result == true)
            {
                filename = openFileDialog.FileName;
            }

            return filename;
        }

        /// <summary>
        /// Gets the file name for writing by using a save file dialog.
        /// </summary>
        /// <param name="title">The title of the file dialog.</param>
        /// <param name="defaultExt">The default file extension.</param>
        /// <param name="filter">The file filter for the dialog.</param>
        /// <returns>The selected file name or null if no file is selected.</returns>
        public static string GetWriteFileNameOrNullByDialog(string title, string defaultExt, string filter)
        {
            string filename = null;

            // CheckFileExists is false so a new file name can be entered; the folder must still
            // exist.
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                CheckFileExists = false,
                CheckPathExists = true,
                ValidateNames = true,
                Title = title,
                DefaultExt = defaultExt,
                Filter = filter
            };

            // Cancel leaves filename null, which callers must handle.
            bool? result = saveFileDialog.ShowDialog();
            if (result == true)
            {
                filename = saveFileDialog.FileName;
            }

            return filename;
        }
    }
}
