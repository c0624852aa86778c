// Stand-in for MahApps.Metro's dialogs: a message dialog over a MetroWindow whose task ends with the
// button the user pressed. It is a plain window owned by the MetroWindow; closing it without a
// button gives Canceled.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogResult { Canceled, Negative, Affirmative, FirstAuxiliary }

    public enum MessageDialogStyle { AffirmativeAndNegativeAndDoubleAuxiliary }

    public enum MetroDialogColorScheme { Accented }

    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; } = "OK";
        public string NegativeButtonText { get; set; } = "Cancel";
        public string FirstAuxiliaryButtonText { get; set; }
        public MetroDialogColorScheme ColorScheme { get; set; }
        public ResourceDictionary CustomResourceDictionary { get; set; }
        public double DialogTitleFontSize { get; set; } = double.NaN;
    }

    public static class DialogManager
    {
        /// <summary>
        /// Shows title, message and the buttons of the style (a button whose text is not set is
        /// left out) and returns at once; the task completes when the user answers.
        /// </summary>
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message,
            MessageDialogStyle style, MetroDialogSettings settings = null)
        {
            settings ??= new MetroDialogSettings();
            TaskCompletionSource<MessageDialogResult> answer = new TaskCompletionSource<MessageDialogResult>();

            Window dialog = new Window
            {
                Title = title,
                Owner = window,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            if (settings.CustomResourceDictionary != null)
                dialog.Resources.MergedDictionaries.Add(settings.CustomResourceDictionary);

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            void AddButton(string text, MessageDialogResult result)
            {
                if (string.IsNullOrEmpty(text))
                    return;
                Button button = new Button { Content = text, Margin = new Thickness(4), MinWidth = 80 };
                button.Click += (s, e) =>
                {
                    answer.TrySetResult(result);
                    dialog.Close();
                };
                buttons.Children.Add(button);
            }
            AddButton(settings.AffirmativeButtonText, MessageDialogResult.Affirmative);
            AddButton(settings.FirstAuxiliaryButtonText, MessageDialogResult.FirstAuxiliary);
            AddButton(settings.NegativeButtonText, MessageDialogResult.Negative);

            TextBlock header = new TextBlock { Text = title, Margin = new Thickness(8) };
            if (!double.IsNaN(settings.DialogTitleFontSize))
                header.FontSize = settings.DialogTitleFontSize;

            StackPanel body = new StackPanel { Margin = new Thickness(8) };
            body.Children.Add(header);
            body.Children.Add(new TextBlock { Text = message, Margin = new Thickness(8), TextWrapping = TextWrapping.Wrap, MaxWidth = 600 });
            body.Children.Add(buttons);
            dialog.Content = body;

            dialog.Closed += (s, e) => answer.TrySetResult(MessageDialogResult.Canceled);
            dialog.Show();

            return answer.Task;
        }
    }
}
