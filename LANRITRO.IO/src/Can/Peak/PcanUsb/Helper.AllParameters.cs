using System.Collections.Generic;
using System.Linq;
using CanApi2;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public partial class Helper
    {
        /// <summary>
        /// Every parameter, 1 to maximum, of every hardware, client or net (by the type of
        /// request), as handle to parameter to value; parameters the driver refuses are left out.
        /// </summary>
        private static Dictionary<int, Dictionary<int, object>> GetParameterAll(int type, ushort maximum)
        {
            IEnumerable<byte> handles =
                type == CanApiAPI.GETHARDWAREPARAMETER ? GetHardwareHandles() ?? new List<byte>() :
                type == CanApiAPI.GETCLIENTPARAMETER ? CanApiAPI.ActiveClients.Keys :
                (IEnumerable<byte>)CanApiAPI.GetHardwareHandlesForNetHandles().Keys;
            return handles.ToDictionary(p => (int)p, p => GetDriverAndOthers(type, maximum, p));
        }

        /// <summary>
        /// The driver's own parameters (handle 0).
        /// </summary>
        private static Dictionary<int, object> GetDriverAndOthers(int type, ushort maximum)
        {
            return GetDriverAndOthers(type, maximum, 0);
        }

        private static Dictionary<int, object> GetDriverAndOthers(int type, ushort maximum, byte handle)
        {
            var result = new Dictionary<int, object>();
            for (ushort parameter = 1; parameter <= maximum; parameter++)
            {
                var value = GetParameter(type, handle, parameter);
                if (value != null)
                    result[parameter] = value.Value;
            }
            return result;
        }
    }
}
