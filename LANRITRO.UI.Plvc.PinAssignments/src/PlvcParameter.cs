using System.ComponentModel;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// The parameters and settings the parameter screens treat by name; the description is the
    /// parameter's name in the catalogue.
    /// </summary>
    public enum PlvcParameter
    {
        BaseDevice,
        [Description("Extension_01")]
        Extension1,
        [Description("Extension_02")]
        Extension2,
        [Description("Extension_03")]
        Extension3,
        AnaTyp,
        WatchWindowColumnWidth,
    }
}
