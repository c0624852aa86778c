/*
 * A tree view item whose connection type always reads as null and whose header is null unless a
 * subclass overrides GetHeader.
 */
using System;

using LANRITRO.UI.Base;

namespace LANRITRO.UI.ProjectOverview.Connections
{
    public class ConnectionsBase : TreeViewItemBase
    {
        public String ConnectionType
        {
            get
            {
                return null;
            }
            // Assigned values are discarded.
            set
            {
            }
        }

        protected override void PropertyChanged() { }

        protected virtual String GetHeader()
        {
            return null;
        }

        public ConnectionsBase() { }
    }
}
