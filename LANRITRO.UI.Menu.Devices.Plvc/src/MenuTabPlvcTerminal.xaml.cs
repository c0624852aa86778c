/*
 * Wires the Terminal tab's four buttons to menu-show, menu-hide, logging-on and logging-off
 * commands, each passed to the inherited OnCommandEvent. Beside them sit four bool CanExecute
 * dependency properties, false by default, whose change callbacks are empty. Apart from its header
 * and UserInterfaceKey, it follows the same pattern as the Scope tab.
 */
using System;
using System.Windows;

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// Interaction logic for MenuTabPlvcTerminal.xaml
    /// </summary>
    public partial class MenuTabPlvcTerminal : MenuTabPlvcBase
    {
        /// <summary>
        /// It must stay above the Register calls, because static initializers run in textual order
        /// and a null owner type would make Register fail.
        /// </summary>
        private static readonly Type thisType = typeof(MenuTabPlvcTerminal);

        #region ShowMenu

        /// <summary>
        /// It is registered with only a change callback, so it starts as false.
        /// </summary>
        public static readonly DependencyProperty CanExecuteShowMenuProperty =
            DependencyProperty.Register(nameof(CanExecuteShowMenu), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteShowMenuChanged));

        public bool CanExecuteShowMenu
        {
            get { return (bool)GetValue(CanExecuteShowMenuProperty); }
            set { SetValue(CanExecuteShowMenuProperty, value); }
        }

        /// <summary>
        /// Empty, so setting CanExecuteShowMenu runs no code in this class.
        /// </summary>
        private static void OnCanExecuteShowMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region HideMenu

        public static readonly DependencyProperty CanExecuteHideMenuProperty =
            DependencyProperty.Register(nameof(CanExecuteHideMenu), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteHideMenuChanged));

        public bool CanExecuteHideMenu
        {
            get { return (bool)GetValue(CanExecuteHideMenuProperty); }
            set { SetValue(CanExecuteHideMenuProperty, value); }
        }

        private static void OnCanExecuteHideMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region LoggingOn

        /// <summary>
        /// The logging flags come as an on and off pair, one for each of the two logging buttons.
        /// </summary>
        public static readonly DependencyProperty CanExecuteLoggingOnProperty =
            DependencyProperty.Register(nameof(CanExecuteLoggingOn), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteLoggingOnChanged));

        public bool CanExecuteLoggingOn
        {
            get { return (bool)GetValue(CanExecuteLoggingOnProperty); }
            set { SetValue(CanExecuteLoggingOnProperty, value); }
        }

        private static void OnCanExecuteLoggingOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region LoggingOff

        public static readonly DependencyProperty CanExecuteLoggingOffProperty =
            DependencyProperty.Register(nameof(CanExecuteLoggingOff), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteLoggingOffChanged));

        public bool CanExecuteLoggingOff
        {
            get { return (bool)GetValue(CanExecuteLoggingOffProperty); }
            set { SetValue(CanExecuteLoggingOffProperty, value); }
        }

        private static void OnCanExecuteLoggingOffChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        public MenuTabPlvcTerminal() : base()
        {
            // This call creates the named buttons, so the handlers below can only be attached
            // after it.
            InitializeComponent();

            // Each button sends its command to the screens (the terminal's).
            showPreferencesButton.Click += (d, _) => OnCommandEvent(Key.Command.MenuShow);
            // Logging is controlled by two buttons with separate commands rather than one toggle,
            // so this tab keeps no logging state of its own.
            hideMenuButton.Click += (d, _) => OnCommandEvent(Key.Command.MenuHide);
            loggingOnButton.Click += (d, _) => OnCommandEvent(Key.Command.LoggingOn);
            loggingOffButton.Click += (d, _) => OnCommandEvent(Key.Command.LoggingOff);
        }

        private const string HEADER = "Terminal";

        /// <summary>
        /// Returns the tab header text from the constant.
        /// </summary>
        protected override string GetHeader() => HEADER;

        /// <summary>
        /// Identifies this tab to the base class, as Key.PlvcScope does for the Scope tab.
        /// </summary>
        protected override string UserInterfaceKey => Key.PlvcTerminal;
    }
}
