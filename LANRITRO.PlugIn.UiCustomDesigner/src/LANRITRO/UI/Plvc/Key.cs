namespace LANRITRO.UI.Plvc
{
    /// <summary>
    /// The kind of a custom user interface's entry in a device's data, as the project overview's
    /// PLVC device reads it for a leaf per custom user interface.
    /// </summary>
    internal static class Key
    {
        public const string UserInterfacePlvcCustom = "UserInterfacePlvcCustom";
    }
}
