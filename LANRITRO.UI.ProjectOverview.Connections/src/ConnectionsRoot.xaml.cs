/*
 * Root tree item of the connections section; its culture-change override is empty, so language
 * changes do nothing here.
 */
using System.Globalization;

namespace LANRITRO.UI.ProjectOverview.Connections
{
    public partial class ConnectionsRoot : TreeViewItemBase
    {
        public ConnectionsRoot()
        {
            InitializeComponent();
        }

        protected override void ProcessCultureChanged(CultureInfo cultureInfo)
        {
        }
    }
}
