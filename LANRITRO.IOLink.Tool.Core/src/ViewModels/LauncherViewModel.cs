/*
 * Drives a launcher window through a loading screen, a disclaimer and a role selection. Approving
 * the disclaimer switches Type to role selection. Saving or cancelling a role sets IsLoading and
 * closes LauncherWindow on a later dispatcher tick. Cancelling the disclaimer closes the window
 * and shuts down the application.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Mvvm;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.IOLink.Tool.Core.ViewModels;

public class LauncherViewModel : BindableBase, ILauncher {
    public LauncherViewModel() {
        // Type and IsLoading are plain auto-properties, so the methods that change them later call
        // RaisePropertyChanged themselves.
        Type = LauncherType.LoadingScreen;
        IsLoading = false;

        DisclaimerApproveCommand = new DelegateCommand<object>(ApproveDisclaimer);
        RoleSelectionSaveRoleCommand = new DelegateCommand<object>(SaveRole, IsRoleSelected);
        CancelDisclaimerCommand = new DelegateCommand<object>(CancelApp, IsRoleSelected);
        CancelRoleCommand = new DelegateCommand<object>(CancelRole, IsRoleSelected);

        // FindResource throws if the key is missing, and the as cast leaves AppImage null when the
        // resource is not an ImageSource.
        AppImage = Application.Current.FindResource("ImageSource.SplashScreen") as ImageSource;
        AppName = "ShowCase";

        CancelString = "Cancel";
        ConfirmString = "Confirm";
    }

    public LauncherType Type { get; set; }

    public bool IsLoading { get; set; }

    public string? DisclaimerHeading { get; set; }

    public string? DisclaimerWarning { get; set; }

    public string? DisclaimerText { get; set; }

    public string? DisclaimerApprovalMessage { get; set; }

    public string? RoleSelectionHeading { get; set; }

    public string? RoleSelectionSubInfo { get; set; }

    public string ConfirmString { get; set; }

    public string CancelString { get; set; }

    public string SaveString { get; set; }

    public string? AppName { get; set; }

    public ImageSource? AppImage { get; set; }

    public ObservableCollection<IRole> RoleSelectionRoles { get; set; }

    public DelegateCommand<object> DisclaimerApproveCommand { get; }

    public DelegateCommand<object> RoleSelectionSaveRoleCommand { get; }

    public DelegateCommand<object> CancelDisclaimerCommand { get; }

    public DelegateCommand<object> CancelRoleCommand { get; }


    /// <summary>
    /// Enables the save command and both cancel commands only while at least one role in
    /// RoleSelectionRoles is selected.
    /// </summary>
    private bool IsRoleSelected(object? obj) => RoleSelectionRoles.Any(x => x.IsSelected);

    public Window LauncherWindow { get; init; }

    private void SaveRole(object? d) {
        IsLoading = true;
        RaisePropertyChanged(nameof(IsLoading));

        // A zero interval still runs the tick on a later dispatcher pass, so the window closes
        // after the current handler has returned rather than inside it.
        var timer = new DispatcherTimer {
            Interval = TimeSpan.FromSeconds(0)
        };
        timer.Tick += OnTimerTick;
        timer.Start();
    }

    private void CancelApp(object? d) {
        LauncherWindow?.Close();
        Application.Current?.Shutdown();
    }

    private void CancelRole(object obj) {
        if (RoleSelectionRoles.Any(x => x.RoleName == "Observer")) {
        }

        SaveRole(obj);
    }

    private void OnTimerTick(object? sender, EventArgs e) {
        if (sender is not DispatcherTimer dispatcherTimer) {
            return;
        }

        dispatcherTimer.Stop();
        // Stopping the timer and unhooking the handler means each SaveRole call closes the window
        // at most once.
        dispatcherTimer.Tick -= OnTimerTick;

        LauncherWindow?.Close();
    }

    private void ApproveDisclaimer(object? d) {
        Type = LauncherType.RoleSelection;
        RaisePropertyChanged(nameof(Type));
    }
}
