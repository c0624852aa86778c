using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LANRITRO.Base;
using LANRITRO.Devices;

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// The device a tab is made for (MenuManager), its fields, and whether its screens may be open
    /// at the same time.
    /// </summary>
    public partial class MenuTabBase
    {
        public IODevice IODevice { get; set; }

        public ObservableCollection<object> Fields { get; } = new ObservableCollection<object>();

        /// <summary>
        /// The tab's field of the messages view, if it has one.
        /// </summary>
        public UiField UiField => Fields.Count > 0 ? Fields[0] as UiField : null;

        public bool IsSimultaneously { get; set; }
    }

    /// <summary>
    /// A tab whose fields are screens of its device; the manager hands on its events.
    /// </summary>
    public class MenuControl : MenuTabBase
    {
        public event EventHandler ApplicationCloseRequested;
        public event EventHandler ConnectionDeviceStatusChanged;
        public event EventHandler DeviceIdentified;
        public event EventHandler FocusChanged;
        public event EventHandler IsActiveChanged;
        public event EventHandler IsConnectedChanged;
        public event EventHandler UpdateEvent;

        /// <summary>
        /// A field of the messages view for the tab's device joins the tab's fields.
        /// </summary>
        public void UiField_UpdateEvent(object sender, UiField uiField)
        {
            if (uiField.Parent == IODevice && !Fields.Contains(uiField))
                Dispatcher.Invoke(() => Fields.Add(uiField));
        }
    }

    /// <summary>
    /// Event arguments carrying one datum (Data), as ObjectEventArgs do, so the UI manager reads a
    /// dictionary datum (a request, a command).
    /// </summary>
    public class AdtEventArgs<T> : ObjectEventArgs
    {
        public AdtEventArgs(T data) : base(data)
        {
        }

        public T Data => (T)Object;
    }

    /// <summary>
    /// A command of a tab for the screens: the UI core's command dictionary (Key.Command), with the
    /// command's value, the tab it comes from and the screen it is for (Key.Target; without one,
    /// every screen that knows the command runs it).
    /// </summary>
    public class CommandArgs : Dictionary<string, object>
    {
        public CommandArgs(string command, object value, string source, string target = null)
        {
            this[LANRITRO.Base.Key.Command] = command;
            this[LANRITRO.Base.Key.Value] = value;
            this[nameof(Source)] = source;
            this[LANRITRO.Base.Key.Target] = target;
        }

        public string Command => (string)this[LANRITRO.Base.Key.Command];

        public object Value => this[LANRITRO.Base.Key.Value];

        public string Source => (string)this[nameof(Source)];
    }

    /// <summary>
    /// A request for a screen, as the UI manager opens it: its key (Constants.TYPE), the
    /// properties it gets (Constants.PARAMETER) and its id (Constants.ID), the key with the texts
    /// of the properties as the project overview's leaves name theirs (e.g. "PlvcScope_plvc_001"),
    /// so that a screen asked for again is found open.
    /// </summary>
    public class ViewTransitionRequest : Dictionary<string, object>
    {
        public ViewTransitionRequest(string key, Dictionary<string, object> parameters)
        {
            this[Constants.TYPE] = key;
            this[Constants.PARAMETER] = parameters;
            this[Constants.ID] = string.Join("_", new[] { key }.Concat(parameters.Values.OfType<string>()));
        }
    }

    public static class TaskHelper
    {
        public static Task RunAsync(Action action) => Task.Run(action);
    }

    public static class EventHelper
    {
        public static void Raise(EventHandler eventHandler, object sender, EventArgs e) => eventHandler?.Invoke(sender, e);
    }

    /// <summary>
    /// Controls a tab shows together, set off from the others.
    /// </summary>
    public class ToolbarControlsGroup
    {
        public List<UIElement> Items { get; } = new List<UIElement>();
    }

    /// <summary>
    /// The texts every tab uses.
    /// </summary>
    public static class GlobalSyntax
    {
        public static string Ui_Global_Close = "Close";
        public static string Ui_Global_Connect = "Connect";
        public static string Ui_Global_Disconnect = "Disconnect";
    }
}

namespace LANRITRO.UI.Menu
{
    public static class Can
    {
        /// <summary>
        /// How a CAN device is reached: chosen automatically, over a serial line or over USB.
        /// </summary>
        public enum ConnectionTypeSpec
        {
            Automatic,
            Serial,
            USB,
        }
    }
}
