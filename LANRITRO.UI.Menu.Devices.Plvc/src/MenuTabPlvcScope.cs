/*
 * Turns clicks on the Scope tab's buttons and menu items into scope commands and hands each one to
 * the inherited OnCommandEvent. The commands cover auto-scale, show and hide for each of two
 * cursors, and align, lock and unlock commands that both cursors share. Each command has a
 * matching bool dependency property named CanExecute..., registered with this type as owner. Their
 * change callbacks are empty, so nothing in this class reacts when they are set. The two cursor
 * drop-downs clear their selection when they close. Static helpers build a panel with a label
 * above a combo box of ints, where one handler serves both the drop-down closing and the mouse
 * leaving the panel.
 */
using LANRITRO.Devices.Plvc;
using MahApps.Metro.IconPacks;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// Interaction logic for MenuTabPlvcScope.xaml
    /// </summary>
    public partial class MenuTabPlvcScope : MenuTabPlvcBase
    {
        /// <summary>
        /// Static field initializers run in textual order, so this field must stay above the
        /// Register calls. Moved below them, it would still be null when they run, and
        /// DependencyProperty.Register rejects a null owner type.
        /// </summary>
        private static readonly Type thisType = typeof(MenuTabPlvcScope);

        #region AutoScale

        /// <summary>
        /// The metadata gives only a change callback, so the default value is the bool default,
        /// false, until something sets it. Every CanExecute property in this file is registered the
        /// same way.
        /// </summary>
        public static readonly DependencyProperty CanExecuteAutoScaleProperty =
            DependencyProperty.Register(nameof(CanExecuteAutoScale), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteAutoScaleChanged));

        /// <summary>
        /// WPF bindings and XAML call GetValue and SetValue directly and skip this wrapper, so any
        /// logic added to the getter or setter would not run for them.
        /// </summary>
        public bool CanExecuteAutoScale
        {
            get { return (bool)GetValue(CanExecuteAutoScaleProperty); }
            set { SetValue(CanExecuteAutoScaleProperty, value); }
        }

        /// <summary>
        /// Empty, so changing CanExecuteAutoScale runs no code in this class.
        /// </summary>
        private static void OnCanExecuteAutoScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Cursor1Hide

        /// <summary>
        /// Same pattern as CanExecuteAutoScale: bool, false by default, empty change callback.
        /// </summary>
        public static readonly DependencyProperty CanExecuteCursor1HideProperty =
            DependencyProperty.Register(nameof(CanExecuteCursor1Hide), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteCursor1HideChanged));

        public bool CanExecuteCursor1Hide
        {
            get { return (bool)GetValue(CanExecuteCursor1HideProperty); }
            set { SetValue(CanExecuteCursor1HideProperty, value); }
        }

        private static void OnCanExecuteCursor1HideChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Cursor1Show

        public static readonly DependencyProperty CanExecuteCursor1ShowProperty =
            DependencyProperty.Register(nameof(CanExecuteCursor1Show), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteCursor1ShowChanged));

        public bool CanExecuteCursor1Show
        {
            get { return (bool)GetValue(CanExecuteCursor1ShowProperty); }
            set { SetValue(CanExecuteCursor1ShowProperty, value); }
        }

        private static void OnCanExecuteCursor1ShowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Cursor2Hide

        /// <summary>
        /// Cursor 2 has its own show and hide flags, matching the separate ScopeCursor2Show and
        /// ScopeCursor2Hide commands.
        /// </summary>
        public static readonly DependencyProperty CanExecuteCursor2HideProperty =
            DependencyProperty.Register(nameof(CanExecuteCursor2Hide), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteCursor2HideChanged));

        public bool CanExecuteCursor2Hide
        {
            get { return (bool)GetValue(CanExecuteCursor2HideProperty); }
            set { SetValue(CanExecuteCursor2HideProperty, value); }
        }

        private static void OnCanExecuteCursor2HideChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Cursor2Show

        public static readonly DependencyProperty CanExecuteCursor2ShowProperty =
            DependencyProperty.Register(nameof(CanExecuteCursor2Show), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteCursor2ShowChanged));

        public bool CanExecuteCursor2Show
        {
            get { return (bool)GetValue(CanExecuteCursor2ShowProperty); }
            set { SetValue(CanExecuteCursor2ShowProperty, value); }
        }

        private static void OnCanExecuteCursor2ShowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region CursorAlignX

        /// <summary>
        /// The align flags are single properties with no cursor number, like the ScopeCursorAlignX
        /// and ScopeCursorAlignY commands sent from both cursors' menus.
        /// </summary>
        public static readonly DependencyProperty CanExecuteCursorAlignXProperty =
            DependencyProperty.Register(nameof(CanExecuteCursorAlignX), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteCursorAlignXChanged));

        public bool CanExecuteCursorAlignX
        {
            get { return (bool)GetValue(CanExecuteCursorAlignXProperty); }
            set { SetValue(CanExecuteCursorAlignXProperty, value); }
        }

        private static void OnCanExecuteCursorAlignXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region CursorAlignY

        public static readonly DependencyProperty CanExecuteCursorAlignYProperty =
            DependencyProperty.Register(nameof(CanExecuteCursorAlignY), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteCursorAlignYChanged));

        public bool CanExecuteCursorAlignY
        {
            get { return (bool)GetValue(CanExecuteCursorAlignYProperty); }
            set { SetValue(CanExecuteCursorAlignYProperty, value); }
        }

        private static void OnCanExecuteCursorAlignYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region CursorLockX

        /// <summary>
        /// There are three lock flags (X, Y and XY) and one unlock flag. Each matches one shared
        /// command that either cursor's menu items can send.
        /// </summary>
        public static readonly DependencyProperty CanExecuteCursorLockXProperty =
            DependencyProperty.Register(nameof(CanExecuteCursorLockX), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteCursorLockXChanged));

        public bool CanExecuteCursorLockX
        {
            get { return (bool)GetValue(CanExecuteCursorLockXProperty); }
            set { SetValue(CanExecuteCursorLockXProperty, value); }
        }

        private static void OnCanExecuteCursorLockXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region CursorLockXY

        public static readonly DependencyProperty CanExecuteCursorLockXYProperty =
            DependencyProperty.Register(nameof(CanExecuteCursorLockXY), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteCursorLockXYChanged));

        public bool CanExecuteCursorLockXY
        {
            get { return (bool)GetValue(CanExecuteCursorLockXYProperty); }
            set { SetValue(CanExecuteCursorLockXYProperty, value); }
        }

        private static void OnCanExecuteCursorLockXYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region CursorLockY

        public static readonly DependencyProperty CanExecuteCursorLockYProperty =
            DependencyProperty.Register(nameof(CanExecuteCursorLockY), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteCursorLockYChanged));

        public bool CanExecuteCursorLockY
        {
            get { return (bool)GetValue(CanExecuteCursorLockYProperty); }
            set { SetValue(CanExecuteCursorLockYProperty, value); }
        }

        private static void OnCanExecuteCursorLockYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }


        #endregion

        #region CursorUnlock

        /// <summary>
        /// There is a single unlock flag for both cursors, in line with the single
        /// ScopeCursorUnLock command.
        /// </summary>
        public static readonly DependencyProperty CanExecuteCursorUnlockProperty =
            DependencyProperty.Register(nameof(CanExecuteCursorUnlock), typeof(bool), thisType, new PropertyMetadata(OnCanExecuteCursorUnlockChanged));

        public bool CanExecuteCursorUnlock
        {
            get { return (bool)GetValue(CanExecuteCursorUnlockProperty); }
            set { SetValue(CanExecuteCursorUnlockProperty, value); }
        }

        private static void OnCanExecuteCursorUnlockChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        public MenuTabPlvcScope() : base()
        {
            // InitializeComponent creates the named controls from the XAML. The wiring below reads
            // those fields, so it must come after this call or it would hit null references.
            InitializeComponent();

            #region AutoScale
            // The button and the menu item send the same command, so the screens see no
            // difference between the two entry points.
            autoScaleButton.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeAutoScale);
            autoScaleMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeAutoScale);
            #endregion

            #region Cursor1
            // The button and cursor1MenuItem both send Show. Hiding cursor 1 can only be done from
            // hideCursor1MenuItem.
            cursor1Button.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursor1Show);
            hideCursor1MenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursor1Hide);
            cursor1MenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursor1Show);
            // The align, lock and unlock items for cursor 1 and cursor 2 send the same shared
            // commands, so the screens cannot tell from the command which cursor was chosen.
            alignX1CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorAlignX);
            alignY1CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorAlignY);
            lockX1CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorLockX);
            lockY1CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorLockY);
            lockXY1CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorLockXY);
            unlock1CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorUnLock);

            // The sender is cast with "as", so HideDropDown gets null if the event ever comes from
            // something other than a ComboBox.
            dropDown1Menu.DropDownClosed += (sender, args) => HideDropDown(sender as ComboBox);
            #endregion

            #region Cursor2
            // Same wiring as cursor 1, except that Cursor2Show and Cursor2Hide are separate
            // commands.
            cursor2Button.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursor2Show);
            hideCursor2MenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursor2Hide);
            cursor2MenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursor2Show);
            alignX2CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorAlignX);
            alignY2CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorAlignY);
            lockX2CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorLockX);
            lockY2CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorLockY);
            lockXY2CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorLockXY);
            unlock2CursorMenuItem.Click += (d, _) => OnCommandEvent(Key.Command.Scope.ScopeCursorUnLock);

            // Clears cursor 2's drop-down on close in the same way as cursor 1's.
            dropDown2Menu.DropDownClosed += (sender, args) => HideDropDown(sender as ComboBox);
            #endregion
        }

        /// <summary>
        /// The tab's header text, returned by GetHeader.
        /// </summary>
        private const string HEADER = "Scope";

        /// <summary>
        /// Overrides the base class hook so that the header comes from the constant above.
        /// </summary>
        protected override string GetHeader() => HEADER;

        /// <summary>
        /// Identifies this tab through the base class's UserInterfaceKey. The terminal tab returns
        /// Key.PlvcTerminal here instead.
        /// </summary>
        protected override string UserInterfaceKey => Key.PlvcScope;

        /// <summary>
        /// A cursor's drop-down closes after its choice.
        /// </summary>
        private static void HideDropDown(ComboBox comboBox)
        {
            // With -1 nothing is selected, so the box shows no item and picking the same entry
            // next time is again a change of selection.
            if (comboBox != null)
                comboBox.SelectedIndex = -1;
        }

        /// <summary>
        /// Builds a vertical StackPanel with the label added first so it sits above the combo box.
        /// The one dropdownclosed handler is attached twice, to the panel's MouseLeave and to the
        /// combo box's DropDownClosed, so it must cope with being called with either a
        /// MouseEventArgs or a plain EventArgs.
        /// </summary>
        private static StackPanel GetStackPanel(string content, EventHandler dropdownclosed, IEnumerable<int> itemsSource)
        {
            var panel = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
            // An EventHandler cannot be attached to MouseLeave as it is. Wrapping it in a
            // MouseEventHandler creates a delegate that calls it and passes the MouseEventArgs as
            // its EventArgs.
            panel.MouseLeave += new MouseEventHandler(dropdownclosed);
            
            panel.Children.Add(GetLabel(content));
            panel.Children.Add(GetComboBox(dropdownclosed, itemsSource));

            return panel;
        }

        /// <summary>
        /// The label has a fixed height of 16. Its top and bottom margins of -2 pull it 2 units
        /// closer to its neighbours, and the top padding of 4 pushes the text down within that
        /// height. The font size follows the system message font.
        /// </summary>
        private static Label GetLabel(string content)
        {
            return new Label
            {
                BorderThickness = new Thickness(3, 0, 3, 0),
                HorizontalAlignment = HorizontalAlignment.Center,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Margin = new Thickness(0, -2, 0, -2),
                Padding = new Thickness(0, 4, 0, 0),
                Height = 16,
                Content = content,
                FontSize = SystemFonts.MessageFontSize
            };
        }

        /// <summary>
        /// Items are bare ints, so the combo box shows each int itself and uses it as the selected
        /// value.
        /// </summary>
        private static ComboBox GetComboBox(EventHandler dropdownclosed, IEnumerable<int> itemsSource)
        {
            // The same -2 top and bottom margins as the label keep the pair compact, and the left
            // padding of 4 indents the number shown in the box.
            var combobox = new ComboBox
            {
                DisplayMemberPath = "",
                SelectedValuePath = "",
                VerticalAlignment = VerticalAlignment.Center,
                Padding = new Thickness(4, 0, 0, 0),
                Margin = new Thickness(0, -2, 0, -2),
                ItemsSource = itemsSource
            };

            // This handler is also attached to the panel's MouseLeave, so it can run for both
            // events in one use of the panel.
            combobox.DropDownClosed += dropdownclosed;

            return combobox;
        }
    }
}
