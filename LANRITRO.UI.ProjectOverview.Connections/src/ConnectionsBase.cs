/*
 * A connections item in the tree view whose members hold no state: ConnectionType always reads
 * null, the PropertyChanged override does nothing, and the virtual GetHeader returns null.
 */
namespace LANRITRO.UI.ProjectOverview.Connections
{
	public class ConnectionsBase : TreeViewItemBase
	{
		public string ConnectionType
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// The setter discards its value, so reads stay null even after an assignment.
				return null;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void PropertyChanged()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual string GetHeader()
		{
			// Derived classes can override this to return their own string.
			return null;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ConnectionsBase()
		{
		}
	}
}
