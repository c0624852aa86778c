/*
 * Holds one named device value with a friendly name and a numeric index, and tells bound listeners
 * about each change. Every property setter stores its value and then raises PropertyChanged with
 * that property's name, even when the value is unchanged.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace LANRITRO.UI.Devices.Plvc.DeviceInfo
{
    [DebuggerDisplay("Index({Index}) Name({Name}) FriendlyName({FriendlyName}) Value({Value})")]
    public class Datum : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object value;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string friendlyName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        uint index;
        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(string info)
        {
            // With no subscribers, the null-conditional call skips raising the event.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
        public string Name { get => name; set { name = value; NotifyPropertyChanged(nameof(Name)); } }
        public object Value { get => value; set { this.value = value; NotifyPropertyChanged(nameof(Value)); } }
        public string FriendlyName { get => friendlyName; set { friendlyName = value; NotifyPropertyChanged(nameof(FriendlyName)); } }
        /// <summary>
        /// Built on each read: FriendlyName "Temp" and Name "t1" give "Temp (t1)". Setting either
        /// one raises a notice only under its own name.
        /// </summary>
        public string DisplayName => String.Format("{0} ({1})", FriendlyName, Name);
        public uint Index { get => index; set { index = value; NotifyPropertyChanged(nameof(Index)); } }
    }
}
