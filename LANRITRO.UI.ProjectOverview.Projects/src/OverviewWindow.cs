using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LANRITRO.ConfigurationData;
using LANRITRO.IO;
using LANRITRO.UI.ProjectOverview.Devices;

namespace LANRITRO.UI.ProjectOverview.Project
{
    /// <summary>
    /// The window of the project overview: whether it is online, its message boxes, and its
    /// configuration (the projects file, the overview's items by their type).
    /// </summary>
    public static class OverviewWindow
    {
        public class OverviewConfiguration
        {
            private readonly Dictionary<string, object> adapterItems = new Dictionary<string, object>();

            public string Filename { get; set; }

            /// <summary>
            /// The item of the type (full name) the overview holds, else null.
            /// </summary>
            public object GetAdapterItem(string typeName)
            {
                lock (adapterItems)
                    return typeName != null && adapterItems.TryGetValue(typeName, out object item) ? item : null;
            }

            public void SetAdapterItem(object item)
            {
                if (item != null)
                    lock (adapterItems)
                        adapterItems[item.GetType().FullName] = item;
            }
        }

        public static OverviewConfiguration Configuration { get; } = new OverviewConfiguration();

        /// <summary>
        /// Online while a device of the IO manager runs.
        /// </summary>
        public static bool IsOnline()
        {
            return IoManager.Default.EndPointIsRunning;
        }

        public static MessageBoxResult ShowMessageBox(string text, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(text, caption, button);
        }

        /// <summary>
        /// The project's devices become those of the data given (as its devices node holds them),
        /// each a list of its own, so that saving the project adds nothing to the data.
        /// </summary>
        public static void SetDevices(LANRITRO.Projects.Project project, IEnumerable<Data> devices)
        {
            List<Data> list = devices.ToList();
            project.Devices.Clear();
            foreach (Data data in list)
            {
                var device = new LANRITRO.Projects.Device();
                device.Data.AddRange(data);
                project.Devices.Add(device);
            }
        }
    }

    public enum UpdateQueue
    {
        NORMAL,
        REVERSE,
    }

    /// <summary>
    /// An update of the overview: the new value (else the item) and the order it is shown in.
    /// </summary>
    public class EventArgsUpdate : EventArgs
    {
        public object Value { get; set; }

        public object Item { get; set; }

        public UpdateQueue Queue { get; set; }
    }

    /// <summary>
    /// A command for the overview's items, by its id.
    /// </summary>
    public class EventArgsCommand : EventArgs
    {
        public class CommandData
        {
            public ushort CommandId { get; set; }
        }

        public CommandData Command { get; } = new CommandData();
    }

    /// <summary>
    /// Keeps whether the configuration changed since it was saved.
    /// </summary>
    public class ConfigurationChangeKeeper
    {
        public bool isDirty;
    }

    /// <summary>
    /// A device of a project.
    /// </summary>
    public class TreeViewItemDevice : TreeViewItemDeviceBase
    {
    }

    /// <summary>
    /// The texts, command id and image the project items use. The original keeps them hidden in
    /// resources of its own, which are not in this tree: none is given here (null, 0).
    /// </summary>
    internal static class Resource
    {
        internal static readonly ushort Nx6w7;
        internal static readonly string ywW2D;
        internal static readonly string F0Gdw;
        internal static readonly string vJhgx;
        internal static readonly string X28yc;
        internal static readonly string x4wzH;
        internal static readonly string aDKtX;
        internal static readonly string nAotn;
        internal static readonly string dwhQC;
        internal static readonly string BBBrp;
        internal static readonly string vyxat;
        internal static readonly string Ha45V;
        internal static readonly string vJ9IK;
        internal static readonly string hz9LG;
        internal static readonly string ufPue;
        internal static readonly string D34wQ;
        internal static readonly string YGyVA;
    }
}
