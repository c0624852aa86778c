/*
 * Keeps the named parameter values of one device connection in an observable list of DeviceDatum
 * entries, along with connection and session properties. Entries are found by ParamName or by
 * Address with a linear first-match search, so a duplicate name or address hides later entries.
 * Writes go through SetValue, SetIsValid and the private Set, which copy fields onto an existing
 * entry and then call its Change(true). Each entry's ValueChanged is relayed through the
 * collection's own ValueChanged while the entry is in the list. Parameter value lists come from
 * the static catalogues on PlvcBase.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LANRITRO.Base;
using log4net;

namespace LANRITRO.Devices.Plvc
{
    public class DeviceData : ObservableCollection<DeviceDatum>
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DeviceData));

        public event EventHandler ValueChanged;

        protected void OnValueChanged(object sender, EventArgs e) => ValueChanged?.Invoke(sender, e);

        /// <summary>
        /// Every datum's ValueChanged is passed on as ValueChanged of the store, with the datum as
        /// sender.
        /// </summary>
        protected override void InsertItem(int index, DeviceDatum item)
        {
            base.InsertItem(index, item);
            item.ValueChanged += OnValueChanged;
        }

        protected override void RemoveItem(int index)
        {
            // Unsubscribes before the base removal, while this[index] still refers to the datum
            // being removed.
            this[index].ValueChanged -= OnValueChanged;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Unsubscribes every entry before the base clear, because afterwards Items is empty
            // and the handlers could no longer be reached.
            foreach (var item in Items)
                item.ValueChanged -= OnValueChanged;
            base.ClearItems();
        }

        /// <summary>
        /// The device the data come from, as the screens show it once the device is identified.
        /// </summary>
        public string IdPlvc { get; set; }
        public byte? DeviceHandle { get; set; }
        public byte? DeviceIndex { get; set; }
        public int? BaudRate { get; set; }
        public string IpAddress { get; set; }
        public string ConnectionType { get; set; }
        public string ProjectId { get; set; }

        /// <summary>
        /// The catalogue device names the data belong to (base device and extensions).
        /// </summary>
        public string[] DeviceNames { get; set; } = new string[0];

        public ulong? AccessLevel { get; set; }
        public string LocalCode { get; set; } = "en-US";
        /// <summary>
        /// Builds a new CultureInfo on every read, so an unknown LocalCode makes this getter throw.
        /// </summary>
        public CultureInfo CultureInfo => new CultureInfo(LocalCode);
        /// <summary>
        /// Exposes the underlying list itself, so the sequence reflects later additions and
        /// removals.
        /// </summary>
        public IEnumerable<DeviceDatum> PlvcData => Items;

        /// <summary>
        /// The distinct pin assignments of the data of these devices.
        /// </summary>
        public string[] GetDistinctPinAssignments(string[] deviceNames)
        {
            // A null deviceNames throws. Entries without a pin assignment are skipped, and
            // Distinct compares strings case-sensitively, so "A1" and "a1" both appear.
            return Items.Where(p => deviceNames.Contains(p.DeviceName) && p.PinAssignment != null).Select(p => p.PinAssignment).Distinct().ToArray();
        }

        /// <summary>
        /// The values a parameter of these data can take, with their texts: the analog input types
        /// for the input type (AnaTyp), else the entries of the parameter's value-text table.
        /// </summary>
        public List<KeyValuePair<int, string>> GetParameterDetailsForDevices(string paramName)
        {
            // The choice depends on the converter of this store's own datum; if the name is not in
            // the store, the value-text table path is taken.
            if (Get(paramName)?.ValueConverter is Converters.AnalogInputTypesConverter)
                return (PlvcBase.DeviceAnalogInputTypes?.Get() ?? new List<Parameters.DeviceAnalogInputType>()).Select(t => new KeyValuePair<int, string>(t.Value, t.Name)).ToList();
            // Takes the first catalogue parameter with that name whose DeviceName is among this
            // store's DeviceNames.
            var parameter = PlvcBase.DeviceParameters?.FirstOrDefault(p => p.ParamName == paramName && DeviceNames.Contains(p.DeviceName));
            // Each entry has the form "number=text", so "3=Low" gives (3, "Low"). An entry without
            // "=" throws IndexOutOfRangeException, a non-numeric key throws FormatException, and
            // text after a second "=" is dropped because only e[1] is kept.
            return (parameter?.ParamValueList ?? new List<string>()).Select(e => e.Split('=')).Select(e => new KeyValuePair<int, string>(int.Parse(e[0]), e[1])).ToList();
        }

        public DeviceDatum Get(string paramName) => Items.FirstOrDefault(p => p.ParamName == paramName);

        /// <summary>
        /// Adds the datum when no entry has its name. Otherwise it copies value, address, time
        /// stamp, validity and source onto the existing entry and raises its change, keeping that
        /// object and its subscribers.
        /// </summary>
        private void Set(DeviceDatum deviceDatum)
        {
            var datum = Items.FirstOrDefault(p => p.ParamName == deviceDatum.ParamName);
            if (datum == null) { Add(deviceDatum); return; }
            datum.Value = deviceDatum.Value;
            datum.Address = deviceDatum.Address;
            datum.DateTime = deviceDatum.DateTime;
            datum.IsValid = deviceDatum.IsValid;
            datum.SourceId = deviceDatum.SourceId;
            datum.Change(true);
        }
        /// <summary>
        /// Each pair goes through SetValue with the current time, so keys not in the store are
        /// ignored rather than added.
        /// </summary>
        public void Set(Dictionary<string, object> dict)
        {
            foreach (var item in dict) SetValue(item.Key, item.Value);
        }
        public void SetValue(string paramName, object value, DateTime dateTime)
        {
            var datum = Items.FirstOrDefault(p => p.ParamName == paramName);
            // Updates only an existing entry that already holds a non-null value, and only when
            // the value differs by Equals or it has no time stamp yet. An equal value raises no
            // change, but boxed 1 and 1L are not Equal, so a different numeric type counts as a
            // change.
            if (datum != null && datum.Value != null && (!datum.Value.Equals(value) || (datum.DateTime == null)))
            {
                datum.Value = value;
                datum.DateTime = dateTime;
                datum.Change(true);
            }
        }
        public void SetValue(string paramName, object value) => SetValue(paramName, value, DateTime.Now);


        public void SetValueComputed(string paramName, object value)
        {
            // Same rule as SetValue, with the time stamp always set to DateTime.Now.
            var datum = Items.FirstOrDefault(p => p.ParamName == paramName);
            if (datum != null && datum.Value != null && (!datum.Value.Equals(value) || datum.DateTime == null))
            {
                datum.Value = value;
                datum.DateTime = DateTime.Now;
                datum.Change(true);
            }
        }

        public void SetIsValid(string paramName, bool isValid)
        {
            var datum = Items.FirstOrDefault(p => p.ParamName == paramName);           
            if (datum != null)
            {
                datum.IsValid = isValid;
                // Raises the change even when the validity was already the same.
                datum.Change(true);
            }
        }

        public void SetPinAssignment(string paramName, string pinAssignment)
        {
            var datum = Items.FirstOrDefault(p => p.ParamName == paramName);
            if (datum != null)
            {
                // No change is raised here, so listeners are not told of a new pin assignment.
                datum.PinAssignment = pinAssignment;
            }
        }

        /// <summary>
        /// Keeps a per-sender list of flags on the datum: true adds the sender once, false removes
        /// it. Returns true in every case, including for an unknown name.
        /// </summary>
        public bool SetUpdateOnInvalid(string sender, string paramName, bool value)
        {
            var datum = Get(paramName);
            if (datum == null) return true;
            if (value == true)
            {
                if (datum.UpdateOnInvalidFlags == null) datum.UpdateOnInvalidFlags = new List<string>();
                if (!datum.UpdateOnInvalidFlags.Contains(sender)) datum.UpdateOnInvalidFlags.Add(sender);
            }
            else
            {
                // Clearing a flag on a datum with no list returns before logging and without
                // raising a change.
                if (datum.UpdateOnInvalidFlags == null) return true;
                if (datum.UpdateOnInvalidFlags.Contains(sender)) datum.UpdateOnInvalidFlags.Remove(sender);
            }

            Log.Debug($"SetUpdateOnInvalid on StoreData {paramName}. {(value == true ? "Adding flag" : "Removing flag")} on {sender}.");                
            // datum is already the stored entry, so Set copies its fields onto itself and the net
            // effect is raising its change.
            if (datum != null) Set(datum);
            return true; 
        }

        public bool SetTimeoutInMs(string paramName, int value)
        {
            var datum = Get(paramName);
            // Set below raises the change even when the timeout was already equal.
            if (datum != null && datum.TimeoutInMs != value) datum.TimeoutInMs = value;

            Log.Debug($"SetTimeoutInMs on StoreData {paramName}. {value}ms.");
            if (datum != null) Set(datum);
            return true;
        }

        public bool SetChannel(string paramName, int? channel)
        {
            var datum = Get(paramName);
            if (datum != null && datum.Channel != channel) datum.Channel = channel;

            Log.Debug($"SetChannel on StoreData {paramName}. {channel}.");
            if (datum != null) Set(datum);
            return true;
        }


        public void Remove(string paramName)
        {
            var item = Items.FirstOrDefault(p => p.ParamName == paramName);
            // Returns if item is null, or if it is not a program entry and its SourceId is 0. So
            // only program entries or entries with a nonzero source are removed by name.
            if (item == null || !item.IsProgram && item.SourceId == 0) return;
            Remove(item);
        }
        /// <summary>
        /// Clear runs ClearItems, which unsubscribes every entry first.
        /// </summary>
        public void RemoveAll() => Clear();
        public bool AddEventHandler(string paramName, EventHandler eventHandler)
        {
            var search = Items.FirstOrDefault(p => p.ParamName == paramName);
            if (search == null) return false;
            // The handler is attached to the datum directly and stays attached after the datum
            // leaves the store.
            search.ValueChanged += eventHandler;
            return true;
        }
        public bool RemoveEventHandler(string paramName, EventHandler eventHandler)
        {
            var search = Items.FirstOrDefault(p => p.ParamName == paramName);
            if (search == null) return false;
            search.ValueChanged -= eventHandler;
            return true;
        }

        public bool Exists(Predicate<DeviceDatum> predicate)
        {
            var result = false; 
            for (var i = 0; i < Items.Count; i++)
            {
                // Stops at the first match, as List.Exists would.
                if (predicate(Items.ElementAt(i)) == true) { result = true; break; }
            }
            return result;
        }
        /// <summary>
        /// An unknown address yields a null name, so nothing changes unless some entry has a null
        /// ParamName.
        /// </summary>
        public void SetValue(int address, object value) => SetValue(Items.FirstOrDefault(p => p.Address == address)?.ParamName, value);
        /// <summary>
        /// Unlike Remove(string), this removes any entry with the address, with no IsProgram or
        /// SourceId check.
        /// </summary>
        public void Remove(int address)
        {
            var item = Items.FirstOrDefault(p => p.Address == address);
            if (item != null) Remove(item);
        }
        /// <summary>
        /// sender and e are not used; the first entry at that address raises its own change.
        /// </summary>
        public void CallEventHandler(int address, object sender, EventArgs e) => Items.FirstOrDefault(p => p.Address == address)?.Change(true);
    }
}
