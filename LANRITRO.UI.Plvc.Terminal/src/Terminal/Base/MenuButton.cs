using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANRITRO.UI.Plvc.Terminal.Base
{
    /// <summary>
    /// A button of the key menu's level row.
    /// </summary>
    public class BaseButton : Button
    {
    }

    /// <summary>
    /// A button of the key menu's grid, which knows its row and column.
    /// </summary>
    public class MenuButton : BaseButton
    {
        public int? Row { get; set; }

        public int? Column { get; set; }
    }

    /// <summary>
    /// The heading of the key menu with the level shown.
    /// </summary>
    public class PageHeading : TextBlock
    {
        public string LevelIndicator
        {
            get { return Text; }
            set { Text = value; }
        }
    }

    /// <summary>
    /// A line of the key menu that shows a command.
    /// </summary>
    public class MenuText : Label
    {
        public object Value
        {
            get { return Content; }
            set { Content = value; }
        }
    }

    /// <summary>
    /// The label of the function key at a position of the key grid ("F1" ...).
    /// </summary>
    public class KeyTable
    {
        public string GetValue(int position) => "F" + position;
    }

    /// <summary>
    /// The fonts of the key menu by name.
    /// </summary>
    public static class UIResource
    {
        public static FontFamily GetFont(string fontName) => new FontFamily(fontName);
    }

    /// <summary>
    /// The time a key menu stays on its level without a click (in tenths of a second): it times
    /// out once started and not stopped within its time.
    /// </summary>
    public class EnableTimer
    {
        private readonly Stopwatch stopwatch = new Stopwatch();
        private int timeout;

        public bool TimedOut => stopwatch.IsRunning && stopwatch.ElapsedMilliseconds > timeout * 100L;

        public void Start(int timeout)
        {
            this.timeout = timeout;
            stopwatch.Restart();
        }

        public void Stop() => stopwatch.Reset();
    }
}
