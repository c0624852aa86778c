using System;
using System.Collections.Generic;
using System.Linq;
using LANRITRO.ConfigurationData;
using LANRITRO.UI.Plvc.PinAssignments;

namespace LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel.WatchElement
{
    /// <summary>
    /// The state of the watch elements as a project keeps it: one datum per element, its Type the
    /// kind (parameter group, pin assignment, parameter), its Id the name, its Value the friendly
    /// name and its Meta "expanded" or "collapsed".
    /// </summary>
    public static class WatchElementData
    {
        extension(Datum datum)
        {
            public string Name => datum.Id;

            public string FriendlyName => datum.Value;

            public bool? IsExpanded => datum.Meta?.Split('|').Contains("expanded") == true ? true : datum.Meta?.Split('|').Contains("collapsed") == true ? false : null;
        }

        /// <summary>
        /// The parameter groups whose expansion the data hold, by name.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, BaseWatchElement>> GetPhysicalGroupElements(this Data data)
        {
            return data.Where(d => d.Type == LANRITRO.UI.Plvc.PinAssignments.Constants.Layout.Data.WatchElement.GROUP_PATH_COMPONENT_NAME && d.IsExpanded.HasValue)
                .Select(d => new KeyValuePair<string, BaseWatchElement>(d.Name, new BaseWatchElement { IsExpanded = d.IsExpanded.Value }));
        }
    }
}
