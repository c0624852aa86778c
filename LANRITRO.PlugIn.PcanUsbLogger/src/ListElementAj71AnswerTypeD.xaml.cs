/*
 * Entry row like ListElementAj71Answer, light blue with a 2-unit bottom gap, but its ElementData
 * is a single String rather than a list of 16-bit values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    /// <summary>
    /// Interaction logic for ListElementAj71AnswerTypeD.xaml
    /// </summary>
    public partial class ListElementAj71AnswerTypeD : ListElementAj71Base
    {
        /// <summary>
        /// Owner type for the String-typed ElementData; registering it under this class keeps it
        /// apart from the List&lt;Int16&gt; ElementData of the sibling answer rows.
        /// </summary>
        static readonly Type ThisType = typeof(ListElementAj71AnswerTypeD);

        public static readonly DependencyProperty ElementDataProperty
            = DependencyProperty.Register("ElementData",
                                          typeof(String),
                                          ThisType);
        public String ElementData
        {
            get { return (String)GetValue(ElementDataProperty); }
            set { SetValue(ElementDataProperty, value); }
        }


        public ListElementAj71AnswerTypeD() : base()
        {
            InitializeComponent();
            ElementBrush = Brushes.LightBlue;
            Margin = new System.Windows.Thickness(0, 0, 0, 2);
        }
    }
}
