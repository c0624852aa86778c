using LANRITRO.SoftwareDesign.Infrastructure.Extensions;
using LANRITRO.SoftwareDesign.Infrastructure.Mvvm;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services
{
    /// <summary>Supported languages</summary>
    public enum Language
    {
        /// <summary>German</summary>
        De,

        /// <summary>English</summary>
        En,

        /// <summary>China</summary>
        Cn
    }

    /// <summary>Service which provides language methods.</summary>
    public class LanguageService : BindableBase
    {
        /// <summary>Constant which defines the key for the toaster service.</summary>
        private const string LANGUAGESERVICE_TOASTER_KEY = "LanguageServiceToasterKey";

        /// <summary>
        /// The lazy instance uses the parameterless constructor, so it has no toaster and never
        /// calls UpdateLanguage.
        /// </summary>
        private static readonly Lazy<LanguageService> _languageService = new(() => new LanguageService());

        /// <summary>The toaster service.</summary>
        private readonly ToasterService _toasterService;

        /// <summary>Mapping of the enums to the corresponding culture names.</summary>
        private readonly IReadOnlyDictionary<Language, string> _enumMapping = new Dictionary<Language, string>()
        {
            { Language.De, "de-DE" },
            { Language.En, "en-EN" },
            { Language.Cn, "zh-Hans" }
        };

        /// <summary>Indicates whether it is the first change to the _language property.</summary>
        private bool _isFirstChange = true;

        /// <summary>Indicates whether the culture has already been set by any instance.</summary>
        private static bool _isCultureSet;

        /// <summary>Field for holding the current language</summary>
        private Language _language = Settings.UserSettings.Default.Language;

        /// <summary>Initializes a new instance of the <see cref="LanguageService"/> class.</summary>
        public LanguageService(ToasterService toasterService)
        {
            // The toaster must be assigned before UpdateLanguage runs, since later updates use it.
            _toasterService = toasterService;

            // Initializes the user language
            UpdateLanguage(Language);
        }

        /// <summary>Initializes a new instance of the <see cref="LanguageService"/> class.</summary>
        public LanguageService()
        {
            // Writes the stored setting back unchanged, because the field was initialised from it.
            Settings.UserSettings.Default.Language = Language;
        }

        /// <summary>Gets the instance of the <see cref="LanguageService"/> class.</summary>
        public static LanguageService Instance => _languageService.Value;

        /// <summary>Event which is raised when the language changes.</summary>
        public event EventHandler<Language>? LanguageChanged;

        /// <summary>Gets or sets the current language.</summary>
        public Language Language
        {
            // Changing Language goes through OnPropertyChanged, which applies it through
            // UpdateLanguage before the base event is raised.
            get
            {
                return _language;
            }

            set
            {
                if (_language == value)
                    return;

                _language = value;
                OnPropertyChanged(nameof(Language));
            }
        }

        /// <summary>Raises the <see cref="BindableBase.PropertyChanged" /> event.</summary>
        /// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Intercepts the change here so that the culture is updated before listeners receive
            // PropertyChanged.
            switch (args.PropertyName)
            {
                case nameof(Language):
                    UpdateLanguage(Language);
                    break;
            }

            // Call base so the event is raised.
            base.OnPropertyChanged(args);
        }

        /// <summary>Updates the culture</summary>
        /// <param name="language">The Language</param>
        private void UpdateLanguage(Language language)
        {
            // Only the first update sets the culture; later changes show a toast and save the
            // setting, while the running culture stays as it was.
            if (_isFirstChange == false)
            {
                _toasterService?.ToastSingle(LANGUAGESERVICE_TOASTER_KEY, string.Format(Infrastructure.i18n.Strings.LanguageService_Toast_LanguageChanged, Infrastructure.i18n.Strings.ResourceManager.Translate(language)), Enums.ToastStyle.Default);
            }
            else if (!_isCultureSet)
            {
                // Culture is set once on purpose: OverrideMetadata on
                // FrameworkElement.LanguageProperty may be called only once per type, and a second
                // call throws.
                var cultureInfo = new CultureInfo(_enumMapping[language]);

                // First set Culture for coding
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = cultureInfo;

                // Then set Culture for wpf
                FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(cultureInfo.IetfLanguageTag)));
                _isCultureSet = true;
            }

            // Save Language for futher call.
            Settings.UserSettings.Default.Language = language;

            // Notify about Language change
            LanguageChanged?.Invoke(this, language);

            // The culture is only set on the first change.
            _isFirstChange = false;
        }
    }
}
