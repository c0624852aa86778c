/*
 * Checks how LANRITRO.Base.File.TryReadAllText decodes text: by byte order mark, else as UTF-8,
 * else as Latin-1. For binary content it returns null, and for a missing file it returns the
 * exception instead of throwing. Each test uses one fresh temp file, which Dispose deletes.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using BaseFile = LANRITRO.Base.File;

namespace LANRITRO.Tests.Base
{
    public class FileTests : IDisposable
    {
        private readonly string path = Path.GetTempFileName();

        public void Dispose() => File.Delete(path);

        [Fact]
        public void TryReadAllText_DecodesByItsByteOrderMark()
        {
            File.WriteAllText(path, "Ventil \u00e4", new UnicodeEncoding(false, true));
            Assert.Equal("Ventil \u00e4", BaseFile.TryReadAllText(path));

            File.WriteAllText(path, "Ventil \u00e4", new UTF8Encoding(true));
            Assert.Equal("Ventil \u00e4", BaseFile.TryReadAllText(path));
        }

        [Fact]
        public void TryReadAllText_WithoutMark_ReadsUtf8ElseLatin1()
        {
            Assert.Null(BaseFile.TryWriteAllText(path, "\u00e4"));
            Assert.Equal("\u00e4", BaseFile.TryReadAllText(path));

            // The single byte 0xE4 is not valid UTF-8, so reading falls back to Latin-1, where it
            // is ä.
            File.WriteAllBytes(path, new byte[] { 0xE4 });
            Assert.Equal("\u00e4", BaseFile.TryReadAllText(path));
        }

        [Fact]
        public void TryReadAllText_GivesNullForBinary_AndTheExceptionForAMissingFile()
        {
            File.WriteAllBytes(path, new byte[] { 1, 0, 2 });
            Assert.Null(BaseFile.TryReadAllText(path));

            Assert.IsType<FileNotFoundException>(BaseFile.TryReadAllText(path + ".missing"));
        }
    }
}
