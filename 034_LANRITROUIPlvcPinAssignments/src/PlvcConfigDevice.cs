using System.Collections.Generic;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// The configuration blocks of the device by their id (45: the pin mapping of the older
    /// firmware, 61: that of V3). A block that was not read is an empty one.
    /// </summary>
    public static class PlvcConfigDevice
    {
        private static readonly Dictionary<int, object> blocks = new Dictionary<int, object>();

        public static object GetWithId(int id)
        {
            lock (blocks)
                return blocks.TryGetValue(id, out object block) ? block : new PlvcConfigPinMapping();
        }

        public static void Set(int id, object block)
        {
            lock (blocks)
                blocks[id] = block;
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
