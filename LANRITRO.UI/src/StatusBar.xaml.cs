namespace LANRITRO.UI {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Collections.Generic;
    using LANRITRO.Configuration;

    public partial class StatusBar : System.Windows.Controls.Primitives.StatusBar {
        public event EventHandler<RoutedEventArgs> TerminalButtonClicked;
        
        /// <summary>
        /// Each key is the allowance AccessLevel sets for a role, so a level that is no role's
        /// allowance has no entry.
        /// </summary>
        private readonly Dictionary<UInt64, string> accessLevelToRole = new Dictionary<UInt64, string>() {
            { AccessLevel.AllowanceObserver, "Observer" },
            { AccessLevel.AllowanceOperator, "Operator" },
            { AccessLevel.AllowanceMaintenance, "Maintenance" },
            { AccessLevel.AllowanceEngineer, "Engineer" }
        };

        public StatusBar() {
            InitializeComponent();
            AccessLevel.AccessLevelChanged += AccessLevel_AccessLevelChanged;
            ShowRole(AccessLevel.Get());
        }

        private void AccessLevel_AccessLevelChanged(object sender, EventArgs e) {
            ulong? accessLevel = AccessLevel.Get();
            Dispatcher.BeginInvoke((Action)(() => ShowRole(accessLevel)));
        }

        /// <summary>
        /// Shows the role the access level names; a level with no entry shows no role.
        /// </summary>
        private void ShowRole(ulong? accessLevel) {
            CurrentRole.Text = accessLevel.HasValue && accessLevelToRole.TryGetValue(accessLevel.Value, out string role) ? role : null;
        }

        private void TerminalBtnClick(object sender, RoutedEventArgs e) {
            // The sender is the status bar, not the inner button. The original routed args pass
            // through unchanged.
            TerminalButtonClicked?.Invoke(this, e);
        }

        private void StatusBar_Unloaded(object sender, RoutedEventArgs e) {
            AccessLevel.AccessLevelChanged -= AccessLevel_AccessLevelChanged;
        }
    }
}
