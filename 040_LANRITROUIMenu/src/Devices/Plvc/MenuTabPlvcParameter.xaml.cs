namespace LANRITRO.UI.Menu.Devices.Plvc
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;
    using LANRITRO.IO;
    using LANRITRO.UI.Menu;
    using Base;
    using Base.Plvc;
    using Devices;
    using Devices.Plvc;
    using LANRITRO.Base;
    using LANRITRO.UI.Base;
    using MahApps.Metro.IconPacks;

    /// <summary>
    /// Tab that shows the device's parameters, built on the same MenuTabPlvcBase as the transfer
    /// tab.
    /// </summary>
    public class MenuTabPlvcParameter : MenuTabPlvcBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MenuTabPlvcParameter()
        {
        }

        /// <summary>
        /// Click handler with the standard RoutedEventHandler signature so XAML can attach it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButton1Click(object d, RoutedEventArgs __)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButton2Click(object d, RoutedEventArgs __)
        {
        }
    }
}
