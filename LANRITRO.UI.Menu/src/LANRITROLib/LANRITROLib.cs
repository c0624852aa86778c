// The parts of the LANRITROLib UI framework that the menus call (error box, log message, texts,
// devices and fields of the menus, event arguments, the subscribers of the menus' events).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using log4net.Core;
using LANRITRO.Devices;

namespace LANRITROLib
{
    public static class Interfaces
    {
        /// <summary>
        /// Shows an error to the user; the host sets it.
        /// </summary>
        public static Action<string> NewShowErrorBoxEvent;
    }
}

namespace LANRITROLib.Misc
{
    /// <summary>
    /// A log message with the exception that caused it.
    /// </summary>
    public class Msg
    {
        public Msg(string message, Exception exception)
        {
            Message = message;
            Exception = exception;
        }

        public string Message { get; }

        public Exception Exception { get; }

        public override string ToString() => $"{Message}: {Exception}";
    }
}

namespace Localize
{
    /// <summary>
    /// A placeholder of a text and what replaces it.
    /// </summary>
    public class Replacement
    {
        public Replacement(string placeholder, string value)
        {
            Placeholder = placeholder;
            Value = value;
        }

        public string Placeholder { get; }

        public string Value { get; }
    }

    public static class Localize
    {
        /// <summary>
        /// The text for the type, as key and as message with its placeholders replaced.
        /// </summary>
        public static void Translate(Type type, string text, out string key, out string message, params Replacement[] replacements)
        {
            key = text;
            message = replacements.Aggregate(text, (current, replacement) => current.Replace(replacement.Placeholder, replacement.Value));
        }

        public static Replacement Replace(string placeholder, string value) => new Replacement(placeholder, value);
    }
}

namespace LANRITRO.Devices
{
    /// <summary>
    /// A device the menus are made for, known by its process name (its name in the program); one
    /// object per name (Get), ordered by name.
    /// </summary>
    public class IODevice
    {
        private static readonly List<IODevice> devices = new List<IODevice>();

        private IODevice(string processName)
        {
            ProcessName = processName;
        }

        public string ProcessName { get; }

        /// <summary>
        /// The devices known so far.
        /// </summary>
        public static IReadOnlyList<IODevice> Devices
        {
            get { lock (devices) return devices.ToList(); }
        }

        public static IODevice Get(string processName)
        {
            lock (devices)
            {
                var device = devices.FirstOrDefault(p => p.ProcessName == processName);
                if (device == null)
                    devices.Add(device = new IODevice(processName));
                return device;
            }
        }

        public static bool operator >(IODevice a, IODevice b) => string.CompareOrdinal(a?.ProcessName, b?.ProcessName) > 0;

        public static bool operator <(IODevice a, IODevice b) => string.CompareOrdinal(a?.ProcessName, b?.ProcessName) < 0;

        public override string ToString() => ProcessName;
    }
}

namespace LANRITRO.UI.Interfaces
{
    /// <summary>
    /// The subscribers of a kind of the menus' events (Subscribers.RaiseEvent).
    /// </summary>
    public interface IFocusChangedEventSubscriber { }
    public interface IIsActiveChangedEventSubscriber { }
    public interface IIsConnectedChangedEventSubscriber { }
    public interface IUiCloseRequestedEventSubscriber { }
    public interface IUiOpenRequestedEventSubscriber { }
    public interface IUpdateConfigurationEventSubscriber { }
    public interface IUpdateEventEventSubscriber { }

    /// <summary>
    /// Gives the field of a screen (the process name of its kind) for a device.
    /// </summary>
    public interface IGetUiField
    {
        LANRITRO.UI.Menu.UiField GetUiField(string processName, string deviceName);
    }

    /// <summary>
    /// Collects the values of the menus made.
    /// </summary>
    public interface IValuesCollecting
    {
        void Add(LANRITRO.UI.Menu.MenuTabBase menu);
    }
}

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// Calls an event's handler (the delegate given) when it is raised.
    /// </summary>
    public delegate void EventHandlerUi<T>(T handler) where T : Delegate;

    /// <summary>
    /// The subscribers of the owner's events: raising the event of a subscriber kind (I…EventSubscriber)
    /// hands the owner's event of that name (IsActiveChanged for IIsActiveChangedEventSubscriber)
    /// to the method, which calls it.
    /// </summary>
    public class Subscribers
    {
        private readonly object owner;

        public Subscribers(object owner)
        {
            this.owner = owner;
        }

        public void RaiseEvent<TSubscriber>(Delegate method)
        {
            string name = typeof(TSubscriber).Name;
            name = name.Substring(1, name.Length - 1 - "EventSubscriber".Length);
            if (owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(owner) is not Delegate handler)
                return;
            Type handlerType = method.GetType().GetGenericArguments()[0];
            foreach (Delegate single in handler.GetInvocationList())
                method.DynamicInvoke(handlerType.IsInstanceOfType(single) ? single : Delegate.CreateDelegate(handlerType, single.Target, single.Method));
        }
    }

    /// <summary>
    /// The names shared by the menus and the screens: the field of the messages view, the screen
    /// of the HMI, and the keys of a new device's description.
    /// </summary>
    public static class AssemblyChecksums
    {
        public static string UiMessages = "UiMessages";
        public static string HMI = "HMI";
        public static string DeviceName = "DeviceName";
        public static string ShallOpen = "ShallOpen";
        public static string IsSimultaneously = "IsSimultaneously";
    }

    /// <summary>
    /// A field of a menu: a screen of a kind (its process name) for a device (Parent).
    /// </summary>
    public class UiField : EventArgs
    {
        public UiField(string processName, IODevice parent, bool isSimultaneously)
        {
            ProcessName = processName;
            Parent = parent;
            IsSimultaneously = isSimultaneously;
        }

        /// <summary>
        /// The field for the device of the name.
        /// </summary>
        public UiField(UiField uiField, string deviceName, bool isSimultaneously)
            : this(uiField.ProcessName, IODevice.Get(deviceName), isSimultaneously)
        {
        }

        public string ProcessName { get; }

        public IODevice Parent { get; }

        public bool IsSimultaneously { get; }
    }

    public class BoolEventArgs : EventArgs
    {
        public BoolEventArgs(object parent, bool value)
        {
            Parent = parent;
            Value = value;
        }

        public object Parent { get; }

        public bool Value { get; }
    }

    public class EventArgs<T1> : EventArgs
    {
        public EventArgs(T1 arg) { Arg = arg; }
        public T1 Arg { get; }
    }

    public class EventArgs<T1, T2> : EventArgs<T1>
    {
        public EventArgs(T1 arg, T2 arg2) : base(arg) { Arg2 = arg2; }
        public T2 Arg2 { get; }
    }

    public class EventArgs<T1, T2, T3> : EventArgs<T1, T2>
    {
        public EventArgs(T1 arg, T2 arg2, T3 arg3) : base(arg, arg2) { Arg3 = arg3; }
        public T3 Arg3 { get; }
    }

    public class EventArgs<T1, T2, T3, T4> : EventArgs<T1, T2, T3>
    {
        public EventArgs(T1 arg, T2 arg2, T3 arg3, T4 arg4) : base(arg, arg2, arg3) { Arg4 = arg4; }
        public T4 Arg4 { get; }
    }

    public class EventArgs<T1, T2, T3, T4, T5> : EventArgs<T1, T2, T3, T4>
    {
        public EventArgs(T1 arg, T2 arg2, T3 arg3, T4 arg4, T5 arg5) : base(arg, arg2, arg3, arg4) { Arg5 = arg5; }
        public T5 Arg5 { get; }
    }

    public static class LogExtensions
    {
        extension(ILog log)
        {
            public bool IsTraceEnabled => log.Logger.IsEnabledFor(Level.Trace);

            public void Trace(object message) => log.Logger.Log(typeof(LogExtensions), Level.Trace, message, null);
        }
    }
}
