/*
 * Presents one error record from an ErrorRecordModel for display. Model-backed properties write
 * through to the model and raise change notifications. The constructor fills the error name,
 * description and colour state by looking the code up in the current device description. It tries
 * an error description first, then an event description keyed by the combined 16-bit code, and
 * otherwise uses "  -" placeholders with a red state. The elapsed-time text is computed only when
 * SetDeltaTime is called.
 */
using LANRITRO.IOLink.IODDReader;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Modules.Diagnosis.Models;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using Iodd.V1_1;
using Microsoft.Extensions.Logging;
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using System;

namespace LANRITRO.IOLink.Tool.Modules.Diagnosis.ViewModels
{
    public class ErrorRecordViewModel : ViewModelBase
    {
        public ErrorRecordModel Model { get; }

        /// <summary>
        /// Visibility reads and writes the model's IsValid flag, so hiding a row marks its record
        /// invalid.
        /// </summary>
        public bool IsVisible { get => Model.IsValid; set { Model.IsValid = value; RaisePropertyChanged(nameof(IsVisible)); } }
        public ushort Index { get => Model.Index; set { Model.Index = value; RaisePropertyChanged(nameof(Index)); } }
        public ushort SubIndex { get => Model.SubIndex; set { Model.SubIndex = value; RaisePropertyChanged(nameof(SubIndex)); } }
        /// <summary>
        /// Puts ErrorCode in the high byte and ErrorAdditionalCode in the low byte. For example,
        /// 0x80 and 0x11 give 0x8011 (32785).
        /// </summary>
        public int ErrorTotalCodeInt => Model.ErrorCode << 8 | Model.ErrorAdditionalCode;
        /// <summary>
        /// Shows the combined code as decimal and four-digit hex, e.g. "32785 (0x8011)".
        /// </summary>
        public string ErrorTotalCode => $"{Model.ErrorCode << 8 | Model.ErrorAdditionalCode} (0x{(Model.ErrorCode << 8 | Model.ErrorAdditionalCode).ToString("X4")})";
        public int FirmwareModuleLine => Model.FirmwareModuleLine;
        public string FirmwareModuleName => $"Modul Id: {Model.FirmwareModuleId}";


        private string errorName;
        public string ErrorName { get => errorName; set => SetProperty(ref errorName, value); }
        private StatusTagState state;
        public StatusTagState State { get => state; set => SetProperty(ref state, value); }
        private string errorDescription;
        public string ErrorDescription { get => errorDescription; set => SetProperty(ref errorDescription, value); }
        private string deltaTime;
        public string DeltaTime { get => deltaTime; set => SetProperty(ref deltaTime, value); }

        private readonly IAppSettingsService settingsService;
        private readonly ILoggerFactory loggerFactory;
        private readonly ILogger logger;

        public ErrorRecordViewModel(IAppSettingsService settingsService, ILoggerFactory loggerFactory, ErrorRecordModel model)
        {
            this.loggerFactory = loggerFactory;
            logger = loggerFactory.CreateLogger(GetType().Name);

            this.settingsService = settingsService;
            Model = model;

            // Runs after settingsService and Model are assigned, because the lookup reads both.
            RefreshErrorCharacteristics();           
        }

        public void SetDeltaTime()
        {
            // A zero timestamp on either side, or a current time earlier than the error time,
            // shows "-" instead of a negative or meaningless span.
            bool invalidTs = Model.TimeStampNow == 0 || Model.ErrorTimeStamp == 0 || Model.TimeStampNow < Model.ErrorTimeStamp;
            // The difference is taken as seconds. For example, now 3725 and error 100 give 3625 s,
            // shown as "01:00:25".
            DeltaTime = invalidTs ? "-" : TimeSpan.FromSeconds((int)(Model.TimeStampNow - Model.ErrorTimeStamp)).ToString();
        }

      
        /// <summary>
        /// The computed properties have no setters, so their change notifications are raised here
        /// by hand.
        /// </summary>
        public void RefreshErrorCharacteristics()
        {
            GetErrorInfosFromDeviceDescription();
            RaisePropertyChanged(nameof(FirmwareModuleLine));
            RaisePropertyChanged(nameof(FirmwareModuleName));
            RaisePropertyChanged(nameof(ErrorTotalCode));
        }
        public void GetErrorInfosFromDeviceDescription()
        {
            var dd = settingsService.GetCurrentDeviceDescriptionOrNull();

            // With no device description loaded, dd is null, both lookups yield null, and the
            // placeholders below apply.
            var errorDesc = dd?.GetErrorDescriptionOrNullByErrorCode(Model.ErrorCode, Model.ErrorAdditionalCode);
            if (errorDesc != null)
            {
                ErrorName = dd?.GetTextByTextId(errorDesc.Name.textId);
                ErrorDescription = dd?.GetTextByTextId(errorDesc.Description.textId);
                State = StatusTagState.ControlRed;
                return;

            }
            // Uses the same combined code as ErrorTotalCodeInt.
            var eventDesc = dd?.GetEventDescriptionOrNullByEventCode(Model.ErrorCode << 8 | Model.ErrorAdditionalCode);
            if (eventDesc != null)
            {
                ErrorName = dd?.GetTextByTextId(eventDesc.Name.textId);
                ErrorDescription = dd?.GetTextByTextId(eventDesc.Description.textId);
                // Maps the IODD event type by its name, so the colour follows the event's
                // severity.
                State = GetStatusTagState(eventDesc.type.ToString());
                return;
            }
            ErrorName = "  -";
            ErrorDescription = "  -";
            State = StatusTagState.ControlRed;
        }

        /// <summary>
        /// Any unrecognised event type gets the same triangle icon as Error.
        /// </summary>
        static string GetStatusIconName(string ioddEventTypeAsString)
        {
            switch (ioddEventTypeAsString)
            {
                case "Information":
                    return "Info";
                case "Warning":
                    return "ExclamationCircle";
                case "Error":
                    return "ExclamationTriangle";
                default:
                    return "ExclamationTriangle";
            }
        }

        /// <summary>
        /// Information maps to green and Warning to orange. Error and any unknown type map to red.
        /// </summary>
        static StatusTagState GetStatusTagState(string ioddEventTypeAsString)
        {
            switch (ioddEventTypeAsString)
            {
                case "Information":
                    return StatusTagState.ControlDarkGreen;
                case "Warning":
                    return StatusTagState.ControlOrange;
                case "Error":
                    return StatusTagState.ControlRed;
                default:
                    return StatusTagState.ControlRed;
            }
        }
    }
}
