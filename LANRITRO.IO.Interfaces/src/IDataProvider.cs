namespace LANRITRO.IO.Interfaces
{
    /// <summary>
    /// A source of text output, such as a terminal screen, that a monitor reads when the source
    /// publishes data out.
    /// </summary>
    public interface IDataProvider
    {
        ITextOutput Output { get; }
    }

    public interface ITextOutput
    {
        /// <summary>
        /// The whole text, lines separated by newlines.
        /// </summary>
        string GetText();
    }
}
