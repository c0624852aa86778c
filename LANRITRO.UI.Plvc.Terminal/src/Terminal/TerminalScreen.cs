using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LANRITRO.IO.Interfaces;

namespace LANRITRO.UI.Plvc.Terminal
{
    /// <summary>
    /// The screen of the controller's terminal: the text received, line by line. A VT100 screen
    /// clear (ESC [2J) empties it, cursor home (ESC [H) is told on; the monitor of the screen's
    /// levels reads it at each DataOutEvent.
    /// </summary>
    public sealed class TerminalScreen : IDataProvider, ITextOutput, IDataOutEventPublisher
    {
        private const string Clear = "\u001b[2J";
        private const string Home = "\u001b[H";

        private readonly StringBuilder text = new StringBuilder();

        public event EventHandler DataOutEvent;

        public event EventHandler CursorHomeEvent;

        public event EventHandler NewLineReceived;

        public ITextOutput Output => this;

        public string GetText()
        {
            lock (text)
                return text.ToString();
        }

        /// <summary>
        /// The last line received (the one still written to), with its number from 0.
        /// </summary>
        public KeyValuePair<int, string> GetLastLine()
        {
            string[] lines = GetText().Split('\n');
            return new KeyValuePair<int, string>(lines.Length - 1, lines.Last().TrimEnd('\r'));
        }

        public void Write(string received)
        {
            bool home = false;
            lock (text)
            {
                int clear = received.LastIndexOf(Clear, StringComparison.Ordinal);
                if (clear >= 0)
                {
                    text.Clear();
                    received = received.Substring(clear + Clear.Length);
                }
                home = received.Contains(Home);
                text.Append(received.Replace(Home, "")).Replace("\r\n", "\n");
            }
            DataOutEvent?.Invoke(this, EventArgs.Empty);
            if (home)
                CursorHomeEvent?.Invoke(this, EventArgs.Empty);
            if (received.Contains('\n'))
                NewLineReceived?.Invoke(this, EventArgs.Empty);
        }
    }
}
