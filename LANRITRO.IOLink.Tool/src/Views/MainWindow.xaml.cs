/*
 * Main window whose command handler takes a toast from the command parameter, hands it to the view
 * model's toaster service, then re-sends its content as a notification.
 */
using System.Windows.Input;

using LANRITRO.IOLink.Tool.ViewModels;
using LANRITRO.SoftwareDesign.Controls;
using LANRITRO.SoftwareDesign.Infrastructure.Services;

namespace LANRITRO.IOLink.Tool.Views;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : SfWindow
{
    public MainWindow()
    {
        InitializeComponent();
    }

    private void EatToast(object sender, ExecutedRoutedEventArgs e)
    {
        // The cast throws if the command parameter is not a ToastWithId.
        var param = (ToastWithId)e.Parameter;
        (this.DataContext as MainWindowViewModel).ToasterService.Eat(param);
        (this.DataContext as MainWindowViewModel).NotificationService.Notify(param.Header, param.Message, param.Type);
    }
}
