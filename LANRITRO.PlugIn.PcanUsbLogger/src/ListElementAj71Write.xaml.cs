/*
 * A list row for a write entry that holds a write address, a write length and the signed 16-bit
 * values to write, all as dependency properties. Only the address has a change callback, which
 * resolves the address to a parameter name or type through the base class and shows it in
 * ElementParamInfo, as the read rows do.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using LANRITRO.Base.ExtensionMethods;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    /// <summary>
    /// Interaction logic for ListElementAj71Write.xaml
    /// </summary>
    public partial class ListElementAj71Write : ListElementAj71Base
    {
        private static readonly Type thisType = typeof(ListElementAj71Write);

        public static readonly DependencyProperty ElementWriteAddressProperty =
            DependencyProperty.Register(nameof(ElementWriteAddress), typeof(object), thisType,
                new PropertyMetadata(OnElement1WriteAddressChanged));

        /// <summary>
        /// Parses the address's text form, and when no integer results, ElementParamInfo is left
        /// unchanged rather than cleared.
        /// </summary>
        private static void OnElement1WriteAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var elm = (ListElementAj71Write)d;
            var index = (elm.ElementWriteAddress?.ToString() ?? "").TryParseInt();
            if (index.HasValue)
            {
                var name = elm.GetParamName(index.Value);
                if (name.IsNullOrEmpty()) name = elm.GetParamType(index.Value);

                elm.ElementParamInfo = name;
            }
        }

        public object ElementWriteAddress
        {
            get => GetValue(ElementWriteAddressProperty);
            set => SetValue(ElementWriteAddressProperty, value);
        }

        public static readonly DependencyProperty ElementWriteLengthProperty =
            DependencyProperty.Register(nameof(ElementWriteLength), typeof(object), thisType);


        public object ElementWriteLength
        {
            get => GetValue(ElementWriteLengthProperty);
            set => SetValue(ElementWriteLengthProperty, value);
        }

        /// <summary>
        /// The data list is null until assigned. Replacing the list raises a property change, while
        /// adding to the existing list does not.
        /// </summary>
        public static readonly DependencyProperty ElementDataProperty =
            DependencyProperty.Register(nameof(ElementData), typeof(List<Int16>), thisType);

        public List<Int16> ElementData
        {
            get => (List<Int16>)GetValue(ElementDataProperty);
            set => SetValue(ElementDataProperty, value);
        }

        public ListElementAj71Write()
        {
            InitializeComponent();

            // Uses the same gray fill and 2-pixel top margin as the read rows, so all rows line up
            // in one list.
            ElementBrush = Brushes.LightGray;
            Margin = new Thickness(0, 2, 0, 0);
        }
    }
}
