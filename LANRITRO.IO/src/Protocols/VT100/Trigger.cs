/*
 * Holds one screen-text rule for Vt100TriggerMonitor. Text is a regular expression matched in
 * multiline mode. Location sets the line a match must lie below. Level is the value the monitor
 * adopts when the rule fires, and lower levels block higher ones. DateTimeMin and DateTimeMax
 * bound when the rule may fire, and DateTime.MinValue in either one means that side has no limit.
 * Setters do no checks.
 */
using System;
using System.Text;

namespace LANRITRO.IO.Protocols.VT100
{
    public class Trigger
    {
        /// <summary>
        /// A null pattern makes Regex.Matches throw ArgumentNullException when the monitor
        /// evaluates this trigger.
        /// </summary>
        private string text;

        /// <summary>
        /// Level 0 is never blocked by lower levels and never takes part in the timeout lowering,
        /// but it can still become the monitor's level when it matches.
        /// </summary>
        private int level;

        private int location;

        private string id;

        private DateTime dateTimeMin;

        /// <summary>
        /// DateTime.MinValue, not MaxValue, means no upper limit here.
        /// </summary>
        private DateTime dateTimeMax;

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public int Level
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
            }
        }

        public int Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public DateTime DateTimeMin
        {
            get
            {
                return dateTimeMin;
            }
            set
            {
                dateTimeMin = value;
            }
        }

        public DateTime DateTimeMax
        {
            get
            {
                return dateTimeMax;
            }
            set
            {
                dateTimeMax = value;
            }
        }

        /// <summary>
        /// The date window is not included.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Level: " + level);
            stringBuilder.Append(", Location: " + location.ToString());
            stringBuilder.Append(", Text: " + text);
            stringBuilder.Append(", Id: " + id);
            return stringBuilder.ToString();
        }
    }
}
