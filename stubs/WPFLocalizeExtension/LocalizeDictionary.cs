// Stand-in for WPFLocalizeExtension's LocalizeDictionary: the culture of the interface texts. Setting
// it makes the resource look-ups of the current thread (Properties.Resources) answer in that culture.
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary : INotifyPropertyChanged
    {
        private CultureInfo culture = CultureInfo.CurrentUICulture;

        public static LocalizeDictionary Instance { get; } = new();

        public event PropertyChangedEventHandler PropertyChanged;

        public CultureInfo Culture
        {
            get => culture;
            set
            {
                culture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Culture)));
            }
        }
    }
}
