/*
 * Lays out a 3 by 3 grid of MenuButtons and fills it from menu levels read out of an XML Sequences
 * element. Init parses the levels, colours and labels the buttons, and draws the current level.
 * SetMenu puts the entries of levels[lastIndex - 1] onto row 0 as button Tags and shows their
 * names on row 1. A click on a tagged button raises ButtonClicked, shows the command, may send the
 * entry's bytes through DataOutEvent, and for functionID 1 or 2 moves to another level. Clearmenu
 * resets the shared state (index, lastIndex, once, quitter) and sends the enable command; it runs
 * on Cancel, on bH, when enableTimer times out, and on a reported level change.
 */
using LANRITRO.Base;
using LANRITRO.IO.Interfaces;
using LANRITRO.UI.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Linq;

namespace LANRITRO.UI.Plvc.Terminal.Base
{
    /// <summary>
    /// Interaction logic for Menu.xaml
    /// </summary>
    public partial class Menu : BaseUserControl, IDataOutEventPublisher
    {
        #region Fields

        /// <summary>
        /// Owner type the LevelIndicator dependency property is registered for.
        /// </summary>
        private static readonly Type thisType;

        /// <summary>
        /// Registered in the static constructor without metadata, so its default value is null.
        /// </summary>
        public static readonly DependencyProperty LevelIndicatorProperty;

        /// <summary>
        /// The key grid is length by length buttons; its font.
        /// </summary>
        private const int length = 3;
        private const string fontName = "Consolas";

        /// <summary>
        /// The function key of each position of the key grid, and the labels of the keys.
        /// </summary>
        private static readonly int[] positions = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
        /// <summary>
        /// Gives the button content for a function key number taken from positions.
        /// </summary>
        private readonly KeyTable keyTable = new KeyTable();

        /// <summary>
        /// Filled by GetLevels and read as levels[lastIndex - 1] throughout. GetPositionYMax and
        /// DataOut(string) read levels[1], so Init fails unless at least two levels were parsed.
        /// </summary>
        private List<Level> levels = new List<Level>();
        /// <summary>
        /// DisplayText from the XML. When it is not empty, Init shows it on every button, and
        /// Sendekommando shows it instead of the clicked button's content.
        /// </summary>
        private string sDisplay = "";
        /// <summary>
        /// Computed once in Init from the level list by GetPositionXMax and GetPositionYMax.
        /// </summary>
        private byte positionXMax;
        private byte positionYMax;
        /// <summary>
        /// Created in Init and null until Init gets that far. Before then, SetMenu only logs the
        /// NullReferenceException it gets, and Clearmenu throws.
        /// </summary>
        private MenuButton[,] myMenuButtons;
        /// <summary>
        /// Row and column of the tagged button last clicked; ButtonClick sets them and
        /// ProcessSequenceElement reads the entry back through them.
        /// </summary>
        private int positionXCurrent;
        private int positionYCurrent;
        /// <summary>
        /// Next free column of row 0 while SetMenu places entries; reset to 0 at the start of every
        /// SetMenu.
        /// </summary>
        private uint rownumber;
        /// <summary>
        /// Running level position. Clearmenu sets it from GetLevelIndex(0), ButtonLevelClick from
        /// the chosen level, and ProcessSequenceElement adds an entry's byteValue to it, wrapping
        /// past 255 in the default unchecked context.
        /// </summary>
        private byte index;
        /// <summary>
        /// Row of the last processed click; not the same field as lastIndex below.
        /// </summary>
        private byte lastindex;
        /// <summary>
        /// 1-based number of the level shown. Levels are read as levels[lastIndex - 1], so it must
        /// stay between 1 and levels.Count.
        /// </summary>
        private int lastIndex = 1;
        /// <summary>
        /// rownumber of the entry on the last clicked button; ProcessSequenceElement compares it
        /// with the level's entry count.
        /// </summary>
        private int indextt;
        /// <summary>
        /// GetPositionXMax reads this flag and sets it to false. After Init it therefore stays
        /// false until Clearmenu, so the first click after Init sends no entry bytes.
        /// </summary>
        private bool once = true;
        /// <summary>
        /// Lets GetPositionYMax stop at the entry matching lastIndex only on its first run;
        /// Clearmenu sets it back to true.
        /// </summary>
        private bool quitter = true;
        /// <summary>
        /// Started again on every processed click; once OnTimeout sees it timed out, the menu is
        /// cleared.
        /// </summary>
        private readonly EnableTimer enableTimer = new EnableTimer();

        /// <summary>
        /// What the target temperature is enabled and hidden with: the commands of the level shown.
        /// </summary>
        private readonly TargetTemperature targetTemperature = new TargetTemperature();

        private class TargetTemperature
        {
            public byte[] EnableCommand { get; set; }

            public byte[] HideCommand { get; set; }
        }

        /// <summary>
        /// The menu takes clicks while it is shown.
        /// </summary>
        public bool IsActive { get; set; } = true;

        /// <summary>
        /// Wraps LevelIndicatorProperty. Clearmenu and ProcessSequenceElement write
        /// pageHeading.LevelIndicator, not this property.
        /// </summary>
        public string LevelIndicator
        {
            get { return (string)GetValue(LevelIndicatorProperty); }
            set { SetValue(LevelIndicatorProperty, value); }
        }

        #endregion

        #region Start / Init

        /// <summary>
        /// Registers LevelIndicator once for the type, before any instance is created.
        /// </summary>
        static Menu()
        {
            thisType = typeof(Menu);

            LevelIndicatorProperty = DependencyProperty.Register("LevelIndicator", typeof(string), thisType);
        }



        /// <summary>
        /// Only loads the XAML; the button grid and the levels are built later by Init.
        /// </summary>
        public Menu()
        {

            InitializeComponent();

        }
        
        /// <summary>
        /// Reads the first Sequences child. On any failure it writes the message to the console and
        /// returns false: a missing Sequences element or attribute, a colour value byte.Parse
        /// rejects (outside 0 to 255), or fewer than two levels.
        /// </summary>
        public Boolean Init(XElement element)
        {
            try
            {
                Color c = new Color();

                IEnumerable<XElement> list = element.Elements("Sequences");

                // GetLevels catches its own errors, so a broken level list shows up here only as a
                // shorter list.
                levels = this.GetLevels(list.ElementAt(0));

                // Each of the four attributes must parse as a byte; ColorA 255, ColorR 0, ColorG
                // 128, ColorB 0 gives opaque green.
                c = Color.FromArgb(byte.Parse(list.ElementAt(0).Attribute("ColorA").Value), byte.Parse(list.ElementAt(0).Attribute("ColorR").Value), byte.Parse(list.ElementAt(0).Attribute("ColorG").Value), byte.Parse(list.ElementAt(0).Attribute("ColorB").Value));

                sDisplay = list.ElementAt(0).Attribute("DisplayText").Value;
                
                // Both must run before the grid exists. GetPositionXMax sets once to false and
                // GetPositionYMax may set quitter to false as side effects.
                positionXMax = this.GetPositionXMax();

                positionYMax = this.GetPositionYMax();

                myMenuButtons = new MenuButton[length, length];

                int i;
                int j;

                for (i = 0; i < length; i++)
                {
                    for (j = 0; j < length; j++)
                    {
                        myMenuButtons[i, j] = new MenuButton();

                        // Buttons go into panel0 row by row, so the panel's child order follows i,
                        // then j.
                        this.panel0.Children.Add(myMenuButtons[i, j]);

                        myMenuButtons[i, j].FontFamily = UIResource.GetFont(fontName);

                        myMenuButtons[i, j].Background = new SolidColorBrush(c);
                        
                        // Without DisplayText, each button shows the characters of level 0's UMM
                        // entries, joined by GetToolTip.
                        if (sDisplay != "")
                        {
                            myMenuButtons[i, j].Content = sDisplay;
                        }
                        else
                        {
                            myMenuButtons[i, j].Content = GetToolTip(levels[0].Sequences);
                        }
                        
                        // Row and Column are what ButtonClick copies into positionXCurrent and
                        // positionYCurrent.
                        myMenuButtons[i, j].Row = i;

                        myMenuButtons[i, j].Column = j;

                        // All buttons share one handler, which tells them apart by sender and its
                        // Tag.
                        myMenuButtons[i, j].Click += this.ButtonClick;
                    }
                }

                // tb1 takes over tb0's earlier text, or "--" if it was empty. A null Value does
                // not equal "", so tb1 then gets null.
                if ((string)tb0.Value == "") tb1.Value = "--";
                else tb1.Value = (string)tb0.Value;

                tb0.Value = " ";

                // lastIndex starts at 1, so this draws the first level, with key labels taken from
                // positions[1].
                this.SetMenu(this.GetCurrentLevelIndex(levels));

                return true;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);

                return false;
            }

        }
        #endregion

        #region Methods

        #region Process()

        /// <summary>
        /// OnTimeout touches buttons, so it is marshalled onto the control's dispatcher with
        /// Dispatcher.Invoke, which waits until it has run.
        /// </summary>
        protected override void Process()
        {
            base.Process();

            Dispatcher.Invoke(this.OnTimeout);
        }
        #endregion

        #region OnTimeout()

        private void OnTimeout()
        {
            // The timer is stopped before clearing, and errors are logged so a failing Clearmenu
            // does not escape into Process.
            if (enableTimer.TimedOut)
            {
                System.Console.WriteLine("TimedOut");

                try
                {
                    enableTimer.Stop();

                    Clearmenu();
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
            }
        }
        #endregion

        #region Events

        #region IMenuLevelChangedEventsubscriber

        #region SetEventPublisher

        /// <summary>
        /// A null publisher is ignored. Subscribing the same publisher twice makes the handler run
        /// twice per event.
        /// </summary>
        public void SetEventPublisher(IMenuLevelChangedEventPublisher publisher)
        {
            if (publisher != null)
            {
                IMenuLevelChangedEventPublisher tmp = publisher as IMenuLevelChangedEventPublisher;

                tmp.MenuLevelChanged += this.EventHandler_MenuLevelChanged;
            }
        }
        #endregion

        #region RemoveEventPublisher

        /// <summary>
        /// Removes one subscription made by SetEventPublisher; null is ignored.
        /// </summary>
        public void RemoveEventPublisher(IMenuLevelChangedEventPublisher publisher)
        {
            if (publisher != null)
            {
                IMenuLevelChangedEventPublisher tmp = publisher as IMenuLevelChangedEventPublisher;

                tmp.MenuLevelChanged -= this.EventHandler_MenuLevelChanged;
            }
        }
        #endregion

        #region EventHander_MenuLevelChanged

        private void EventHandler_MenuLevelChanged(Object sender, EventArgs e)
        {
            this.OnMenuLevelChanged();
        }
        #endregion

        #region OnMenuLevelChanged

        /// <summary>
        /// The terminal's screen changed its level: the menu starts again at its first level.
        /// </summary>
        private void OnMenuLevelChanged()
        {
            // With one level or none there is no other level to leave. Dispatcher.Invoke runs
            // Clearmenu on the control's thread and waits for it.
            if (levels.Count > 1)
                Dispatcher.Invoke(Clearmenu);
        }
        #endregion
        #endregion

        #region ITriggerIsSetEventSubscribe

        #region SetEventPublisher

        /// <summary>
        /// Same subscription pattern as for level changes, here for triggers.
        /// </summary>
        public void SetEventPublisher(ITriggerIsSetEventPublisher publisher)
        {
            if (publisher != null)
            {
                ITriggerIsSetEventPublisher tmp = publisher as ITriggerIsSetEventPublisher;

                tmp.TriggerIsSet += this.EventHandler_TriggerIsSet;
            }
        }
        #endregion

        #region RemoveEventPublisher

        public void RemoveEventPublisher(ITriggerIsSetEventPublisher publisher)
        {
            if (publisher != null)
            {
                ITriggerIsSetEventPublisher tmp = publisher as ITriggerIsSetEventPublisher;

                tmp.TriggerIsSet -= this.EventHandler_TriggerIsSet;
            }
        }
        #endregion

        #region EventHandler_TriggerIsSet

        private void EventHandler_TriggerIsSet(Object sender, EventArgs e)
        {
            this.OnTriggerIsSet();
        }
        #endregion

        #region OnTriggerIsSet

        /// <summary>
        /// A trigger of the terminal was set: the menu shows its level anew.
        /// </summary>
        private void OnTriggerIsSet()
        {
            // Redraws the level shown, with lastIndex - 1 clamped into the list by
            // GetCurrentLevelIndex; a single level is left as it is.
            if (levels.Count > 1)
                Dispatcher.Invoke(() => SetMenu(GetCurrentLevelIndex(levels)));
        }
        #endregion
        #endregion

        #region IDataOutEventPublisher
        /// <summary>
        /// Carries outgoing bytes as ObjectEventArgs; only OnDataOut raises it.
        /// </summary>
        public event EventHandler DataOutEvent;
        /// <summary>
        /// Raised before a clicked entry is processed, with this control as sender.
        /// </summary>
        public event EventHandler ButtonClicked;

        /// <summary>
        /// The bytes the device is to be sent go out with DataOutEvent.
        /// </summary>
        private void OnDataOut(byte[] bytes)
        {
            // Null or empty arrays raise nothing, so a null or empty command is dropped silently.
            if (bytes != null && bytes.Length > 0)
                DataOutEvent?.Invoke(this, new ObjectEventArgs(bytes));
        }

        /// <summary>
        /// Single-byte form, sent as a one-element array.
        /// </summary>
        private void OnDataOut(byte b) => OnDataOut(new[] { b });

        private void OnButtonCilcked(object sender, EventArgs e) => ButtonClicked?.Invoke(sender, e);

        /// <summary>
        /// Shows the command chosen and hands it on.
        /// </summary>
        private void Sendekommando(string text)
        {
            tb0.Value = text;
            // DataOut(string) only writes to the console; nothing on this path raises
            // DataOutEvent.
            DataOut(text);
        }
        #endregion

        #region IApplicationClosingSubscribe

        #region SetEventPublisher

        public void SetEventPublisher(IApplicationClosingEventPublisher publisher)
        {
            if (publisher != null)
            {
                IApplicationClosingEventPublisher tmp = publisher as IApplicationClosingEventPublisher;

                tmp.ApplicationClosing += this.EventHandler_ApplicationClosing;
            }
        }
        #endregion

        #region RemoveEventPublisher

        public void RemoveEventPublisher(IApplicationClosingEventPublisher publisher)
        {
            if (publisher != null)
            {
                IApplicationClosingEventPublisher tmp = publisher as IApplicationClosingEventPublisher;

                tmp.ApplicationClosing -= this.EventHandler_ApplicationClosing;
            }
        }
        #endregion

        #region EventHandler_ApplicationClosing
        private void EventHandler_ApplicationClosing(Object sender, EventArgs e)
        {
            this.OnApplicationClosing();
        }
        #endregion

        #region OnApplicationClosing
        private void OnApplicationClosing()
        {
            // Stops the timer so no timeout clears the menu while the application closes.
            enableTimer.Stop();
        }
        #endregion

        public event EventHandler ApplicationClosing;
        #endregion  

        #endregion

        #region Helpers

        #region GetLevels
        /// <summary>
        /// Reads n from the first SequenceElement's Parameter and uses it both as the level count
        /// and as the number of entries per level. Level i is built from the Parameter of element
        /// i*n+1, and its entries are elements i*n+1 to i*n+n. With n = 2, level 0 uses elements 1
        /// and 2, and level 1 uses elements 3 and 4.
        /// </summary>
        private List<Level> GetLevels(XElement element)
        {
            List<Level> tmp = new List<Level>();

            try
            {
                int levelCount = int.Parse(element.Elements("SequenceElement").ElementAt(0).Element("Parameters").Element("Parameter").Attribute("Value").Value);

                int atomicValuesElementCount = int.Parse(element.Elements("SequenceElement").ElementAt(0).Element("Parameters").Element("Parameter").Attribute("Value").Value);

                for (int i = 0; i < levelCount; i++)
                {
                    if (i < levelCount)
                    {
                        // Element 0 supplies n, hence the + 1 offset in the name and entry
                        // positions.
                        tmp.Add(new Level(element.Elements("SequenceElement").ElementAt(i * atomicValuesElementCount + 1).Element("Parameters").Element("Parameter").Attribute("Value").Value));

                        // All three branches pass the same arguments, so every k adds entry
                        // i*n+k+1. levelValues is element i's Values and is read only when k is 0.
                        for (int k = 0; k < atomicValuesElementCount; k++)
                        {
                            if((byte)k == 0)
                            {
                                tmp = SetContext(tmp, i, k, element.Elements("SequenceElement").ElementAt(i).Element("SubElements").Element("AtomicMovement").Element("Values"), element.Elements("SequenceElement").ElementAt(i * atomicValuesElementCount + k + 1).Element("SubElements").Element("AtomicMovement").Element("Values"));
                            }
                            else
                            {
                                if (k % 2 != 0)
                                {
                                    tmp = SetContext(tmp, i, k, element.Elements("SequenceElement").ElementAt(i).Element("SubElements").Element("AtomicMovement").Element("Values"), element.Elements("SequenceElement").ElementAt(i * atomicValuesElementCount + k + 1).Element("SubElements").Element("AtomicMovement").Element("Values"));
                                }
                                else
                                {
                                    tmp = SetContext(tmp, i, k, element.Elements("SequenceElement").ElementAt(i).Element("SubElements").Element("AtomicMovement").Element("Values"), element.Elements("SequenceElement").ElementAt(i * atomicValuesElementCount + k + 1).Element("SubElements").Element("AtomicMovement").Element("Values"));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Returns what was built so far. With n = 3 and a failure inside level 2, levels 0
                // and 1 are kept, and level 2 may hold fewer than three entries.
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }

            return tmp;
        }
        #endregion

        #region SetContext

        /// <summary>
        /// Entry k of level i comes from its own Values; the level's enable and hide commands from
        /// the Values of the level's first element.
        /// </summary>
        private List<Level> SetContext(List<Level> list, int i, int k, XElement levelValues, XElement entryValues)
        {
            // Only the first entry of each level sets the level's commands, so they are read once
            // per level.
            if (k == 0)
            {
                list[i].CommandLevel0 = SequenceElement.ParseBytes((string)levelValues.Attribute("Enable"));
                list[i].CommandLevel00 = SequenceElement.ParseBytes((string)levelValues.Attribute("Hide"));
            }
            list[i].Sequences.Add(SequenceElement.FromValues(entryValues));
            return list;
        }
        #endregion

        #region GetLevelIndex

        private byte GetLevelIndex(byte index)
        {
            // Clearmenu and ProcessSequenceElement store this result in lastIndex, which must then
            // be at least 1 for levels[lastIndex - 1].
            return IndexHelper.GetLevelIndex(index, levels.Count);
        }

        private int GetCurrentLevelIndex(List<Level> levels)
        {
            // Clamps lastIndex - 1 into 0 .. Count - 1. lastIndex 5 with 3 levels gives 2;
            // lastIndex 0 gives 0; an empty list also gives 0.
            return Math.Max(0, Math.Min(lastIndex - 1, levels.Count - 1));
        }
        #endregion

        #region GetPositionXMax

        /// <summary>
        /// While once is true, the first level examined counts only if it has more than one entry;
        /// every later level counts if it has any. One is then subtracted. Levels with 2, 0 and 3
        /// entries give 2 - 1 = 1; if no level counts, the byte wraps to 255.
        /// </summary>
        private byte GetPositionXMax() {

            byte result = 0;

            foreach (Level p in levels)
            {
                if ((once ? 1 : 0) < p.Sequences.Count()) result++;

                once = false;
            }

            return (byte)(result - 1);
        }
        #endregion

        #region GetPositionYMax
        /// <summary>
        /// Counts levels that have entries, then adds one per non-UMM entry of levels[1]. On the
        /// first run (quitter true) it stops after the entry whose rownumber is lastIndex - 1 or
        /// lastIndex - 2; on later runs it stops after the first such entry. It throws when fewer
        /// than two levels exist.
        /// </summary>
        private byte GetPositionYMax()
        {
            byte result = 0;

            foreach (Level p in levels)
            {
                if (p.Sequences.Count() > 0)
                {
                    result += 1;
                }
            }
            
            foreach (SequenceElement p in levels[1].Sequences)
            {
                if (p.WhoIsMyAssigned != "UMM")
                {
                    result += 1;

                    if (quitter)
                    {
                        if ((byte)lastIndex - 1 >= (int)p.rownumber && (byte)lastIndex - 1 <= (int)p.rownumber + 1)
                        {
                            quitter = false;

                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return (byte)(result - 1);
        }
        #endregion

        #region GetToolTip
        /// <summary>
        /// Joins the byteValue of each UMM entry, in order, as one character per byte. Returns an
        /// empty string when the list has none.
        /// </summary>
        private String GetToolTip(IEnumerable<SequenceElement> list)
        {
            String tmp = "";

            foreach (SequenceElement p in list)
            {
                if (p.WhoIsMyAssigned == "UMM")
                {
                    tmp += System.Convert.ToChar(p.byteValue);
                }
            }

            return tmp;
        }
        #endregion

        #region SetMenu

        /// <summary>
        /// Fills row 0 from levels[lastIndex - 1], not levels[index]; index only picks the key
        /// label positions[index + 1], shown on every non-UMM button. Non-UMM entries take columns
        /// 0, 1, 2 in order, and a UMM entry's Tag goes to column 2, so entries A, U (UMM), B give
        /// A, B, U. A fourth non-UMM entry, or index above 10, throws, and the catch leaves the row
        /// as far as it got.
        /// </summary>
        private void SetMenu(int index)
        {
            try
            {
                rownumber = 0;

                for (int k = 0; k < length; k++)
                {
                    // Old Tags are cleared first so a shorter level leaves none behind; they stay
                    // cleared even if a later step throws.
                    myMenuButtons[0, k].Tag = null;
                }

                foreach (SequenceElement p in levels[lastIndex - 1].Sequences)
                {
                    if (p.WhoIsMyAssigned != "UMM")
                    {
                        myMenuButtons[0, (int)rownumber].Content = keyTable.GetValue(positions[index + 1]);

                        myMenuButtons[0, (int)rownumber++].Tag = p;
                    }
                    else
                    {
                        myMenuButtons[0, 2].Tag = p;
                    }
                }

                // Row 1 names each row 0 entry, or shows "-" where the column holds none.
                for (int k = 0; k < 3; k++)
                {
                    if (myMenuButtons[0, k].Tag != null)
                    {
                        myMenuButtons[1, k].Content = ((SequenceElement)myMenuButtons[0, k].Tag).Name;
                    }
                    else
                    {
                        myMenuButtons[1, k].Content = "-";
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }
        #endregion

        #region Clearmenu

        /// <summary>
        /// Resets the click state, once and quitter, sets lastIndex from GetLevelIndex(0), and
        /// sends that level's enable command. levels[lastIndex - 1] needs that value to be at least
        /// 1. Tags are left as they are, so row 0 buttons keep their entries while every button
        /// shows "--".
        /// </summary>
        private void Clearmenu()
        {
            tb0.Value = "[empty]";

            quitter = true;

            positionXCurrent = 0;

            positionYCurrent = 0;

            lastindex = 0;

            index = this.GetLevelIndex(0);

            lastIndex = index;

            // With once set, the next click that is not on the last entry of the level sends its
            // byteValues.
            once = true;

            // Sent before the grid is touched, so the command goes out even if a later step
            // throws.
            this.OnDataOut(levels[lastIndex - 1].CommandLevel0);
            
            targetTemperature.EnableCommand = levels[lastIndex - 1].CommandLevel0;
            
            targetTemperature.HideCommand = levels[lastIndex - 1].CommandLevel00;

            // Written on pageHeading, not on this control's own LevelIndicator property.
            pageHeading.LevelIndicator = "Level 0";

            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < length; j++)
                {
                    myMenuButtons[i, j].Content = "--";
                }
            }

            // The test uses the current level, but the column and text come from level 0's first
            // entry. Row 1 shows its UMM characters in brackets, and row 0 shows key positions[0].
            if (levels[lastIndex - 1].Sequences.ElementAt(0).WhoIsMyAssigned == "UMM")
            {
                myMenuButtons[1, (int)levels[0].Sequences.ElementAt(0).columnnumber].Content = "[" + GetToolTip(levels[0].Sequences) + "]";

                myMenuButtons[0, (int)levels[0].Sequences.ElementAt(0).columnnumber].Content = keyTable.GetValue(positions[0]);
            }
        }
        #endregion

        #region Button_Click
        /// <summary>
        /// Ignored while IsActive is false or when the button has no Tag. Entries are matched by
        /// Name, so an entry named Help or Cancel never sends bytes.
        /// </summary>
        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.IsActive)
            {
                if (sender as MenuButton != null)
                {
                    Button h = sender as Button;

                    if(h.Tag != null) {
                        switch (((SequenceElement)h.Tag).Name)
                        {
                            case "Help":

                                break;

                            case "Cancel":
                                Clearmenu();
                                break;

                            default:
                                positionXCurrent = (int)((MenuButton)sender).Row;

                                positionYCurrent = (int)((MenuButton)sender).Column;

                                // Subscribers hear of the click before any command is shown or
                                // sent.
                                this.OnButtonCilcked(this, EventArgs.Empty);

                                ProcessSequenceElement();

                                break;
                        }
                    }
                }
            }
        }
        #endregion

        #region ProcessSequenceElement

        /// <summary>
        /// Handles one entry click. It restarts enableTimer, shows the command, may send the
        /// entry's bytes, and for functionID 1 or 2 moves index by the entry's byteValue and
        /// redraws. Any exception ends the handling at that step and is written to debug output.
        /// </summary>
        private void ProcessSequenceElement()
        {
            lastindex = (byte)positionXCurrent;
            
            try
            {
                indextt = (int)((SequenceElement)myMenuButtons[positionXCurrent, positionYCurrent].Tag).rownumber;

                // Each click calls Start again; once the timer reports TimedOut, OnTimeout clears
                // the menu.
                enableTimer.Start(200);
                
                // once alternates between clicks. Only a click with once set, on an entry other
                // than the last in the level, also sends the entry's byteValues. Any other click
                // clears... sets once back to true and sends nothing extra.
                if (indextt < levels[lastIndex - 1].Sequences.Count() - 1 && once)
                {
                    once = false;

                    // Uses DisplayText when set, otherwise the button's content cast to string;
                    // content that is not a string throws here.
                    Sendekommando(sDisplay != "" ? sDisplay : (String)(myMenuButtons[positionXCurrent, positionYCurrent].Content));

                    this.OnDataOut(((SequenceElement)myMenuButtons[positionXCurrent, positionYCurrent].Tag).byteValues);

                    tb0.Value = (string)tb0.Value;
                }
                else
                {
                    once = true;

                    Sendekommando(sDisplay != "" ? sDisplay : (String)(myMenuButtons[positionXCurrent, positionYCurrent].Content));

                    tb0.Value = (string)tb0.Value;
                }

                // Only functionID 1 and 2 change level; other entries leave the grid as SetMenu
                // drew it.
                if ((int)((SequenceElement)myMenuButtons[positionXCurrent, positionYCurrent].Tag).functionID == 1 || (int)((SequenceElement)myMenuButtons[positionXCurrent, positionYCurrent].Tag).functionID == 2)
                {
                    // Index 2 with byteValue 1 gives index 3, which GetLevelIndex turns into the
                    // new lastIndex.
                    index += ((SequenceElement)myMenuButtons[positionXCurrent, positionYCurrent].Tag).byteValue;

                    lastIndex = this.GetLevelIndex(index);

                    // Key labels come from positions[lastIndex]. The loop below then blanks every
                    // button, keeping only the Tags SetMenu set, and labels button [0, 0] with
                    // positions[0].
                    SetMenu(lastIndex - 1);
                    
                    for (int j = 0; j < length; j++)
                    {
                        for (int k = 0; k < length; k++)
                        {
                            myMenuButtons[j, k].Content = "";
                        }

                        myMenuButtons[0, 0].Content = keyTable.GetValue(positions[0]);
                    }

                    // After a byte was sent, row 1 shows the chosen entry's name in its own
                    // column. Next to it, the name from the neighbouring sequence is shown: k when
                    // rownumber is k+1, and k-2 when rownumber is k-1 and k is at least 2.
                    if (!once && myMenuButtons[positionXCurrent, positionYCurrent].Tag != null)
                    {
                        // SetMenu has retagged row 0 by now, so for a click on row 0 the Tag read
                        // here is the new level's entry in that column.
                        for (int k = 0; k < length; k++)
                        {
                            if ((int)((SequenceElement)myMenuButtons[positionXCurrent, positionYCurrent].Tag).rownumber == k)
                            {
                                myMenuButtons[1, k].Content = ((SequenceElement)myMenuButtons[positionXCurrent, positionYCurrent].Tag).Name;
                            }
                            else
                            {
                                if ((int)((SequenceElement)myMenuButtons[positionXCurrent, positionYCurrent].Tag).rownumber > k && (int)((SequenceElement)myMenuButtons[positionXCurrent, positionYCurrent].Tag).rownumber < k + 2)
                                {
                                    myMenuButtons[1, k].Content = levels[lastIndex - 1].Sequences.ElementAt(k).Name;
                                }
                                else
                                if (k >= 2 && (int)((SequenceElement)myMenuButtons[positionXCurrent, positionYCurrent].Tag).rownumber < k && (int)((SequenceElement)myMenuButtons[positionXCurrent, positionYCurrent].Tag).rownumber > k - 2)
                                {
                                    myMenuButtons[1, k].Content = levels[lastIndex - 1].Sequences.ElementAt(k - 2).Name;
                                }
                            }
                        }
                    }

                    pageHeading.LevelIndicator = "Level " + (IndexHelper.GetIntFromByte(index) - 1);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }
        #endregion

        #region DataOut
        private void DataOut(byte b)
        {
            // Console trace of the current index followed by one byte.
            System.Console.WriteLine(index);

            System.Console.WriteLine(b);

        }

        private void DataOut(byte[] b)
        {
            // Writes each byte on its own line; a null array throws.
            foreach(byte bl in b)
            {
                System.Console.WriteLine(bl);
            }

        }

        private void DataOut(String s)
        {
            
            // Console only. Texts 1, 2 and 3 print the bytes of the first, second and third entry
            // of levels[1]; ElementAt throws when levels[1] has fewer entries than asked. Any
            // other text prints only itself.
            switch (s)
            {
                case "1":
                    DataOut(levels[1].Sequences.ElementAt(0).byteValues);
                    break;
                case "2":
                    DataOut(levels[1].Sequences.ElementAt(1).byteValues);
                    break;
                case "3":
                    DataOut(levels[1].Sequences.ElementAt(2).byteValues);
                    break;
                default:

                    break;
            }
            

            System.Console.WriteLine(s);

        }

        /// <summary>
        /// Patches the first entry of levels[index] and sends its bytes. Byte 0 comes from id,
        /// bytes 3 and 4 are the hours of dateTimeMax and dateTimeMin, and bytes 5 and 6 are their
        /// minutes; max 14:30 with min 08:05 gives 14, 8, 30, 5. A short array, an id outside 0 to
        /// 255 or a bad index is traced, and nothing is sent, though earlier bytes may already be
        /// written.
        /// </summary>
        private void DataOut(string id, String text, int index, DateTime dateTimeMin, DateTime dateTimeMax)
        {
            try
            {
                levels[index].Sequences.ElementAt(0).byteValues[0] = Byte.Parse(id);

                // BitConverter returns the int's bytes in machine order; on little-endian hardware
                // r[0] is the low byte, which holds any hour or minute.
                byte[] r = BitConverter.GetBytes(dateTimeMax.Hour);

                levels[index].Sequences.ElementAt(0).byteValues[3] = r[0];

                r = BitConverter.GetBytes(dateTimeMin.Hour);

                levels[index].Sequences.ElementAt(0).byteValues[4] = r[0];

                r = BitConverter.GetBytes(dateTimeMax.Minute);

                levels[index].Sequences.ElementAt(0).byteValues[5] = r[0];

                r = BitConverter.GetBytes(dateTimeMin.Minute);

                levels[index].Sequences.ElementAt(0).byteValues[6] = r[0];

                if (dateTimeMax.Hour <= 23 && dateTimeMin.Hour <= 23)
                {
                    levels[index].Sequences.ElementAt(0).byteValues[12] = 1;
                    levels[index].Sequences.ElementAt(0).byteValues[13] = 1;
                    levels[index].Sequences.ElementAt(0).byteValues[14] = 1;
                    levels[index].Sequences.ElementAt(0).byteValues[15] = 1;
                    levels[index].Sequences.ElementAt(0).byteValues[16] = 1;
                    levels[index].Sequences.ElementAt(0).byteValues[17] = 1;
                    levels[index].Sequences.ElementAt(0).byteValues[18] = 1;
                }
                else
                {
                    levels[index].Sequences.ElementAt(0).byteValues[12] = 0;
                    levels[index].Sequences.ElementAt(0).byteValues[13] = 0;
                    levels[index].Sequences.ElementAt(0).byteValues[14] = 0;
                    levels[index].Sequences.ElementAt(0).byteValues[15] = 0;
                    levels[index].Sequences.ElementAt(0).byteValues[16] = 0;
                    levels[index].Sequences.ElementAt(0).byteValues[17] = 0;
                    levels[index].Sequences.ElementAt(0).byteValues[18] = 0;
                }

                OnDataOut(levels[index].Sequences.ElementAt(0).byteValues);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        #endregion

        #region ButtonLevelClick
        /// <summary>
        /// Level buttons set lastIndex directly. bV shows lastIndex 1 without touching index; b0 to
        /// b3 show lastIndex 2 to 5 and reset index from GetLevelIndex; bH clears. With fewer
        /// levels than chosen, SetMenu fails after clearing row 0's Tags, so that row takes no
        /// clicks.
        /// </summary>
        private void ButtonLevelClick(object sender, RoutedEventArgs e)
        {
            if (this.IsActive)
            {
                if (sender as BaseButton != null)
                {
                    Button h = sender as Button;

                    if (h != null)
                    {

                        switch (h.Name)
                        {
                            case "bV":
                                lastIndex = 1;

                                this.SetMenu(lastIndex - 1);
                                break;

                            case "b0":
                                lastIndex = 2;

                                // SetMenu reads lastIndex, not index, so updating index afterwards
                                // does not change what is drawn; key labels come from
                                // positions[lastIndex].
                                this.SetMenu(lastIndex - 1);

                                index = this.GetLevelIndex((byte)lastIndex);

                                break;

                            case "b1":
                                lastIndex = 3;

                                this.SetMenu(lastIndex - 1);

                                index = this.GetLevelIndex((byte)lastIndex);

                                break;

                            case "b2":
                                lastIndex = 4;

                                this.SetMenu(lastIndex - 1);

                                index = this.GetLevelIndex((byte)lastIndex);

                                break;

                            case "b3":
                                lastIndex = 5;

                                this.SetMenu(lastIndex - 1);

                                index = this.GetLevelIndex((byte)lastIndex);

                                break;

                            case "bH":
                                Clearmenu();

                                break;
                        }

                    }
                }
            }
        }
        #endregion

        #endregion

        #endregion
    }
}
