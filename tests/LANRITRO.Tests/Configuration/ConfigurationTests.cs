/*
 * Exercises the static configuration tables: error messages keyed by numeric code with per-culture
 * texts, localized strings keyed by name and culture, the key=value line parser, and the
 * device-name mapping read from XML. Each table is filled by an Init call that the test makes
 * first, and later Set calls add to what Init loaded, so the expectations depend on the order of
 * calls inside each test. The shared collection keeps these tests from running at once against the
 * same static state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using LANRITRO.Configuration;
using LANRITRO.Configuration.Error;
using LANRITRO.Configuration.LocalizedData;
using LANRITRO.Configuration.Operation.Int;
using Xunit;

namespace LANRITRO.Tests.Configuration
{
    // One class: the tables are static, so these tests must not run side by side.
    [Collection("Configuration tables")]
    public class ConfigurationTests
    {
        /// <summary>
        /// en-US is the culture whose text and formatting the error-message tests expect as
        /// fallback; de-DE formats 1.5 as "1,5".
        /// </summary>
        private static readonly CultureInfo en = new CultureInfo("en-US");
        private static readonly CultureInfo de = new CultureInfo("de-DE");

        /// <summary>
        /// Reads a named string from the library's own resources, found through the ErrorMessages
        /// assembly, and parses it as XML; the tests load the shipped ErrorMessages and
        /// LocalizedStrings tables this way.
        /// </summary>
        private static XElement Resource(string name)
        {
            var resources = new ResourceManager("LANRITRO.Configuration.Properties.Resources", typeof(ErrorMessages).Assembly);
            return XElement.Parse(resources.GetString(name));
        }

        [Fact]
        public void ErrorMessages_are_looked_up_by_code_from_the_defaults_and_the_shipped_resource()
        {
            // Init with no XML loads the built-in defaults and reports success; the defaults give
            // the bare text "Timeout" for this code.
            Assert.True(ErrorMessages.Init());
            Assert.True(ErrorMessages.ErrorMessageCodesAreUnique());
            Assert.Equal("Timeout", ErrorMessages.Get(0x20000201));
            Assert.Equal("InitFailed", ErrorMessages.GetFriendlyName(0x20000101));

            // Loading the shipped resource changes the texts, so the same code now yields the
            // punctuated en-US text "Timeout.".
            ErrorMessages.Init(Resource("ErrorMessages"));
            Assert.Equal("Timeout.", ErrorMessages.Get(0x20000201, en));
            // No German text: the en-US text stands in.
            Assert.Equal("Illegal file name.", ErrorMessages.Get(0x20000013, de));
        }

        [Fact]
        public void ErrorMessages_reject_unknown_and_clashing_codes_and_fall_back_by_language()
        {
            ErrorMessages.Init();
            // An unknown code makes Get throw exactly System.Exception, because Assert.Throws
            // accepts no subtype, while GetFriendlyName just returns an empty string.
            Assert.Throws<Exception>(() => ErrorMessages.Get(0x7123));
            Assert.Equal("", ErrorMessages.GetFriendlyName(0x7123));
            // Giving an existing code a second name is refused, so code and name stay one-to-one.
            Assert.False(ErrorMessages.Set("AnotherName", 0x20000201));

            // The first Set adds the new code; the second adds a German text to the same code and
            // name instead of clashing with it.
            Assert.True(ErrorMessages.Set(0x30000001, "ValueOutOfRange", "en-US", "Value {0} is out of range", 1));
            Assert.True(ErrorMessages.Set(0x30000001, "ValueOutOfRange", "de-DE", "Wert {0} außerhalb", 1));
            // The German culture both picks the text and formats the argument, so 1.5 prints as
            // 1,5.
            Assert.Equal("Wert 1,5 außerhalb", ErrorMessages.Get(0x30000001, de, 1.5));
            // de-AT finds the de-DE text by its language, but formats with en-US.
            Assert.Equal("Wert 1.5 außerhalb", ErrorMessages.Get(0x30000001, new CultureInfo("de-AT"), 1.5));
            // fr-FR has neither an exact nor a same-language text, so the en-US text is used and
            // formatted with en-US.
            Assert.Equal("Value 1.5 is out of range", ErrorMessages.Get(0x30000001, new CultureInfo("fr-FR"), 1.5));
        }

        [Fact]
        public void ErrorMessage_text_shows_its_placeholders_when_given_no_arguments()
        {
            var message = new ErrorMessage();
            message.Set(0x30000001, "ValueOutOfRange", "en-US", "Value {0} is out of range", 1);

            // ToString has no arguments to fill in, so the raw text with {0} comes back.
            Assert.Equal("Value {0} is out of range", message.ToString());
        }

        [Fact]
        public void LocalizedStrings_are_looked_up_by_name_and_exact_culture()
        {
            LocalizedStrings.Init(Resource("LocalizedStrings"));
            Assert.Equal("Error messages", LocalizedStrings.Get("ErrorMessages", en));

            // Set adds a text for exactly one culture and reports success.
            Assert.True(LocalizedStrings.Set("TextDongle", "de-DE", "Adapter"));
            Assert.Equal("Adapter", LocalizedStrings.Get("TextDongle", de));
            // No fallback by language or to another culture: the name itself comes back.
            Assert.Equal("TextDongle", LocalizedStrings.Get("TextDongle", new CultureInfo("de-AT")));
            // An unknown name returns the name itself instead of throwing, unlike
            // ErrorMessages.Get.
            Assert.Equal("Unknown", LocalizedStrings.Get("Unknown", en));
        }

        [Fact]
        public void MultiDictionaryFromMultiLine_gives_one_dictionary_a_line()
        {
            // Trace: the input splits at CR and LF into "a=1; b = x=y ;", an empty piece, a blank
            // line and "c="; the blank pieces give no dictionary, so two remain. Within a line,
            // parts split at ';', each splits at its first '=', and key and value are trimmed, so
            // " b = x=y " gives b → "x=y", and the blank part after the last ';' is skipped.
            List<Dictionary<string, object>> list = Parse.MultiDictionaryFromMultiLine("a=1; b = x=y ;\r\n\n  \nc=");

            Assert.Equal(2, list.Count);
            Assert.Equal("1", list[0]["a"]);
            Assert.Equal("x=y", list[0]["b"]);
            Assert.Equal("", list[1]["c"]);
            // A part with no '=' is a FormatException, not a key with an empty value.
            Assert.Throws<FormatException>(() => Parse.MultiDictionaryFromMultiLine("a=1;b"));
        }

        [Fact]
        public void Mapping_maps_device_names_and_finds_the_modules_it_loads()
        {
            // Two rows in one Mapping element, one per line, plus a row under another element
            // Type; each row is a ';'-separated list of Key=Value pairs.
            var xml = XElement.Parse(@"<Configuration>
  <Element><Type>Mapping</Type><ListOfKeyAndValues>
    ProjectTypeLanritroVisualToolPre2012=PLVC 4711;ProjectTypeLanritroVisualToolPost2012=PLCM 4711;Connection=ETHERNET;Name=PLCM 4711;A1=127.0.0.1;A2=localhost
    ProjectTypeLanritroVisualToolPost2012=PLCM 4712;Connection=ETHERNET;Name=PLCM 4712
  </ListOfKeyAndValues></Element>
  <Element><Type>Other</Type><ListOfKeyAndValues>ProjectTypeLanritroVisualToolPre2012=PLVC 4713;ProjectTypeLanritroVisualToolPost2012=PLCM 4713</ListOfKeyAndValues></Element>
</Configuration>");
            // Init fills the static instance read on the next line, so it must come first.
            Mapping.Init(xml);
            Mapping mapping = Mapping.instance;

            Assert.Equal("PLCM 4711", mapping.GetPlcmDeviceName("PLVC 4711"));
            // PLVC 4713 appears only under Type Other and gets no mapping, so the name comes back
            // unchanged.
            Assert.Equal("PLVC 4713", mapping.GetPlcmDeviceName("PLVC 4713"));
            // Each stored row becomes an Element with its Connection, Name and extra keys such as
            // A1 and A2 as properties; exactly one has this Connection and Name.
            Mapping.Element module = Assert.Single(mapping.Elements, k => k.Connection == "ETHERNET" && k.Name == "PLCM 4711");
            Assert.Equal("localhost", module.A2);
            // A row without the pre-2012 key is not stored.
            Assert.DoesNotContain(mapping.Elements, k => k.Name == "PLCM 4712");
        }
    }
}
