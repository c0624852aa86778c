/*
 * A WPF user control that holds one logged entry as dependency properties (index, receive time,
 * raw bytes, their length, a type byte, a brush and the gap to the previous entry) so its XAML can
 * bind to them. ToString(UInt32) turns the same entry into one tab-separated text line. The
 * properties are plain registrations with no callbacks, so setting one only raises WPF change
 * notification. The text line reads four of them at the moment it is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    using LANRITRO.Base.ExtensionMethods;

    /// <summary>
    /// Interaction logic for ListElement.xaml
    /// </summary>
    public partial class ListElement : UserControl
    {
        /// <summary>
        /// Owner type passed to every registration below; WPF keys dependency properties by name
        /// and owner, so these names do not clash with the same-named ones on ListElementAj71Base.
        /// </summary>
        private static readonly Type thisType = typeof(ListElement);

        public static readonly DependencyProperty ElementIndexProperty
            = DependencyProperty.Register("ElementIndex",
                                          typeof(UInt32),
                                          thisType);
        public UInt32 ElementIndex
        {
            get { return (UInt32)GetValue(ElementIndexProperty); }
            set { SetValue(ElementIndexProperty, value); }
        }


        public static readonly DependencyProperty ElementDateTimeDataInProperty
            = DependencyProperty.Register("ElementDateTimeDataIn",
                                          typeof(DateTime),
                                          thisType);
        public DateTime ElementDateTimeDataIn
        {
            get { return (DateTime)GetValue(ElementDateTimeDataInProperty); }
            set { SetValue(ElementDateTimeDataInProperty, value); }
        }


        public static readonly DependencyProperty ElementValueProperty
            = DependencyProperty.Register("ElementValue",
                                          typeof(List<byte>),
                                          thisType);
        public List<byte> ElementValue
        {
            get { return (List<byte>)GetValue(ElementValueProperty); }
            set { SetValue(ElementValueProperty, value); }
        }

        public static readonly DependencyProperty ElementValueLengthProperty
            = DependencyProperty.Register("ElementValueLength",
                                          typeof(byte),
                                          thisType);
        public byte ElementValueLength
        {
            get { return (byte)GetValue(ElementValueLengthProperty); }
            set { SetValue(ElementValueLengthProperty, value); }
        }

        public static readonly DependencyProperty ElementTypeProperty
            = DependencyProperty.Register("ElementType",
                                          typeof(byte),
                                          thisType);
        public byte ElementType
        {
            get { return (byte)GetValue(ElementTypeProperty); }
            set { SetValue(ElementTypeProperty, value); }
        }

        public static readonly DependencyProperty ElementBrushProperty
            = DependencyProperty.Register("ElementBrush",
                                          typeof(SolidColorBrush),
                                          thisType);
        public SolidColorBrush ElementBrush
        {
            get { return (SolidColorBrush)GetValue(ElementBrushProperty); }
            set { SetValue(ElementBrushProperty, value); }
        }

        /// <summary>
        /// Typed as Object, so any value, null included, can be stored; nothing in this class
        /// computes it.
        /// </summary>
        public static readonly DependencyProperty ElementTimeDiffToPrevProperty
            = DependencyProperty.Register("ElementTimeDiffToPrev",
            typeof(Object),
            thisType);
        public Object ElementTimeDiffToPrev
        {
            get { return GetValue(ElementTimeDiffToPrevProperty); }
            set { SetValue(ElementTimeDiffToPrevProperty, value); }
        }




        public ListElement()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Builds one line of four tab-separated fields in a fixed order: the receive time via
        /// ToStringExt(false), ElementIndex via ToHexString, the bytes via ToHexString with
        /// minLengthForElementValue passed through, and the result of
        /// BytesToReadableStringConverter.Convert on the same bytes. Convert is called directly
        /// with null target type, parameter and culture, and String.Format then calls ToString on
        /// its Object result. Length, type, brush and time gap are left out of the line.
        /// </summary>
        public string ToString(UInt32 minLengthForElementValue)
        {
            return String.Format("{0}\t{1}\t{2}\t{3}",
                                 ElementDateTimeDataIn.ToStringExt(false),
                                 ElementIndex.ToHexString(),
                                 ElementValue.ToHexString(minLengthForElementValue),
                                 (new UI.ValueConverter.BytesToReadableStringConverter()).Convert(ElementValue, null, null, null)
                                );
        }




    }
}
