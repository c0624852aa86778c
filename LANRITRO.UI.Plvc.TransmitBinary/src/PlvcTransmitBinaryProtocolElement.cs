using System;

namespace LANRITRO.UI.Plvc
{
    /// <summary>
    /// One line of the transfer protocol of PlvcTransmitBinary: when and what happened.
    /// </summary>
    public class PlvcTransmitBinaryProtocolElement
    {
        public PlvcTransmitBinaryProtocolElement(DateTime dateTime, string text)
        {
            DateTime = dateTime;
            Text = text;
        }

        public DateTime DateTime { get; }

        public string Text { get; }
    }
}
