/*
 * Pins LANRITRO.Base's formatting, parsing, compression, dictionary, encryption and dump helpers
 * to exact results on small inputs.
 */
using System;
using System.Collections.Generic;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.Base.Extensions.Object;
using Xunit;

namespace LANRITRO.Tests.Base
{
    public class ExtensionsTests
    {
        [Fact]
        public void HexFormatting()
        {
            // Each byte becomes 0x followed by two upper-case hex digits, joined by a space.
            Assert.Equal("0x0A 0xFF", new byte[] { 10, 255 }.ToHexString());
            Assert.Equal("0x0005", 5.ToHexString());
            // An int pads to four digits, while a short of -1 comes out as eight digits, as the
            // int -1 would.
            Assert.Equal("0xFFFFFFFF", ((short)-1).ToHexString());
        }

        [Fact]
        public void Parsing()
        {
            // Tokens split on spaces, commas and semicolons; "x" and 300, which is past a byte's
            // range, are dropped, leaving 1, 2, 3.
            Assert.Equal(new byte[] { 1, 2, 3 }, "1 2,3;x 300".ToByteArray());
            Assert.Equal(0x1F, "0x1F".TryParseIntHex());
            // Eight hex digits reach the int's sign bit, so FFFFFFFF reads as -1.
            Assert.Equal(-1, "FFFFFFFF".TryParseIntHex());
            Assert.Null("256".TryParseByte());
            Assert.Equal(1.5, "1.5".TryParseDouble());
        }

        [Fact]
        public void Gzip_RoundTripsBase64_AndRejectsPlainText()
        {
            var data = Convert.ToBase64String(new byte[1000]);

            var compressed = data.Compress();

            Assert.True(compressed.Length < data.Length);
            Assert.Equal(data, compressed.Decompress());
            // Compress decodes its input as base64 first, so text that is not base64 throws
            // FormatException.
            Assert.Throws<FormatException>(() => "not base64!".Compress());
        }

        [Fact]
        public void DictionaryHelpers()
        {
            // Set chains and overwrites, so "a" ends as 2, and setting "c" to null leaves no key
            // "c", as the key check below shows.
            var dict = Dictionary.Set("a", 1).Set("b", "text").Set("c", null).Set("a", 2);

            Assert.Equal(new[] { "a", "b" }, dict.Keys);
            Assert.Equal(2, dict.TryGetInt("a"));
            Assert.Null(dict.TryGetInt("b"));
            Assert.Null(dict.TryGetString("missing"));
            // Only the named key is taken, and it appears under its new name.
            Assert.Equal(new Dictionary<string, object> { ["x"] = 2 }, dict.ExtractAndRename(Tuple.Create("a", "x")));
        }

        [Fact]
        public void Encrypt_RoundTripsAString()
        {
            byte[] key = new byte[16], initVector = new byte[16];
            for (int i = 0; i < key.Length; i++) key[i] = (byte)i;

            // Decrypting with the same key and vector gives back the plain text.
            Assert.Equal("password", "password".Encrypt(key, initVector).Decrypt(key, initVector));
        }

        [Fact]
        public void Dump_ShowsANullValueOfADictionaryAsEmpty()
        {
            Assert.Equal("{a=1;b=}", new Dictionary<string, object> { ["a"] = 1, ["b"] = null }.Dump());
        }
    }
}
