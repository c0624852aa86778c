using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.UI;

namespace LANRITRO.UI
{
    /// <summary>
    /// UserInterface to adjust localization, e.g. culture.
    /// </summary>
    public partial class Localization : BaseUserInterfaceSimple, Interfaces.IEventPublisherApplicationRestartRequested
    {
        /// <summary>
        /// Raised only from the restart button click.
        /// </summary>
        public event EventHandler ApplicationRestartRequested;

        /// <summary>
        /// Owner type of the dependency properties.
        /// </summary>
        private static readonly Type thisType;

        #region Properties

        #region Title

        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty;

        /// <summary>
        /// Title of the view.
        /// </summary>
        public string Title
        {
            // OnTitleChanged and OnTitleDropDownChanged both write Tag, so Tag holds whichever of
            // the two titles was set last.
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Monitor changes in the title and update its label.
        /// </summary>
        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UserControl).Tag = e.NewValue;
        }

        #endregion

        #region TitleDropDown

        /// <summary>
        /// Identifies the <see cref="TitleDropDown"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleDropDownProperty;

        /// <summary>
        /// Title of the 'dropdown' zone.
        /// </summary>
        public string TitleDropDown
        {
            get => (string)GetValue(TitleDropDownProperty);
            set => SetValue(TitleDropDownProperty, value);
        }

        /// <summary>
        /// Monitor changes in the title of the dropdown elements and update its label.
        /// </summary>
        private static void OnTitleDropDownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UserControl).Tag = e.NewValue;
        }

        #endregion

        #region CultureInfos

        /// <summary>
        /// Identifies the <see cref="CultureInfos"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CultureInfosProperty;

        /// <summary>
        /// List of languages that can be selected.
        /// </summary>
        public ObservableCollection<CultureInfo> CultureInfos
        {
            get => (ObservableCollection<CultureInfo>)GetValue(CultureInfosProperty);
            set => SetValue(CultureInfosProperty, value);
        }

        /// <summary>
        /// Monitor changes to the list of languages and fill the local combobox.
        /// </summary>
        private static void OnCultureInfosChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Localization view = d as Localization;

            var cultureInfos = e.NewValue as IEnumerable<CultureInfo>;

            // A null value leaves the previous list in the combo box rather than clearing it.
            if (cultureInfos == null) return;

            // The collection itself becomes the source, so later additions and removals show up in
            // the combo box without this callback running again.
            view.ComboBoxCultureInfo.ItemsSource = cultureInfos;
        }

        #endregion

        #region CultureInfoSelected

        /// <summary>
        /// Identifies the <see cref="CultureInfoSelected"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CultureInfoSelectedProperty;

        /// <summary>
        /// The selected culture info to be set as culture of application.
        /// </summary>
        public CultureInfo CultureInfoSelected
        {
            get => (CultureInfo)GetValue(CultureInfoSelectedProperty);
            set => SetValue(CultureInfoSelectedProperty, value);
        }

        /// <summary>
        /// Runs only when the value actually changes, so picking the culture that is already
        /// selected does not enable the button again. The button is only ever enabled here, never
        /// disabled.
        /// </summary>
        private static void OnCultureInfoSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Localization view = d as Localization;

            /// Enables the Restarts button if it is visible
            if (view.IsVisibleRestart == true)
            {
                // Only an exact true counts: IsVisibleRestart has no default value, so it stays
                // null until set, and null or false leaves the button as it was.
                view.ButtonRestart.IsEnabled = true;
            }
        }

        #endregion

        #region IsVisibleRestart

        /// <summary>
        /// Identifies the <see cref="IsVisibleRestart"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsVisibleRestartProperty;

        /// <summary>
        /// Set visiblity of Restart Button
        /// </summary>
        public bool? IsVisibleRestart
        {
            get => (bool?)GetValue(IsVisibleRestartProperty);
            set => SetValue(IsVisibleRestartProperty, value);
        }

        /// <summary>
        /// Monitor changes to IsVisibleRestart.
        /// </summary>
        private static void OnIsVisibleRestartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region TextRestart   

        /// <summary>
        /// Identifies the <see cref="TextRestart"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextRestartProperty;

        /// <summary>
        /// Gets or sets the text on Restart Button. 
        /// </summary>
        public string TextRestart
        {
            get => (string)GetValue(TextRestartProperty);
            set => SetValue(TextRestartProperty, value);
        }

        /// <summary>
        /// Monitor changes to the Text wirhten RestartButton.
        /// </summary>
        private static void OnTextRestartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// thisType must be assigned before the registrations that use it. Each name can be
        /// registered only once for this owner type.
        /// </summary>
        static Localization()
        {
            thisType = typeof(Localization);
            TitleProperty = DependencyProperty.Register("Title", typeof(string), thisType, new PropertyMetadata(new PropertyChangedCallback(OnTitleChanged)));
            TitleDropDownProperty = DependencyProperty.Register("TitleDropDown", typeof(string), thisType, new PropertyMetadata(new PropertyChangedCallback(OnTitleDropDownChanged)));
            CultureInfosProperty = DependencyProperty.Register("CultureInfos", typeof(ObservableCollection<CultureInfo>), thisType, new PropertyMetadata(new PropertyChangedCallback(OnCultureInfosChanged)));
            CultureInfoSelectedProperty = DependencyProperty.Register("CultureInfoSelected", typeof(CultureInfo), thisType, new PropertyMetadata(new PropertyChangedCallback(OnCultureInfoSelectedChanged)));
            IsVisibleRestartProperty = DependencyProperty.Register("IsVisibleRestart", typeof(bool?), thisType, new PropertyMetadata(new PropertyChangedCallback(OnIsVisibleRestartChanged)));
            // Only TextRestart has a default ("Restart"). Every other property starts as null.
            TextRestartProperty = DependencyProperty.Register("TextRestart", typeof(string), thisType, new PropertyMetadata("Restart", new PropertyChangedCallback(OnTextRestartChanged)));
        }

        public Localization()
        {
            InitializeComponent();
            // The program's languages (those the title bar's Language switches between); the
            // restart is offered once one is chosen.
            CultureInfos = new ObservableCollection<CultureInfo> { new CultureInfo("en-US"), new CultureInfo("de-DE") };
            IsVisibleRestart = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Start this user interface.
        /// </summary>
        public override void Start()
        {
        }

        /// <summary>
        /// Stop this user interface.
        /// </summary>
        public override void Stop()
        {
        }

        /// <summary>
        /// Initialize this user interface.
        /// </summary>
        public override bool Init(object o)
        {
            // Always reports success, and the argument is not used.
            return true;
        }

        void ButtonRestartClick(object sender, RoutedEventArgs e)
        {
            // Saving comes before the restart request so the chosen culture is stored when the
            // host restarts. If Save throws, the button stays enabled and no restart is requested.
            LANRITRO.UI.Base.Properties.Settings.Default.Culture = CultureInfoSelected?.Name;
            LANRITRO.UI.Base.Properties.Settings.Default.Save();

            /// Restart application immediately
            ButtonRestart.IsEnabled = false;
            // With no subscriber nothing restarts, and the button stays disabled until another
            // culture is selected while IsVisibleRestart is true.
            ApplicationRestartRequested?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
