namespace LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel.WatchElement
{
    /// <summary>
    /// What a watch sends with its select and unselect events: the element selected.
    /// </summary>
    public class BaseWatchElementGridViewModel
    {
        public BaseWatchElement ParameterAndWatchElement { get; set; }
    }
}
