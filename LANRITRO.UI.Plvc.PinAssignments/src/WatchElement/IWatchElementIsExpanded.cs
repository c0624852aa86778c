namespace LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel.WatchElement
{
    /// <summary>
    /// A watch element that is shown expanded or collapsed.
    /// </summary>
    public interface IWatchElementIsExpanded
    {
        bool IsExpanded { get; set; }
    }
}
