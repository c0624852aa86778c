/*
 * Builds per-device parameter models from flat lists of descriptions, parameters, parameter groups
 * and converters, then answers access-level queries against them. Devices.GetDevices groups the
 * input lists by lowercased device name and hands each group to Device.GetDevice. Device.GetDevice
 * wraps the lists in DeviceDescriptions, DeviceParameters, DeviceParamGroups and DeviceConverters.
 * It then precomputes lookup dictionaries between parameter groups and pin assignments. The query
 * methods read only these precomputed fields, so a Device is usable only after GetDevice has
 * filled them, and any ParameterException during building aborts the whole collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using System.Diagnostics;

namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// A physical device, like an Input or Output Module
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public sealed class Device
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Device));

        /// <summary>
        /// <see cref="Name"/>
        /// </summary>
        private string name;

        /// <summary>
        /// <see cref="Group"/>
        /// </summary>
        private string group;

        /// <summary>
        /// <see cref="Value"/>
        /// </summary>
        private int? value;

        /// <summary>
        /// The name of the device e.g. "AOM-16AO-PWM"
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// A group information for the device
        /// </summary>
        public string Group
        {
            get { return group; }
            set { group = value; }
        }

        /// <summary>
        /// The value of the device, if formed from shell script device variable { "SINGLE" etc. }
        /// If formed from .hlc then null!
        /// </summary>
        public int? Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Gets the distinct param group names of this device
        /// </summary>
        public string[] DistinctParamGroupNames { get; private set; }

        /// <summary>
        /// Gets all assigned pin assignments
        /// </summary>
        public string[] DistinctPinAssignmentNames { get; private set; }

        /// <summary>
        /// Param Group name and pin assignments as dictionary
        /// </summary>
        private DeviceParamGroups deviceParamGroups;

        /// <summary>
        /// Available device descriptions
        /// </summary>
        private DeviceDescriptions deviceDescriptions;

        /// <summary>
        /// Available device parameters
        /// </summary>
        private DeviceParameters deviceParameters;

        /// <summary>
        /// Available device converters
        /// </summary>
        private DeviceConverters deviceConverters;

        /// <summary>
        /// Dictionary to get all pin assignment names for a specific param group name
        /// </summary>
        private Dictionary<string, string[]> DictParamGroupNamePinAssignmentNames { get; set; }

        /// <summary>
        /// Dictionary to get the param group for a specific param group name
        /// </summary>
        private Dictionary<string, DeviceParamGroup> DictParamGroups { get; set; }

        /// <summary>
        /// Dictionary to get the param group name for a specific pin assignment name
        /// </summary>
        private Dictionary<string, string> DictPinAssignmentNameParamGroupName { get; set; }

        /// <summary>
        /// The constructor stores nothing, and being private, instances come only from GetDevice,
        /// which assigns Name and every other field afterwards.
        /// </summary>
        private Device(string name)
        {
        }

        /// <summary>
        /// Create a new device instance
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="deviceDescriptions">deviceDescriptions</param>
        /// <param name="deviceParameters">deviceParameters</param>
        /// <param name="deviceParamGroups">deviceParamGroups</param>
        /// <param name="deviceTypes">deviceTypes</param>
        /// <param name="deviceConverters">deviceConverters</param>
        public static Device GetDevice(string name, List<DeviceDescription> deviceDescriptions,
            List<DeviceParameter> deviceParameters, List<DeviceParamGroup> deviceParamGroups,
            List<DeviceType> deviceTypes, List<DeviceConverter> deviceConverters)
        {
            // The lowercased DeviceName is compared to name with case-sensitive Equals, so name
            // must already be lowercase: "aom-16ao-pwm" matches a description named
            // "AOM-16AO-PWM", but passing "AOM-16AO-PWM" matches nothing.
            List<DeviceDescription> deviceDescriptionsMatchingName =
                deviceDescriptions.FindAll(p => p.DeviceName.ToLower().Equals(name));
            // Pin assignment names are lowercased here so that the parameter filter below matches
            // them regardless of case.
            List<string> deviceDescriptionsMatchingNamePinAssignments = deviceDescriptionsMatchingName.ConvertAll(
                new Converter<DeviceDescription, string>(p => p.PinAssignmentName.ToLower()));

            // Only this filtered subset feeds DeviceParameters and so the Get...Parameters
            // queries, while the group and pin dictionaries below are built from the full
            // deviceParameters argument.
            List<DeviceParameter> deviceParametersMatchingPinAssignments = deviceParameters.FindAll(
                p => deviceDescriptionsMatchingNamePinAssignments.Contains(p.PinAssignmentName.ToLower()));

            List<DeviceType> deviceTypesMatchingName = deviceTypes.FindAll(p => p.Name.ToLower().Equals(name));

            // If we have some pin assignments
            if (deviceDescriptionsMatchingNamePinAssignments.Count > 0)
            {
                // Create new Device type object
                Device device = new Device(name);

                // Create device description dictionaries
                device.deviceDescriptions = DeviceDescriptions.GetDeviceDescriptions(deviceDescriptionsMatchingName);

                // Create device parameter dictionaries
                device.deviceParameters = DeviceParameters.GetDeviceParameters(deviceParametersMatchingPinAssignments);

                // The full param group and converter lists are wrapped unfiltered, so every device
                // carries all of them.
                device.deviceParamGroups = DeviceParamGroups.GetDeviceParamGroups(deviceParamGroups);

                device.deviceConverters = DeviceConverters.GetDeviceConverters(deviceConverters);

                device.Name = name;

                // Get all distinct param group names
                List<string> l = deviceParameters.ConvertAll(
                    new Converter<DeviceParameter, string>(p => p.ParamGroup.Trim()));
                // Group names are trimmed, and Distinct keeps the order of first appearance, which
                // later fixes the order in which the readable and visible queries return
                // parameters.
                device.DistinctParamGroupNames = l.Distinct().ToArray();

                // Get all distinct pin assignment names
                l = deviceParameters.ConvertAll(new Converter<DeviceParameter, string>(p => p.PinAssignmentName.Trim()));
                device.DistinctPinAssignmentNames = l.Distinct().ToArray();

                // Create dictionaries to get assigned pin assigt. names for param group name
                device.DictParamGroupNamePinAssignmentNames = new Dictionary<string, string[]>();
                foreach (string paramGroupName in device.DistinctParamGroupNames)
                {
                    // Matching uses the trimmed group name, but the stored pin names are not
                    // trimmed, unlike those in DistinctPinAssignmentNames.
                    l = deviceParameters.FindAll(p => p.ParamGroup.Trim().Equals(paramGroupName))
                        .ConvertAll(p => p.PinAssignmentName);

                    // Add cannot meet a duplicate key here because the loop runs over distinct
                    // names.
                    device.DictParamGroupNamePinAssignmentNames.Add(paramGroupName, l.Distinct().ToArray());
                }

                // Dictionary param groups
                device.DictParamGroups = new Dictionary<string, DeviceParamGroup>();

                foreach (string paramgroupname in device.DistinctParamGroupNames)
                {
                    // The comparison is exact and case-sensitive against the trimmed name; the
                    // first matching group is stored, and a group name with no match stops the
                    // build of this device with a ParameterException.
                    List<DeviceParamGroup> deviceParamGroupsMatchingParamGroupNames =
                        deviceParamGroups.FindAll(p => p.Name.Equals(paramgroupname));

                    if (deviceParamGroupsMatchingParamGroupNames.Count > 0)
                        device.DictParamGroups.Add(paramgroupname, deviceParamGroupsMatchingParamGroupNames[0]);
                    else
                        throw new ParameterException(
                            $"There was no DeviceParamGroup with the name '{paramgroupname}' found! Check your plvc .hlc file!");
                }

                // Create dictionary from pin assignment to param group name
                device.DictPinAssignmentNameParamGroupName = new Dictionary<string, string>();

                // Maps each pin assignment to the trimmed group of the first parameter that uses
                // it. If the same pin turns up under a different group, the first group is kept.
                string lastParamGroupName = null;
                // Each trimmed pin name is compared to the untrimmed PinAssignmentName, so a pin
                // whose name carries surrounding spaces gets no entry in this dictionary.
                foreach (string pinassignmentname in device.DistinctPinAssignmentNames)
                    foreach (DeviceParameter deviceParameter in deviceParameters)
                        if (deviceParameter.PinAssignmentName.Equals(pinassignmentname))
                        {
                            // Pin assignment does not exist, add it with current param group name
                            if (!device.DictPinAssignmentNameParamGroupName.ContainsKey(pinassignmentname))
                            {
                                lastParamGroupName = deviceParameter.ParamGroup.Trim();
                                device.DictPinAssignmentNameParamGroupName.Add(pinassignmentname, lastParamGroupName);
                            }
                            // Pin assignment already exist, add it with old param group name
                            else
                            {
                                // lastParamGroupName is shared across all pin names and only
                                // decides whether TryAdd is tried; TryAdd on an existing key
                                // returns false and leaves the map unchanged.
                                if (!deviceParameter.ParamGroup.Trim().Equals(lastParamGroupName))
                                {
                                    lastParamGroupName = deviceParameter.ParamGroup.Trim();
                                    device.DictPinAssignmentNameParamGroupName.TryAdd(pinassignmentname, lastParamGroupName);
                                }
                            }
                        }

                // Return
                return device;
            }
            else
            {
                // Raised when no description matched the name, for example when it was not passed
                // in lowercase.
                throw new ParameterException(
                    $"For device '{name}' there were no pin assignments found! Check your plvc .hlc file!");
            }
        }

        /// <summary>
        /// FindAll(p =&gt; true) copies the input list so AddRange does not grow the stored list;
        /// inputs come before outputs, and the parameter objects themselves are shared, not copied.
        /// </summary>
        public List<DeviceParameter> GetDeviceParameters()
        {
            List<DeviceParameter> l = deviceParameters.InputParameterList.FindAll(p => true);
            l.AddRange(deviceParameters.OutputParameterList);

            return l;
        }

        /// <summary>
        /// With a null accesslevel the lifted comparison SetAccess &lt;= accesslevel is false, so
        /// only parameters without SetAccess pass; with SetAccess 3, level 5 includes the parameter
        /// and level 2 excludes it.
        /// </summary>
        public List<DeviceParameter> GetDeviceParametersWriteable(ulong? accesslevel)
        {
            List<DeviceParameter> l = deviceParameters.InputParameterList.FindAll(p => true);
            l.AddRange(deviceParameters.OutputParameterList);

            return l.FindAll(p => (p.SetAccess == null || p.SetAccess <= accesslevel));
        }

        /// <summary>
        /// A parameter must be Scopeable and have either no GetAccess or a GetAccess at or below
        /// accesslevel.
        /// </summary>
        public List<DeviceParameter> GetDeviceParametersScopeable(ulong? accesslevel)
        {
            List<DeviceParameter> l = deviceParameters.InputParameterList.FindAll(p => true);
            l.AddRange(deviceParameters.OutputParameterList);

            return l.FindAll(p => p.Scopeable && (p.Scopeable && (p.GetAccess == null || p.GetAccess <= accesslevel)));
        }

        /// <summary>
        /// Parameters come out group by group in DistinctParamGroupNames order, and
        /// GetDeviceParameters is rebuilt for each group. ParamGroup is compared untrimmed with the
        /// trimmed group name, so a parameter whose group text has spaces drops out. Hidden ones
        /// are skipped, and a null GetAccess counts as readable.
        /// </summary>
        public List<DeviceParameter> GetDeviceParametersReadable(ulong? accesslevel)
        {
            return
                DistinctParamGroupNames.ToList()
                    .FindAll(p => true)
                    .ConvertAll(p => GetDeviceParamGroup(p))
                    .ConvertAll(p => GetDeviceParameters().FindAll(t => t.ParamGroup == p.Name))
                    .ConvertAll(l => l.FindAll(p => !p.Hidden))
                    .SelectMany(t => t)
                    .ToList()
                    .FindAll(p => (p.GetAccess == null || p.GetAccess <= accesslevel));
        }

        /// <summary>
        /// Same pipeline as GetDeviceParametersReadable except for the last filter: a parameter
        /// with GetAccess null is readable but not visible.
        /// </summary>
        public List<DeviceParameter> GetDeviceParametersVisible(ulong? accesslevel)
        {
            // Parameter must have a get access rights (no NULL) and not hidden
            return
                DistinctParamGroupNames.ToList()
                    .FindAll(p => true)
                    .ConvertAll(p => GetDeviceParamGroup(p))
                    .ConvertAll(p => GetDeviceParameters().FindAll(t => t.ParamGroup == p.Name))
                    .ConvertAll(l => l.FindAll(p => !p.Hidden))
                    .SelectMany(t => t)
                    .ToList()
                    .FindAll(p => (p.GetAccess != null && p.GetAccess <= accesslevel));
        }

        /// <summary>
        /// Returns the groups of the visible parameters, distinct and in order of first appearance,
        /// so a group is listed only if at least one non-hidden parameter in it passes the access
        /// check.
        /// </summary>
        public string[] GetParamGroupNamesVisible(ulong? accesslevel)
        {
            return
                DistinctParamGroupNames.ToList()
                    .FindAll(p => true)
                    .ConvertAll(p => GetDeviceParamGroup(p))
                    .ConvertAll(p => GetDeviceParameters().FindAll(t => t.ParamGroup == p.Name))
                    .ConvertAll(l => l.FindAll(p => !p.Hidden))
                    .SelectMany(t => t)
                    .ToList()
                    .FindAll(p => p.GetAccess != null && p.GetAccess <= accesslevel)
                    .Select(p => p.ParamGroup)
                    .Distinct()
                    .ToArray();
        }

        /// <summary>
        /// The Where step drops groups whose non-hidden parameter list is empty before flattening;
        /// the access filter and ordering then match GetParamGroupNamesVisible.
        /// </summary>
        public string[] GetParamGroupNamesVisibleWithVisibleParameters(ulong? accesslevel)
        {
            return
                DistinctParamGroupNames.ToList()
                    .FindAll(p => true)
                    .ConvertAll(p => GetDeviceParamGroup(p))
                    .ConvertAll(p => GetDeviceParameters().FindAll(t => t.ParamGroup == p.Name))
                    .ConvertAll(l => l.FindAll(p => !p.Hidden))
                    .Where(t => t.Count > 0)
                    .SelectMany(t => t)
                    .ToList()
                    .FindAll(p => p.GetAccess != null && p.GetAccess <= accesslevel)
                    .Select(p => p.ParamGroup)
                    .Distinct()
                    .ToArray();
        }

        /// <summary>
        /// The input package list is searched before the output list, so a pin name present in both
        /// returns the input description; a name in neither raises a ParameterException.
        /// </summary>
        public DeviceDescription GetDeviceDescription(string pinAssignment)
        {
            DeviceDescription deviceDescription;
            if (deviceDescriptions.InputPackageList.TryGetValue(pinAssignment, out deviceDescription))
            {
                // Return
                return deviceDescription;
            }

            if (deviceDescriptions.OutputPackageList.TryGetValue(pinAssignment, out deviceDescription))
            {
                // Return
                return deviceDescription;
            }

            throw new ParameterException($"Pin assignment name '{pinAssignment}' not found in device descriptions!");
        }

        /// <summary>
        /// Every name in DistinctParamGroupNames is a key here, since GetDevice throws otherwise;
        /// any other name raises a ParameterException.
        /// </summary>
        public DeviceParamGroup GetDeviceParamGroup(string paramGroupName)
        {
            DeviceParamGroup deviceParamGroup;
            if (DictParamGroups.TryGetValue(paramGroupName, out deviceParamGroup))
            {
                // Return
                return deviceParamGroup;
            }

            throw new ParameterException($"ParamGroup '{paramGroupName}' not found in device param groups!");
        }

        /// <summary>
        /// Keys are trimmed group names, and the stored array itself is returned, so changing its
        /// elements changes this device's state.
        /// </summary>
        public string[] GetDistinctPinAssignments(string paramGroupName)
        {
            string[] pinAssignments;

            if (DictParamGroupNamePinAssignmentNames.TryGetValue(paramGroupName, out pinAssignments))
            {
                // Return
                return pinAssignments;
            }

            throw new ParameterException($"Pin assignment available for '{paramGroupName}' not found in parameters!");
        }

        /// <summary>
        /// Output packages are checked before input packages, the reverse of GetDeviceDescription;
        /// an unknown pin name returns null rather than throwing.
        /// </summary>
        public int? GetChannel(string pinAssignment)
        {
            int? channel;

            if (deviceDescriptions.OutputPackageList.ContainsKey(pinAssignment))
            {
                channel = deviceDescriptions.OutputPackageList[pinAssignment].Channel;
                return channel;
            }

            if (deviceDescriptions.InputPackageList.ContainsKey(pinAssignment))
            {
                channel = deviceDescriptions.InputPackageList[pinAssignment].Channel;
                return channel;
            }

            return null;
        }


        /// <summary>
        /// Joins the non-empty extensions onto basedevice with the separator, skipping null and
        /// empty ones: ("AOM", "1", null, "x") gives "AOM - 1 - x", and ("", "", "A", "B") gives "A
        /// - B".
        /// </summary>
        public static string GetDisplayName(string basedevice, string extension1, string extension2, string extension3,
            string seperator = " - ")
        {
            // Start value
            string devicename = basedevice;

            if (extension1 != null)
            {
                if (extension1.Length > 0)
                {
                    // devicename can only be empty while basedevice is empty and nothing has been
                    // appended yet, so the else branch yields the extension alone without a
                    // leading separator.
                    if (devicename.Length > 0)
                        devicename = devicename + seperator + extension1;
                    else
                        devicename = basedevice + extension1;
                }
            }

            if (extension2 != null)
            {
                if (extension2.Length > 0)
                {
                    if (devicename.Length > 0)
                        devicename = devicename + seperator + extension2;
                    else
                        devicename = basedevice + extension2;
                }
            }

            if (extension3 != null)
            {
                if (extension3.Length > 0)
                {
                    if (devicename.Length > 0)
                        devicename = devicename + seperator + extension3;
                    else
                        devicename = basedevice + extension3;
                }
            }

            return devicename;
        }
    }


    /// <summary>
    /// Holds the Device objects built by GetDevices and answers lookups and cross-device queries
    /// over them.
    /// </summary>
    public sealed class Devices
    {
        /// <summary>
        /// A log object
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(Devices));


        /// <summary>
        /// liste of devices
        /// </summary>
        private readonly List<Device> _list;

        /// <summary>
        /// Constructor
        /// </summary>
        private Devices()
        {
            _list = new List<Device>();
        }

        /// <summary>
        /// Devices are created only for names found in the parameter list, lowercased, so a name
        /// present only in the descriptions produces no Device.
        /// </summary>
        public static Devices GetDevices(List<DeviceDescription> deviceDescriptions,
            List<DeviceParameter> deviceParameters, List<DeviceParamGroup> deviceParamGroups,
            List<DeviceType> deviceTypes, List<DeviceConverter> deviceConverters)
        {
            // Distinct device description names
            List<string> devicedescriptionNames = deviceDescriptions.ConvertAll(
                    new Converter<DeviceDescription, string>(p => p.DeviceName.ToLower()))
                .Distinct().ToList();

            // Distinct device parameter names
            List<string> deviceParameterNames =
                deviceParameters.ConvertAll(new Converter<DeviceParameter, string>(p => p.DeviceName.ToLower()))
                    .Distinct()
                    .ToList();

            // Create list of all device names
            Devices devices = new Devices();
            foreach (string devicename in deviceParameterNames)
            {
                // Get all device descriptions matching
                List<DeviceDescription> deviceDescriptionsMatchingName =
                    deviceDescriptions.FindAll(p => p.DeviceName.ToLower().Equals(devicename));

                // Get all device parameters matching
                List<DeviceParameter> deviceParametersMatchingName =
                    deviceParameters.FindAll(p => p.DeviceName.ToLower().Equals(devicename));

                // Get all device type matching name
                List<DeviceType> deviceTypesMatchingName =
                    deviceTypes.FindAll(p => p.Name.ToLower().Equals(devicename));


                // A name without descriptions is logged and skipped, while a ParameterException
                // thrown by Device.GetDevice is not caught and stops the whole build.
                if (deviceDescriptionsMatchingName.Count > 0)
                {
                    // Descriptions and parameters are passed already filtered to this device,
                    // while the param group, type and converter lists are passed whole.
                    Device device = Device.GetDevice(devicename, deviceDescriptionsMatchingName,
                        deviceParametersMatchingName, deviceParamGroups, deviceTypes, deviceConverters);
                    if (device != null)
                    {
                        devices._list.Add(device);
                    }
                }
                else
                {
                    Log.Warn($"{devicename} has not been found in deviceDescriptions list!");
                }
            }

            // Return object
            return devices;
        }


        /// <summary>
        /// Get a specific device based on its name
        /// </summary>
        /// <param name="deviceName">device name</param>
        /// <returns>the device</returns>
        public Device GetDevice(string deviceName)
        {
            // Matching ignores case under the current culture; the first device in insertion order
            // is returned, or null if none matches.
            foreach (Device device in _list.Where(p => p.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)))
            {
                return device;
            }

            return null;
        }

        /// <summary>
        /// Returns the scopeable parameters whose names, compared case-insensitively, occur on
        /// every named device that exists. The parameter objects come from the first matched device
        /// in list order: device A with {Speed, Temp} and B with {temp, Load} give A's Temp.
        /// </summary>
        public List<DeviceParameter> GetParameterScopeable(string[] deviceNames, ulong? accesslevel)
        {
            Device[] devices = _list.FindAll(p => deviceNames.Contains(p.Name, StringComparer.CurrentCultureIgnoreCase)).ToArray();
            List<DeviceParameter> common = null;
            for (int i = 0; i < devices.Length; i++)
            {
                // FindAll runs its lambda immediately, so devices[i] refers to the current index;
                // the scopeable list of devices[i] is recomputed for each candidate parameter.
                if (common == null) common = devices[i].GetDeviceParametersScopeable(accesslevel).FindAll(p => true);
                else
                    common = common.FindAll(p => devices[i].GetDeviceParametersScopeable(accesslevel).Select(t => t.Name).Contains(p.Name, StringComparer.CurrentCultureIgnoreCase));
            }

            // Null means no requested name matched a device; otherwise a new list is returned.
            return common != null ? common.ToList() : null;
        }
    }
}
