namespace LANRITRO.Base
{
    /// <summary>
    /// Keys of the dictionaries that travel in ObjectEventArgs (see GetDictionary), shared by the
    /// parts that publish them and the parts that read them.
    /// </summary>
    public partial class Key
    {
        /// <summary>
        /// Id of the one the answer is for.
        /// </summary>
        public static readonly string Target = nameof(Target);

        public static readonly string Result = nameof(Result);

        /// <summary>
        /// Id of the device the answer names.
        /// </summary>
        public static readonly string Device = nameof(Device);

        /// <summary>
        /// Name of the command a CommandEvent carries.
        /// </summary>
        public static readonly string Command = nameof(Command);

        /// <summary>
        /// Value a command carries (a file name, a setting, ...).
        /// </summary>
        public static readonly string Value = nameof(Value);

        /// <summary>
        /// Kind and shown name of an entry of a device's data, by the entry's id (e.g. a custom
        /// user interface the designer plug-in keeps there).
        /// </summary>
        public static readonly string Type = nameof(Type);

        public static readonly string DisplayName = nameof(DisplayName);

        /// <summary>
        /// A CAN message as a logger reads it: its Id, data and data length, and the adapter and
        /// baud rate it is read with.
        /// </summary>
        public static readonly string RawData = nameof(RawData);
        public static readonly string Length = nameof(Length);
        public static readonly string DeviceHandle = nameof(DeviceHandle);
        public static readonly string BaudRate = nameof(BaudRate);

        /// <summary>
        /// The further entries of a custom user interface in a device's data: the entry it belongs
        /// to, its place in the grid, the parameter it shows and whether that may be edited.
        /// </summary>
        public static readonly string Reference = nameof(Reference);
        public static readonly string PositionX = nameof(PositionX);
        public static readonly string PositionY = nameof(PositionY);
        public static readonly string Id = nameof(Id);
        public static readonly string IsEditable = nameof(IsEditable);
    }
}
