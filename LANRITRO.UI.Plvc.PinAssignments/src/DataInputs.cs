/*
 * A collection of parameter inputs with helpers that find one input and read or write its device
 * data. Each helper takes only the first match and reports a miss with false or null instead of
 * throwing. SetDeviceDatumData and SetFriendlyName match on the input's ParamName. The others
 * match either on DeviceDatum.Name or on the simple class name of the DeviceDatum's runtime type,
 * and skip inputs that have no DeviceDatum.
 */
using LANRITRO.Devices.Plvc.Parameters;
using System.Collections.ObjectModel;
using System.Linq;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    public class DataInputs : ObservableCollection<DataInputBase>
    {
        /// <summary>
        /// Stores what the device reported on the input itself, leaving DeviceDatum untouched.
        /// Returns true whenever an input with that ParamName exists.
        /// </summary>
        public bool SetDeviceDatumData(string paramname, object value, object valuecomputed, bool? isvalid)
        {
            bool result = false;

            // Shows what the device sent in the control of the parameter.
            var datuminput = this.FirstOrDefault(x => x.ParamName == paramname);
            if (datuminput != null)
            {
                datuminput.ValueComputedReadFromDevice = valuecomputed;
                // A null isvalid counts as invalid.
                datuminput.ValueComputedReadFromDeviceIsValid = isvalid == true;
                result = true;
            }
            return (result);
        }
        public bool SetFriendlyName(string paramname, string friendlyname)
        {
            bool result = false;

            var datuminput = this.FirstOrDefault(x => x.ParamName == paramname);
            if (datuminput != null)
            {
                // Returns false and changes nothing when no input has this ParamName.
                datuminput.DisplayName = friendlyname;
                result = true;
            }
            return (result);
        }
        public bool SetDeviceDatumValueByParamName(string paramname, object value)
        {
            bool result = false;

            var datuminput = this.FirstOrDefault(x => x.DeviceDatum != null && x.DeviceDatum.Name == paramname);
            if (datuminput != null)
            {
                // The result is whatever DeviceDatum.SetValue reports, so a found input can still
                // return false.
                result = datuminput.DeviceDatum.SetValue(value);
            }
            return (result);
        }
        public bool SetDeviceDatumValueByParamType(string paramtype, object value)
        {
            bool result = false;

            // GetType().Name has no namespace, so any class with that name matches. If several
            // inputs qualify, the first in collection order is used.
            var datuminput = this.FirstOrDefault(x => x.DeviceDatum != null && x.DeviceDatum.GetType().Name == paramtype);
            if (datuminput != null)
            {
                result = datuminput.DeviceDatum.SetValue(value);
            }
            return (result);
        }
        public bool SetValueComputedEnteredByUserByParamName(string paramname, object value)
        {
            bool result = false;

            var datuminput = this.FirstOrDefault(x => x.DeviceDatum != null && x.DeviceDatum.Name == paramname);
            if (datuminput != null)
            {
                // Sets the user-entered value on the input, not on DeviceDatum. True only means
                // the input was found.
                datuminput.ValueComputedEnteredByUser = value;
                result = true;
            }
            return (result);
        }
        public bool SetValueComputedEnteredByUserByParamType(string paramtype, object value)
        {
            bool result = false;

            var datuminput = this.FirstOrDefault(x => x.DeviceDatum != null && x.DeviceDatum.GetType().Name == paramtype);
            if (datuminput != null)
            {
                datuminput.ValueComputedEnteredByUser = value;
                result = true;
            }
            return (result);
        }
        public object GetDeviceDatumValueByParamName(string paramname)
        {
            object result = null;

            var datuminput = this.FirstOrDefault(x => x.DeviceDatum != null && x.DeviceDatum.Name == paramname);
            if (datuminput != null)
            {
                // A null result cannot tell "no input found" from a datum whose GetValue returned
                // null.
                result = datuminput.DeviceDatum.GetValue();
            }
            return (result);
        }
        public object GetDeviceDatumValueByParamType(string paramtype)
        {
            object result = null;

            var datuminput = this.FirstOrDefault(x => x.DeviceDatum != null && x.DeviceDatum.GetType().Name == paramtype);
            if (datuminput != null)
            {
                result = datuminput.DeviceDatum.GetValue();
            }
            return (result);
        }
        public object GetDeviceDatumValueComputedByParamName(string paramname)
        {
            // The null-conditional operator yields null when no input matches.
            return (this.FirstOrDefault(x => x.DeviceDatum != null && x.DeviceDatum.Name == paramname)?.DeviceDatum.ValueComputed);
        }
        public object GetDeviceDatumValueComputedByParamType(string paramtype)
        {
            return (this.FirstOrDefault(x => x.DeviceDatum != null && x.DeviceDatum.GetType().Name == paramtype)?.DeviceDatum.ValueComputed);
        }
    }
}
