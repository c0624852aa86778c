using LANRITRO.Base;

namespace LANRITRO.UI
{
    /// <summary>
    /// A status message as event data: its dictionary (GetDictionary) is a StatusMessage with level,
    /// source, content and time.
    /// </summary>
    public class EventArgsStatus : ObjectEventArgs
    {
        public EventArgsStatus(string level, string source, string content)
            : base(new StatusMessage { Level = level, Source = source, Content = content, DateTime = System.DateTime.Now })
        {
        }

        public StatusMessage StatusMessage => (StatusMessage)Object;

        public override string ToString()
        {
            return $"{StatusMessage.DateTime:HH:mm:ss} {StatusMessage.Level} {StatusMessage.Source}: {StatusMessage.Content}";
        }
    }
}
