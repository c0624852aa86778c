/*
 * A list row for a type-D read entry, built like the other read rows, with untyped address and
 * length dependency properties where only a change of address triggers work. That work resolves
 * the address to a parameter name through the base class and shows it via ElementParamInfo.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LANRITRO.Base.ExtensionMethods;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    /// <summary>
    /// Interaction logic for ListElementAj71ReadTypeD.xaml
    /// </summary>
    public partial class ListElementAj71ReadTypeD : ListElementAj71Base
    {
        private static readonly Type thisType = typeof(ListElementAj71ReadTypeD);

        public static readonly DependencyProperty ElementReadAddressProperty =
            DependencyProperty.Register(nameof(ElementReadAddress), typeof(object), thisType,
                new PropertyMetadata(OnElementReadAddressChanged));

        /// <summary>
        /// Example: when the address text parses to 12, the row shows the name for index 12, or its
        /// type when that name is null or empty. Text that does not parse leaves the label as it
        /// was.
        /// </summary>
        private static void OnElementReadAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var elm = (ListElementAj71ReadTypeD)d;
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

        public ListElementAj71ReadTypeD()
        {
            InitializeComponent();
            ElementBrush = Brushes.LightGray;
            Margin = new Thickness(0, 2, 0, 0);
        }
    }
}
