using System;

namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// A catalogue table that does not fit together, e.g. a parameter naming a group that no
    /// table holds.
    /// </summary>
    public class ParameterException : Exception
    {
        public ParameterException(string message)
            : base(message)
        {
        }
    }
}
