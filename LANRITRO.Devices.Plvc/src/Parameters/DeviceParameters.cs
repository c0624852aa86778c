using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LANRITRO.Base.Interfaces;
using LANRITRO.Configuration;
using LANRITRO.Devices.Interfaces.Plvc;

namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// Collection of device parameters loaded through ParameterBase. The overrides below are the
    /// hooks it uses to validate, build, add and sort entries.
    /// </summary>
    [DebuggerDisplay("Count = {list.Count}")]
    public class DeviceParameters : ParameterBase
    {
        private readonly List<DeviceParameter> list;

        public DeviceParameters()
        {
            list = new List<DeviceParameter>();
        }

        /// <summary>
        /// Accepts every object, so no input is rejected at this stage.
        /// </summary>
        protected override bool IsValid(object o)
        {
            return true;
        }

        /// <summary>
        /// Builds a parameter from one configuration dictionary.
        /// </summary>
        protected override object GetInstance(Dictionary<string, object> dict)
        {
            return DeviceParameter.FromDictionary(dict);
        }

        protected override bool Add(object o)
        {
            return Add(o as DeviceParameter);
        }

        protected override void Sort()
        {
        }

        /// <summary>
        /// A null parameter is refused.
        /// </summary>
        public bool Add(DeviceParameter deviceParameter)
        {
            if (deviceParameter == null)
                return false;
            list.Add(deviceParameter);
            return true;
        }
        public bool Add(List<DeviceParameter> list)
        {
            return list != null && list.All(Add);
        }
        /// <summary>
        /// A copy of the list; the parameters are shared.
        /// </summary>
        public List<DeviceParameter> Get()
        {
            return new List<DeviceParameter>(list);
        }
        /// <summary>
        /// First throws when nothing matches; FirstOrDefault gives null.
        /// </summary>
        public DeviceParameter First(Func<DeviceParameter, bool> predicate)
        {
            return list.First(predicate);
        }

        public DeviceParameter FirstOrDefault(Func<DeviceParameter, bool> predicate)
        {
            return list.FirstOrDefault(predicate);
        }
        public int Count(Func<DeviceParameter, bool> predicate)
        {
            return list.Count(predicate);
        }
        public DeviceParameter[] Where(Func<DeviceParameter, bool> predicate)
        {
            return list.Where(predicate).ToArray();
        }

        /// <summary>
        /// Parameters only read from the device (inputs) and those a role may write (outputs), as
        /// a device keeps them.
        /// </summary>
        public List<DeviceParameter> InputParameterList => list.FindAll(p => !IsOutput(p));
        public List<DeviceParameter> OutputParameterList => list.FindAll(IsOutput);

        private static bool IsOutput(DeviceParameter p)
        {
            return p.IsWriteableObserver == true || p.IsWriteableOperator == true || p.IsWriteableMaintanance == true || p.IsWriteableEngineer == true;
        }

        public static DeviceParameters GetDeviceParameters(List<DeviceParameter> deviceParameters)
        {
            var instance = new DeviceParameters();
            instance.Add(deviceParameters);
            return instance;
        }
    }
}
