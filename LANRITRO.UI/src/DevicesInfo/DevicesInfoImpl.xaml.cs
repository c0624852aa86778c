/*
 * A WPF user control that shows a text on the screen: every new value of the TextDevices
 * dependency property is copied straight into the Text of prun, and Init only calls the base class
 * and reports success.
 */
using LANRITRO.Base;
using LANRITRO.Devices;
using System;
using System.Windows;

namespace LANRITRO.UI.DevicesInfo
{
    /// <summary>
    /// Device info implementation
    /// </summary>
    public partial class DevicesInfoImpl : BaseUserInterfaceSimple
    {
        static Type thisType = typeof(DevicesInfoImpl);

        private static readonly DependencyProperty TextDevicesProperty =
        DependencyProperty.Register("TextDevices", typeof(String), thisType, new PropertyMetadata(OnTextDevicesChanged));
        public string TextDevices { get { return (String)GetValue(TextDevicesProperty); } set { SetValue(TextDevicesProperty, value); } }

        /// <summary>
        /// Registered as the change callback, this runs for each new value, whether it is set in
        /// code or by a binding, so prun always shows the latest TextDevices.
        /// </summary>
        private static void OnTextDevicesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DevicesInfoImpl).prun.Text = (String)e.NewValue;
        }

        public DevicesInfoImpl()
        {
            InitializeComponent();
        }

        public override Boolean Init(Object o)
        {
            base.Init(o);

            return true;
        }


    }
}
