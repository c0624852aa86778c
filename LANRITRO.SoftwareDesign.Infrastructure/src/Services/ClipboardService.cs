using System.Windows;
using LANRITRO.SoftwareDesign.Infrastructure.i18n;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services
{
    /// <summary>Service which implementes a clipboard.</summary>
    public class ClipboardService
    {
        /// <summary>Constant which defines the key for the toaster service.</summary>
        private const string CLIPBOARDSERVICE_TOASTER_KEY = "ClipboardServiceToasterKey";

        /// <summary>The toaster service.</summary>
        private readonly ToasterService _toasterService;

        /// <summary>Initializes a new instance of the <see cref="ClipboardService"/> class.</summary>
        public ClipboardService(ToasterService toasterService)
        {
            _toasterService = toasterService;
        }

        /// <summary>Copies the text to the clipboard.</summary>
        /// <param name="text">The text.</param>
        public void Copy(string? text = null)
        {
            // Null and empty text are ignored, so no toast is shown and the clipboard keeps its
            // previous content.
            if (string.IsNullOrEmpty(text))
                return;

            // The null fallback is never reached, because empty and null text returned above.
            Clipboard.SetText(text ?? "");
            Clipboard.SetText(text ?? "");
            // Reusing one toaster key means each copy gives a single confirmation toast for that
            // key.
            _toasterService.ToastSingle(CLIPBOARDSERVICE_TOASTER_KEY, string.Format(Strings.ClipboardService_Toast_ResourceCopied, text), Enums.ToastStyle.Default);
        }
    }
}
