/*
 * Holds a name and a value of any type, and raises PropertyChanged after each assignment so that
 * bound views can refresh.
 */
namespace LANRITRO.UI {
    using System;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Class that represents one piece of additional information about an application configuration.
    /// </summary>
    public class ApplicationInfoDatum : INotifyPropertyChanged {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(global::LANRITRO.UI.ApplicationInfoDatum));

        private object name;
        private object value;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers, the null-conditional call makes raising the event a no-op.
        /// </summary>
        private void NotifyPropertyChanged(String info) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        public object Name {
            get { return name; }
            set {
                name = value;
                // Raised on every set, even when the new value equals the old one.
                NotifyPropertyChanged("Name");
            }
        }
        
        public object Value {
            get { return this.value; }
            set {
                // The field needs the this prefix because the setter's implicit value parameter
                // shadows it.
                this.value = value;
                NotifyPropertyChanged("Value");
            }
        }
    }
}
