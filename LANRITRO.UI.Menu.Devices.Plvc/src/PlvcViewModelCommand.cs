using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using LANRITRO.UI.Plvc.Base.Param;

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// The commands of the PLVC tabs: the device tab's screens (their keys, Key) and commands
    /// (Key.Command, and UpdateConnection).
    /// </summary>
    public static class PlvcViewModelCommand
    {
        public static class UiShowTab
        {
            public static class AtDevice
            {
                public static class General
                {
                    public static class TabPortInfo
                    {
                        public static string UiShowPlvcTerminal = Key.PlvcTerminal;
                        public static string UiShowPlvcCyclicMessageReceiver = Key.PlvcCyclicMessageReceiver;
                        public static string UiShowPlvcBatchProcessor = Key.PlvcBatchProcessor;
                        public static string UiShowPlvcTransmitBinary = Key.PlvcTransmitBinary;
                        public static string UiShowPlvcScope = Key.PlvcScope;
                        public static string UiShowPlvcWatch = Key.WatchControl;
                        public static string UiShowPlvcVisualizer = Key.PlvcVisualizer;
                        public static string UpdateConnection = Key.Command.UpdateConnection;
                        public static string SaveToEeprom = Key.Command.SaveToEeprom;
                        public static string ResetSoft = Key.Command.ResetSoft;
                    }
                }
            }
        }

        /// <summary>
        /// The access level each screen of the device tab needs (by its command), as the device
        /// information's actions (AccessLevelValues).
        /// </summary>
        private static readonly Dictionary<string, ulong> accessLevels = new Dictionary<string, ulong>
        {
            { Key.PlvcBatchProcessor, AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCBATCHPROCESSOR },
            { Key.PlvcCyclicMessageReceiver, AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCCYCLICMESSAGERECEIVER },
            { Key.PlvcScope, AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCSCOPE },
            { Key.PlvcTerminal, AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCTERMINAL },
            { Key.PlvcTransmitBinary, AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWLVCTRANSMITBINARY },
            { Key.PlvcVisualizer, AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCVISUALIZER },
        };

        /// <summary>
        /// Whether the access level (none: nothing) allows the screen of the command.
        /// </summary>
        public static bool CanExecute(string command, ulong? accesslevel) => accesslevel >= accessLevels[command];
    }
}

namespace LANRITRO.UI.Menu.Common
{
    public static class ComboBoxMenu
    {
        /// <summary>
        /// A combo box of a grid: its items and its selection bound as given.
        /// </summary>
        public static ComboBox GetGridComboBox(Binding itemsSource, Binding selectedItem)
        {
            var comboBox = new ComboBox();
            comboBox.SetBinding(ItemsControl.ItemsSourceProperty, itemsSource);
            comboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, selectedItem);
            return comboBox;
        }
    }
}
