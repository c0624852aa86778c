/*
 * Declares the contract for a device driver speaking the IO-Link protocol, along with two helpers
 * it uses: an event record that turns event codes into text, and the MSequence encoder that builds
 * master request frames. A device's DeviceState picks which configured M-sequence type and octet
 * count apply. GetRequest packs direction, channel, address and type into two header octets,
 * appends the data, then folds a checksum over the whole frame into the second octet.
 * IDeviceManager hands out IDevice instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITRO.IOLink.Tool.Hardware.Interface
{
    public interface IDevice
    {
        /// <summary>
        /// Each member's integer value is the rate itself, e.g. (int)COM2 is 38400.
        /// </summary>
        public enum Bitrate
        {
            COM1 = 4800,
            COM2 = 38400,
            COM3 = 230400
        }

        public enum BlobID
        {
            Idle = 0,
            FW_Update = 1
        }

        public enum BlobChHeader
        {
            BLOB_Info_Read = 0x10,
            BLOB_Info_Write = 0x11,
            BLOB_Segment = 0x20,
            BLOB_Last = 0x30,
            BLOB_CRC = 0x40,
            BLOB_Abort = 0xF0,
            BLOB_Start = 0xF1,
            BLOB_Finish = 0xF2
        }

        public enum DevState
        {
            Startup = 0,
            Preoperate = 1,
            Operate = 2
        }

        public enum MasterCommand
        {
            Fallback = 0x5A,
            MasterIdent = 0x95,
            DeviceIdent = 0x96,
            DeviceStartup = 0x97,
            ProcessDataOutputOperate = 0x98,
            DeviceOperate = 0x99,
            DevicePreoperate = 0x9A
        }

        public enum Parameters
        {
            ProfileCharacteristics = 0x0D,
            HW_ID_Key = 0x43BE,
            BootmodeStatus = 0x43BF,
            BLOB_ID = 0x31,
            BLOB_CH = 0x32
        }

        public enum ProfileCharacteristics
        {
            PROFILE_BLOB = 0x30,
            PROFILE_FirmwareUpdate = 0x31
        }

        public enum SystemCommand
        {
            BM_UNLOCK_S = 0x50,
            BM_UNLOCK_F = 0x51,
            BM_UNLOCK_T = 0x52,
            BM_ACTIVATE = 0x53
        }

        public enum UpdateFirmwareEvent
        {
            AlreadyUpToDate,
        }

        /// <summary>
        /// Drives CurrentMSequenceType and CurrentMSequenceOctets below, so changing the state
        /// changes what frame type and size those report.
        /// </summary>
        DevState DeviceState { get; set; }

        int PDInBits { get; set; }
        int PDOutBits { get; set; }
        bool SIOSupport { get; set; }
        double MinCycleTime { get; set; }

        /// <summary>
        /// Default implementation: Preoperate and Operate return their configured M-sequence type,
        /// while any other value, such as Startup, falls back to Type_0.
        /// </summary>
        MSequence.Type CurrentMSequenceType => (DeviceState == DevState.Preoperate) ? PreoperateMSequenceType : (DeviceState == DevState.Operate) ? OperateMSequenceType : MSequence.Type.Type_0;
        /// <summary>
        /// Same state selection for the frame size; outside Preoperate and Operate the octet count
        /// is fixed at 1 rather than read from a property.
        /// </summary>
        int CurrentMSequenceOctets => (DeviceState == DevState.Preoperate) ? PreoperateMSequenceOctets : (DeviceState == DevState.Operate) ? OperateMSequenceOctets : 1;
        MSequence.Type PreoperateMSequenceType { get; set; }
        int PreoperateMSequenceOctets { get; set; }
        MSequence.Type OperateMSequenceType { get; set; }
        int OperateMSequenceOctets { get; set; }
        bool ISDUEnabled { get; set; }

        int RevisionID { get; set; }
        int VendorID { get; set; }
        int DeviceID { get; set; }

        bool EventFlag { get; set; }
        List<IOLinkEvent> ActiveEvents { get; set; }

        bool PDInValid { get; set; }

        //Methods
        void Open();
        void Close();
        int ReadParam(int address);
        bool WriteParam(int address, byte data);
        T ReadISDUParam<T>(ushort index, ushort subindex);
        void WriteISDUParam<T>(ushort index, ushort subindex, T data, int dataLength = 0, bool checkOnRequestIdle = true);

        bool IsOpen { get; set; }

        bool SupportsFirmwareUpdate { get; }

        bool IsPresent { get; }

        /// <summary>
        /// updateEvent defaults to null, so a plain progress report carries no event;
        /// AlreadyUpToDate is the only event defined.
        /// </summary>
        public delegate void ReportProgressCallback(int progress, UpdateFirmwareEvent? updateEvent = null);

        /// <summary>
        /// Both the callback and forceUpdate are optional, with a null callback and no forced
        /// update by default.
        /// </summary>
        void UpdateFirmware(string iolfwPath, ReportProgressCallback progressCallback = null, bool forceUpdate = false);
    }

    public class IOLinkEvent
    {
        public enum EventType : int
        {
            Notification = 0x1,
            Warning = 0x2,
            Error = 0x4
        }

        public enum EventInstance : int
        {
            Unknown = 0,
            Application = 1
        }

        /// <summary>
        /// Pairs of event code and text. The constructor takes the first pair whose code matches,
        /// so if a code appeared twice only its earlier text would be used. As an instance field,
        /// the list is built anew for every IOLinkEvent.
        /// </summary>
        List<Tuple<ushort, string>> EventDescriptionLookup = new()
        {
            new(0, "No malfunction"),
            new(0x1000, "General malfunction – unknown error"),
            new(0x4000, "Temperature fault – Overload"),
            new(0x4210, "Device temperature over-run – Clear source of heat 2 Warning "),
            new(0x4220, "Device temperature under-run – Insulate Device 2 Warning "),
            new(0x5000, "Device hardware fault – Device exchange 4 Error "),
            new(0x5010, "Component malfunction – Repair or exchange 4 Error "),
            new(0x5011, "Non volatile memory loss – Check batteries 4 Error "),
            new(0x5012, "Batteries low – Exchange batteries 2 Warning "),
            new(0x5100, "General power supply fault – Check availability 4 Error "),
            new(0x5101, "Fuse blown/open – Exchange fuse 4 Error "),
            new(0x5110, "Primary supply voltage over-run – Check tolerance 2 Warning"),
            new(0x5111, "Primary supply voltage under-run – Check tolerance 2 Warning "),
            new(0x5112, "Secondary supply voltage fault (Port Class B) – Check tolerance"),
            new(0x6000, "Device software fault – Check firmware revision 4 Error "),
            new(0x6320, "Parameter error – Check data sheet and values 4 Error "),
            new(0x6321, "Parameter missing – Check data sheet 4 Error "),
            new(0x6350, "Parameter changed – Check configuration 4 Err"),
            new(0x7700, "Wire break of a subordinate device – Check installation 4 Error"),
            new(0x7710, "Short circuit – Check installation 4 Error "),
            new(0x7711, "Ground fault – Check installation 4 Error "),
            new(0x8C00, "Technology specific application fault – Reset Device 4 Error"),
            new(0x8C01, "Simulation active – Check operational mode 3 Warning "),
            new(0x8C10, "Process variable range over-run – Process Data uncertain"),
            new(0x8C20, "Measurement range over-run – Check application 4 Error "),
            new(0x8C30, "Process variable range under-run – Process Data uncertain "),
            new(0x8C40, "Maintenance required – Cleaning 1 Notification "),
            new(0x8C41, "Maintenance required – Refill 1 Notification "),
            new(0x8C42, "Maintenance required – Exchange wear and tear parts"),
            new(0x1800, "System monitoring fault"),
            new(0x1801, "Unknown device orientation"),
            new(0x1802, "Unknown fluid level"),
            new(0x1803, "High fluid level"),
            new(0x1804, "Low fluid level"),
            new(0x1805, "Fluid level fault"),
            new(0x1806, "Conductivity measurement warning"),
            new(0x1807, "RPM high warning"),
            new(0x1808, "Watchdog reset"),
            new(0x1809, "Reduced startup mode"),
            new(0x1810, "Safe startup mode"),
            new(0x1811, "Firmware module was suspended"),
            new(0x1812, "Temperature unknown"),
        };

        public ushort EventCode { get; set; }
        public IOLinkEvent.EventInstance Instance { get; set; }
        public IOLinkEvent.EventType Type { get; set; }
        public string EventDescription { get; set; }

        public IOLinkEvent(ushort eventCode, EventInstance instance, EventType type)
        {
            EventCode = eventCode;
            Instance = instance;
            Type = type;

            // Any followed by First scans the list twice; a code not in the list, e.g. 0x1F00,
            // gets the placeholder text "-" rather than null.
            if (EventDescriptionLookup.Any(x => x.Item1 == EventCode))
            {
                EventDescription = EventDescriptionLookup.First(x => x.Item1 == EventCode).Item2;
            }
            else
            {
                EventDescription = "-";
            }
        }
    }

    public class MSequence
    {
        public enum Channel
        {
            Process = 0,
            Page = 1,
            Diagnosis = 2,
            ISDU = 3
        }

        public enum Direction
        {
            Write = 0,
            Read = 1
        }

        public enum Type
        {
            Type_0 = 0,
            Type_1,
            Type_2
        }

        /// <summary>
        /// The frame is two header octets followed by data: CKT holds direction, channel and
        /// address, and CKS holds the M-sequence type and a 6-bit checksum. data must not be null,
        /// and an empty array yields a 2-octet frame.
        /// </summary>
        public static byte[] GetRequest(Direction direction, Channel channel, byte address, MSequence.Type type, byte[] data)
        {
            byte CKT = 0;
            // Direction fills bit 7, so Read sets 0x80 and Write leaves it clear.
            CKT |= (byte)((int)direction << 7);
            // Channel is masked to two bits and placed in bits 5 and 6, e.g. Page adds 0x20.
            CKT |= (byte)(((int)channel & 0b11) << 5);
            // Only the low five address bits survive, so an address of 0x23 is encoded as 0x03.
            CKT |= (byte)(address & 0b11111);

            byte CKS = 0;
            // Type takes bits 6 and 7; the low six bits stay zero until the checksum is added.
            CKS |= (byte)(((int)type & 0b11) << 6);

            byte[] result = new byte[2 + data.GetLength(0)];
            result[0] = CKT;
            result[1] = CKS;
            data.CopyTo(result, 2);

            // The checksum covers the full frame while CKS's checksum bits are still zero, so it
            // has to be computed before being ORed in. Example: Read, Page, address 3, Type_0 and
            // no data give CKT 0xA3 and CKS 0x00; the checksum is 0x11, so the frame is A3 11.
            int checksum = getChecksum(result);
            result[1] |= (byte)(checksum & 0b111111);

            return result;
        }

        /// <summary>
        /// XORs every octet from offset to the end onto a seed, then compresses the 8-bit result to
        /// six bits; GetRequest passes offset 0.
        /// </summary>
        public static int getChecksum(byte[] data, int offset = 0)
        {
            int c = 0x52;

            for (int i = offset; i < data.Length; i++)
                c ^= data[i];

            // Bit 5 is the parity of c's odd bits and bit 4 that of its even bits, while bits 3 to
            // 0 are parities of the adjacent pairs 7-6, 5-4, 3-2 and 1-0. Shifts bind tighter than
            // & and & tighter than ^, so each term is bit extraction then XOR. For c = 0xF1 (0x52
            // ^ 0xA3): odd bits 1,1,0,0 give 0, even bits 1,1,0,1 give 1, and only pair 1-0
            // differs, so the result is 0x11.
            return 0 |
                (c >> 7 & 1 ^ c >> 5 & 1 ^ c >> 3 & 1 ^ c >> 1 & 1) << 5 |
                (c >> 6 & 1 ^ c >> 4 & 1 ^ c >> 2 & 1 ^ c >> 0 & 1) << 4 |
                (c >> 7 & 1 ^ c >> 6 & 1) << 3 |
                (c >> 5 & 1 ^ c >> 4 & 1) << 2 |
                (c >> 3 & 1 ^ c >> 2 & 1) << 1 |
                (c >> 1 & 1 ^ c >> 0 & 1) << 0;
        }
    }

    /// <summary>
    /// Enumerates the IDevice instances available to callers; no order or filtering is part of the
    /// contract.
    /// </summary>
    public interface IDeviceManager
    {
        IEnumerable<IDevice> GetDevices();
    }
}
