/*
 * Shows the status messages that UiManager.Default publishes in a list box bound to Messages. The
 * handler may run on any thread, so each message is handed to the control's dispatcher. There it
 * is appended, the oldest entries are trimmed down to MaxCount, and the new one is scrolled into
 * view.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using LANRITRO.UI.Interfaces;

namespace LANRITRO.UI.Status
{
    /// <summary>
    /// The log section of the main window: the status messages the screens publish through the
    /// UiManager, newest last, at most MaxCount.
    /// </summary>
    public partial class StatusMessages : UserControl
    {
        public int MaxCount { get; set; } = 1000;

        public ObservableCollection<EventArgsStatus> Messages { get; } = new ObservableCollection<EventArgsStatus>();

        public StatusMessages()
        {
            InitializeComponent();
            ListBoxMessages.ItemsSource = Messages;
            SetEventPublisher(UiManager.Default);
        }

        public void SetEventPublisher(IEventPublisherNewStatusMessage publisher)
        {
            // Removing before adding means that calling again with the same publisher leaves one
            // subscription, not two that would list every message twice.
            publisher.NewStatusMessage -= EventHandler_NewStatusMessage;
            publisher.NewStatusMessage += EventHandler_NewStatusMessage;
        }

        public void RemoveEventPublisher(IEventPublisherNewStatusMessage publisher)
        {
            publisher.NewStatusMessage -= EventHandler_NewStatusMessage;
        }

        private void EventHandler_NewStatusMessage(object sender, EventArgs e)
        {
            // EventArgs of any other type are ignored.
            if (e is not EventArgsStatus status)
                return;

            Dispatcher.BeginInvoke((Action)(() =>
            {
                Messages.Add(status);
                // A loop rather than a single removal, so that lowering MaxCount trims the backlog
                // at the next message: with MaxCount 2 and 5 entries, the three oldest go.
                while (Messages.Count > MaxCount)
                    Messages.RemoveAt(0);
                ListBoxMessages.ScrollIntoView(status);
            }));
        }
    }
}
