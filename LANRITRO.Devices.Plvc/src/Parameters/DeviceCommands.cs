/*
 * Keeps device commands in insertion order and offers lookups over them. Commands arrive through
 * the ParameterBase hooks: GetInstance builds each one with DeviceCommand.FromDictionary, every
 * object counts as valid, and Add refuses null or other types. Sort leaves the order unchanged.
 * Callers see a copy from Get or go through the predicate wrappers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using log4net;

namespace LANRITRO.Devices.Plvc.Parameters
{
    [DebuggerDisplay("Count = {list.Count}")]
    public class DeviceCommands : ParameterBase
    {
        private readonly List<DeviceCommand> list;

        public DeviceCommands()
            : base()
        {
            list = new List<DeviceCommand>();
        }

        protected override bool IsValid(object o)
        {
            return true;
        }

        protected override object GetInstance(Dictionary<string, object> dict)
        {
            return DeviceCommand.FromDictionary(dict);
        }

        protected override bool Add(object o)
        {
            return Add(o as DeviceCommand);
        }

        protected override void Sort()
        { }

        public bool Add(DeviceCommand deviceCommand)
        {
            if (deviceCommand == null)
                return false;
            list.Add(deviceCommand);
            return true;
        }

        public bool Add(List<DeviceCommand> list)
        {
            // All stops at the first null entry and keeps the commands added before it. A null
            // list adds nothing.
            return list != null && list.All(Add);
        }

        public List<DeviceCommand> Get()
        {
            return new List<DeviceCommand>(list);
        }

        /// <summary>
        /// Looks up a single command by its identifier; null when unknown.
        /// </summary>
        public DeviceCommand Get(string identifier)
        {
            // When identifiers repeat, the first command added wins. The comparison is ordinal and
            // case-sensitive.
            return list.FirstOrDefault(p => p.Identifier == identifier);
        }

        public DeviceCommand First(Func<DeviceCommand, bool> predicate)
        {
            // Throws InvalidOperationException when no command matches.
            return list.First(predicate);
        }

        public DeviceCommand FirstOrDefault(Func<DeviceCommand, bool> predicate)
        {
            return list.FirstOrDefault(predicate);
        }

        public int Count(Func<DeviceCommand, bool> predicate)
        {
            return list.Count(predicate);
        }

        public IEnumerable<DeviceCommand> Where(Func<DeviceCommand, bool> predicate)
        {
            // The filter runs lazily when enumerated, so adding commands during enumeration
            // throws.
            return list.Where(predicate);
        }
    }
}
