namespace LANRITRO.IO.Protocols
{
    /// <summary>
    /// Enumeration of all types of responses
    /// </summary>
    public enum ResponseType
    {
        /// <summary>
        /// As the first member, NotSet is what an uninitialised ResponseType holds, so it can be
        /// told apart from any received reply.
        /// </summary>
        NotSet,
        /// <summary> acknowledgement </summary>
        Acknowledged,
        /// <summary> answer </summary>
        Answer,
        /// <summary> periodic answer </summary>
        ReadPeriodicAnswer,
        /// <summary> Start of transmission </summary>
        StartOfTransmission,
        /// <summary> End of transmission </summary>
        EndOfTransmission,
        /// <summary> Canceled </summary>
        Canceled,
        /// <summary> Not Acknowledged </summary>
        NotAcknowledged,
        /// <summary> Unprocessed data </summary>
        Data,
        /// <summary> Invalid sum </summary>
        InvalidData,
        /// <summary> Not all bytes processed </summary>
        BytesNotProcessed,
        /// <summary>
        /// Appended after the other members, which keeps the numeric values of the earlier response
        /// kinds unchanged.
        /// </summary>
        AnswerTypeD,
    }
}
