/*
 * Entry row that adds one list of 16-bit values, ElementData, to the shared Aj71 properties. Its
 * constructor sets ElementBrush to light blue and replaces the base margin with a 2-unit bottom
 * gap only.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.PlugIn.PcanUsbLogger
{


    /// <summary>
    /// Interaction logic for ListElementAj71Answer.xaml
    /// </summary>
    public partial class ListElementAj71Answer : ListElementAj71Base
    {
        /// <summary>
        /// Owner type for ElementData; ListElementAj71ReadPeriodicAnswer registers its own
        /// ElementData under its own type, so both can coexist.
        /// </summary>
        static readonly Type ThisType = typeof(ListElementAj71Answer);

        public static readonly DependencyProperty ElementDataProperty
            = DependencyProperty.Register("ElementData",
                                          typeof(List<Int16>),
                                          ThisType);
        public List<Int16> ElementData
        {
            get { return (List<Int16>)GetValue(ElementDataProperty); }
            set { SetValue(ElementDataProperty, value); }
        }



        public ListElementAj71Answer() : base()
        {
            InitializeComponent();
            ElementBrush = Brushes.LightBlue;
            Margin = new System.Windows.Thickness(0, 0, 0, 2);
        }
    }
}
