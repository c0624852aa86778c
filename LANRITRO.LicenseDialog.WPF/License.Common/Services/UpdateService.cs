namespace LANRITRO.License.Common.Services
{
    /// <summary>
    /// Whether a registration with the licence server is running.
    /// </summary>
    public static class UpdateService
    {
        public static bool IsRunning { get; set; }
    }
}
