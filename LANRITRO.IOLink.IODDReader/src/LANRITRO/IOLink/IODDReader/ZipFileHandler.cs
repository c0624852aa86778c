/*
 * Reads and rewrites entries in IODD zip archives and finds the archive that describes a given
 * device. GetZipIoddFileName takes its directory from GetIODDPath and passes it to
 * SearchNewestIoddFile, which lists candidate zips and hands them to CheckIdsAndTakeTheNewest;
 * that method deserializes each candidate through GetDeserializedIoddXml, which expects the XML
 * entry to share the zip's base name. The only state is IoddTag, which shapes the file search
 * pattern.
 */
using Iodd.V1_1;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace LANRITRO.IOLink.IODDReader
{
    public class ZipFileHandler : IZipFileHandler
    {
        public string IoddTag { get; } = "IODD1.1";

        /// <summary>
        /// CopyTo leaves the returned stream's position at its end, so a caller must rewind it
        /// before reading; a missing zip file throws before anything is opened.
        /// </summary>
        public MemoryStream GetEntryMemoryStream(string zipFileName, string eName)
        {
            MemoryStream memtoRet = new();
            if (File.Exists(zipFileName))
            {
                using (var archive = ZipFile.OpenRead(zipFileName))
                {
                    using (Stream sr = archive.GetEntry(eName)!.Open())
                    {
                        sr.CopyTo(memtoRet);
                    }
                }
            }
            else
            {
                throw new Exception("No ZipFile: " + zipFileName + "  Entry: " + eName);
            }
            return memtoRet;
        }

        /// <summary>
        /// The bytes are decoded as UTF-8 and written back through a StreamWriter, so the entry is
        /// stored as text. The old entry is deleted first because CreateEntry would otherwise add a
        /// second entry with the same name. The using declarations dispose the writer before the
        /// archive, which flushes the entry before the archive is saved.
        /// </summary>
        public void WriteEntryStream(string zipFileName, MemoryStream ms, string entryName)
        {
            var bytes = ms.ToArray();
            var s = Encoding.UTF8.GetString(bytes);
            if (File.Exists(zipFileName))
            {
                using var archive = ZipFile.Open(zipFileName, ZipArchiveMode.Update);
                archive.GetEntry(entryName)?.Delete();
                using StreamWriter sw = new(archive.CreateEntry(entryName).Open());
                sw.Write(s);
            }
            else
            {
                throw new Exception("No ZipFile: " + zipFileName + "  Entry: " + entryName);
            }
        }

        /// <summary>
        /// The entry name comes from the zip name, so "Sensor-IODD1.1.zip" is read from
        /// "Sensor-IODD1.1.xml". Any failure while opening or deserializing is rethrown with only
        /// its message kept.
        /// </summary>
        public IODevice GetDeserializedIoddXml(string zipFileName)
        {
            if (File.Exists(zipFileName))
            {
                using var archive = ZipFile.OpenRead(zipFileName);
                try
                {
                    using Stream sr = archive.GetEntry(CombineIoddFileName(zipFileName))!.Open();
                    using StreamReader sr2 = new(sr);

                    XmlSerializer serializer = new(typeof(IODevice));
                    var IOD = (IODevice)serializer.Deserialize(sr2)!;
                    return IOD;
                }
                catch (Exception e)
                {
                    throw new Exception("No Entry: " + CombineIoddFileName(zipFileName) + "  Messsage: " + e.Message);
                }
            }
            else
            {
                throw new Exception("No ZipFile:  " + zipFileName);
            }
        }

        /// <summary>
        /// An empty or non-existent configured path falls back to the Resources folder beside the
        /// executable; an empty string is returned only when that folder does not exist either.
        /// </summary>
        public string GetZipIoddFileName(IConfiguration configuration, int vendorId, int deviceId)
        {
            string zipFileName = string.Empty;
            string ioddPath = GetIODDPath(configuration);
            string modulePath = Path.GetDirectoryName(Environment.ProcessPath)!;
            if (string.IsNullOrEmpty(ioddPath) || !Directory.Exists(ioddPath))
                ioddPath = Path.Combine(modulePath, "Resources");

            if (Directory.Exists(ioddPath))
                zipFileName = SearchNewestIoddFile(ioddPath, modulePath, vendorId, deviceId);

            return zipFileName;
        }

        /// <summary>
        /// The configured directory is searched first without recursion, then the module Resources
        /// tree recursively; an exception is thrown when neither yields a matching archive.
        /// </summary>
        private string SearchNewestIoddFile(string ioddPath, string modulePath, int vendorId, int deviceId)
        {
            string[] fileInfos = SearchIoddFilesInDirectory(ioddPath, false);
            string zipFileName = CheckIdsAndTakeTheNewest(vendorId, deviceId, fileInfos);
            if (string.IsNullOrEmpty(zipFileName))
            {
                string searchDirectoryInModule = Path.Combine(modulePath, "Resources");
                fileInfos = SearchIoddFilesInDirectory(searchDirectoryInModule, true);
                zipFileName = CheckIdsAndTakeTheNewest(vendorId, deviceId, fileInfos);
                if (string.IsNullOrEmpty(zipFileName))
                {
                    throw new Exception("No matching IOOD-File in " + ioddPath + " and " + searchDirectoryInModule);
                }
            }
            return zipFileName;
        }

        /// <summary>
        /// The pattern is case-insensitive on Windows, but the extension filter keeps only an exact
        /// lower-case ".zip". Names are sorted in descending order.
        /// </summary>
        private string[] SearchIoddFilesInDirectory(string ioddPath, bool searchRecursive)
        {
            List<String> fileExtensions = new() { ".zip" };
            var enumerationOptions = new EnumerationOptions
            {
                IgnoreInaccessible = true,
                RecurseSubdirectories = searchRecursive
            };
            return Directory.GetFiles(ioddPath, CombineSearchPatternForZipFileName(), enumerationOptions)
                .Where(f => fileExtensions.Contains(Path.GetExtension(f)))
                .OrderByDescending(f => Path.GetFileNameWithoutExtension(f))
                .ToArray();
        }

        /// <summary>
        /// Candidates that fail to open or deserialize are skipped silently. The strict
        /// greater-than keeps the first file at equal release dates, which is the one whose name
        /// sorts latest. A null vendor or device id never equals the requested int, and an empty
        /// string means no match.
        /// </summary>
        private string CheckIdsAndTakeTheNewest(int vendorId, int deviceId, string[] fileInfo)
        {
            DateTime maxDateTime = DateTime.MinValue;
            string zipFileName = string.Empty;
            foreach (var item in fileInfo)
            {
                try
                {
                    var iodevice = GetDeserializedIoddXml(item);
                    if (iodevice != null)
                    {
                        var ioddVendorId = iodevice?.ProfileBody?.DeviceIdentity?.vendorId;
                        var ioddDeviceId = iodevice?.ProfileBody?.DeviceIdentity?.deviceId;
                        DateTime currentDateTime = iodevice!.DocumentInfo.releaseDate;
                        if (ioddVendorId == vendorId && ioddDeviceId == deviceId && currentDateTime > maxDateTime)
                        {
                            maxDateTime = currentDateTime;
                            zipFileName = item;
                        }
                    }
                }
                catch (Exception) { }
            }
            return zipFileName;
        }

        /// <summary>
        /// With no configuration the IODDPATH environment variable is used; otherwise the
        /// "IoddPath" key. When neither yields a value, a fixed folder under local application data
        /// applies, and %VAR% references in the result are expanded.
        /// </summary>
        public string GetIODDPath(IConfiguration configuration)
        {
            string? ioddPath = configuration == null ? Environment.GetEnvironmentVariable("IODDPATH") : configuration["IoddPath"];
            ioddPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LANRITRO_Hydraulik_SE", "LANRITRO.eLink", "Ressources");
            return Environment.ExpandEnvironmentVariables(ioddPath);
        }

        /// <summary>
        /// Spaces become underscores; with "IODD1.1" the pattern is "*IODD1.1*.zip".
        /// </summary>
        private string CombineSearchPatternForZipFileName()
        {
            return "*" + IoddTag.Replace(' ', '_') + "*.zip";
        }

        private static string CombineIoddFileName(string zipFileName)
        {
            return Path.GetFileNameWithoutExtension(zipFileName) + ".xml";
        }
    }
}
