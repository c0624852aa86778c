namespace LANRITRO.UI.Plvc.WatchControl
{
    /// <summary>
    /// Whether the device's value of an editor is valid; unknown while the editor shows none.
    /// </summary>
    public enum IsValidEnum
    {
        isUnknown,
        isValid,
        isNotValid,
    }
}
