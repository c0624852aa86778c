namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Texts the parameter screens write to the status bar.
    /// </summary>
    public static class PlvcTexts
    {
        public const string UI_USER_INTERFACE_STARTED = "User interface started";
        public const string UI_USER_INTERFACE_STOPPED = "User interface stopped";
    }
}
