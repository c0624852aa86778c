/*
 * A list row for a periodic-read stop entry that keeps a read address and a read length as
 * dependency properties typed object, so bindings may hand it numbers or text. Only the address
 * has a change callback, which looks up that index through the base class and stores the result in
 * ElementParamInfo.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LANRITRO.Base.ExtensionMethods;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    /// <summary>
    /// Interaction logic for ListElementAj71ReadPeriodicStop.xaml
    /// </summary>
    public partial class ListElementAj71ReadPeriodicStop : ListElementAj71Base
    {
        private static readonly Type thisType = typeof(ListElementAj71ReadPeriodicStop);

        public static readonly DependencyProperty ElementReadAddressProperty =
            DependencyProperty.Register(nameof(ElementReadAddress), typeof(object), thisType,
                new PropertyMetadata(OnElementReadAddressChanged));

        /// <summary>
        /// The address is parsed from its text form, and if the parse yields no value,
        /// ElementParamInfo keeps its earlier text. Otherwise an empty name falls back to the
        /// parameter type.
        /// </summary>
        private static void OnElementReadAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var elm = (ListElementAj71ReadPeriodicStop)d;
            var index = (elm.ElementReadAddress?.ToString() ?? "").TryParseInt();
            if (index.HasValue)
            {
                var name = elm.GetParamName(index.Value);
                if (name.IsNullOrEmpty()) name = elm.GetParamType(index.Value);

                elm.ElementParamInfo = name;
            }
        }

        public object ElementReadAddress
        {
            get => GetValue(ElementReadAddressProperty);
            set => SetValue(ElementReadAddressProperty, value);
        }

        public static readonly DependencyProperty ElementReadLengthProperty =
            DependencyProperty.Register(nameof(ElementReadLength), typeof(object), thisType);

        public object ElementReadLength
        {
            get => GetValue(ElementReadLengthProperty);
            set => SetValue(ElementReadLengthProperty, value);
        }

        public ListElementAj71ReadPeriodicStop()
        {
            InitializeComponent();
            ElementBrush = Brushes.LightGray;
            Margin = new Thickness(0, 2, 0, 0);
        }
    }
}
