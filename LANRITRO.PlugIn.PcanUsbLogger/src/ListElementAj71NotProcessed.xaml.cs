/*
 * Entry row with a light salmon ElementBrush; unlike its siblings, it keeps the base margin of 2
 * units above and below.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    /// <summary>
    /// Interaction logic for ListElementAj71NotProcessed.xaml
    /// </summary>
    public partial class ListElementAj71NotProcessed : ListElementAj71Base
    {
        public ListElementAj71NotProcessed() : base()
        {
            InitializeComponent();
            ElementBrush = Brushes.LightSalmon;
        }
    }
}
