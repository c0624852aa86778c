using System;
using System.Collections.Generic;
using LANRITRO.Base;

namespace LANRITRO.UI.Plvc
{
    /// <summary>
    /// The commands the controller's terminal takes.
    /// </summary>
    public static class PlvcCommands
    {
        public const string LOG_IN = "login";
        public const string LOG_OUT = "logout";
    }

    /// <summary>
    /// Key presses asked of the open terminals (e.g. a function key), which send the key's VT100
    /// sequence.
    /// </summary>
    public static class General
    {
        private static readonly Dictionary<string, string> sequences = new Dictionary<string, string>
        {
            { "F1", "\u001bOP" }, { "F2", "\u001bOQ" }, { "F3", "\u001bOR" }, { "F4", "\u001bOS" },
            { "F5", "\u001b[15~" }, { "F6", "\u001b[17~" }, { "F7", "\u001b[18~" }, { "F8", "\u001b[19~" },
            { "F9", "\u001b[20~" }, { "F10", "\u001b[21~" }, { "F11", "\u001b[23~" }, { "F12", "\u001b[24~" },
        };

        public static event EventHandler TriggerPressRequested;

        public static void SimulateTriggerPress(string key)
        {
            TriggerPressRequested?.Invoke(null, new ObjectEventArgs(key));
        }

        public static string GetKeySequence(string key) => key != null && sequences.TryGetValue(key, out string sequence) ? sequence : null;
    }
}
