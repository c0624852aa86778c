using System.Collections.Generic;

namespace LANRITRO.UI.Plvc.WatchControl
{
    /// <summary>
    /// What a check of an editor found wrong (the parameter, the data of the watch).
    /// </summary>
    public class FeedbackResult : List<object>
    {
    }
}
