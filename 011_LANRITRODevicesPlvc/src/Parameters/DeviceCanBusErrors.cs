using LANRITRO.IO.DataItems;
using System.Collections.Generic;
using System.Diagnostics;


namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// Debugger view reads the private list field directly, so renaming the field breaks this
    /// display string.
    /// </summary>
    [DebuggerDisplay("Count = {list.Count}")]
    public class DeviceCanBusErrors : ParameterBase
    {
        private readonly List<DeviceCanBusError> list;

        public DeviceCanBusErrors()
            : base()
        { }

        /// <summary>
        /// Every object passes validation here, so Add receives whatever the base hands over.
        /// </summary>
        protected override bool IsValid(object o)
        {
            return true;
        }

        protected override object GetInstance(Dictionary<string, object> dict)
        {
            return null;
        }

        protected override bool Add(object o)
        {
            // A non-DeviceCanBusError argument becomes null through the as cast before reaching
            // the typed overload.
            return Add(o as DeviceCanBusError);
        }

        protected override void Sort()
        { }

        public bool Add(DeviceCanBusError deviceCanBusError)
        {
            return true;
        }

        public bool Add(List<DeviceCanBusError> list)
        {
            return true;
        }

        public List<DeviceCanBusError> Get()
        {
            return null;
        }

        /// <summary>
        /// Looks up an error message by a 16-bit bus flag value; returns null when nothing is
        /// found.
        /// </summary>
        public string GetByFlags(ushort value)
        {
            return null;
        }
    }
}
