namespace LANRITRO.UI.Menu
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;
    using LANRITRO.IO;
    using Base;
    using Devices;
    using LANRITRO.Base;
    using System.Resources;
    using LANRITRO.Devices.Plvc;
    using LANRITRO.UI.Base;

    /// <summary>
    /// Tab with four bool dependency properties, one per transfer action (read or write user
    /// parameters, read or write the PLC program), each enabling its action.
    /// </summary>
    public partial class MenuTabPlvcTransmitBinary : MenuTabPlvcBase
    {
        #region CanExecuteReadUserParameter - DependencyProperty

        /// <summary>
        /// Gets or sets the CanExecuteReadUserParameter property, which is used to determine whether the ReadUserParameter command can be executed.
        /// </summary>
        public bool CanExecuteReadUserParameter
        {
            // The unboxing cast cannot fail because the property is registered as typeof(bool).
            get { return (bool)GetValue(CanExecuteReadUserParameterProperty); }
            // Bindings, styles and animations call SetValue directly and bypass this setter, so
            // logic placed here would not run for them. Put it in
            // OnCanExecuteReadUserParameterChanged.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(CanExecuteReadUserParameterProperty, value); }
        }

        /// <summary>
        /// DependencyProperty for the CanExecuteReadUserParameter property.
        /// </summary>
        public static readonly DependencyProperty CanExecuteReadUserParameterProperty = DependencyProperty.Register(nameof(CanExecuteReadUserParameter), typeof(bool), typeof(MenuTabPlvcTransmitBinary), new PropertyMetadata(OnCanExecuteReadUserParameterChanged));

        /// <summary>
        /// Called during a change to the CanExecuteReadUserParameter property's value.
        /// </summary>
        /// <param name="d">The DependencyObject on which the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that tracks changes to the effective property value of this property.</param>
        private static void OnCanExecuteReadUserParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion CanExecuteReadUserParameter - DependencyProperty

        #region CanExecuteReadPlc - DependencyProperty

        /// <summary>
        /// Gets or sets the CanExecuteReadPlc property, which is used to determine whether the ReadPlc command can be executed.
        /// </summary>
        public bool CanExecuteReadPlc
        {
            // The unboxing cast cannot fail because the property is registered as typeof(bool).
            get { return (bool)GetValue(CanExecuteReadPlcProperty); }
            // WPF bypasses this setter when it sets the value through a binding. Change handling
            // belongs in OnCanExecuteReadPlcChanged.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(CanExecuteReadPlcProperty, value); }
        }

        /// <summary>
        /// DependencyProperty for the CanExecuteReadPlc property.
        /// </summary>
        public static readonly DependencyProperty CanExecuteReadPlcProperty = DependencyProperty.Register(nameof(CanExecuteReadPlc), typeof(bool), typeof(MenuTabPlvcTransmitBinary), new PropertyMetadata(OnCanExecuteReadPlcChanged));

        /// <summary>
        /// Called during a change to the CanExecuteReadPlc property's value.
        /// </summary>
        /// <param name="d">The DependencyObject on which the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that tracks changes to the effective property value of this property.</param>
        private static void OnCanExecuteReadPlcChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion CanExecuteReadPlc - DependencyProperty

        #region CanExecuteWriteUserParameter - DependencyProperty

        /// <summary>
        /// Gets or sets the CanExecuteWriteUserParameter property, which is used to determine whether the WriteUserParameter command can be executed.
        /// </summary>
        public bool CanExecuteWriteUserParameter
        {
            // The unboxing cast cannot fail because the property is registered as typeof(bool).
            get { return (bool)GetValue(CanExecuteWriteUserParameterProperty); }
            // WPF bypasses this setter when it sets the value through a binding. Change handling
            // belongs in OnCanExecuteWriteUserParameterChanged.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(CanExecuteWriteUserParameterProperty, value); }
        }

        /// <summary>
        /// DependencyProperty for the CanExecuteWriteUserParameter property.
        /// </summary>
        public static readonly DependencyProperty CanExecuteWriteUserParameterProperty = DependencyProperty.Register(nameof(CanExecuteWriteUserParameter), typeof(bool), typeof(MenuTabPlvcTransmitBinary), new PropertyMetadata(OnCanExecuteWriteUserParameterChanged));

        /// <summary>
        /// Called during a change to the CanExecuteWriteUserParameter property's value.
        /// </summary>
        /// <param name="d">The DependencyObject on which the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that tracks changes to the effective property value of this property.</param>
        private static void OnCanExecuteWriteUserParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion CanExecuteWriteUserParameter - DependencyProperty

        #region CanExecuteWritePlc - DependencyProperty

        /// <summary>
        /// Gets or sets the CanExecuteWritePlc property, which is used to determine whether the WritePlc command can be executed.
        /// </summary>
        public bool CanExecuteWritePlc
        {
            // The unboxing cast cannot fail because the property is registered as typeof(bool).
            get { return (bool)GetValue(CanExecuteWritePlcProperty); }
            // WPF bypasses this setter when it sets the value through a binding. Change handling
            // belongs in OnCanExecuteWritePlcChanged.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(CanExecuteWritePlcProperty, value); }
        }

        /// <summary>
        /// DependencyProperty for the CanExecuteWritePlc property.
        /// </summary>
        public static readonly DependencyProperty CanExecuteWritePlcProperty = DependencyProperty.Register(nameof(CanExecuteWritePlc), typeof(bool), typeof(MenuTabPlvcTransmitBinary), new PropertyMetadata(OnCanExecuteWritePlcChanged));

        /// <summary>
        /// Called during a change to the CanExecuteWritePlc property's value.
        /// </summary>
        /// <param name="d">The DependencyObject on which the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that tracks changes to the effective property value of this property.</param>
        private static void OnCanExecuteWritePlcChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion CanExecuteWritePlc - DependencyProperty

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MenuTabPlvcTransmitBinary()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the base hook that fills the command-to-action map for this tab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void InitDictCommandAction()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButton1Click(object d, RoutedEventArgs __)
        {
            OnCommandEvent(LANRITRO.UI.Key.Command.ReadUserParameter, IODevice?.ProcessName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButton2Click(object d, RoutedEventArgs __)
        {
            OnCommandEvent(LANRITRO.UI.Key.Command.WriteUserParameter, IODevice?.ProcessName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButton3Click(object d, RoutedEventArgs __)
        {
            OnCommandEvent(LANRITRO.UI.Key.Command.ReadPlc, IODevice?.ProcessName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButton4Click(object d, RoutedEventArgs __)
        {
            OnCommandEvent(LANRITRO.UI.Key.Command.WritePlc, IODevice?.ProcessName);
        }

        /// <summary>
        /// Opens the transmit binary screen of the device.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButton5Click(object d, RoutedEventArgs __)
        {
            RequestUi(LANRITRO.UI.Key.PlvcTransmitBinary, new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>>(GetParameter()).ToArray());
        }

        /// <summary>
        /// Takes the new flag value directly as a bool, apart from the static DependencyProperty
        /// callback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCanExecuteReadUserParameterValueChanged(bool value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCanExecuteReadPlcValueChanged(bool value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCanExecuteWriteUserParameterValueChanged(bool value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCanExecuteWritePlcValueChanged(bool value)
        {
        }

        /// <summary>
        /// Overrides the base header text. This tab returns an empty string instead of a caption.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string GetHeader()
        {
            return string.Empty;
        }

        protected override string UserInterfaceKey => LANRITRO.UI.Key.PlvcTransmitBinary;
    }
}
