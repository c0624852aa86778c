/*
 * Counts, per device id, the distinct ids of whoever started that device. Each element pairs one
 * device id with its own list of starter ids. Set creates the element on first use and adds a
 * starter. The Remove overloads take away one starter or all of them but keep the element, and
 * GetElementIdsWithCountZero then lists such devices. Every public method locks the outer list
 * before calling into an element, whose methods lock only that element's list, so the two locks
 * are always taken in that order.
 */
using LANRITRO.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITRO.IO
{
    /// <summary>
    /// 
    /// StartstopControl
    ///   StartstopDevice
    ///     DeviceReferences
    ///       DeviceReferencesElement
    ///         Refs    (String : Liste von IoDevice Ids)
    ///
    /// StartstopControl (wird immer beim Start der Applikation instanziert)
    ///   StartstopDevice (wird erzeugt bei Anwendung von Start, Stop)
    ///
    /// Start
    /// =====
    /// -) Ruft DeviceReferences.Clear() auf.    
    /// -) Ruft für alle Geräte in der Logikliste StartstopDevice.Start() auf
    /// -) StartstopDevice.Start(), ruft für alle Geräte von der Parameterliste bzw. vom Kind StartstopDevice 
    /// -) ruft rekursiv Geräte.Start() auf,
    ///    bereits gestartete Geräte erhalten eine zusätzliche Referenz
    /// </summary>
    public class DeviceReferences
    {
        /// <summary>
        /// Holds one device id and its starter ids; Set keeps them unique, so Count is the number
        /// of distinct starters.
        /// </summary>
        private class Element
        {
            private string deviceId;
            public string DeviceId { get => deviceId; set => deviceId = value; }

            private readonly List<string> list = new List<string>();
            private List<string> List => list;

            public Element(string deviceId) => DeviceId = deviceId;

            public bool Set(string startedbyid)
            {
                var list = List; ;
                lock (list)
                {
                    // A null or empty starter replaces any earlier null or empty entry: with ["a",
                    // "", null] and "", both are removed, the check below finds no match and "" is
                    // added, giving ["a", ""] and true.
                    if (string.IsNullOrEmpty(startedbyid))
                    {
                        for (; list.Any(p => string.IsNullOrEmpty(p)) == true;)
                            list.RemoveAll(p => string.IsNullOrEmpty(p));
                    }
                    try
                    {
                        // True only when the id is new; a repeat leaves the list unchanged and
                        // returns false, and the finally logs the resulting count.
                        if (list.Any(p => p == startedbyid) == false)
                        {
                            list.Add(startedbyid);
                            return true;
                        }
                        return false;
                    }
                    finally { log.Debug($"{nameof(Set)}({startedbyid}) Count => {Count}"); }
                }
            }

            public int Remove(string startedbyid)
            {
                var list = List;
                lock (list)
                {
                    // Returns how many entries matched, 0 or 1 since Set never stores an id twice.
                    try { return list.RemoveAll(p => p == startedbyid); }
                    finally { log.Debug($"{nameof(Remove)}({startedbyid}) Count => {Count}"); }
                }
            }

            public int Count
            {
                get
                {
                    // The lock is reentrant, so the finally blocks of Set and Remove can read
                    // Count while still holding it.
                    lock (List)
                        return List.Count;
                }
            }

            public void Clear()
            {
                var list = List;
                lock (list)
                {
                    for (; list.Count > 0; )
                        list.RemoveAt(0);
                }
            }

            private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(DeviceReferences.Element));
        }

        /// <summary>
        /// One element per device id, in order of first Set; elements are dropped only by Clear,
        /// never by either Remove.
        /// </summary>
        private readonly List<Element> list;

        public DeviceReferences() => list = new List<Element>();

        public bool Set(string deviceId, string startedbyid)
        {
            var list = this.list;
            lock (list)
            {
                // Exact, case-sensitive match; a first-seen device gets its element before the
                // starter is added.
                var element = list.FirstOrDefault(p => p.DeviceId == deviceId);
                if (element == null)
                {
                    element = new Element(deviceId);
                    list.Add(element);
                }
                return element.Set(startedbyid);
            }
        }

        public int Remove(string deviceId, string startedbyid)
        {
            var list = this.list;
            lock (list)
            {
                // An unknown device id yields 0 and creates no element.
                var element = list.FirstOrDefault(p => p.DeviceId == deviceId);
                if (element != null)
                    return element.Remove(startedbyid);
                return 0;
            }
        }

        public int Remove(string deviceId)
        {
            var list = this.list;
            lock (list)
            {
                var element = list.FirstOrDefault(p => p.DeviceId == deviceId);
                if (element != null)
                {
                    // Read before clearing so the caller learns how many starters were dropped,
                    // e.g. 2 for "a" and "b"; the element stays with Count 0 and is then listed by
                    // GetElementIdsWithCountZero.
                    var counter = element.Count;
                    element.Clear();
                    return counter;
                }
                return 0;
            }
        }

        public void Clear()
        {
            var list = this.list;
            lock (list)
            {
                for (; list.Count > 0;)
                    list.RemoveAt(0);
            }
        }

        public int? GetCount(string deviceId)
        {
            var list = this.list;
            lock (list)
            {
                // An unknown device id gives 0, the same as a known device with no starters.
                var element = list.FirstOrDefault(p => p.DeviceId == deviceId);
                if (element != null)
                    return element.Count;
                return 0;
            }
        }

        public string[] GetElementIdsWithCountZero()
        {
            var list = this.list;
            lock (list)
            {
                var deviceIds = new List<string>();
                // Ids in element order, collected under the outer lock; with none found an empty
                // array is returned, never null.
                list.ForEach(a => { if (a.Count == 0) deviceIds.Add(a.DeviceId); });
                return deviceIds.Count == 0 ? new string[0] : deviceIds.ToArray();
            }
        }
    }
}
