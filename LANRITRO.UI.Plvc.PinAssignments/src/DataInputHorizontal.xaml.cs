/*
 * A horizontal input row whose channel column can be sized and hidden. ChannelIsVisible is a plain
 * property backed by a field. Its setter copies ChannelColumnWidth into both ChannelColumn and
 * ColumnSchablone, or sets zero pixels when hiding. The width is copied only at that moment, so a
 * later change of ChannelColumnWidth does not resize the columns until ChannelIsVisible is set
 * again. The property callbacks are empty, and lost focus is left to the base class.
 */
using System;
using System.Windows;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaktionslogik für <see cref="DataInputHorizontal"/>.xaml
    /// </summary>
    public /*ohne sealed*/ partial class DataInputHorizontal : DataInputBase
	{
		private static readonly Type thisType = typeof(DataInputHorizontal);

		/// <summary>
		/// Spalte
		/// </summary>
		public static readonly DependencyProperty ChannelProperty = DependencyProperty.Register(nameof(Channel), typeof(object), thisType, new PropertyMetadata(OnChannelChanged));
        /// <summary>
        /// Spalte
        /// </summary>
        public object Channel { get => GetValue(ChannelProperty); set => SetValue(ChannelProperty, value); }
  		private static void OnChannelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Breite der Eingabespalte für Kanal
        /// </summary>
		public static readonly DependencyProperty ChannelColumnWidthProperty = DependencyProperty.Register(nameof(ChannelColumnWidth), typeof(Double), thisType, new PropertyMetadata(OnChannelColumnWidthChanged));
        /// <summary>
        /// Breite der Eingabespalte für Kanal
        /// </summary>
        public Double ChannelColumnWidth { get => (Double)GetValue(ChannelColumnWidthProperty); set => SetValue(ChannelColumnWidthProperty, value); }
		private static void OnChannelColumnWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

		/// <summary>
		/// The initial true sizes no column. Widths are written only when the setter is called.
		/// </summary>
		private Boolean channelIsVisible = true;
		/// <summary>
		/// Spalte ist sichtbar (oder nicht)
		/// </summary>
        public Boolean ChannelIsVisible
		{
			get => channelIsVisible;
			set
			{
				channelIsVisible = value;
				if (value)
				{
					// Each column is set twice, once through Width as a GridLength and once
					// through SetValue with the raw Double. A ChannelColumnWidth of 80 makes both
					// columns 80 pixels wide.
					ChannelColumn.Width = new GridLength(ChannelColumnWidth);
					ColumnSchablone.Width = new GridLength(ChannelColumnWidth);
					ChannelColumn.SetValue(WidthProperty, ChannelColumnWidth);
					ColumnSchablone.SetValue(WidthProperty, ChannelColumnWidth);
				}
				else
				{
					// Zero pixels keeps the columns in the grid, so setting the flag back to true
					// widens them again.
					ChannelColumn.Width = new GridLength(0, GridUnitType.Pixel);
					ColumnSchablone.Width = new GridLength(0, GridUnitType.Pixel);
					// 0d keeps the value a Double, which matches the type of the width property.
					ChannelColumn.SetValue(WidthProperty, 0d);
					ColumnSchablone.SetValue(WidthProperty, 0d);
				}
			}
		}

		/// <summary>
		/// Bezeichnung ist Readonly (oder nicht)
		/// </summary>
		public static readonly DependencyProperty DisplayNameIsReadOnlyProperty = DependencyProperty.Register(nameof(DisplayNameIsReadOnly), typeof(Boolean), thisType, new PropertyMetadata(OnDisplayNameIsReadOnlyChanged));
        /// <summary>
        /// Bezeichnung ist Readonly (oder nicht)
        /// </summary>
        public Boolean DisplayNameIsReadOnly { get => (Boolean)GetValue(DisplayNameIsReadOnlyProperty); set => SetValue(DisplayNameIsReadOnlyProperty, value); }
  		private static void OnDisplayNameIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

		/// <summary>
		/// Standardkonstruktor für XAML.
		/// </summary>
		public DataInputHorizontal()
        {
            InitializeComponent();
        }

		/// <inheritdoc />
		protected override void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			base.TextBox_LostFocus(sender, e);
		}
	}
}
