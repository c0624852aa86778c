namespace LANRITRO.IO.CanApi
{
    /// <summary>
    /// The CAN data interface: the status names the CAN devices share.
    /// </summary>
    public static class CanDataIf
    {
        public class States : LANRITRO.IO.States
        {
        }
    }
}
