/*
 * Requires GetParameter to return string keys with untyped values, so callers must cast each
 * value.
 */
using System.Collections.Generic;

namespace LANRITRO.UI.Interfaces
{
    public interface IHasGetParameter
    {
        Dictionary<string, object> GetParameter();
    }
}
