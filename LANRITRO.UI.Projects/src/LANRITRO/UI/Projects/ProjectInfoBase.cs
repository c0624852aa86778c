/*
 * A WPF user control that holds a project's display header, format, id, creation and modification
 * authors and times, and an edit flag as dependency properties, so its XAML can bind to them.
 * Every change callback registered here is empty, so setting a property only stores the value for
 * bindings. Init accepts any argument and reports success. Access-level changes arrive as a
 * dictionary and are unboxed into a nullable ulong for a private overload. ProjectDataChanged
 * turns the four audit strings into one visibility value and publishes it to the host as an update
 * event.
 */
using LANRITRO.Base;
using LANRITRO.Projects;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.UI.Projects
{
    /// <summary>
    /// Interaction logic for ProjectInfoBase.xaml
    /// </summary>
    public partial class ProjectInfoBase : BaseUserInterfaceSimple
    {
        #region DependencyProperties
        public object DisplayHeader
        {
            get { return (object)GetValue(DisplayHeaderProperty); }
            set { SetValue(DisplayHeaderProperty, value); }
        }
        /// <summary>
        /// The metadata gives no default value, so DisplayHeader starts as null, and
        /// OnDisplayHeaderChanged runs on each change but does nothing.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DisplayHeaderProperty = System.Windows.DependencyProperty.Register(nameof(DisplayHeader), typeof(object), typeof(ProjectInfoBase), new System.Windows.PropertyMetadata(OnDisplayHeaderChanged));
        private static void OnDisplayHeaderChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public string ProjectFormat
        {
            get { return (string)GetValue(ProjectFormatProperty); }
            set { SetValue(ProjectFormatProperty, value); }
        }
        /// <summary>
        /// Like the other string properties below, ProjectFormat starts as null because no default
        /// value is registered.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ProjectFormatProperty = System.Windows.DependencyProperty.Register(nameof(ProjectFormat), typeof(string), typeof(ProjectInfoBase), new System.Windows.PropertyMetadata(OnProjectFormatChanged));
        private static void OnProjectFormatChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public string ProjectId
        {
            get { return (string)GetValue(ProjectIdProperty); }
            set { SetValue(ProjectIdProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty ProjectIdProperty = System.Windows.DependencyProperty.Register(nameof(ProjectId), typeof(string), typeof(ProjectInfoBase), new System.Windows.PropertyMetadata(OnProjectIdChanged));
        private static void OnProjectIdChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public string CreatedBy
        {
            get { return (string)GetValue(CreatedByProperty); }
            set { SetValue(CreatedByProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty CreatedByProperty = System.Windows.DependencyProperty.Register(nameof(CreatedBy), typeof(string), typeof(ProjectInfoBase), new System.Windows.PropertyMetadata(OnCreatedByChanged));
        private static void OnCreatedByChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public string CreatedAt
        {
            get { return (string)GetValue(CreatedAtProperty); }
            set { SetValue(CreatedAtProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty CreatedAtProperty = System.Windows.DependencyProperty.Register(nameof(CreatedAt), typeof(string), typeof(ProjectInfoBase), new System.Windows.PropertyMetadata(OnCreatedAtChanged));
        private static void OnCreatedAtChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public string ModifiedBy
        {
            get { return (string)GetValue(ModifiedByProperty); }
            set { SetValue(ModifiedByProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty ModifiedByProperty = System.Windows.DependencyProperty.Register(nameof(ModifiedBy), typeof(string), typeof(ProjectInfoBase), new System.Windows.PropertyMetadata(OnModifiedByChanged));
        private static void OnModifiedByChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public string ModifiedAt
        {
            get { return (string)GetValue(ModifiedAtProperty); }
            set { SetValue(ModifiedAtProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty ModifiedAtProperty = System.Windows.DependencyProperty.Register(nameof(ModifiedAt), typeof(string), typeof(ProjectInfoBase), new System.Windows.PropertyMetadata(OnModifiedAtChanged));
        private static void OnModifiedAtChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsEnabledEdit
        {
            get { return (bool)GetValue(IsEnabledEditProperty); }
            set { SetValue(IsEnabledEditProperty, value); }
        }
        /// <summary>
        /// No default is given, so the flag starts as false, the default of bool.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsEnabledEditProperty = System.Windows.DependencyProperty.Register(nameof(IsEnabledEdit), typeof(bool), typeof(ProjectInfoBase), new System.Windows.PropertyMetadata(OnIsEnabledEditChanged));
        private static void OnIsEnabledEditChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        public ProjectInfoBase()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// The argument is ignored and success is reported, so a caller cannot tell any object
        /// apart from null.
        /// </summary>
        public override bool Init(object o)
        {
            return true;
        }
        /// <summary>
        /// The dictionary must contain the key LANRITRO.UI.Constants.ACCESSLEVEL holding a ulong or
        /// null; a missing key
        /// throws KeyNotFoundException and a value of another type throws InvalidCastException on
        /// the unboxing cast.
        /// </summary>
        protected override void ProcessAccessLevelChanged(Dictionary<string, object> dict)
        {
            // The cast unboxes the stored value, and a null entry arrives in the private overload
            // as a null level.
            ProcessAccessLevelChanged((ulong?)dict[LANRITRO.UI.Constants.ACCESSLEVEL]);            
        }
        /// <summary>
        /// The body is empty, so an access-level change leaves this control as it was.
        /// </summary>
        private void ProcessAccessLevelChanged(ulong? accesslevel)
        {
        }
        private void ProjectDataChanged()
        {
            // The flag is true as soon as any one of the four strings is null or empty. For
            // example, CreatedBy "a", CreatedAt "b", ModifiedBy "" and ModifiedAt "c" give true,
            // and only four non-empty strings give false.
            bool isVisible = (string.IsNullOrEmpty(CreatedBy) || string.IsNullOrEmpty(CreatedAt) || string.IsNullOrEmpty(ModifiedBy) || string.IsNullOrEmpty(ModifiedAt));

            // The host receives a dictionary with one key, "visibility". Hidden keeps the
            // element's layout space, while Visible shows it.
            PublishUpdateEvent(this, new ObjectEventArgs(new Dictionary<string, object>() { { "visibility", isVisible ? Visibility.Visible : Visibility.Hidden } }));
        }
    }
}
