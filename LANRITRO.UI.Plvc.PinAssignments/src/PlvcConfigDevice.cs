using System.Collections.Generic;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// The configuration blocks of the device by their id (45: the pin mapping of the older
    /// firmware, 61: that of V3). A block that was not read is an empty one, and nothing here
    /// reads them from the device.
    /// </summary>
    public static class PlvcConfigDevice
    {
        public static object GetWithId(int id)
        {
            return new PlvcConfigPinMapping();
        }
    }

    /// <summary>
    /// Which parameter each input and output pin stands for.
    /// </summary>
    public class PlvcConfigPinMapping
    {
        public Dictionary<string, PlvcConfigPin> Inputs { get; } = new Dictionary<string, PlvcConfigPin>();

        public Dictionary<string, PlvcConfigPin> Outputs { get; } = new Dictionary<string, PlvcConfigPin>();
    }

    public class PlvcConfigPin
    {
        /// <summary>
        /// The parameter (DeviceParameter) the pin is related to.
        /// </summary>
        public object RelParamInst { get; set; }
    }
}
