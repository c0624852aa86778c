using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.UI.Menu
{
    public partial class MenuTabComPort : MenuTabBase
    {
        /// <summary>
        /// Fixed identifier for this tab's connection kind. Nothing in this class ever reassigns
        /// it.
        /// </summary>
        readonly string connectionType = "ComPort";

        /// <summary>
        /// Must stay declared above the DependencyProperty fields. Static initializers run in
        /// textual order, so moving it below them would pass null as the owner type to Register.
        /// </summary>
        static readonly Type thisType = typeof(MenuTabComPort);

        public string ConnectionType
        {
            get { return connectionType; }
        }

        /// <summary>
        /// COM Port
        /// </summary>
        public string PortName
        {
            // Registered without metadata, so an unset PortName reads as null.
            get { return (string)GetValue(PortNameProperty); }
            set { SetValue(PortNameProperty, value); }
        }
        /// <summary>
        /// The registration name comes from nameof, so renaming the property keeps the two in step.
        /// </summary>
        public static readonly DependencyProperty PortNameProperty =
            DependencyProperty.Register(nameof(PortName), typeof(string), thisType);

        public string FriendlyName
        {
            get { return (string)GetValue(FriendlyNameProperty); }
            set { SetValue(FriendlyNameProperty, value); }
        }
        public static readonly DependencyProperty FriendlyNameProperty =
            DependencyProperty.Register(nameof(FriendlyName), typeof(string), thisType);

        public MenuTabComPort()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize GUI element and set given parameter
        /// </summary>
        /// <param name="o"> List of parameters, containing machine and category. </param>
        /// <returns> Operation success. </returns>
        public override bool Init(object o)
        {
            // Ignores o and always reports success.
            return true;
        }

        /// <summary>
        /// Get current parameter from GUI elements
        /// </summary>
        /// <returns> Parameter list </returns>
        protected override Dictionary<string, object> GetParameter()
        {

            // Returns null, so the menu receives null rather than an empty dictionary from this
            // tab.
            return null;

        }

        /// <summary>
        /// Opens the screen of the port's connection.
        /// </summary>
        private void Button_Click(object o, RoutedEventArgs __)
        {
            RequestUi(LANRITRO.UI.Key.ConnectionInfoSerial, new KeyValuePair<string, object>(nameof(PortName), PortName));
        }
    }
}
