/*
 * Holds CAN bus error entries, each built from a dictionary by DeviceCanBusError.FromDictionary,
 * and turns a flag word into readable text. The overrides answer the ParameterBase hooks: every
 * object counts as valid, Add refuses null or other types, and Sort orders the list with
 * DeviceCanBusErrorComparer.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


namespace LANRITRO.Devices.Plvc.Parameters
{
    [DebuggerDisplay("Count = {list.Count}")]
    public class DeviceCanBusErrors : ParameterBase
    {
        private readonly List<DeviceCanBusError> list;

        public DeviceCanBusErrors()
            : base()
        {
            list = new List<DeviceCanBusError>();
        }

        protected override bool IsValid(object o)
        {
            return true;
        }

        protected override object GetInstance(Dictionary<string, object> dict)
        {
            return DeviceCanBusError.FromDictionary(dict);
        }

        protected override bool Add(object o)
        {
            return Add(o as DeviceCanBusError);
        }

        protected override void Sort()
        {
            list.Sort(new DeviceCanBusErrorComparer());
        }

        public bool Add(DeviceCanBusError deviceCanBusError)
        {
            if (deviceCanBusError == null)
                return false;
            list.Add(deviceCanBusError);
            return true;
        }

        public bool Add(List<DeviceCanBusError> list)
        {
            // The parameter hides the field. All stops at the first null entry and keeps the
            // entries added before it. A null list adds nothing.
            return list != null && list.All(Add);
        }

        public List<DeviceCanBusError> Get()
        {
            return new List<DeviceCanBusError>(list);
        }

        /// <summary>
        /// The texts of all errors whose flag bits are set in value, in flag order and joined by
        /// ", "; e.g. 0x0005 with errors 1 and 4 gives both texts. Returns null when nothing is
        /// found.
        /// </summary>
        public string GetByFlags(ushort value)
        {
            // Zero values are skipped, since they would match any input. For example, 0x0005
            // matches 0x0001 and 0x0004 but not 0x0006, because 0x0005 & 0x0006 is 0x0004.
            var texts = list.Where(p => p.Value != 0 && (value & p.Value) == p.Value).Select(p => p.DisplayNameEnUs).ToList();
            return texts.Count > 0 ? string.Join(", ", texts) : null;
        }
    }
}
