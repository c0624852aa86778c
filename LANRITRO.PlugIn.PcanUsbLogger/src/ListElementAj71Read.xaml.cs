/*
 * Entry row for a read request, light gray with a 2-unit top gap only, carrying a read address and
 * length. Setting ElementReadAddress triggers a lookup that fills the base ElementParamInfo with
 * the matching parameter name, or with its type when no name is found, which in turn shows or
 * collapses the info.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    using LANRITRO.Base.ExtensionMethods;

    /// <summary>
    /// Interaction logic for ListElementAj71Read.xaml
    /// </summary>
    public partial class ListElementAj71Read : ListElementAj71Base
    {
        private static readonly Type thisType = typeof(ListElementAj71Read);

        public static readonly DependencyProperty ElementReadAddressProperty
            = DependencyProperty.Register("ElementReadAddress",
                                          typeof(Object),
                                          thisType,
                                          new PropertyMetadata(OnElementReadAddressChanged));
        public Object ElementReadAddress
        {
            get { return GetValue(ElementReadAddressProperty); }
            set { SetValue(ElementReadAddressProperty, value); }
        }
        
        /// <summary>
        /// The address is turned into text and parsed with TryParseInt; a null address becomes an
        /// empty string first. When parsing yields nothing, ElementParamInfo keeps its previous
        /// value. Example: address 12 with no unique name but one distinct type "INT" sets the info
        /// to "INT".
        /// </summary>
        private static void OnElementReadAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (ListElementAj71Read)d;

            var address = (c.ElementReadAddress?.ToString() ?? "").TryParseInt();
            if (address != null)
            {
                var pn = c.GetParamName(address.Value);
                if (pn.IsNullOrEmpty())
                {
                    pn = c.GetParamType(address.Value);
                }
                c.ElementParamInfo = pn;
            }
        }

 
        public static readonly DependencyProperty ElementReadLengthProperty
            = DependencyProperty.Register("ElementReadLength",
                                          typeof(Object),
                                          thisType);
        public Object ElementReadLength
        {
            get { return GetValue(ElementReadLengthProperty); }
            set { SetValue(ElementReadLengthProperty, value); }
        }


        public ListElementAj71Read() : base()
        {
            InitializeComponent();
            ElementBrush = Brushes.LightGray;
            Margin = new System.Windows.Thickness(0, 2, 0, 0);
        }
    }
}
