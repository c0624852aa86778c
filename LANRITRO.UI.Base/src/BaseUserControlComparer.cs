using System.Collections.Generic;

namespace LANRITRO.UI
{
    /// <summary>
    /// BaseUserControlComparer
    /// </summary>
    public class BaseUserControlComparer : IComparer<BaseUserControl>
    {
        /// <summary>
        /// Compare
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(BaseUserControl x, BaseUserControl y)
        {
            // Zero for every pair means a sort with this comparer gives no defined order between
            // controls.
            return 0;
        }
    }
}
