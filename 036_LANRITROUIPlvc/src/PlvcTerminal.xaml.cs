using LANRITRO.Base;
using LANRITRO.IO.Interfaces;
using LANRITRO.UI.Base;
using LANRITRO.UI.Interfaces;
using LANRITRO.UI.Plvc.Terminal.Base;
using LANRITRO.UI.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using LANRITRO.Devices.Plvc;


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
            #region Check whether owner type meets the Menu requirements

            BaseUserControl baseUserControl = Parent as BaseUserControl;
            if (!CheckStatus(baseUserControl, FlagMenu, 2000))
            {
                var str = string.Format("Hosting module {0} does not meet menu requirements!", baseUserControl.Name);
                Logger.Log(str);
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

            // This runs after base.Open so the base open steps are done first. Null args are
            // passed, and the handler does not read them.
            EventHandler_MenuLevelChanged(this, null);
        }

        protected override void Close()
        {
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
            dictCommandAction.Add(Commands.LOGGING_ON_GUI,          ProcessCommandLoggingOn);
            dictCommandAction.Add(Commands.LOGGING_OFF_GUI,         ProcessCommandLoggingOff);
            dictCommandAction.Add(Commands.CALL_MENU_GUI,           ProcessCommandMenuShow);
            dictCommandAction.Add(Commands.RETURN_MENU_GUI,         ProcessCommandMenuHide);
            // These lambdas drop the EventArgs, since the width and height handlers take none.
            dictCommandAction.Add(Commands.MENU_SCREEN_WIDTH_GUI,   (e) => OnMenuScreenWidth());
            dictCommandAction.Add(Commands.MENU_SCREEN_HEIGHT_GUI,  (e) => OnMenuScreenHeight());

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
            OnDataInPlvcManager();
        }

        private void OnDataInPlvcManager()
        {
            // Get the KeyValuePair from the plvc control manager. The key stands for the output line of the dv.
            KeyValuePair<int, string> kvp = Manager.GetData();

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
        }

        #endregion

        #region LOW - Trigger Event Handling

        public event EventHandler TriggerIsSet;

        public void SetEventPublisher(ITriggerIsSetEventPublisher publisher) { }

        public void RemoveEventPublisher(ITriggerIsSetEventPublisher publisher) { }

        private void EventHandler_TriggerIsSet(object sender, EventArgs e)
        {
            OnTriggerIsSet();
        }

        private void OnTriggerIsSet()
        {
        }

        private void EventHandler_DataInEvent_Vt100TriggerMonitor(object sender, EventArgs e)
        {
            OnDataInVt100TriggerMonitor();
        }

        private void OnDataInVt100TriggerMonitor() { }

        protected void OpenVt100TriggerMonitor() { }

        protected void CloseVt100TriggerMonitor() { }

        private void InitVt100TriggerMonitor() { }

        private void EventHandler_Vt100DataOut(object sender, EventArgs e)
        {
            OnVt100DataOut();
        }

        private void OnVt100DataOut() { }

        private void EventHandler_Vt100CursorHomeEvent(object sender, EventArgs e)
        {
            OnVt100CursorHomeEvent();
        }

        private void OnVt100CursorHomeEvent() { }

        private void EventHandler_Vt100NewLineReceived(object sender, EventArgs e)
        {
            OnVt100NewLineReceived();
        }
        private void OnVt100NewLineReceived() { }

        #endregion

        #region LOW: Menu-Logic

        private void OnDataOutMenu()
        {
        }

        private void EventHandler_DataOutMenu(object sender, EventArgs e)
        {
            OnDataOutMenu();
        }

        #endregion

        #region User menu related methods and event handlers

        protected void OpenUserMenu(Menu menu) { }
        
        protected virtual void CloseUserMenu(Menu menu)
        {
        }

        private void InitUserMenu(Menu menu)
        {
        }

        private void EventHandlerMenuButtonClicked(object sender, EventArgs e)
        {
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
            // Showing the menu is done by sending the controller to its home screen.
            SendHome();
        }

        private void ProcessCommandMenuHide(EventArgs e)
        {
        }

        #endregion

        #region Events handlers

        private void RequestInitTriggers(object sender, RoutedEventArgs e)
        {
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

        private static bool CheckStatus(BaseUserControl baseUserControl, int flag, int timeoutInMs)
        {
            return true;
        }

        #endregion


    }
}
