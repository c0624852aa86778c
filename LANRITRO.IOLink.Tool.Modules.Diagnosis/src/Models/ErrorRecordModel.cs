/*
 * Holds one device error record that is read as a byte array from an ISDU parameter and split into
 * module id, error codes, firmware line and timestamp. ReadFromHardware reads the record and the
 * device's current time while holding the settings service's write lock, then decides validity.
 * For valid records, DecryptErrorInfo copies the fields out. Field changes go through
 * SetStateIfNotNewOrValid, which leaves "New" and "Valid" as they are. ErrorRecordChangesEvent
 * carries the record to subscribers.
 */
using LANRITRO.IOLink.Tool.Hardware.Interface;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using LANRITRO.SoftwareDesign.Infrastructure.Container;
using Prism.Events;
using System;
using System.Linq;
using System.Resources;

namespace LANRITRO.IOLink.Tool.Modules.Diagnosis.Models
{
    class ErrorRecordChangesEvent : PubSubEvent<ErrorRecordModel> { }

    public class ErrorRecordModel
    {
        private readonly IAppSettingsService settingsService;
        public ushort Index { get; set; }
        public ushort SubIndex { get; set; }
        public bool IsValid { get; set; }
        public int FirmwareModuleId { get; set; }
        public int FirmwareModuleLine { get; set; }
        public byte ErrorCode { get; set; }
        public byte ErrorAdditionalCode { get; set; }
        public uint ErrorTimeStamp { get; set; }
        public uint TimeStampNow { get; set; }
        public string State { get; set; } = "New";


        public ErrorRecordModel(IAppSettingsService settingsService, ushort index, ushort subindex)
        {
            this.settingsService = settingsService;
            Index = index;
            SubIndex = subindex;
            IsValid = false;
        }

        /// <summary>
        /// Reads Error Record from hardware
        /// </summary>
        /// <param name="device"></param>
        /// <param name="timeNowParIndex"></param>
        public bool ReadFromHardware(IDevice? device, ushort timeNowParIndex, bool isLanguageChanged)
        {
            try
            {
                // Validity before this read, compared below to detect a record that appeared or
                // disappeared.
                bool currentValidity = IsValid; 

                settingsService.ActualizeLock.EnterWriteLock();

                device?.Open();

                // With no device both reads are skipped: TimeStampNow becomes 0 and errinfo stays
                // null, so the record counts as invalid.
                TimeStampNow = (uint)(device?.ReadISDUParam<uint>(timeNowParIndex, 0) ?? 0);

                byte[]? errinfo = device?.ReadISDUParam<byte[]>(Index, SubIndex);

                IsValid = IsValidErrorInfo(errinfo);

                if(IsValid != currentValidity)
                {
                    SetStateIfNotNewOrValid("Valid");
                }
                

                if (IsValid)
                {
                    DecryptErrorInfo(errinfo);
                    if (isLanguageChanged)
                    {
                        SetStateIfNotNewOrValid("Changes");
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while opening or reading leaves the record invalid, which ends the
                // caller's loop over subindexes.
                IsValid = false;
                State = "Valid";

            }
            finally
            {
                // Done in finally so the lock is released on success and on failure alike.
                settingsService.ActualizeLock.ExitWriteLock();

            }

            return IsValid;
        }

        /// <summary>
        /// A slot holds a record when byte 1 (error code) or byte 2 (additional code) is nonzero;
        /// e.g. 5, 0, 0, ... is empty.
        /// </summary>
        private bool IsValidErrorInfo(byte[] errinfo)
        {
            return (errinfo != null && (errinfo[1] != 0 || errinfo[2] != 0));
        }

        /// <summary>
        /// Decrypts error information to display values
        /// </summary>
        /// <param name="errinfo"></param>
        private void DecryptErrorInfo(byte[] errinfo)
        {
            SetStateIfNotNewOrValid("Time");

            if (FirmwareModuleId != errinfo[0])
            {
                SetStateIfNotNewOrValid("Changes");
                FirmwareModuleId = errinfo[0];
            }

            if (ErrorCode != errinfo[1])
            {
                SetStateIfNotNewOrValid("Changes");
                ErrorCode = errinfo[1];
            }

            if (ErrorAdditionalCode != errinfo[2])
            {
                SetStateIfNotNewOrValid("Changes");
                ErrorAdditionalCode = errinfo[2];
            }

            // Bytes 3 and 4 give the line number, high byte first: 0x01, 0x2C gives 300.
            int newLine = (errinfo[3] << 8) | errinfo[4];
            if (FirmwareModuleLine != newLine)
            {
                SetStateIfNotNewOrValid("Changes");
                FirmwareModuleLine = newLine;
            }

            // Bytes 5 to 8 give a big-endian 32-bit timestamp; e.g. 0, 0, 1, 0 gives 256. A
            // shorter array throws here, and ReadFromHardware catches it and marks the record
            // invalid.
            ErrorTimeStamp = (UInt32)errinfo[5] << 24 | (UInt32)errinfo[6] << 16 | (UInt32)errinfo[7] << 8 | errinfo[8];
        }

        private void SetStateIfNotNewOrValid(string state)
        {
            if(State != "New" && State != "Valid")
            {
                State = state;
            }
        }
    }
}
