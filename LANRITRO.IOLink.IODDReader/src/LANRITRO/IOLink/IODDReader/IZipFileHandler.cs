/*
 * Declares the archive operations keyed by a zip file path: reading and replacing an entry,
 * deserializing the device XML, and resolving the IODD directory and matching archive from
 * configuration plus vendor and device ids.
 */
using Iodd.V1_1;
using Microsoft.Extensions.Configuration;
using System.IO;

namespace LANRITRO.IOLink.IODDReader
{
    public interface IZipFileHandler
    {
        public string IoddTag { get; }
        MemoryStream GetEntryMemoryStream(string zipFileName, string eName);
        IODevice GetDeserializedIoddXml(string zipFileName);
        public string GetZipIoddFileName(IConfiguration configuration, int vendorId, int deviceId);
        public void WriteEntryStream(string zipFileName, MemoryStream ms, string entryName);
        public string GetIODDPath(IConfiguration configuration);
    }
}
