/*
 * A user control that carries a header and a pin assignment text as dependency properties and
 * collects any UI elements in its inner grid. Both Add overloads append to the grid's children in
 * call order, and Count reads how many children the grid holds at that moment. The change
 * callbacks of both properties are empty, so setting them runs no code in this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LANRITRO.Base;
using LANRITRO.UI.Base;
using LANRITRO.UI.Devices.Plvc;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaktionslogik für <see cref="DataInputGroup"/>.xaml
    /// </summary>
    public /*ohne sealed*/ partial class DataInputGroup : UserControl
	{
		/// <summary>
		/// The type is kept once so every registration below names the same owner type.
		/// </summary>
		private static readonly Type thisType = typeof(DataInputGroup);

        /// <summary>
        /// Beschreibung als String
        /// </summary>
        public static readonly DependencyProperty DataInputGroupHeaderProperty = DependencyProperty.Register(nameof(DataInputGroupHeader), typeof(object), thisType, new PropertyMetadata(OnDataInputGroupHeaderChanged));
        /// <summary>
        /// Beschreibung
        /// </summary>
        public object DataInputGroupHeader { get => GetValue(DataInputGroupHeaderProperty); set => SetValue(DataInputGroupHeaderProperty, value); }
 		private static void OnDataInputGroupHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

		/// <summary>
		/// Beschriftung sowie Parameterwert
		/// </summary>
		public static readonly DependencyProperty PinAssignmentProperty = DependencyProperty.Register(nameof(PinAssignment), typeof(string), thisType, new PropertyMetadata(OnPinAssignmentChanged));
        /// <summary>
        /// Beschriftung sowie Parameterwert
        /// </summary>
        public string PinAssignment { get => (string)GetValue(PinAssignmentProperty); set => SetValue(PinAssignmentProperty, value); }
  		private static void OnPinAssignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

 		/// <summary>
        /// Anzahl
        /// </summary>
        public Int32 Count => _Grid.Children.Count;

		/// <summary>
		/// Hinzufügen
		/// </summary>
 		public void Add(UIElement element)
		{
			_Grid.Children.Add(element);
		}
		/// <summary>
		/// Hinzufügen
		/// </summary>
		public void Add(IEnumerable<UIElement> elements)
		{
			// Elements are appended in enumeration order, and an empty sequence leaves the grid
			// unchanged.
			foreach (var element in elements)
			{
				_Grid.Children.Add(element);
			}
		}

		/// <summary>
		/// Standardkonstruktor für XAML.
		/// </summary>
		public DataInputGroup()
        {
            // _Grid comes from the markup loaded here, so Add and Count can only be used after
            // construction.
            InitializeComponent();
        }
    }
}
