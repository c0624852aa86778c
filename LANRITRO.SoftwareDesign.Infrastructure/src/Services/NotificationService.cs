using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using LANRITRO.SoftwareDesign.Infrastructure.Mvvm;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services
{
    /// <summary>
    /// Keeps a list of user notifications and a count of new ones for binding in the interface.
    /// </summary>
    public class NotificationService : BindableBase
    {
        private readonly ObservableCollection<NotificationWithId> _notifications = new();
        private int _newNotifications = 0;
        private ReadOnlyObservableCollection<NotificationWithId> _notificationsReadOnly;

        /// <summary>Initializes a new instance of the <see cref="NotificationService"/> class.</summary>
        public NotificationService()
        {
            Notifications = new ReadOnlyObservableCollection<NotificationWithId>(_notifications);
        }

        /// <summary>Gets the clear all command.</summary>
        public ICommand ClearAllCmd => _clearAllCmd ??= new DelegateCommand<DependencyProperty>(ClearAll);

        /// <summary>Gets the remove command.</summary>
        public ICommand RemoveCmd => _removeCmd ??= new DelegateCommand<NotificationWithId>(Remove);

        /// <summary>Gets the number for new notifications.</summary>
        /// <value>The new notifications.</value>
        public int NewNotifications
        {
            get => _newNotifications;

            set
            {
                if (_newNotifications == value)
                    return;

                _newNotifications = value;
                // Raises a change for RemoveCmd together with the count, so bindings on the
                // command are re-evaluated.
                OnPropertyChanged(nameof(RemoveCmd));
                OnPropertyChanged(nameof(NewNotifications));
            }
        }

        /// <summary>The notifications</summary>
        public ReadOnlyObservableCollection<NotificationWithId> Notifications 
        {
            get => _notificationsReadOnly;
            set
            {
                if (Equals(Notifications, value))
                    return;

                _notificationsReadOnly = value;
                OnPropertyChanged(nameof(Notifications));
            }
        }

        /// <summary>Notifies the user with specific notification.</summary>
        /// <param name="header">The header.</param>
        /// <param name="message">The message.</param>
        /// <param name="type">The alert type.</param>
        public void Notify(string header, string message, AlertType type)
        {
            // Each notification gets the local current time; the last argument is passed as null
            // here.
            _notifications.Add(new NotificationWithId(header, message, DateTime.Now, type, null));
            // Every notification adds one to the counter, and Remove and ClearAll undo that.
            NewNotifications++;
        }

        /// <summary>Removes the specified notification.</summary>
        /// <param name="notification">The notification.</param>
        public void Remove(NotificationWithId notification)
        {
            // The counter drops even when the item was not in the list, so it can become negative
            // or fall out of step with the list.
            _notifications.Remove(notification);
            NewNotifications--;
        }

        /// <summary>Clears the all notifications</summary>
        /// <param name="arg">Argument which is needed for the delegate, but doesn't has any use here.</param>
        private void ClearAll(object arg)
        {
            // Clearing resets the counter to zero, whatever value it held before.
            _notifications.Clear();
            NewNotifications = 0;
        }

        /// <summary>The clear all command</summary>
        private DelegateCommand<DependencyProperty> _clearAllCmd;

        /// <summary>The remove notification from list command</summary>
        private DelegateCommand<NotificationWithId> _removeCmd;
    }
}
