namespace LANRITRO.IO
{
    /// <summary>
    /// Status of a worker as its message text; Value gives the matching States bit.
    /// </summary>
    public class StatusBase
    {
        public static readonly string Started = nameof(States.Started);
        public static readonly string Running = nameof(States.Running);
        public static readonly string Ready = nameof(States.Ready);
        public static readonly string Stopped = nameof(States.Stopped);

        public object Message { get; set; }

        /// <summary>
        /// 0 before the first status is set.
        /// </summary>
        public int Value
        {
            get
            {
                var message = Message as string;
                if (message == Started)
                    return States.Started;
                if (message == Running)
                    return States.Running;
                if (message == Ready)
                    return States.Ready;
                if (message == Stopped)
                    return States.Stopped;
                return 0;
            }
        }

        public override string ToString() => Message?.ToString();
    }
}
