/*
 * Wraps CanApiAPI driver calls to list hardware, nets and clients, map between their handles,
 * convert baud rates and create nets. Nothing is cached here: each lookup queries the driver
 * again, so two calls can see different results if nets change in between. New nets follow one
 * pattern: GetFreeNetHandle picks the lowest unused handle from PCAN_USBBUS1 upward and CreateNet
 * binds it to hardware, after which the driver's maps are scanned to find the net again. Most
 * failures come back as sentinel values rather than exceptions: the illegal handle, 0, an empty
 * string, -1 or null, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CanApi2;
using log4net;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public partial class Helper
    {
        private static readonly Type thisType = typeof(Helper);
        /// <summary>
        /// Only GetDriverParam and GetFirmwareVersion write to this logger, each with a warning on
        /// a failed driver call.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(thisType);

        /// <summary>
        /// The name map decides which hardware is listed; device number and firmware are filled in
        /// only when their maps have the same handle, so otherwise they stay 0 and null.
        /// ChannelCondition and Start keep their default values.
        /// </summary>
        public static List<HardwareInfo> GetHardwareInfos()
        {
            List<HardwareInfo> hardwareInfos = new List<HardwareInfo>();
            Dictionary<byte, string> hardwareHandleAndHardwareName = CanApiAPI.GetHardwareHandleAndHardwareName();
            Dictionary<byte, string> hardwareHandleAndFirmwareVersion = CanApiAPI.GetHardwareHandleAndFirmwareVersion();
            Dictionary<byte, byte> hardwareHandleAndDeviceNumber = CanApiAPI.GetHardwareHandleAndDeviceNumber();
            foreach (var item in hardwareHandleAndHardwareName)
            {
                HardwareInfo info = new HardwareInfo
                {
                    Handle = item.Key,
                    Name = item.Value
                };
                if (hardwareHandleAndDeviceNumber.ContainsKey(item.Key))
                {
                    info.DeviceNumber = hardwareHandleAndDeviceNumber[item.Key];
                }
                if (hardwareHandleAndFirmwareVersion.ContainsKey(item.Key))
                {
                    info.FirmwareVersion = hardwareHandleAndFirmwareVersion[item.Key];
                }
                hardwareInfos.Add(info);
            }
            return hardwareInfos;
        }

        /// <summary>
        /// Returns an empty map when the driver reports nothing. Add throws if two entries share a
        /// LineHandle.
        /// </summary>
        private static Dictionary<byte, string> GetNetHandleAndNetName()
        {
            Dictionary<byte, string> result = new Dictionary<byte, string>();
            TCANLineInfo netinfos = CanApiAPI.GetNetHandleAndNetName();
            if (netinfos != null && netinfos.Value != null)
            {
                foreach (var netinfo in netinfos.Value)
                {
                    result.Add(netinfo.LineHandle, netinfo.LineName);
                }
            }
            return result;
        }

        /// <summary>
        /// Inverse of GetBaudRatePeak over the same five codes; for example 0x011C gives
        /// Baud_250KBit_Dezimal. A null or unlisted code gives 0.
        /// </summary>
        public static int GetBaudRateAbsolute(int? peakbaudRate)
        {
            switch (peakbaudRate)
            {
                case 0x0014:
                    return BaudRates.Baud_1MBit_Dezimal;
                case 0x001C:
                    return BaudRates.Baud_500KBit_Dezimal;
                case 0x011C:
                    return BaudRates.Baud_250KBit_Dezimal;
                case 0x411C:
                    return BaudRates.Baud_125KBit_Dezimal;
                case 0x811C:
                    return BaudRates.Baud_50KBit_Dezimal;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Any rate other than the five BaudRates constants gives 0x0000, so a round trip through
        /// GetBaudRateAbsolute gives 0 for it.
        /// </summary>
        public static ushort GetBaudRatePeak(int baudRate)
        {
            switch (baudRate)
            {
                case BaudRates.Baud_1MBit_Dezimal:
                    return 0x0014;
                case BaudRates.Baud_500KBit_Dezimal:
                    return 0x001C;
                case BaudRates.Baud_250KBit_Dezimal:
                    return 0x011C;
                case BaudRates.Baud_125KBit_Dezimal:
                    return 0x411C;
                case BaudRates.Baud_50KBit_Dezimal:
                    return 0x811C;
                default:
                    return 0x0000;
            }
        }

        /// <summary>
        /// A null rate is looked up as 0.
        /// </summary>
        public static ushort GetBaudRatePeak(int? baudRate)
        {
            return GetBaudRatePeak(baudRate ?? 0);
        }

        /// <summary>
        /// Gives 0 both when the driver map is null and when the net is not in it, so callers
        /// cannot tell those cases apart.
        /// </summary>
        public static int GetBaudRate(byte netHandle)
        {
            // Checks if the Net is currently active
            Dictionary<byte, int> activenets = CanApiAPI.GetActiveBaudrateForNetHandle();
            if (activenets != null)
            {
                if (activenets.ContainsKey(netHandle))
                {
                    return activenets[netHandle];
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Each call queries the net list again; an unknown handle gives an empty string.
        /// </summary>
        public static string GetNetName(byte netHandle)
        {
            Dictionary<byte, string> netNameAndNetHandle = GetNetHandleAndNetName();
            if (netNameAndNetHandle != null && netNameAndNetHandle.ContainsKey(netHandle))
            {
                return netNameAndNetHandle[netHandle];
            }
            else
            {
                return "";
            }
        }

        public static string GetDiagnostic()
        {
            return CanApiAPI.GetDiagnostic();
        }

        public static bool RemoveNet(byte netHandle)
        {
            return CanApiAPI.RemoveNet(netHandle);
        }

        public static bool ResetHardware(byte hardwareHandle)
        {
            return CanApiAPI.ResetHardware(hardwareHandle);
        }

        public static Dictionary<byte, string> GetHardwareHandleAndHardwareName()
        {
            return CanApiAPI.GetHardwareHandleAndHardwareName();
        }

        /// <summary>
        /// Gives an empty string when the handle is unknown or the driver map is null.
        /// </summary>
        public static string GetHardwareName(byte hardwareHandle)
        {
            Dictionary<byte, string> hwhandlename = GetHardwareHandleAndHardwareName();
            if (hwhandlename == null || !hwhandlename.ContainsKey(hardwareHandle))
            {
                return "";
            }
            return hwhandlename[hardwareHandle];
        }

        /// <summary>
        /// Unlike most lookups here, this returns null rather than an empty list when the driver
        /// map is null.
        /// </summary>
        public static List<byte> GetHardwareHandles()
        {
            Dictionary<byte, string> names = CanApiAPI.GetHardwareHandleAndHardwareName();
            if (names != null)
            {
                return new List<byte>(names.Keys);
            }
            else
            {
                return null;
            }
        }

        public static Dictionary<byte, byte> GetHardwareHandleAndDeviceNumber()
        {
            return CanApiAPI.GetHardwareHandleAndDeviceNumber();
        }

        /// <summary>
        /// Device number 0 and "not found" both come back as 0.
        /// </summary>
        public static byte GetDeviceNumber(byte devicehandle)
        {
            Dictionary<byte, byte> deviceNumbers = GetHardwareHandleAndDeviceNumber();
            if (deviceNumbers != null && deviceNumbers.ContainsKey(devicehandle))
            {
                return deviceNumbers[devicehandle];
            }
            else
            {
                return 0;
            }
        }

        public static Dictionary<byte, string> GetHardwareHandleAndFirmwareVersion()
        {
            return CanApiAPI.GetHardwareHandleAndFirmwareVersion();
        }

        /// <summary>
        /// Gives the first hardware handle whose device number matches, in dictionary enumeration
        /// order. It returns int so that -1 can mean "none found" or "no driver map".
        /// </summary>
        public static int GetHardwareHandleForDeviceNumber(int deviceNumber)
        {
            Dictionary<byte, byte> handleAndDevicenumber = CanApiAPI.GetHardwareHandleAndDeviceNumber();
            if (handleAndDevicenumber == null)
            {
                return -1;
            }
            foreach (var item in handleAndDevicenumber)
            {
                if (item.Value == deviceNumber)
                {
                    return item.Key;
                }
            }
            return -1;
        }

        /// <summary>
        /// Only ids in the integer list are queried. Any other id gives -1 without a driver call,
        /// while null means the driver call itself failed.
        /// </summary>
        public static int? GetHardwareParameter(byte handle, ushort parameter)
        {
            if (GetHardwareParameterIdsThatReturnInteger().Contains(parameter))
            {
                return GetParameter(CanApiAPI.GETHARDWAREPARAMETER, handle, parameter);
            }
            return -1;
        }

        public static int? GetClientParameter(byte handle, ushort parameter)
        {
            return GetParameter(CanApiAPI.GETCLIENTPARAMETER, handle, parameter);
        }

        public static int? GetNetParameter(byte handle, ushort parameter)
        {
            return GetParameter(CanApiAPI.GETNETPARAMETER, handle, parameter);
        }

        /// <summary>
        /// Value starts at 0 and is read from param after the call, so the result is whatever
        /// Parameters left there on an OK status. Any other status gives null.
        /// </summary>
        private static int? GetParameter(int type, byte handle, ushort parameter)
        {
            TCANParameter param = new TCANParameter
            {
                Type = type,
                Handle = handle,
                Parameter = parameter,
                Value = 0
            };
            if (CanApiAPI.Parameters(param) == TPCANStatus.PCAN_ERROR_OK)
            {
                return param.Value;
            }
            return null;
        }

        /// <summary>
        /// A new list is built on each call, and Contains searches it linearly.
        /// </summary>
        private static List<ushort> GetHardwareParameterIdsThatReturnInteger()
        {
            return new List<ushort>
            {
                CanApiAPI.HWP_DEVICENUMBER,
                CanApiAPI.HWP_IDENTIFY,
                CanApiAPI.HWP_DEVICEID,
                CanApiAPI.HWP_IP_ADDRESS_LAST_USED,
                CanApiAPI.HWP_NETPORT_USED_CONNECT_CONTROLLER1,
                CanApiAPI.HWP_NETPORT_USED_LISTEN_CONTROLLER1,
                CanApiAPI.HWP_NETPORT_USED_CONNECT_CONTROLLER2,
                CanApiAPI.HWP_NETPORT_USED_LISTEN_CONTROLLER2,
                CanApiAPI.HWP_BRIDGE_FUNCTIONS,
                CanApiAPI.HWP2_CHANNEL,
                CanApiAPI.HWP2_TIME_TO_LIVE,
                CanApiAPI.FEAT_FLAGS,
                CanApiAPI.FEAT_FLAGS_EX,
                CanApiAPI.HWP_JOYSTICKMODE,
                CanApiAPI.HWP_HARDWARETYPE
            };
        }

        private static List<ushort> GetHardwareParameterIdsThatReturnString()
        {
            return new List<ushort>
            {
                CanApiAPI.DEVICENAME,
                CanApiAPI.HWP_FIRMWAREVERSION
            };
        }

        /// <summary>
        /// Passes the hardware query type and HWP_MAXIMUM as the upper parameter id.
        /// </summary>
        public static Dictionary<int, Dictionary<int, object>> GetHardwareParameterAll()
        {
            return GetParameterAll(CanApiAPI.GETHARDWAREPARAMETER, CanApiAPI.HWP_MAXIMUM);
        }

        /// <summary>
        /// Same pattern with the client query type and PARAMETER_MAXIMUM.
        /// </summary>
        public static Dictionary<int, Dictionary<int, object>> GetClientParameterAll()
        {
            return GetParameterAll(CanApiAPI.GETCLIENTPARAMETER, CanApiAPI.PARAMETER_MAXIMUM);
        }

        /// <summary>
        /// Driver parameters come back as one flat map rather than a map per handle.
        /// </summary>
        public static Dictionary<int, object> GetDriverParameterAll()
        {
            return GetDriverAndOthers(CanApiAPI.GETDRIVERPARAMETER, CanApiAPI.PARAMETER_MAXIMUM);
        }

        /// <summary>
        /// Same pattern with the net query type and NETP_MAXIMUM.
        /// </summary>
        public static Dictionary<int, Dictionary<int, object>> GetNetParameterAll()
        {
            return GetParameterAll(CanApiAPI.GETNETPARAMETER, CanApiAPI.NETP_MAXIMUM);
        }

        /// <summary>
        /// Named nets are added first, then nets known only from ActiveClients, whose values are
        /// read as net handles. Each entry queries the driver again through
        /// GetHardwareHandleForNetHandle, and a net without hardware maps to the illegal handle.
        /// </summary>
        public static Dictionary<byte, byte> GetHardwareHandlesForNetHandles()
        {
            Dictionary<byte, byte> result = new Dictionary<byte, byte>();
            Dictionary<byte, string> netIdAndNetName = GetNetHandleAndNetName();
            if (netIdAndNetName != null)
            {
                foreach (var item in netIdAndNetName)
                {
                    result[item.Key] = GetHardwareHandleForNetHandle(item.Key);
                }
            }
            foreach (var kvp in CanApiAPI.ActiveClients)
            {
                if (!result.ContainsKey(kvp.Value))
                {
                    result[kvp.Value] = GetHardwareHandleForNetHandle(kvp.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// ContainsValue compares strings exactly, so the name must match in case as well.
        /// </summary>
        private static bool NetNameExists(string netname)
        {
            Dictionary<byte, string> netNameAndNetHandle = GetNetHandleAndNetName();
            if (netNameAndNetHandle == null)
            {
                return false;
            }
            return netNameAndNetHandle.ContainsValue(netname);
        }

        /// <summary>
        /// Starts at PCAN_USBBUS1 and counts up past taken handles; with PCAN_USBBUS1 and the next
        /// handle taken, it returns PCAN_USBBUS1 + 2. Only handles in the named net list count as
        /// taken. The byte increment is unchecked and wraps from 255 to 0.
        /// </summary>
        private static byte GetFreeNetHandle()
        {
            byte nethandle = CanApiAPI.PCAN_USBBUS1;
            Dictionary<byte, string> result = GetNetHandleAndNetName();
            if (result == null)
            {
                return nethandle;
            }
            while (result.ContainsKey(nethandle))
            {
                nethandle++;
            }
            return nethandle;
        }

        /// <summary>
        /// Looks up the hardware for the device number, takes a free net handle and creates a
        /// standard-message net there. The new handle is returned on an OK status and null
        /// otherwise.
        /// </summary>
        public static byte? GetNetHandle(byte deviceNumber, ushort baudrate)
        {
            byte hardwareHandle = (byte)GetHardwareHandleForDeviceNumber(deviceNumber);
            byte net = GetFreeNetHandle();

            if (CanApiAPI.CreateNet(net, hardwareHandle, deviceNumber, baudrate, CanApiAPI.MSGTYPE_STANDARD) == TPCANStatus.PCAN_ERROR_OK)
            {
                return net;
            }

            return null;
        }

        /// <summary>
        /// A net the driver does not map to hardware gives PCAN_OBJECT_ILLEGAL_HANDLE.
        /// </summary>
        public static byte GetHardwareHandleForNetHandle(byte nethandle)
        {
            Dictionary<byte, byte> handles = CanApiAPI.GetHardwareHandlesForNetHandles();
            if (handles != null && handles.ContainsKey(nethandle))
            {
                return handles[nethandle];
            }
            else
            {
                return CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE;
            }
        }

        /// <summary>
        /// A reverse scan of GetHardwareHandlesForNetHandles, so nets known only through
        /// ActiveClients are included too.
        /// </summary>
        public static List<byte> GetNetHandlesForHardwareHandle(byte hardwareHandle)
        {
            List<byte> nethandles = new List<byte>();
            Dictionary<byte, byte> result = GetHardwareHandlesForNetHandles();
            if (result == null)
            {
                return nethandles;
            }
            foreach (var item in result)
            {
                if (item.Value == hardwareHandle)
                {
                    nethandles.Add(item.Key);
                }
            }
            return nethandles;
        }

        /// <summary>
        /// Pair.First is compared with the hardware handle and Second with the rate. Unlike the
        /// overload above, a null driver map gives null here, not an empty list.
        /// </summary>
        public static List<byte> GetNetHandlesForHardwareHandle(byte hardwareHandle, int baudRate)
        {
            List<byte> nethandles = new List<byte>();
            Dictionary<byte, Pair<byte, int>> handles = CanApiAPI.GetHardwareAndBaudrateForNetHandle();
            if (handles == null)
            {
                return null;
            }
            foreach (var item in handles)
            {
                if (item.Value.First == hardwareHandle && item.Value.Second == baudRate)
                {
                    nethandles.Add(item.Key);
                }
            }
            return nethandles;
        }

        /// <summary>
        /// Counts matches: {1:5, 2:5} with device number 5 gives 2 and so false. A number found
        /// once, or not at all, gives true. A null driver map gives false.
        /// </summary>
        public static bool HardwareDeviceNumberIsUnique(int deviceNumber)
        {
            Dictionary<byte, byte> result = CanApiAPI.GetHardwareHandleAndDeviceNumber();
            if (result == null)
            {
                return false;
            }
            int count = 0;
            foreach (var item in result)
            {
                if (item.Value == deviceNumber)
                {
                    count++;
                }
            }
            if (count > 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects the net handle of each ActiveClients entry whose key equals clientHandle.
        /// </summary>
        public static List<byte> GetNetHandlesForClientHandle(byte clientHandle)
        {
            List<byte> nethandles = new List<byte>();
            if (CanApiAPI.ActiveClients == null)
            {
                return nethandles;
            }
            foreach (var kvp in CanApiAPI.ActiveClients)
            {
                if (kvp.Key == clientHandle)
                {
                    nethandles.Add(kvp.Value);
                }
            }
            return nethandles;
        }

        /// <summary>
        /// Copies every net handle held by active clients; a net shared by several clients appears
        /// once per client.
        /// </summary>
        public static List<byte> GetNetHandlesForClientHandles()
        {
            return new List<byte>(CanApiAPI.ActiveClients.Values);
        }

        /// <summary>
        /// The absolute rate is turned into the driver code first. The result is the delegate's
        /// handle, which is the illegal handle when no matching net exists and none could be
        /// created.
        /// </summary>
        public static byte GetNetHandleActiveForHardwareHandle(byte hardwareHandle, int baudRate)
        {
            // Checks if the correct baudrate is already active
            byte? activenets = GetActiveConnectionOrSetNewConnectionWithHardwareHandle(hardwareHandle, GetBaudRatePeak(baudRate));
            if (activenets == null)
            {
                return CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE;
            }
            else
            {
                return activenets.Value;
            }
        }

        /// <summary>
        /// Gives the rate of the first net found on this hardware, in enumeration order, or null
        /// when there is none.
        /// </summary>
        public static int? GetActiveBaudrateForHardwareHandle(byte hardwareHandle)
        {
            Dictionary<byte, Pair<byte, int>> activehws = CanApiAPI.GetHardwareAndBaudrateForNetHandle();
            if (activehws == null)
            {
                return null;
            }
            foreach (var item in activehws)
            {
                if (item.Value.First == hardwareHandle)
                {
                    return item.Value.Second;
                }
            }
            return null;
        }

        /// <summary>
        /// Reuses the first net already bound to the hardware. Otherwise it creates a net on a free
        /// handle at the code GetBaudRatePeak gives for 500_000, and returns the illegal handle if
        /// that fails.
        /// </summary>
        public static byte GetNetHandleActiveForHardwareHandle(byte hardwareHandle)
        {
            // Checks if the hardware is already active
            Dictionary<byte, byte> activehws = CanApiAPI.GetHardwareHandlesForNetHandles();
            if (activehws == null)
            {
                return CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE;
            }
            // The hardware is already active, so we take it
            if (activehws.ContainsValue(hardwareHandle))
            {
                foreach (var item in activehws)
                {
                    if (item.Value == hardwareHandle)
                    {
                        return item.Key;
                    }
                }
                // ContainsValue has already confirmed a match, so the loop returns before this
                // throw.
                throw new Exception("Error in search of active HW: Should never get this");
            }
            else
            {
                // The hardware is not active, try to generate a new one
                byte net = GetFreeNetHandle();
                TPCANStatus lResult = CanApiAPI.CreateNet(net, hardwareHandle, null, GetBaudRatePeak(500_000), CanApiAPI.MSGTYPE_STANDARD);
                if (lResult == TPCANStatus.PCAN_ERROR_OK)
                {
                    return net;
                }
            }

            return CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE;
        }

        /// <summary>
        /// Reports success only; a caller that needs the new handle must find it again in the
        /// driver's maps.
        /// </summary>
        private static bool SetNewConnectionWithHardwareHandle(byte hardwareHandle, ushort baudRate)
        {
            byte net = GetFreeNetHandle();

            if (CanApiAPI.CreateNet(net, hardwareHandle, null, baudRate, CanApiAPI.MSGTYPE_STANDARD) == TPCANStatus.PCAN_ERROR_OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// When no net has this name, a net is created on PCAN_USBBUS1 at PCAN_BAUD_1M. The handle
        /// is still found by name afterwards, so a handle is returned only if some net carries
        /// exactly netName.
        /// </summary>
        public static byte Connect(byte clientHandle, string netName)
        {
            if (!NetNameExists(netName))
            {
                if (CanApiAPI.CreateNet(GetFreeNetHandle(), CanApiAPI.PCAN_USBBUS1, null, CanApiAPI.PCAN_BAUD_1M, CanApiAPI.MSGTYPE_STANDARD) != TPCANStatus.PCAN_ERROR_OK)
                {
                    return CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE;
                }
            }
            Dictionary<byte, string> result = GetNetHandleAndNetName();
            if (result == null)
            {
                return CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE;
            }
            foreach (var kvp in result)
            {
                if (kvp.Value == netName)
                {
                    return kvp.Key;
                }
            }
            return CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE;
        }

        /// <summary>
        /// True only on an OK status; the status itself is not passed on.
        /// </summary>
        public static bool Connect(byte clientHandle, byte netHandle)
        {
            TPCANStatus result = CanApiAPI.ConnectToNet(clientHandle, netHandle);
            return result == TPCANStatus.PCAN_ERROR_OK;
        }

        public static string GetErrorText(uint error)
        {
            return CanApiAPI.ErrorGetText(error);
        }

        /// <summary>
        /// Matching compares the map's stored rate with baudRate, which callers pass as a driver
        /// code such as 0x001C, so the map must hold rates in that same form. The first existing
        /// match is returned at once.
        /// </summary>
        public static byte GetActiveConnectionOrSetNewConnectionWithHardwareHandle(byte hardwareHandle, ushort baudRate)
        {
            Dictionary<byte, Pair<byte, int>> connections = CanApiAPI.GetHardwareAndBaudrateForNetHandle();
            if (connections == null)
            {
                return CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE;
            }

            bool exists = false;
            foreach (KeyValuePair<byte, Pair<byte, int>> item in connections)
            {
                if (item.Value.First == hardwareHandle && item.Value.Second == baudRate)
                {
                    exists = true;
                    byte key = item.Key;
                    return key;
                }
            }
            if (!exists)
            {
                // If creating the net fails the illegal handle is returned; otherwise the loop
                // below takes the last net mapped to this hardware at the requested rate.
                if (!SetNewConnectionWithHardwareHandle(hardwareHandle, baudRate))
                {
                    return CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE;
                }
                byte netHandle = CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE;
                Dictionary<byte, Pair<byte, int>> hardwareHandles = CanApiAPI.GetHardwareAndBaudrateForNetHandle();
                if (hardwareHandles == null)
                {
                    return netHandle;
                }
                foreach (var item in hardwareHandles)
                {
                    if (item.Value.First == hardwareHandle && item.Value.Second == baudRate)
                    {
                        netHandle = item.Key;
                    }
                }
                return netHandle;
            }

            return CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE;
        }

        /// <summary>
        /// Queries with handle 0. On failure it logs the driver's error text and returns null. The
        /// uint value is cast to int unchecked, so values above int.MaxValue come back negative.
        /// </summary>
        public static int? GetDriverParam(ushort param)
        {
            uint error = (uint)CanApiAPI.ParametersGetValue(0, param, out uint value);
            if (error != (uint)TPCANStatus.PCAN_ERROR_OK)
            {
                log.Warn(thisType.FullName + ".getParameterValue: Failed to get driver parameter " + param + ": " + GetErrorText(error));
                return null;
            }
            return (int)value;
        }

        /// <summary>
        /// Logs the error text and returns null on failure; otherwise it returns the string the
        /// driver wrote.
        /// </summary>
        public static string GetFirmwareVersion(int hardwareHandle)
        {
            uint error = CanApiAPI.GetValue(hardwareHandle, CanApiAPI.HWP_FIRMWAREVERSION, out string askedName);
            if (error != (uint)TPCANStatus.PCAN_ERROR_OK)
            {
                log.Warn(thisType.FullName + ".getParameterValue: Failed to get firmware name: " + GetErrorText(error));
                return null;
            }
            return askedName;
        }

        /// <summary>
        /// An exact PCAN_ERROR_OK gives "OK". Otherwise the output is built in three passes whose
        /// parts are joined with " | " and written as decimal numbers.
        /// </summary>
        public static string StatusToString(uint i)
        {
            if (i == (uint)TPCANStatus.PCAN_ERROR_OK)
            {
                return "OK";
            }
            StringBuilder builder = new StringBuilder();
            // Each bus-off group whose bits are all present is written as one entry and cleared
            // from i, so the bit pass below does not list those bits again.
            foreach (uint value in TPCANStatus.ALL_BUSOFF_ERRORS)
            {
                if ((i & value) == value)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(" | ");
                    }
                    builder.Append(value.ToString());
                    i = i & ~value;
                }
            }
            // Bits 0 to 30 still set in i and not part of PCAN_ERROR_OK are each written as their
            // own value. For example, a leftover i of 8 | 2 gives "2 | 8". Bit 31 is never listed
            // on its own.
            for (uint errorIdx = 0; errorIdx < 31; errorIdx++)
            {
                uint value = (uint)1 << (int)errorIdx;
                if ((value & ~(uint)TPCANStatus.PCAN_ERROR_OK) == value && (value & i) != 0)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(" | ");
                    }
                    builder.Append(value.ToString());
                }
            }
            // Any bit shared with PCAN_ERROR_OK adds that status's own text at the end.
            if ((i & (uint)TPCANStatus.PCAN_ERROR_OK) != 0)
            {
                if (builder.Length > 0)
                {
                    builder.Append(" | ");
                }
                builder.Append(TPCANStatus.PCAN_ERROR_OK.ToString());
            }
            return builder.ToString();
        }
    }
}
