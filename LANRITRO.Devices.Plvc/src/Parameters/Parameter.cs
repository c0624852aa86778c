/*
 * Describes a device's analog input types and keeps them as a parameter collection. Each
 * DeviceAnalogInputType comes only from FromDictionary, which reads a name, an integer value and
 * optional German and US English display names from a dictionary. DeviceAnalogInputTypes wraps
 * entries passed to its public Add overloads in an IList for ParameterBase.Add. It also overrides
 * the IsValid, GetInstance, Add(Object) and Sort hooks of ParameterBase, with Sort ordering
 * entries by Value through DeviceAnalogInputTypeComparer. Get and the lookups by name or value
 * read the internal list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITRO.Devices.Plvc.Parameters
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;

    [DebuggerDisplay("{Name} {Value}")]
    public sealed class DeviceAnalogInputType : IHasDisplayNameDeDe, IHasDisplayNameEnUs
    {
        /// <summary>
        /// Dictionary keys read by FromDictionary: Name and Value must be present, and the two
        /// display-name keys are optional.
        /// </summary>
        public static class Key
        {
            public static string DE_DE = "DisplayDeDe";
            public static string EN_US = "DisplayEnUs";
            public static string Name = "Name";
            public static string Value = "Value";
        }
        private string name;
        private int value;
        private string displayNameDeDe;
        private string displayNameEnUs;

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get
            {
                return name;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            set
            {
                name = value;
            }
        }
        /// <summary>
        /// The value that sets the sort order and that GetByValue matches on; debug builds assert
        /// that no two entries in a collection share it.
        /// </summary>
        public int Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get
            {
                return value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            set
            {
                this.value = value;
            }
        }

        public string DisplayNameDeDe
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get
            {
                return displayNameDeDe;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            set
            {
                displayNameDeDe = value;
            }
        }
        public string DisplayNameEnUs
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get
            {
                return displayNameEnUs;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            set
            {
                displayNameEnUs = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public override string ToString()
        {
            // The value comes before the name, so Value 3 with Name "A" gives "3 A", and a null
            // name gives "3 ".
            return Value + " " + Name;
        }


        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        private DeviceAnalogInputType()
        {
        }

        /// <summary>
        /// The Debug.Assert checks are removed outside debug builds, so there a missing Name or
        /// Value key throws KeyNotFoundException and a value of the wrong type throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static DeviceAnalogInputType FromDictionary(Dictionary<string, object> dict)
        {
            if (dict == null)
                throw new ArgumentNullException();

            Debug.Assert(dict[Key.Name] is string);
            Debug.Assert(dict[Key.Value] is int);

            DeviceAnalogInputType type = new DeviceAnalogInputType();
            type.name = (string)dict[Key.Name];
            type.value = (int)dict[Key.Value];

            // A display-name entry that is not a string becomes null through the as-cast, and a
            // missing one leaves the field null.
            if (dict.ContainsKey(Key.DE_DE))
                type.displayNameDeDe = dict[Key.DE_DE] as string;

            if (dict.ContainsKey(Key.EN_US))
                type.displayNameEnUs = dict[Key.EN_US] as string;

            return type;
        }
    }

    public class DeviceAnalogInputTypeComparer : IComparer<DeviceAnalogInputType>
    {
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public int Compare(DeviceAnalogInputType x, DeviceAnalogInputType y)
        {
            // Orders by Value ascending; both arguments must be non-null or the property access
            // throws NullReferenceException.
            return x.Value.CompareTo(y.Value);
        }
    }

    [DebuggerDisplay("Count = {list.Count}")]
    public class DeviceAnalogInputTypes : ParameterBase
    {
        private readonly List<DeviceAnalogInputType> list = new List<DeviceAnalogInputType>(3);

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public DeviceAnalogInputTypes()
            : base()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        protected override bool IsValid(Object o)
        {
            // Accepts only DeviceAnalogInputType instances; the as-cast alone would also reject
            // null.
            if (o == null || o as DeviceAnalogInputType == null)
            {
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        protected override object GetInstance(Dictionary<string, object> dict)
        {
            // Builds one entry from one dictionary, so FromDictionary's key rules and exceptions
            // apply here.
            return DeviceAnalogInputType.FromDictionary(dict);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        protected override bool Add(Object o)
        {
            // Appends without sorting. The non-empty Name and the unique Name and Value are only
            // asserted in debug builds, so in release builds GetByName and GetByValue return
            // whichever match comes first in the list.
            DeviceAnalogInputType deviceAnalogInputType = o as DeviceAnalogInputType;

            Debug.Assert(deviceAnalogInputType != null);
            Debug.Assert(!string.IsNullOrEmpty(deviceAnalogInputType.Name));
            Debug.Assert(!this.list.Any(p => p.Name == deviceAnalogInputType.Name));
            Debug.Assert(!this.list.Any(p => p.Value == deviceAnalogInputType.Value));

            this.list.Add(deviceAnalogInputType);

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        protected override void Sort()
        {
            // List.Sort is not stable, but with unique Values, as asserted in Add, the resulting
            // order is fully determined.
            list.Sort(new DeviceAnalogInputTypeComparer());
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public bool Add(DeviceAnalogInputType deviceAnalogInputType)
        {
            if (deviceAnalogInputType == null)
                throw new ArgumentNullException();

            // Wraps the single entry in a one-element list so that it goes through the same
            // ParameterBase.Add path as a batch.
            IList iList = new List<DeviceAnalogInputType>(1);

            iList.Add(deviceAnalogInputType);

            return base.Add(iList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public bool Add(List<DeviceAnalogInputType> list)
        {
            if (list == null)
                throw new ArgumentNullException();

            // Copies the caller's list first, so later changes to that list do not affect this
            // call; null elements are not rejected here.
            IList iList = new List<DeviceAnalogInputType>(list);

            return base.Add(iList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public List<DeviceAnalogInputType> Get()
        {
            // A new list that callers may reorder freely; its entries are the stored objects
            // themselves, and their public setters change the stored entries.
            return new List<DeviceAnalogInputType>(this.list);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public DeviceAnalogInputType GetByValue(int value)
        {
            // Null when no entry has this value.
            return this.list.FirstOrDefault(p => p.Value == value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public DeviceAnalogInputType GetByName(string name)
        {
            // String == is ordinal and case-sensitive; returns null when no entry matches.
            return this.list.FirstOrDefault(p => p.Name == name);
        }
    }
}
