/*
 * Entry row that keeps the base layout and data properties, sets ElementBrush to light green and
 * replaces the base margin with a 2-unit bottom gap only.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    /// <summary>
    /// Interaction logic for ListElementAj71Acknowledged.xaml
    /// </summary>
    public partial class ListElementAj71Acknowledged : ListElementAj71Base
    {
        public ListElementAj71Acknowledged() : base()
        {
            InitializeComponent();
            ElementBrush = Brushes.LightGreen;
            Margin = new System.Windows.Thickness(0, 0, 0, 2);
        }
    }
}
