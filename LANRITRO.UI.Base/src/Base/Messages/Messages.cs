using System;
using System.Collections.Generic;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;

namespace LANRITRO.UI.Base.Messages
{
    /// <summary>
    /// Asks for a screen: its dictionary (GetDictionary) holds Constants.TYPE and, where given,
    /// PARAMETER, NAME and ID.
    /// </summary>
    public class UiOpenRequestedEventArgs : ObjectEventArgs
    {
        public UiOpenRequestedEventArgs(string type)
            : this(new Dictionary<string, object> { { Constants.TYPE, type } })
        {
        }

        public UiOpenRequestedEventArgs(Dictionary<string, object> dict)
            : base(dict)
        {
        }

        public string Type => this.GetDictionary().TryGetString(Constants.TYPE);
    }

    /// <summary>
    /// A command for the open screens: its dictionary holds the command under Key.Command and,
    /// where the command is for one screen only, that screen's Id under Key.Target.
    /// </summary>
    public class UiCommandEventArgs : ObjectEventArgs
    {
        public UiCommandEventArgs(string command, string target = null)
            : base(new Dictionary<string, object> { { LANRITRO.Base.Key.Command, command }, { LANRITRO.Base.Key.Target, target } })
        {
        }

        public string Command => this.GetDictionary().TryGetString(LANRITRO.Base.Key.Command);
    }

    /// <summary>
    /// Asks the application to restart, with the argument the new process gets.
    /// </summary>
    public class ApplicationRestartRequestedEventArgs : EventArgs
    {
        public ApplicationRestartRequestedEventArgs(string argument)
        {
            Argument = argument;
        }

        public string Argument { get; }
    }
}
