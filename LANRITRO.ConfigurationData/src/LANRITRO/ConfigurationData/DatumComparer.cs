/*
 * Orders entries by Type, then Id, then Value, using culture-sensitive string comparison.
 */
using System;
using System.Collections.Generic;

namespace LANRITRO.ConfigurationData
{
    public class DatumComparer : IComparer<Datum>
    {
        public int Compare(Datum x, Datum y)
        {
            int val = x.Type.CompareTo(y.Type);
            if (val != 0) return val;
            val = x.Id.CompareTo(y.Id);
            if (val != 0) return val;
            return x.Value.CompareTo(y.Value);
        }

    }

}
