using System.Collections.ObjectModel;
using LANRITRO.SoftwareDesign.Infrastructure.Enums;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services
{
    /// <summary>A short notice shown until the user dismisses it; Id tells toasts apart.</summary>
    public record ToastWithId(string Id, string Header, string Message, AlertType Type, ToastStyle Style = ToastStyle.Default);

    /// <summary>Keeps the toasts shown to the user, for binding in the interface.</summary>
    public class ToasterService
    {
        private readonly ObservableCollection<ToastWithId> _toasts = new();

        public ToasterService()
        {
            Toasts = new ReadOnlyObservableCollection<ToastWithId>(_toasts);
        }

        public ReadOnlyObservableCollection<ToastWithId> Toasts { get; }

        public void Toast(string header, string message, AlertType type)
        {
            _toasts.Add(new ToastWithId(Guid.NewGuid().ToString(), header, message, type));
        }

        /// <summary>Shows the message under the key, in place of the toast shown under it before.</summary>
        public void ToastSingle(string key, string message, ToastStyle style)
        {
            Eat(_toasts.FirstOrDefault(toast => toast.Id == key));
            _toasts.Add(new ToastWithId(key, string.Empty, message, AlertType.Default, style));
        }

        /// <summary>Takes the toast away.</summary>
        public void Eat(ToastWithId toast)
        {
            _toasts.Remove(toast);
        }
    }
}
