/*
 * Keeps a flat list of DeviceDescription entries and answers lookups over it. ParameterBase
 * reaches the list through the protected overrides: GetInstance builds a description from one
 * dictionary record, Add appends it and Sort orders the list with DeviceDescriptionComparer. The
 * public queries read the same list and return new collections. The extension class wraps queries
 * so that an exception, such as one thrown by a predicate, comes back as null.
 */
using LANRITRO.Devices.Interfaces.Plvc;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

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

        /// <summary>
        /// Accepts every object; null and objects of other types are turned away later by Add,
        /// which returns false for them.
        /// </summary>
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
            // The as cast turns an object of another type into null, which the typed Add rejects
            // with false.
            return Add(o as DeviceDescription);
        }

        protected override void Sort()
        {
            list.Sort(new DeviceDescriptionComparer());
        }

        public bool Add(DeviceDescription deviceDescription)
        {
            if (deviceDescription == null)
                return false;
            list.Add(deviceDescription);
            return true;
        }

        public bool Add(List<DeviceDescription> list)
        {
            // All stops at the first null entry, so the items before it stay added and the rest
            // are skipped; for [a, null, b], a is added, the result is false and b is never added.
            // A null list also gives false.
            return list != null && list.All(Add);
        }

        public List<DeviceDescription> Get()
        {
            // A shallow copy: callers cannot change the internal list, but the descriptions
            // themselves are shared.
            return new List<DeviceDescription>(list);
        }

        /// <summary>
        /// Input and output pins by pin assignment; the first description of a pin wins.
        /// </summary>
        public Dictionary<string, DeviceDescription> InputPackageList => GetByPinAssignment(false);
        public Dictionary<string, DeviceDescription> OutputPackageList => GetByPinAssignment(true);

        private Dictionary<string, DeviceDescription> GetByPinAssignment(bool isOutput)
        {
            var dict = new Dictionary<string, DeviceDescription>();
            // Entries without a pin assignment are left out, since a dictionary key cannot be
            // null.
            foreach (var description in list.Where(p => p.IsOutput == isOutput && p.PinAssignment != null))
                dict.TryAdd(description.PinAssignment, description);
            return dict;
        }

        public static DeviceDescriptions GetDeviceDescriptions(List<DeviceDescription> deviceDescriptions)
        {
            var instance = new DeviceDescriptions();
            // A null argument leaves the new instance empty rather than failing.
            instance.Add(deviceDescriptions);
            return instance;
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

            var found = list.FindAll(p => p.PinAssignment == pinAssignment);
            // Only an exact count of one succeeds; two descriptions with the same pin assignment
            // give null, just as none does.
            return found.Count == 1 ? found[0] : null;
        }
        public List<string> GetDistinctPinAssignments()
        {
            // Null pin assignments are kept, so the result can hold one null entry.
            return list.Select(p => p.PinAssignment).Distinct().ToList();
        }


        public DeviceDescription First(Func<DeviceDescription, bool> predicate)
        {
            // Unlike FirstOrDefault, this throws InvalidOperationException when nothing matches.
            return list.First(predicate);
        }

        public DeviceDescription FirstOrDefault(Func<DeviceDescription, bool> predicate)
        {
            return list.FirstOrDefault(predicate);
        }

        public int Count(Func<DeviceDescription, bool> predicate)
        {
            return list.Count(predicate);
        }

        public IEnumerable<DeviceDescription> Where(Func<DeviceDescription, bool> predicate)
        {
            return list.Where(predicate);
        }
    }

    public static class DeviceDescriptionsExtensions
    {
        public static List<DeviceDescription> TryWhere(this DeviceDescriptions value, Func<DeviceDescription, bool> predicate)
        {
            try
            {
                // ToList runs the query inside the try, so exceptions from the predicate are
                // caught here; a null value also ends in the catch and gives null.
                return value.Where(predicate).ToList();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static DeviceDescription TryFirstOrDefault(this DeviceDescriptions value, Func<DeviceDescription, bool> predicate)
        {
            try
            {
                return value.FirstOrDefault(predicate);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The only description that matches; null for none, several, or a failure.
        /// </summary>
        public static DeviceDescription TryGetUnique(this DeviceDescriptions value, Func<DeviceDescription, bool> predicate)
        {
            try
            {
                // Take(2) stops after a second match, which is enough to tell a unique result from
                // an ambiguous one without scanning the rest.
                var found = value.Where(predicate).Take(2).ToList();
                return found.Count == 1 ? found[0] : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
