/*
 * Entry row for a periodic read answer, violet with a 2-unit top gap only, carrying the read
 * address and length, the returned 16-bit values and a speed byte. Its address handling matches
 * ListElementAj71Read: setting ElementReadAddress parses it and stores the parameter name, or else
 * the parameter type, in the base ElementParamInfo, which shows or hides the info.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    using LANRITRO.Base.ExtensionMethods;

    /// <summary>
    /// Interaction logic for ListElementAj71ReadPeriodicAnswer.xaml
    /// </summary>
    public partial class ListElementAj71ReadPeriodicAnswer : ListElementAj71Base
    {
        /// <summary>
        /// Owner type for the registrations below; because each is registered on this class, names
        /// like ElementReadAddress and ElementData stay separate from the identically named
        /// properties on ListElementAj71Read and ListElementAj71Answer.
        /// </summary>
        private static readonly Type thisType = typeof(ListElementAj71ReadPeriodicAnswer);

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
        /// Falls back from name to type when IsNullOrEmpty holds for the name; each lookup fetches
        /// the parameter list from Config again. If the type lookup also fails, null is stored,
        /// which collapses the info. An address that does not parse leaves ElementParamInfo
        /// untouched.
        /// </summary>
        private static void OnElementReadAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (ListElementAj71ReadPeriodicAnswer)d;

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


        public static readonly DependencyProperty ElementDataProperty
            = DependencyProperty.Register("ElementData",
                                          typeof(List<Int16>),
                                          thisType);
        public List<Int16> ElementData
        {
            get { return (List<Int16>)GetValue(ElementDataProperty); }
            set { SetValue(ElementDataProperty, value); }
        }

        /// <summary>
        /// ElementSpeed is a plain byte with no callback; nothing in this class interprets it.
        /// </summary>
        public static readonly DependencyProperty ElementSpeedProperty
            = DependencyProperty.Register("ElementSpeed",
                                          typeof(Byte),
                                          thisType);
        public Byte ElementSpeed
        {
            get { return (Byte)GetValue(ElementSpeedProperty); }
            set { SetValue(ElementSpeedProperty, value); }
        }



        public ListElementAj71ReadPeriodicAnswer() : base()
        {
            InitializeComponent();
            ElementBrush = Brushes.Violet;
            Margin = new System.Windows.Thickness(0, 2, 0, 0);
        }


    }
}
