namespace LANRITRO.UI.Connections
{
    /// <summary>
    /// Base for panels showing all connections of a kind.
    /// </summary>
    public class ConnectionsInfoBase : LANRITRO.UI.BaseUserInterfaceSimple
    {
    }
}
