/*
 * Turns the tab's two button clicks into requests to its base class: one asks for the watch screen
 * with the tab's current parameters, the other raises a save-to-EEPROM command tagged with the
 * device's process name.
 */
namespace LANRITRO.UI.Menu.Devices.Plvc
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;
    using LANRITRO.IO;
    using LANRITRO.UI.Menu;
    using LANRITRO.Base;
    using LANRITRO.UI.Base;
    using MahApps.Metro.IconPacks;

    public partial class MenuTabPlvcParameter : MenuTabPlvcBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MenuTabPlvcParameter()
        {
            // Builds the controls declared in the matching XAML, which is where these click
            // handlers are attached.
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// Opens the watch of the device's parameters.
        /// </summary>
        private void OnButton1Click(object d, RoutedEventArgs __)
        {
            // The pairs from GetParameter are copied into a new array, so the requested screen
            // gets its own array rather than the original sequence.
            RequestUi(LANRITRO.UI.Key.WatchControl, new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>>(GetParameter()).ToArray());
        }

        /// <summary>
        /// Has the device save its parameters to the EEPROM.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButton2Click(object d, RoutedEventArgs __)
        {
            // With no device set, the null-conditional passes null as the process name instead of
            // throwing.
            OnCommandEvent(LANRITRO.UI.Key.Command.SaveToEeprom, IODevice?.ProcessName);
        }
    }
}
