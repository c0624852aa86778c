namespace LANRITRO.IOLink.Tool.Modules.IoddFinder.Helper
{
    /// <summary>
    /// A page of the online IODD catalogue's answer to a search, the entries sorted as asked.
    /// </summary>
    public class IoddFinderResponse
    {
        public IoddAttributes[] content { get; set; }
        public int numberOfElements { get; set; }
    }

    /// <summary>
    /// One IODD of the catalogue; releaseDate counts milliseconds since 1970.
    /// </summary>
    public class IoddAttributes
    {
        public string driverName { get; set; }
        public string deviceFamily { get; set; }
        public string vendorName { get; set; }
        public string version { get; set; }
        public long releaseDate { get; set; }
    }
}
