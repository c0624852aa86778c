/*
 * View covering all connections, derived from ConnectionsInfoBase; it loads its XAML layout when
 * built, and Init returns true without reading its argument.
 */
using System.Windows;
using System.Windows.Controls;


namespace LANRITRO.UI.Connections
{
    /// <summary>
    /// Interaktionslogik für ConnectionsInfoAll.xaml
    /// </summary>
    public partial class ConnectionsInfoAll : LANRITRO.UI.Connections.ConnectionsInfoBase
    {
        public ConnectionsInfoAll()
        {
            InitializeComponent();
        }

        public override bool Init(object o)
        {
            return true;
        }
    }
}
