/*
 * Wraps a string-keyed dictionary with typed properties for four fixed keys, so a status message
 * can be filled in by property and still be passed, stored or dumped as a plain Dictionary<string,
 * object>.
 */
using System;
using System.Collections.Generic;

namespace LANRITRO.Base
{
    public class StatusMessage : Dictionary<string, object>
    {
        public string Content
        {
            // A missing key or a value that is not a string yields null instead of throwing; Level
            // and Source behave the same way.
            get => TryGetValue(Key.Content, out object value) ? value as string : null;
            set => this[Key.Content] = value;
        }

        public string Level
        {
            get => TryGetValue(Key.Level, out object value) ? value as string : null;
            // Any string is accepted here; nothing ties this value to Key.Levels.
            set => this[Key.Level] = value;
        }

        public string Source
        {
            get => TryGetValue(Key.Source, out object value) ? value as string : null;
            set => this[Key.Source] = value;
        }

        public System.DateTime DateTime
        {
            // A missing key or a value that is not a DateTime yields default(DateTime), which is
            // DateTime.MinValue.
            get => TryGetValue(Key.DateTime, out object value) && value is System.DateTime dateTime ? dateTime : default(System.DateTime);
            set => this[Key.DateTime] = value;
        }

        public StatusMessage()
        {
        }

        #region Defined Keys

        public static class Key
        {
            public static string DateTime = "DateTime";
            public static string Content = "Content";
            public static string Level = "Level";
            public static string Source = "Source";

            /// <summary>
            /// Defined Levels values
            /// </summary>
            public static class Levels
            {
                public static string Debug = "Debug";
                public static string Error = "Error";
                public static string Warn = "Warn";
            }
        }

        #endregion
    }
}
