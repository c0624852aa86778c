/*
 * A list row for starting a periodic read that holds a list of 16-bit addresses and a single read
 * length as dependency properties. Neither has a change callback, so unlike the single-address
 * rows it never fills ElementParamInfo itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    /// <summary>
    /// Interaction logic for ListElementAj71ReadPeriodicStart.xaml
    /// </summary>
    public partial class ListElementAj71ReadPeriodicStart : ListElementAj71Base
    {
        private static readonly Type ThisType = typeof(ListElementAj71ReadPeriodicStart);

        /// <summary>
        /// Registered as List&lt;UInt16&gt;, which is the same type as the List&lt;ushort&gt;
        /// wrapper. It stays null until a list is assigned, and changes made inside the list raise
        /// no property change.
        /// </summary>
        public static readonly DependencyProperty ElementAdressesProperty =
            DependencyProperty.Register(nameof(ElementAdresses), typeof(List<UInt16>), ThisType);

        public List<ushort> ElementAdresses
        {
            get => (List<ushort>)GetValue(ElementAdressesProperty);
            set => SetValue(ElementAdressesProperty, value);
        }


        public static readonly DependencyProperty ElementReadLengthProperty =
            DependencyProperty.Register(nameof(ElementReadLength), typeof(object), ThisType);

        public object ElementReadLength
        {
            get => GetValue(ElementReadLengthProperty);
            set => SetValue(ElementReadLengthProperty, value);
        }

        public ListElementAj71ReadPeriodicStart()
        {
            InitializeComponent();

            ElementBrush = Brushes.LightGray;
            Margin = new Thickness(0, 2, 0, 0);
        }
    }
}
