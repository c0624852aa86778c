/*
 * Keeps the observable state of a device connection indicator and hosts it in WPF user controls.
 * ConnectionStatus holds connection and active flags, icon kinds, a brush and port, device and
 * extension text, and raises PropertyChanged on each property set so bound views refresh. Its
 * static constructor loads three shared brushes from the application's resources once for the
 * type. UserControlConnectionStatusBase carries one ConnectionStatus in Status, and
 * UserControlConnectionStatus adds three brush dependency properties that XAML or bindings can
 * set.
 */
using LANRITRO.Devices.Plvc;
using MahApps.Metro.IconPacks;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.UI.Plvc
{
    public class ConnectionStatus : IControlConnectionStatus, INotifyPropertyChanged
    {
        private bool connected;
        private bool active;
        private Visibility isVisible;
        private PackIconModernKind connectionIcon;
        private PackIconMaterialKind activeIcon;
        private Brush color;
        private string port;
        private string device;
        private string extensions;
        private bool isProjectName;
        private static readonly Brush comDisconnectedBrush;
        private static readonly Brush disconnectedBrush;
        private static readonly Brush connectedBrush;
        private int menusWithStatus;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs on first use of the type, so Application.Current must exist and hold all three keys
        /// by then. If FindResource throws here, every later use of ConnectionStatus fails with
        /// TypeInitializationException.
        /// </summary>
        static ConnectionStatus()
        {
            comDisconnectedBrush = (Brush)Application.Current.FindResource(LANRITRO.UI.Base.StyleKey.ComDisconnectedBrush);
            disconnectedBrush = (Brush)Application.Current.FindResource(LANRITRO.UI.Base.StyleKey.DisconnectedBrush);
            connectedBrush = (Brush)Application.Current.FindResource(LANRITRO.UI.Base.StyleKey.ConnectedBrush);
        }

        /// <summary>
        /// Every setter below assigns and raises PropertyChanged even when the new value equals the
        /// old one, so listeners can see repeated notifications.
        /// </summary>
        public bool IsConnected
        {
            get { return connected; }
            set
            {
                connected = value;
                OnPropertyChanged();
            }
        }

        public bool IsActive
        {
            get { return active; }
            set
            {
                active = value;
                OnPropertyChanged();
            }
        }

        public Visibility IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                OnPropertyChanged();
            }
        }

        public PackIconModernKind ConnectionIcon
        {
            get { return connectionIcon; }
            set
            {
                connectionIcon = value;
                OnPropertyChanged();
            }
        }

        public PackIconMaterialKind ActiveIcon
        {
            get { return activeIcon; }
            set
            {
                activeIcon = value;
                OnPropertyChanged();
            }
        }

        public Brush Color
        {
            get { return color; }
            set
            {
                color = value;
                OnPropertyChanged();
            }
        }

        public string Port
        {
            get { return port; }
            set
            {
                port = value;
                OnPropertyChanged();
            }
        }

        public string Device
        {
            get { return device; }
            set
            {
                device = value;
                OnPropertyChanged();
            }
        }

        public string Extensions
        {
            get { return extensions; }
            set
            {
                extensions = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Counts how many menus show this status. Calls should come in pairs with
        /// MenuWithStatusRemoved, because nothing clamps the count and an extra removal takes it
        /// below zero.
        /// </summary>
        public void MenuWithStatusAdded()
        {
            menusWithStatus++;
        }

        public void MenuWithStatusRemoved()
        {
            menusWithStatus--;
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name. For example, setting Port raises
        /// the event with "Port". With no subscribers, the null-conditional call does nothing.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class UserControlConnectionStatus : UserControlConnectionStatusBase
    {
        private static readonly Type thisType = typeof(UserControlConnectionStatus);

        /// <summary>
        /// The registered name must match the CLR wrapper's name for XAML and bindings to resolve
        /// it. Without an explicit default, the value starts as null.
        /// </summary>
        public static readonly DependencyProperty AppToHardwareColorProperty =
            DependencyProperty.Register("AppToHardwareColor", typeof(SolidColorBrush), thisType, new PropertyMetadata(new PropertyChangedCallback(OnAppToHardwareColorChanged)));

        public static readonly DependencyProperty HardwareToDeviceColorProperty =
            DependencyProperty.Register("HardwareToDeviceColor", typeof(SolidColorBrush), thisType, new PropertyMetadata(new PropertyChangedCallback(OnHardwareToDeviceColorChanged)));

        public static readonly DependencyProperty ControlBorderBrushProperty =
            DependencyProperty.Register("ControlBorderBrush", typeof(SolidColorBrush), thisType, new PropertyMetadata(new PropertyChangedCallback(OnControlBorderBrushChanged)));

        /// <summary>
        /// Bindings and styles call SetValue directly and skip this wrapper, so any logic that must
        /// run on change belongs in the static callback, not in the setter.
        /// </summary>
        public SolidColorBrush AppToHardwareColor
        {
            get { return (SolidColorBrush)GetValue(AppToHardwareColorProperty); }
            set { SetValue(AppToHardwareColorProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the effective value actually changes. d is the control whose
        /// property was set.
        /// </summary>
        private static void OnAppToHardwareColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public SolidColorBrush HardwareToDeviceColor
        {
            get { return (SolidColorBrush)GetValue(HardwareToDeviceColorProperty); }
            set { SetValue(HardwareToDeviceColorProperty, value); }
        }

        private static void OnHardwareToDeviceColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public SolidColorBrush ControlBorderBrush
        {
            get { return (SolidColorBrush)GetValue(ControlBorderBrushProperty); }
            set { SetValue(ControlBorderBrushProperty, value); }
        }

        private static void OnControlBorderBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
    }

    public class UserControlConnectionStatusBase : UserControl
    {
        private ConnectionStatus status;

        /// <summary>
        /// A plain property with no change notification: reassigning Status does not update
        /// existing bindings on Status itself. Bindings to its members still update through
        /// ConnectionStatus's PropertyChanged.
        /// </summary>
        public ConnectionStatus Status
        {
            get { return status; }
            set { status = value; }
        }
    }

    /// <summary>
    /// Shares the base's Status holder but registers no dependency properties of its own.
    /// </summary>
    public class UserControlConnectionStatusVisual : UserControlConnectionStatusBase
    {
        private static readonly Type ThisType = typeof(UserControlConnectionStatusVisual);
    }
}
