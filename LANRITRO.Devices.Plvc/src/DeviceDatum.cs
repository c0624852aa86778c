/*
 * Holds one device parameter: its raw value, the value derived from it through an optional
 * IValueConverter, when it was last updated, its limits and descriptive settings. Assigning Value
 * stores the raw value, recomputes the derived one, stamps the local time and raises ValueChanged
 * and then the handler chain kept by AddEventHandler, while SetValue with a time stores without
 * raising anything. ToDictionary and FromDictionary carry six runtime fields, and CheckValid
 * judges such a dictionary by missing entries and by an update gap above 5000 ms. The range checks
 * compare an Int16 or Double against the limits and answer null for any other type.
 */
using LANRITRO.Base;
 
using LANRITRO.Devices.Plvc.Parameters;
 
using System;
 
using System.Collections.Generic;
 
using System.ComponentModel;
 
using System.Diagnostics;
 
using System.Linq;
 
using System.Reflection;
 
using System.Text;

namespace LANRITRO.Devices.Plvc
{
    /// <summary>
    /// PropertyChanged is raised only through Change; the Value setter raises ValueChanged and the
    /// private handler chain, never PropertyChanged.
    /// </summary>
    public class DeviceDatum : INotifyPropertyChanged
    {
        /// <summary>
        /// Used only by CheckValid, to warn about an update gap above the limit.
        /// </summary>
        private readonly static log4net.ILog log = log4net.LogManager.GetLogger(typeof(DeviceDatum));
        public event EventHandler ValueChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool paramGroupIsInitialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String paramGroup;
        public bool ParamGroupIsInitialized => true;
        public String ParamGroup
        {
            [DebuggerStepThrough]
            get { return paramGroup; }
            [DebuggerStepThrough]
            set { paramGroup = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool pinAssignmentIsInitialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String pinAssignment;
        public bool PinAssignmentIsInitialized => true;
        public String PinAssignment
        {
            [DebuggerStepThrough]
            get { return pinAssignment; }
            [DebuggerStepThrough]
            set { pinAssignment = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool paramTypeIsInitialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string paramType;
        public bool ParamTypeIsInitialized => true;
        public String ParamType
        {
            [DebuggerStepThrough]
            get { return paramType; }
            [DebuggerStepThrough]
            set { paramType = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool channelIsInitialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? channel;
        public bool ChannelIsInitialized => true;
        public int? Channel { get; set; }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string paramName;
        public string ParamName
        {
            [DebuggerStepThrough]
            get { return paramName; }
            set { paramName = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool updateOnInvalid;
        public bool UpdateOnInvalid
        {
            [DebuggerStepThrough]
            get { return updateOnInvalid; }
            set { updateOnInvalid = value; }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool addressIsInitialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int address;
        public bool AddressIsInitialized => true;
        public int Address
        {
            [DebuggerStepThrough]
            get { return address; }
            set { address = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object value;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object valueComputed;

        public object Value
        {
            [DebuggerStepThrough]
            get
            {
                return value;
            }
            set
            {
                // Inside this setter, value is the incoming value and this.value the stored field,
                // so the checks below compare new against old.
                object v = value;
                if (v != null)
                {
                    // Only boxed Int16, Boolean and Int32 values can be skipped as unchanged:
                    // stored (short)5 and new (short)5 return at once with no new timestamp and no
                    // event, but stored (int)5 and new (short)5 go on, because the stored Int32
                    // reads as null through Int16?. Null and every other type always count as a
                    // change.
                    if (v is Int16 && (v as Int16?) == (this.value as Int16?))
                    {
                        return;
                    }

                    if (v is Boolean && (v as Boolean?) == (this.value as Boolean?))
                    {
                        return;
                    }

                    if (v is Int32 && (v as Int32?) == (this.value as Int32?))
                    {
                        return;
                    }
                }
                // The field is stored before converting because Convert is handed the datum itself
                // and the parameter, not the new value, so the field must already hold it.
                this.value = v;
                if (this.ValueConverter != null)
                {
                    this.valueComputed = this.ValueConverter.Convert(this, this.ValueConverterParameter);
                }
                else
                {
                    this.valueComputed = this.value;
                }

                // Local time; this path leaves TimeInMsToPreviousUpdate as it was.
                this.DateTimeUpdated = System.DateTime.Now;

                // ValueChanged subscribers run before the handlers added by AddEventHandler; both
                // get this datum as sender and empty arguments.
                if (this.ValueChanged != null)
                {
                    this.ValueChanged(this, EventArgs.Empty);
                }

                if (this.eventHandler != null)
                {
                    this.eventHandler(this, EventArgs.Empty);
                }
            }
        }
        public object ValueComputed
        {
            [DebuggerStepThrough]
            get
            {
                return this.valueComputed;
            }
            set
            {
                // The comparison is by reference, so a newly boxed number equal to the old one
                // still counts as a change. A change records the gap since the previous update in
                // milliseconds, so an update 1.25 s earlier gives 1250; on a datum never updated
                // the gap is measured from DateTime.MinValue and is very large. No event is raised
                // here.
                if (this.valueComputed != value)
                {
                    this.valueComputed = value;
                    DateTime now = System.DateTime.Now;
                    this.TimeInMsToPreviousUpdate = (now - this.DateTimeUpdated).TotalMilliseconds;
                    this.DateTimeUpdated = now;
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dateTimeUpdated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? timeInMsToPreviousUpdate;

        /// <summary>
        /// The setter is protected; within the class the Value setter, SetValue with a time and
        /// FromDictionary assign it.
        /// </summary>
        public DateTime DateTimeUpdated
        {
            [DebuggerStepThrough]
            get { return dateTimeUpdated; }
            protected set { dateTimeUpdated = value; }
        }
        /// <summary>
        /// Null until the ValueComputed setter or FromDictionary sets it; CheckValid rejects a
        /// dictionary in which it is null.
        /// </summary>
        public double? TimeInMsToPreviousUpdate { get; protected set; }

        /// <summary>
        /// The update time as the data store reads and sets it; null while the datum was never
        /// updated.
        /// </summary>
        public DateTime? DateTime
        {
            get { return dateTimeUpdated == default(DateTime) ? (DateTime?)null : dateTimeUpdated; }
            // Writing here changes only the timestamp: TimeInMsToPreviousUpdate and both values
            // stay as they were, and null returns the datum to the never-updated state.
            set { dateTimeUpdated = value ?? default(DateTime); }
        }

        /// <summary>
        /// Who set the value (0: the device itself), and whether a PLC program set it; entries the
        /// device set are kept when removed by name.
        /// </summary>
        public int SourceId { get; set; }

        public bool IsProgram { get; set; }

        /// <summary>
        /// The senders that want updates even while the value is invalid.
        /// </summary>
        public List<string> UpdateOnInvalidFlags
        {
            get { return referencesUpdateOnInvalid; }
            // The getter hands out the internal list itself, so edits through it change the datum;
            // the setter copies entries into that same list rather than replacing it, and null
            // just empties it.
            set
            {
                referencesUpdateOnInvalid.Clear();
                if (value != null)
                    referencesUpdateOnInvalid.AddRange(value);
            }
        }

        /// <summary>
        /// The device (catalogue name) the datum belongs to, and the names and text forms the
        /// screens read.
        /// </summary>
        public string DeviceName { get; set; }

        public string Name => ParamName;

        /// <summary>
        /// ParamValue and ParamDataType are null while Value is null; ParamDataType is the runtime
        /// type's full name, such as System.Int16 for a short.
        /// </summary>
        public string ParamValue => Value?.ToString();

        public string ParamDataType => Value?.GetType().FullName;

        /// <summary>
        /// Tells the subscribers that the datum changed in place (value, validity or settings).
        /// </summary>
        public void Change(bool isChanged)
        {
            // With true, ValueChanged and then PropertyChanged for Value fire; the handlers added
            // by AddEventHandler are not called here.
            if (!isChanged)
                return;
            ValueChanged?.Invoke(this, EventArgs.Empty);
            NotifyPropertyChanged(nameof(Value));
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool timeoutInMsIsInitialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int timeoutInMs;

        public bool TimeoutInMsIsInitialized => true;


        /// <summary>
        /// CheckValid uses its own fixed 5000 ms limit and never reads this value.
        /// </summary>
        public int TimeoutInMs
        {
            [DebuggerStepThrough]
            get { return timeoutInMs; }
            [DebuggerStepThrough]
            set { timeoutInMs = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isValid;
        public bool IsValid
        {
            [DebuggerStepThrough]
            get { return isValid; }
            set { isValid = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool minValueIsInitialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object minValue;
        public bool MinValueIsInitialized => true;


        public object MinValue
        {
            [DebuggerStepThrough]
            get { return minValue; }
            [DebuggerStepThrough]
            set { minValue = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool minValueComputedIsInitialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object minValueComputed;
        public bool MinValueComputedIsInitialized => true;
        public object MinValueComputed
        {
            [DebuggerStepThrough]
            get { return minValueComputed; }
            [DebuggerStepThrough]
            set { minValueComputed = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool maxValueIsInitialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object maxValue;
        public bool MaxValueIsInitialized => true;
        public object MaxValue
        {
            [DebuggerStepThrough]
            get { return maxValue; }
            [DebuggerStepThrough]
            set { maxValue = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool maxValueComputedIsInitialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object maxValueComputed;
        public bool MaxValueComputedIsInitialized => true;
        public object MaxValueComputed
        {
            [DebuggerStepThrough]
            get { return maxValueComputed; }
            [DebuggerStepThrough]
            set { maxValueComputed = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool valueConverterIsInitialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IValueConverter valueConverter;
        public bool ValueConverterIsInitialized => true;
        public IValueConverter ValueConverter
        {
            [DebuggerStepThrough]
            get { return valueConverter; }
            [DebuggerStepThrough]
            set { valueConverter = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool valueConverterParameterIsInitialized;
        private object valueConverterParameter;
        public bool ValueConverterParameterIsInitialized => true;
        public object ValueConverterParameter
        {
            [DebuggerStepThrough]
            get { return valueConverterParameter; }
            [DebuggerStepThrough]
            set { valueConverterParameter = value; }
        }

        /// <summary>
        /// Backs UpdateOnInvalidFlags; SetUpdateOnInvalid adds a sender only when it is absent.
        /// </summary>
        private readonly List<string> referencesUpdateOnInvalid = new List<string>();
        /// <summary>
        /// A handler chain kept apart from ValueChanged, called only by the Value setter and
        /// CallEventHandler.
        /// </summary>
        private EventHandler eventHandler;

        public void AddEventHandler(EventHandler eventHandler)
        {
            this.eventHandler += eventHandler;
        }

        public void RemoveEventHandler(EventHandler eventHandler)
        {
            this.eventHandler -= eventHandler;
        }

        /// <summary>
        /// Returns false only when no handler is attached, true after calling them.
        /// </summary>
        public bool CallEventHandler(object sender, EventArgs e)
        {
            // Copying the delegate first means a RemoveEventHandler on another thread between the
            // null check and the call cannot leave null to invoke. The caller's sender is passed
            // on, but e is replaced by EventArgs.Empty.
            var handler = this.eventHandler;
            if (handler == null)
            {
                return false;
            }

            handler(sender, EventArgs.Empty);
            return true;
        }

        public override string ToString()
        {
            return "ParamGroup: " + ParamGroup + " Pin-Assignment: " + PinAssignment + " ParamType:" + ParamType + " Channel: " + Channel + " ParamName: " + ParamName + " UpdateOnInvalid: " + UpdateOnInvalid +
            "  Address: " + Address + " Value: " + Value + " ValueComputed: " + ValueComputed + " DateTimeUpdated: " + DateTimeUpdated + " TimeInMsToPreviousUpdate: " + TimeInMsToPreviousUpdate +
            " TimeoutInMs: " + TimeoutInMs +
            " Valid: " + IsValid + " MinValue: " + MinValue + " MinValueComputed: " + MinValueComputed + " MaxValue: " + MaxValue + " MaxValueComputed: " + MaxValueComputed + " ValueConverter: " + ValueConverter + 
            " ValueConverterParameter: " + ValueConverterParameter + "";
        }

        /// <summary>
        /// Only these six runtime fields are written; names, limits, converter and settings are
        /// left out, so FromDictionary yields a datum without them.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> map = new Dictionary<string, object>();
            map.Put("Value", this.Value);
            map.Put("ValueComputed", this.ValueComputed);
            map.Put("DateTimeUpdated", this.DateTimeUpdated);
            map.Put("TimeInMsToPreviousUpdate", this.TimeInMsToPreviousUpdate);
            map.Put("MinValueComputed", this.MinValueComputed);
            map.Put("MaxValueComputed", this.MaxValueComputed);
            return map;
        }

        public static DeviceDatum FromDictionary(Dictionary<string, object> dict)
        {
            DeviceDatum devicedatum = new DeviceDatum();

            // Missing keys and null entries leave the fresh datum's defaults. Value goes through
            // its setter, so with no converter ValueComputed becomes the same object and
            // DateTimeUpdated becomes now; the entries read below then overwrite both.
            if (dict.ContainsKey("Value"))
            {
                Object value = dict.Get("Value");
                if (value != null)
                {
                    devicedatum.Value = value;
                }
            }
            if (dict.ContainsKey("ValueComputed"))
            {
                Object value = dict.Get("ValueComputed");
                if (value != null)
                {
                    devicedatum.ValueComputed = value;
                }
            }
            // The timestamp entries are applied last so the stored times win over those the
            // setters just wrote. Each must hold a DateTime or Double respectively, or null,
            // otherwise the cast throws InvalidCastException.
            if (dict.ContainsKey("DateTimeUpdated"))
            {
                DateTime? dateTimeUpdated = (DateTime?)dict.Get("DateTimeUpdated");
                if (dateTimeUpdated != null)
                {
                    devicedatum.DateTimeUpdated = dateTimeUpdated.Value;
                }
            }
            if (dict.ContainsKey("TimeInMsToPreviousUpdate"))
            {
                Double? timeInMsToPreviousUpdate = (Double?)dict.Get("TimeInMsToPreviousUpdate");
                if (timeInMsToPreviousUpdate != null)
                {
                    devicedatum.TimeInMsToPreviousUpdate = timeInMsToPreviousUpdate;
                }
            }
            if (dict.ContainsKey("MinValueComputed"))
            {
                Object minValueComputed = dict.Get("MinValueComputed");
                if (minValueComputed != null)
                {
                    devicedatum.MinValueComputed = minValueComputed;
                }
            }
            if (dict.ContainsKey("MaxValueComputed"))
            {
                Object maxValueComputed = dict.Get("MaxValueComputed");
                if (maxValueComputed != null)
                {
                    devicedatum.MaxValueComputed = maxValueComputed;
                }
            }
            return devicedatum;
        }


        /// <summary>
        /// The single UpdateOnInvalid flag takes the last call's value, while the list tracks
        /// senders: A true, B true, then A false leaves the flag false and the list holding only B.
        /// Removing first and adding only when absent keeps each sender in at most once; a null
        /// sender changes only the flag.
        /// </summary>
        public void SetUpdateOnInvalid(string sender, bool updateOnInvalid)
        {
            this.UpdateOnInvalid = updateOnInvalid;
            this.referencesUpdateOnInvalid.Remove(sender);
            if (updateOnInvalid)
            {
                if ((sender != null) && !referencesUpdateOnInvalid.Contains(sender))
                {
                    referencesUpdateOnInvalid.Add(sender);
                }
            }
        }

        /// <summary>
        /// Stores the value and the given time without raising any event and without touching
        /// TimeInMsToPreviousUpdate. The early return needs both the value comparison, made through
        /// Int16?, and the timestamp to match.
        /// </summary>
        public void SetValue(object value, DateTime dateTime)
        {
            object v = value;
            if (
                    (v as Int16?) == (this.value as Int16?) &&
                    this.DateTimeUpdated.Equals(dateTime)
                )
            {
                return;
            }
            // As in the Value setter, the field is stored before Convert because the converter is
            // handed the datum itself.
            this.value = v;
            if (this.ValueConverter != null)
            {
                this.valueComputed = this.ValueConverter.Convert(this, this.ValueConverterParameter);
            }
            else
            {
                this.valueComputed = this.value;
            }

            this.DateTimeUpdated = dateTime;

        }

        /// <summary>
        /// Sets the value as read now and tells the subscribers; true when it was taken.
        /// </summary>
        public bool SetValue(object value)
        {
            Value = value;
            return true;
        }

        public object GetValue() => Value;

        /// <summary>
        /// Entries are checked in order Value, DateTimeUpdated, TimeInMsToPreviousUpdate, and the
        /// first null gives false; the last two must hold a DateTime and a Double, or the cast
        /// throws.
        /// </summary>
        public static bool CheckValid(Dictionary<string, object> dict)
        {
            Object value = dict.Get("Value");
            if (value == null)
            {
                return false;
            }
            DateTime? dateTimeUpdated = (DateTime?)dict.Get("DateTimeUpdated");
            if (dateTimeUpdated == null)
            {
                return false;
            }
            Double? timeInMsToPreviousUpdate = (Double?)dict.Get("TimeInMsToPreviousUpdate");
            if (timeInMsToPreviousUpdate == null)
            {
                return false;
            }
            // The limit is exclusive: a gap of exactly 5000 passes and 5000.1 fails.
            if (timeInMsToPreviousUpdate > 5000)
            {
                Only<AssignmentWarning>.Times(5).Do(() =>
                {
                    log.Warn("Parameter " + value + " " + "Timeinms " + timeInMsToPreviousUpdate + " " + "ms since last successful update exceed Timeout " + 5000);
                });
                return false;
            }
            return true;
        }
        /// <summary>
        /// Unlike the other raises, passes PropertyValueEventArgs carrying the property name and
        /// this datum, which a handler can recover by casting e.
        /// </summary>
        private void PublishValueChanged(String propertyname)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new PropertyValueEventArgs<DeviceDatum>(propertyname, this));
            }
        }

        /// <summary>
        /// Looks up the DeviceParameter whose Name equals paramname in the shared DeviceConverters
        /// instance and copies each property listed in its Info onto this datum by the same name.
        /// Every listed name must match a public property of DeviceDatum and have a type that
        /// property accepts, or the reflection call fails. Missing parameter lists or no match
        /// leave the datum unchanged.
        /// </summary>
        void SetProperties(string paramname)
        {
            DeviceConverters plvcDeviceConverters = GetPlvcDeviceConverters();
            if (plvcDeviceConverters.DeviceParameters == null)
            {
                return;
            }

            DeviceParameter p = plvcDeviceConverters.DeviceParameters.FirstOrDefault(el => el.Name == paramname);
            if (p == null)
            {
                return;
            }
            foreach (PropertyInfo pi in p.Info)
            {
                object val = pi.GetValue(p);
                this.GetType().GetProperty(pi.Name).SetValue(this, val);
            }
        }
        private DeviceConverters GetPlvcDeviceConverters()
        {
            return DeviceConverters.Instance;
        }

        /// <summary>
        /// Judges the value the caller passes, not the stored one: this method against MinValue and
        /// MaxValue, CheckRangeValueComputed against the computed limits.
        /// </summary>
        public bool? CheckRangeValue(Object value)
        {
            return CheckRange(value, this.MinValue, this.MaxValue);
        }

        public bool? CheckRangeValueComputed(Object valueComputed)
        {
            return CheckRange(valueComputed, this.MinValueComputed, this.MaxValueComputed);
        }

        private bool? CheckRange(Object val, Object min, Object max)
        {
            // A null value counts as in range.
            if (val == null)
            {
                return true;
            }
            // Only an exact boxed Int16 takes this path; a missing limit becomes the type's
            // extreme, so (short)120 with no MinValue and MaxValue (short)100 checks -32768..100
            // and gives false.
            if (val.GetType() == typeof(Int16))
            {
                Int16? valueShort = (Int16?)val;
                if (min == null)
                {
                    min = Int16.MinValue;
                }
                if (max == null)
                {
                    max = Int16.MaxValue;
                }
                // With an Int16 value the limits must be boxed Int16 or null; an Int32 limit makes
                // this unboxing cast throw InvalidCastException.
                Int16? minValueShort = (Int16?)min;
                Int16? maxValueShort = (Int16?)max;
                return CheckRangeByShort((short)valueShort, (short)minValueShort, (short)maxValueShort);
            }
            // The same for Double: 2.5 with MinValue 0.0 and no MaxValue checks
            // 0.0..Double.MaxValue and gives true; the limits must then be boxed Double.
            if (val.GetType() == typeof(Double))
            {
                double? valueDouble = (double?)val;
                if (min == null)
                {
                    min = Double.MinValue;
                }
                if (max == null)
                {
                    max = Double.MaxValue;
                }
                double? minValueDouble = (double?)min;
                double? maxValueDouble = (double?)max;
                return CheckRangeByDouble((double)valueDouble, (double)minValueDouble, (double)maxValueDouble);
            }

            // Any other type, Int32 included, gives null: the range is not judged.
            return null;
        }

        /// <summary>
        /// Both limits are inclusive, so 100 within 0..100 gives true.
        /// </summary>
        private bool? CheckRangeByShort(short value, short minValue, short maxValue)
        {
            return value >= minValue && value <= maxValue;
        }

        private bool? CheckRangeByDouble(double value, double minValue, double maxValue)
        {
            return value >= minValue && value <= maxValue;
        }
    }
}
