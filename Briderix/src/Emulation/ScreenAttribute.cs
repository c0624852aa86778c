namespace Briderix.Emulation
{
    internal enum ScreenAttribute
    {
        /// <summary>
        /// ScrollRegion
        /// </summary>
        ScrollRegion = 0,

        /// <summary>
        /// ScreenSize
        /// </summary>
        ScreenSize = 1,

        /// <summary>
        /// SaveCursor
        /// </summary>
        SaveCursor = 2,

        /// <summary>
        /// RestoreCursor
        /// </summary>
        RestoreCursor = 3
    }
}
