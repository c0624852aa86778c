/*
 * Keeps named entries in a bindable list: Set updates or adds one by Name, and Sort orders them by
 * Index, then by FriendlyName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LANRITRO.UI.Devices.Plvc.DeviceInfo
{
    public class Data : BindingList<Datum>
    {
        public void Set(string name, string friendlyname, object value, uint index)
        {
            Datum result = this.FirstOrDefault(p => (p.Name == name));
            // A found entry keeps its Index and place; a new one is appended at 0xFFFFFFFF, else
            // inserted at that index, which must not exceed Count.
            uint itemIndex = result?.Index ?? index;
            if (result == null)
            {
                result = new Datum { Name = name, Index = itemIndex };
                if (itemIndex == 0xFFFFFFFF) { Add(result); }
                else { Insert((int)itemIndex, result); }
            }
            result.FriendlyName = friendlyname;
            result.Value = value;
        }
        public void Sort() { ((List<DeviceInfo.Datum>)Items).Sort((p, q) => p.Index == q.Index ? string.Compare(p.FriendlyName, q.FriendlyName) : p.Index.CompareTo(q.Index)); }
    }
}
