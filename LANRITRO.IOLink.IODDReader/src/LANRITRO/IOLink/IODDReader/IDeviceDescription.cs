/*
 * Declares what a loaded device description offers: document info, user interface, menus and menu
 * sets, texts by id, variables by id or index or as lists, event and error descriptions, device
 * symbol, icon and vendor logo, vendor and device ids, status text and release date, plus reading
 * and writing raw archive entries. ZipFileName holds the archive name, and SetLanguage takes a
 * language string.
 */
using Iodd.V1_1;
using System;
using System.Collections.Generic;

namespace LANRITRO.IOLink.IODDReader
{
    public interface IDeviceDescription
    {
        public string ZipFileName { get; set; }

        DocumentInfoT GetDocumentInfoOrNull();
        MenuT GetMenuOrNullByMenuId(string menuId);
        string GetTextByTextId(string textId);
        string GetTextOrNullByTextId(string textId);
        UserInterfaceT GetUserInterfaceOrNull();
        MenuSetT GetMenuSetOrNullByRole(string role);
        VariableT GetVariableOrNullById(string variableId);
        EventDescT GetEventDescriptionOrNullByEventCode(int eventCode);
        ErrorTypeT GetErrorDescriptionOrNullByErrorCode(byte errorCode, byte errorAdditionalCode);
        IEnumerable<Iodd.V1_1.VariableT> GetAllVariables();
        IEnumerable<Iodd.V1_1.VariableT> GetAllWriteableVariables();
        VariableT GetVariableOrNullByIndex(ushort index);
        void SetLanguage(string language);
        string GetDeviceSymbolOrNullByProductId(string productId);
        string GetDeviceIconOrNullByProductId(string productId);
        string? GetDeviceVendorLogoOrNull();
        System.IO.MemoryStream GetEntryMemoryStream(string eName);
        void WriteEntryStream(System.IO.MemoryStream ms, string entryName);
        uint? GetVendorIdOrNull();
        uint? GetDeviceIdOrNull();
        string? GetStatusTextOrNull(ulong statusValue);
        DateTime GetReleaseDate();
    }
}
