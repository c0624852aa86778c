// Stand-in for MahApps.Metro, which NuGet does not serve here: the window, window commands and
// flyouts that the VisualTool's main window uses. Looks are plain: the window shows its right
// window commands in a bar above its content and its flyouts over the content; a flyout is shown
// while it is open.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls.Dialogs")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty RightWindowCommandsProperty =
            DependencyProperty.Register(nameof(RightWindowCommands), typeof(WindowCommands), typeof(MetroWindow));

        public static readonly DependencyProperty FlyoutsProperty =
            DependencyProperty.Register(nameof(Flyouts), typeof(FlyoutsControl), typeof(MetroWindow));

        public WindowCommands RightWindowCommands
        {
            get => (WindowCommands)GetValue(RightWindowCommandsProperty);
            set => SetValue(RightWindowCommandsProperty, value);
        }

        public FlyoutsControl Flyouts
        {
            get => (FlyoutsControl)GetValue(FlyoutsProperty);
            set => SetValue(FlyoutsProperty, value);
        }

        /// <summary>
        /// Once the markup is read, the content goes into a frame: the window commands docked at the
        /// top right, the flyouts layered over the content.
        /// </summary>
        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            object content = base.Content;
            base.Content = null;

            Grid layers = new Grid();
            if (content is UIElement element)
                layers.Children.Add(element);
            if (Flyouts != null)
                layers.Children.Add(Flyouts);

            DockPanel frame = new DockPanel();
            if (RightWindowCommands != null)
            {
                RightWindowCommands.HorizontalAlignment = HorizontalAlignment.Right;
                DockPanel.SetDock(RightWindowCommands, Dock.Top);
                frame.Children.Add(RightWindowCommands);
            }
            frame.Children.Add(layers);
            base.Content = frame;
        }
    }

    /// <summary>
    /// The buttons beside the window title, in a row.
    /// </summary>
    public class WindowCommands : ItemsControl
    {
        public WindowCommands()
        {
            FrameworkElementFactory row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(row);
        }
    }

    /// <summary>
    /// Holds the window's flyouts.
    /// </summary>
    public class FlyoutsControl : ItemsControl
    {
    }

    /// <summary>
    /// A panel over the window's content, shown while IsOpen is true.
    /// </summary>
    public class Flyout : HeaderedContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(Flyout), new PropertyMetadata(false, OnIsOpenChanged));

        public Flyout()
        {
            Visibility = Visibility.Collapsed;
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Flyout)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
