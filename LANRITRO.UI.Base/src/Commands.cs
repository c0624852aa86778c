namespace LANRITRO.UI.Plvc
{
    /// <summary>
    /// The commands the PLVC screens take, under the keys of the menus (Key.Command): the scope's
    /// cursor and scale commands and the terminal's menu and logging commands; the menu screen
    /// sizes have no menu button.
    /// </summary>
    public static class Commands
    {
        public static readonly string ScopeAutoScale = Key.Command.Scope.ScopeAutoScale;
        public static readonly string ScopeCursor1Hide = Key.Command.Scope.ScopeCursor1Hide;
        public static readonly string ScopeCursor1Show = Key.Command.Scope.ScopeCursor1Show;
        public static readonly string ScopeCursor2Hide = Key.Command.Scope.ScopeCursor2Hide;
        public static readonly string ScopeCursor2Show = Key.Command.Scope.ScopeCursor2Show;
        public static readonly string ScopeCursorAlignX = Key.Command.Scope.ScopeCursorAlignX;
        public static readonly string ScopeCursorAlignY = Key.Command.Scope.ScopeCursorAlignY;
        public static readonly string ScopeCursorLockX = Key.Command.Scope.ScopeCursorLockX;
        public static readonly string ScopeCursorLockXY = Key.Command.Scope.ScopeCursorLockXY;
        public static readonly string ScopeCursorLockY = Key.Command.Scope.ScopeCursorLockY;
        public static readonly string ScopeCursorUnlock = Key.Command.Scope.ScopeCursorUnLock;
        public static readonly string ScopeReset = Key.Command.Scope.ScopeReset;

        public static readonly string LOGGING_ON_GUI = Key.Command.LoggingOn;
        public static readonly string LOGGING_OFF_GUI = Key.Command.LoggingOff;
        public static readonly string CALL_MENU_GUI = Key.Command.MenuShow;
        public static readonly string RETURN_MENU_GUI = Key.Command.MenuHide;
        public static readonly string MENU_SCREEN_WIDTH_GUI = "MenuScreenWidth";
        public static readonly string MENU_SCREEN_HEIGHT_GUI = "MenuScreenHeight";
    }
}
