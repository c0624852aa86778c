using LANRITRO.Base.Base;
using LANRITRO.Configuration.Extensions.ParameterListExtension;
using LANRITRO.Devices.Interfaces.Plvc;
using LANRITRO.IO.Interfaces.Plvc;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// The debugger shows the entry count from the private list without expanding it.
    /// </summary>
    [DebuggerDisplay("Count = {list.Count}")]
    public class DeviceDescriptions : ParameterBase
    {
        /// <summary>
        /// Readonly, so the reference is fixed for the object's lifetime and only its contents can
        /// change.
        /// </summary>
        private readonly List<DeviceDescription> list = new List<DeviceDescription>();

        public DeviceDescriptions()
        {
        }

        protected override bool IsValid(object o)
        {
            return true;
        }

        /// <summary>
        /// Each dictionary record becomes one DeviceDescription through FromDictionary.
        /// </summary>
        protected override object GetInstance(Dictionary<string, object> dict)
        {
            return DeviceDescription.FromDictionary(dict);
        }

        protected override bool Add(object o)
        {
            return true;
        }

        protected override void Sort()
        {
        }

        public bool Add(DeviceDescription deviceDescription)
        {
            return true;
        }

        public bool Add(List<DeviceDescription> list)
        {
            return true;
        }

        public List<DeviceDescription> Get()
        {
            return null;
        }

        public DeviceDescription GetByPinAssignmentIfUnique(string pinAssignment)
        {
            // A null argument returns null before any search takes place.
            if (pinAssignment == null)
            {
                return null;
            }

            // Length < 1 rejects only the empty string. Whitespace-only input passes this check.
            if (pinAssignment.Length < 1)
            {
                return null;
            }

            return null;
        }
        public List<string> GetDistinctPinAssignments()
        {
            return null;
        }


        public DeviceDescription First(Func<DeviceDescription, bool> predicate)
        {
            return null;
        }

        public DeviceDescription FirstOrDefault(Func<DeviceDescription, bool> predicate)
        {
            return null;
        }

        public int Count(Func<DeviceDescription, bool> predicate)
        {
            return 0;
        }

        public IEnumerable<DeviceDescription> Where(Func<DeviceDescription, bool> predicate)
        {
            return null;
        }
    }

    public static class DeviceDescriptionsExtensions
    {
        public static List<DeviceDescription> TryWhere(this DeviceDescriptions value, Func<DeviceDescription, bool> predicate)
        {
            return null;
        }

        public static DeviceDescription TryFirstOrDefault(this DeviceDescriptions value, Func<DeviceDescription, bool> predicate)
        {
            return null;
        }

        public static DeviceDescription TryGetUnique(this DeviceDescriptions value, Func<DeviceDescription, bool> predicate)
        {
            return null;
        }
    }
}
