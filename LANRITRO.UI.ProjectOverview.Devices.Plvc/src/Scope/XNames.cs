using System.Xml.Linq;

namespace LANRITRO.UI.ProjectOverview.Scope
{
    /// <summary>
    /// The XML names of a scope parameter (ParamName.ToXElement).
    /// </summary>
    public static class XNames
    {
        public static readonly XName Parameter = "Parameter";
        public static readonly XName Index = "Index";
        public static readonly XName ShowActualValues = "ShowActualValues";
        public static readonly XName Identifier = "Identifier";
        public static readonly XName Comment = "Comment";
    }

    /// <summary>
    /// The header a parameter name is shown under.
    /// </summary>
    public class ParamHeader
    {
    }
}

namespace LANRITRO.UI.ProjectOverview.Devices.Plvc.UI
{
    /// <summary>
    /// A column of the scope's selection, checked to be shown.
    /// </summary>
    public class ColumnModel
    {
        public bool? IsChecked { get; set; }
    }
}
