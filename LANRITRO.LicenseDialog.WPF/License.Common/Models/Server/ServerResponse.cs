namespace LANRITRO.LicenseDialog.WPF.Models.Server
{
    /// <summary>
    /// The licence server's answer: the transfer it returns (requestResult), or why it gave none.
    /// </summary>
    public class ServerResponse
    {
        public TransferModel requestResult { get; set; }

        public string ExceptionMessage { get; set; }
    }
}
