namespace LANRITRO.UI.ProjectOverview
{
    /// <summary>
    /// An item of a project overview tree that joins its events with the tree's (Tree.InitTree).
    /// </summary>
    public interface ITreeViewItem
    {
        void InitTree();

        void DeInitTree();
    }

    /// <summary>
    /// Marks the items of the connections tree.
    /// </summary>
    public interface IsProjectOverviewConnectionItem
    {
    }

    /// <summary>
    /// Marks the items of the devices tree.
    /// </summary>
    public interface IsProjectOverviewDevicesItem
    {
    }
}
