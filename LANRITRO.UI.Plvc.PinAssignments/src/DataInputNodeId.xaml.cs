using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaktionslogik für DataInputNodeId.xaml
    /// </summary>
    public /*ohne sealed*/ partial class DataInputNodeId : DataInputBase
    {
		private static readonly Type thisType = typeof(DataInputNodeId);

        /// <summary>
        /// Der ausgewählte Eintrag wie von <see cref="ComboBoxItems"/> bestimmt.<br />
		/// Für Settings muss der Type bool sein.<br />
        /// </summary>
		public static readonly DependencyProperty ComboBoxSelectedItemProperty = DependencyProperty.Register(nameof(ComboBoxSelectedItem), typeof(Object), thisType, new PropertyMetadata(OnComboBoxSelectedItemChanged));
        /// <summary>
        /// Der ausgewählte Eintrag wie von <see cref="ComboBoxItems"/> bestimmt.<br />
		/// Für Settings muss der Type bool sein.<br />
        /// </summary>
        public Object ComboBoxSelectedItem { get => GetValue(ComboBoxSelectedItemProperty); set => SetValue(ComboBoxSelectedItemProperty, value); }
        private static void OnComboBoxSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Menge der Einträge.
        /// </summary>
		public static readonly DependencyProperty ComboBoxItemsProperty = DependencyProperty.Register(nameof(ComboBoxItems), typeof(ObservableCollection<Object>), thisType, new PropertyMetadata(OnComboBoxItemsChanged));
        /// <summary>
        /// Menge der Einträge.
        /// </summary>
        public ObservableCollection<Object> ComboBoxItems { get => (ObservableCollection<Object>)GetValue(ComboBoxItemsProperty); set => SetValue(ComboBoxItemsProperty, value); }
 		private static void OnComboBoxItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

		/// <summary>
		/// Standardkonstruktor für XAML.
		/// </summary>
		public DataInputNodeId()
        {
            // Builds the node-ID field declared in the XAML.
            InitializeComponent();
        }
		/// <inheritdoc />
		public override Boolean Init(object o)
		{
			// The data object is always initialised as UInt32, whatever the caller passes. The
			// method therefore always reports success.
			Init(o, typeof(UInt32));
			return true;
		}
		/// <inheritdoc />
		protected override void EventHandler_DeviceDatum_ValueChanged(object sender, EventArgs e)
		{
			// Reading IsDataObjectValid only for its side effects re-evaluates validity when the
			// device value changes; the result itself is discarded.
			_ = IsDataObjectValid;
		}
    }
}
