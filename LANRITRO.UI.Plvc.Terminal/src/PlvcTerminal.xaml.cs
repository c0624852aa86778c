using LANRITRO.Base;
using LANRITRO.IO.Interfaces;
using LANRITRO.UI.Base;
using LANRITRO.UI.Interfaces;
using LANRITRO.UI.Plvc.Terminal;
using LANRITRO.UI.Plvc.Terminal.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using LANRITRO.Devices.Plvc;
using LANRITRO.IO.Protocols.VT100;


namespace LANRITRO.UI.Plvc
{
    public partial class PlvcTerminal : BaseUserInterfacePlvc, IDataInEventPublisher, IMenuLevelChangedEventPublisher, ITriggerIsSetEventPublisher
    {

    #region Dependency properties

        /// <summary>
        /// This must stay above the registration below, because static field initializers run in
        /// textual order and thisType would otherwise still be null when used as the owner type.
        /// </summary>
        private static readonly Type thisType = typeof(PlvcTerminal);

        public static readonly DependencyProperty RowHeightUserMenuProperty = DependencyProperty.Register("RowHeightUserMenu", typeof(double), thisType);

    #endregion

    #region Properties

        /// <summary>
        /// "new" hides rather than overrides, so code holding a base-type reference reads the base
        /// member, not these values.
        /// </summary>
        public new bool CanExecuteShowMenu { get; protected set; } = true;

        public new bool CanExecuteHideMenu { get; protected set; } = true;

        public bool CanExecuteLoggingOn { get; protected set; } = true;

        public bool CanExecuteLoggingOff { get; protected set; } = true;

        /// <summary>
        /// This plain auto-property hides the base member and does not wrap
        /// RowHeightUserMenuProperty, so values set through the dependency property (bindings,
        /// SetValue) are never seen here, and the reverse holds too.
        /// </summary>
        public new double RowHeightUserMenu { get; set; } = 0;

        /// <summary>
        /// Base-class code that reads ConnectOnOpen gets its own member, not this hiding one.
        /// </summary>
        public new bool ConnectOnOpen { set; get; } = true;

    #endregion

        public PlvcTerminal()
        {
            InitializeComponent();

            #region Check whether owner type meets the Menu requirements

            BaseUserControl baseUserControl = Parent as BaseUserControl;
            if (!CheckStatus(baseUserControl, FlagMenu, 2000))
            {
                Logger.Log(string.Format("Hosting module {0} does not meet menu requirements!", baseUserControl.Name));
            }

            #endregion



        }


    #region Overridden methods

        protected override void Process()
        {
            base.Process();
        }

        protected override void Open()
        {
            base.Open();
            // The controller's terminal is reached through the manager's terminal device while the
            // screen is open.
            if (Manager != null)
            {
                Manager.DataInEvent += EventHandler_DataInEvent_PlvcManager;
                Manager.SetProtocol(DeviceId, LANRITRO.Devices.Plvc.Key.ProtocolType.BaseProtocol);
            }
            General.TriggerPressRequested += EventHandler_TriggerPressRequested;
            Dispatcher.Invoke(() =>
            {
                InitVt100TriggerMonitor();
                OpenVt100TriggerMonitor();
                InitUserMenu(userMenu);
                OpenUserMenu(userMenu);
            });

            // This runs after base.Open so the base open steps are done first. Null args are
            // passed, and the handler does not read them.
            EventHandler_MenuLevelChanged(this, null);
        }

        protected override void Close()
        {
            // The controller leaves its terminal, and the periodic device takes the link back.
            if (Manager != null)
            {
                Manager.DataInEvent -= EventHandler_DataInEvent_PlvcManager;
                Manager.StopTerminal(DeviceId);
                Manager.SetProtocol(DeviceId, LANRITRO.Devices.Plvc.Key.ProtocolType.Aj71RequestPeriodic);
            }
            General.TriggerPressRequested -= EventHandler_TriggerPressRequested;
            Dispatcher.Invoke(() =>
            {
                CloseUserMenu(userMenu);
                CloseVt100TriggerMonitor();
            });
            base.Close();
        }

        protected override void OnTimeout()
        {
            base.OnTimeout();
        }

        protected override void ProcessCommandStartWork(EventArgs e)
        {
        }

        protected override void ProcessCommandStopWork(EventArgs e)
        {
        }

        protected override void ProcessGotFocus(Dictionary<string, object> dict)
        {
            SetFocus();
        }

        protected override void ProcessLostFocus()
        {
            IsSubordinateFocused = false;
        }

        private void DoCommand(string command, object value = null)
        {
            // Both arguments are ignored; every call simulates the same F11 press.
            General.SimulateTriggerPress("F11");
        }


        protected override void InitDictCommandAction()
        {
            DictCommandAction.Add(Commands.LOGGING_ON_GUI,          ProcessCommandLoggingOn);
            DictCommandAction.Add(Commands.LOGGING_OFF_GUI,         ProcessCommandLoggingOff);
            DictCommandAction.Add(Commands.CALL_MENU_GUI,           ProcessCommandMenuShow);
            DictCommandAction.Add(Commands.RETURN_MENU_GUI,         ProcessCommandMenuHide);
            // These lambdas drop the EventArgs, since the width and height handlers take none.
            DictCommandAction.Add(Commands.MENU_SCREEN_WIDTH_GUI,   (e) => OnMenuScreenWidth());
            DictCommandAction.Add(Commands.MENU_SCREEN_HEIGHT_GUI,  (e) => OnMenuScreenHeight());

        }

        protected override void ProcessIsConnectedChanged(bool isconnected)
        {
        }

    #endregion

        #region Data in event

        /// <summary>
        /// Explicit implementation with empty accessors: handlers added through
        /// IDataInEventPublisher are not stored, so none is ever invoked.
        /// </summary>
        event EventHandler IDataInEventPublisher.DataInEvent
        {
            add { }
            remove { }
        }

        #endregion

        #region LOW: Balls to the wall! aka: "Menu-Signaling"

        private void EventHandler_DataInEvent_PlvcManager(object sender, EventArgs e)
        {
            // What the controller's terminal sends is written to the screen first.
            if ((e as LANRITRO.IO.EventArgsDataInOut)?.Data is byte[] bytes)
                screen.Write(Encoding.ASCII.GetString(bytes));
            OnDataInPlvcManager();
        }

        private void OnDataInPlvcManager()
        {
            // Get the KeyValuePair from the plvc control manager. The key stands for the output line of the dv.
            KeyValuePair<int, string> kvp = GetData();

            // The key saves the line number
            int line = kvp.Key;
            // Only key 10 is handled; every other key falls through with no effect.
            // Convert.ToInt32 on a char gives its UTF-16 code, not its digit value, so a trailing
            // '7' yields 55. An empty string makes Last() throw InvalidOperationException.
            switch (line)
            {
                // 14 - "User_debug_output_tag(9)",
                // 10 - "User_debug_output_type_Ix(27)"
                // Those should provide the iFix-Exo-Variables depicting the module together with his active menu screen
                case 10:

                    // The VALUE from the list in LANRITRO is the unprocessed output string. This one seems to be an array with multiple values. 
                    var value = kvp.Value;

                    // Test: Read out the last index of the array
                    var last = value.ToCharArray().Last();

                    // Convert the corresponding tag from the array to an int (Last index saves the VAR_Page)
                    var outputList = Convert.ToInt32(last);

                    break;

                default:

                    break;
            }

        }

        public event EventHandler MenuLevelChanged;

        private void EventHandler_MenuLevelChanged(object sender, EventArgs e)
        {
            OnMenuLevelChanged();
        }

        private void OnMenuLevelChanged()
        {
            MenuLevelChanged?.Invoke(this, new ObjectEventArgs(level));
        }

        #endregion

        #region LOW - Trigger Event Handling

        public event EventHandler TriggerIsSet;

        public void SetEventPublisher(ITriggerIsSetEventPublisher publisher) { publisher.TriggerIsSet += EventHandler_TriggerIsSet; }

        public void RemoveEventPublisher(ITriggerIsSetEventPublisher publisher) { publisher.TriggerIsSet -= EventHandler_TriggerIsSet; }

        private void EventHandler_TriggerIsSet(object sender, EventArgs e)
        {
            OnTriggerIsSet();
        }

        private void OnTriggerIsSet()
        {
            TriggerIsSet?.Invoke(this, EventArgs.Empty);
        }

        private void EventHandler_DataInEvent_Vt100TriggerMonitor(object sender, EventArgs e)
        {
            OnDataInVt100TriggerMonitor(e);
        }

        /// <summary>
        /// The monitor found the screen's level.
        /// </summary>
        private void OnDataInVt100TriggerMonitor(EventArgs e)
        {
            if (!((e as ObjectEventArgs)?.Object is int newLevel))
                return;
            if (newLevel == level)
                return;
            level = newLevel;
            OnMenuLevelChanged();
        }

        protected void OpenVt100TriggerMonitor()
        {
            vt100TriggerMonitor.DataInEvent += EventHandler_DataInEvent_Vt100TriggerMonitor;
            vt100TriggerMonitor.SetEventPublisher((IDataOutEventPublisher)screen);
            vt100TriggerMonitor.Start();
        }

        protected void CloseVt100TriggerMonitor()
        {
            vt100TriggerMonitor.Stop();
            vt100TriggerMonitor.RemoveEventPublisher((IDataOutEventPublisher)screen);
            vt100TriggerMonitor.DataInEvent -= EventHandler_DataInEvent_Vt100TriggerMonitor;
        }

        /// <summary>
        /// The triggers (screen texts and their levels) come from the terminal's definition.
        /// </summary>
        private void InitVt100TriggerMonitor()
        {
            vt100TriggerMonitor.Init(GetDefinition().Element("Vt100TriggerMonitor"));
            screen.DataOutEvent -= EventHandler_Vt100DataOut;
            screen.DataOutEvent += EventHandler_Vt100DataOut;
            screen.CursorHomeEvent -= EventHandler_Vt100CursorHomeEvent;
            screen.CursorHomeEvent += EventHandler_Vt100CursorHomeEvent;
            screen.NewLineReceived -= EventHandler_Vt100NewLineReceived;
            screen.NewLineReceived += EventHandler_Vt100NewLineReceived;
        }

        private void EventHandler_Vt100DataOut(object sender, EventArgs e)
        {
            OnVt100DataOut();
        }

        /// <summary>
        /// The screen shows the terminal's text.
        /// </summary>
        private void OnVt100DataOut()
        {
            string text = screen.GetText();
            Dispatcher.BeginInvoke(new Action(() =>
            {
                TextBoxScreen.Text = text;
                TextBoxScreen.ScrollToEnd();
            }));
        }

        private void EventHandler_Vt100CursorHomeEvent(object sender, EventArgs e)
        {
            OnVt100CursorHomeEvent();
        }

        /// <summary>
        /// The controller went to its home screen: the key menu starts at its first level.
        /// </summary>
        private void OnVt100CursorHomeEvent()
        {
            OnMenuLevelChanged();
        }

        private void EventHandler_Vt100NewLineReceived(object sender, EventArgs e)
        {
            OnVt100NewLineReceived();
        }
        private void OnVt100NewLineReceived() { Log.Debug(GetData().Value); }

        /// <summary>
        /// The line received last, with its number.
        /// </summary>
        private KeyValuePair<int, string> GetData() => screen.GetLastLine();

        /// <summary>
        /// The monitor's level of the screen, the screen of the controller's terminal, the key
        /// menu and the level the menu shows.
        /// </summary>
        private readonly Vt100TriggerMonitor vt100TriggerMonitor = new Vt100TriggerMonitor();
        private readonly TerminalScreen screen = new TerminalScreen();
        private Menu userMenu;
        private int level;

        private static readonly int FlagMenu = 1;

        /// <summary>
        /// The definition of the terminal: the triggers of its screen levels and its key menu.
        /// </summary>
        private static XElement GetDefinition()
        {
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("LANRITRO.UI.Plvc.Terminal.PlvcTerminal.xml");
            return XElement.Load(stream);
        }

        #endregion

        #region LOW: Menu-Logic

        /// <summary>
        /// What a key of the menu sends goes to the controller.
        /// </summary>
        private void OnDataOutMenu(EventArgs e)
        {
            if ((e as ObjectEventArgs)?.Object is byte[] bytes)
                Send(bytes);
        }

        private void EventHandler_DataOutMenu(object sender, EventArgs e)
        {
            OnDataOutMenu(e);
        }

        #endregion

        #region User menu related methods and event handlers

        /// <summary>
        /// Shows the key menu below the screen and lets it work.
        /// </summary>
        protected void OpenUserMenu(Menu menu)
        {
            if (menu == null)
                return;
            UserMenuHost.Content = menu;
            SetValue(RowHeightUserMenuProperty, RowHeightUserMenuDefault);
            menu.Start();
        }
        
        protected virtual void CloseUserMenu(Menu menu)
        {
            if (menu == null)
                return;
            menu.Stop();
            menu.DataOutEvent -= EventHandler_DataOutMenu;
            menu.ButtonClicked -= EventHandlerMenuButtonClicked;
            menu.RemoveEventPublisher((IMenuLevelChangedEventPublisher)this);
            UserMenuHost.Content = null;
        }

        /// <summary>
        /// Builds the key menu from the terminal's definition.
        /// </summary>
        private void InitUserMenu(Menu menu)
        {
            if (menu == null)
                userMenu = menu = new Menu { ProcessInterval = 100 };
            if (!menu.Init(GetDefinition().Element("Menu")))
                Logger.Log("The terminal's key menu could not be built");
            menu.DataOutEvent += EventHandler_DataOutMenu;
            menu.ButtonClicked += EventHandlerMenuButtonClicked;
            menu.SetEventPublisher((IMenuLevelChangedEventPublisher)this);
        }

        /// <summary>
        /// After a key of the menu the screen takes the keyboard again.
        /// </summary>
        private void EventHandlerMenuButtonClicked(object sender, EventArgs e)
        {
            SetFocus();
        }

        #endregion


        #region Method: Perform commands

        private void ProcessCommandLoggingOn(EventArgs e)
        {
            SendLogIn();
            // Both log-in sends go out with a 500 ms pause between them, and that pause blocks
            // whichever thread dispatches this command.
            Thread.Sleep(500);
            SendLogIn();
        }

        private void ProcessCommandLoggingOff(EventArgs e)
        {
            SendLogOff();
        }

        private void ProcessCommandMenuShow(EventArgs e)
        {
            // Showing the menu is done by sending the controller to its home screen; the key
            // menu that MenuHide put away shows again.
            SendHome();
            Dispatcher.Invoke(() => SetValue(RowHeightUserMenuProperty, RowHeightUserMenuDefault));
        }

        private void ProcessCommandMenuHide(EventArgs e)
        {
            Dispatcher.Invoke(() => SetValue(RowHeightUserMenuProperty, 0d));
        }

        private void OnMenuScreenWidth()
        {
            Dispatcher.Invoke(() => SetValue(RowHeightUserMenuProperty, ActualWidth / 2));
        }

        private void OnMenuScreenHeight()
        {
            Dispatcher.Invoke(() => SetValue(RowHeightUserMenuProperty, ActualHeight / 2));
        }

        #endregion

        #region Events handlers

        private void RequestInitTriggers(object sender, RoutedEventArgs e)
        {
            InitVt100TriggerMonitor();
        }

        /// <summary>
        /// A line typed is sent with a carriage return; ESC stops the terminal.
        /// </summary>
        private void TextBoxInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                Exec(TextBoxInput.Text, null, true);
                TextBoxInput.Clear();
                e.Handled = true;
            }
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                Manager?.StopTerminal(DeviceId);
                e.Handled = true;
            }
        }

        private void EventHandler_TriggerPressRequested(object sender, EventArgs e)
        {
            if ((e as ObjectEventArgs)?.Object is string key && General.GetKeySequence(key) is string sequence)
                Send(Encoding.ASCII.GetBytes(sequence));
        }

        #endregion

        #region Methods

        private void SendLogIn()
        {
            Exec(PlvcCommands.LOG_IN, null, true);
        }

        private void SendLogOff()
        {
            Exec(PlvcCommands.LOG_OUT, null, true);
        }

        /// <summary>
        /// The controller's home screen (VT100 cursor home).
        /// </summary>
        private void SendHome()
        {
            Send(Encoding.ASCII.GetBytes("\u001b[H"));
        }

        /// <summary>
        /// Sends a command of the terminal, its value after a blank, and a carriage return if asked.
        /// </summary>
        private void Exec(string command, object value, bool withReturn)
        {
            Send(Encoding.ASCII.GetBytes(command + (value == null ? "" : " " + value) + (withReturn ? "\r" : "")));
        }

        private void Send(byte[] bytes)
        {
            Manager?.SendRawData(DeviceId, new List<Tuple<string, object>> { Tuple.Create("DataAppToDevice", (object)bytes) });
        }

        /// <summary>
        /// The height of the key menu's row while it is shown.
        /// </summary>
        private const double RowHeightUserMenuDefault = 220;

        private static bool CheckStatus(BaseUserControl baseUserControl, int flag, int timeoutInMs)
        {
            return true;
        }

        #endregion


    }
}
