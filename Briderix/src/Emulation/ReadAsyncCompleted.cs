namespace Briderix.Emulation
{
    /// <summary>
    /// ReadAsyncCompleted
    /// </summary>
    public delegate void ReadAsyncCompleted(TcpBase tcp, Data data, object state);
}
