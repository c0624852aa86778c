/*
 * Requires GetParameterForComparison, returning a string-to-object dictionary whose values callers
 * must cast.
 */
using System.Collections.Generic;

namespace LANRITRO.UI.Interfaces
{
    public interface IHasGetParameterForComparison
    {
        Dictionary<string, object> GetParameterForComparison();
    }
}
