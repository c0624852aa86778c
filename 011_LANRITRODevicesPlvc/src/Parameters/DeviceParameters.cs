using System;
using System.Collections.Generic;
using System.Diagnostics;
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
        }

        /// <summary>
        /// Accepts every object, so no input is rejected at this stage.
        /// </summary>
        protected override bool IsValid(object o)
        {
            return true;
        }

        /// <summary>
        /// Builds a parameter from one configuration dictionary; the result here is always null.
        /// </summary>
        protected override object GetInstance(Dictionary<string, object> dict)
        {
            return null;
        }

        protected override bool Add(object o)
        {
            return true;
        }

        protected override void Sort()
        {
        }

        /// <summary>
        /// The typed Add methods report true regardless of their input.
        /// </summary>
        public bool Add(DeviceParameter deviceParameter)
        {
            return true;
        }
        public bool Add(List<DeviceParameter> list)
        {
            return true;
        }
        public List<DeviceParameter> Get()
        {
            return null;
        }
        /// <summary>
        /// First and FirstOrDefault both return null here, so a miss cannot be told apart from a
        /// match.
        /// </summary>
        public DeviceParameter First(Func<DeviceParameter, bool> predicate)
        {
            return null;
        }

        public DeviceParameter FirstOrDefault(Func<DeviceParameter, bool> predicate)
        {
            return null;
        }
        /// <summary>
        /// Returns 0 for any predicate, including one that matches everything.
        /// </summary>
        public int Count(Func<DeviceParameter, bool> predicate)
        {
            return 0;
        }
        public DeviceParameter[] Where(Func<DeviceParameter, bool> predicate)
        {
            return null;
        }
    }
}
