using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LANRITRO.Tests.Plvc;
using LANRITRO.UI.Plvc.Terminal.Base;
using Xunit;
using ProtocolType = LANRITRO.Devices.Plvc.Key.ProtocolType;

namespace LANRITRO.Wpf.Tests.Plvc
{
    /// <summary>
    /// The terminal's key menu as the terminal ships it (its definition, PlvcTerminal.xml), and
    /// the terminal's session with the controller stand-in.
    /// </summary>
    public class TerminalKeyMenuTests
    {
        private static readonly List<XElement> elements = XElement.Load(typeof(SequenceElement).Assembly.GetManifestResourceStream("LANRITRO.UI.Plvc.Terminal.PlvcTerminal.xml"))
            .Element("Menu").Element("Sequences").Elements("SequenceElement").ToList();

        /// <summary>
        /// The number of levels, which is also the number of entries per level.
        /// </summary>
        private static readonly int count = (int)elements[0].Descendants("Parameter").First().Attribute("Value");

        /// <summary>
        /// The keys of the first level that open a level (function 1 or 2).
        /// </summary>
        private static List<SequenceElement> LevelKeys() => elements.Skip(1).Take(count)
            .Select(e => SequenceElement.FromValues(e.Descendants("Values").First())).Where(k => k.functionID is 1 or 2).ToList();

        /// <summary>
        /// The menu starts at its first level (index 1); a key moves the index on by its step and
        /// opens the level of that index, the level named as the key, and sends what the
        /// controller takes to show that level (the level's enable command).
        /// </summary>
        [Fact]
        public void EachKeyOfTheFirstLevelOpensItsOwnLevelAndSendsWhatTheControllerTakesForIt()
        {
            Assert.Equal(new[] { "Parameters", "Values" }, LevelKeys().Select(k => k.Name));
            foreach (SequenceElement key in LevelKeys())
            {
                int level = IndexHelper.GetLevelIndex((byte)(IndexHelper.GetLevelIndex(0, count) + key.byteValue), count);
                Assert.Equal(key.Name, (string)elements[(level - 1) * count + 1].Descendants("Parameter").First().Attribute("Value"));
                Assert.Equal(SequenceElement.ParseBytes((string)elements[level - 1].Descendants("Values").First().Attribute("Enable")), key.byteValues);
            }
        }

        /// <summary>
        /// The terminal's session as its screen holds it (Open, a key of the menu, Close): the key's
        /// bytes reach the controller's terminal, not as the start of an XModem block that holds up
        /// what follows, so once closed the terminal gives the link back and the other screens get
        /// the device's values again.
        /// </summary>
        [Fact]
        public void AfterAKeyOfTheMenuClosingTheTerminalGivesTheLinkBack()
        {
            using var link = new PlvcLink(ProtocolType.Aj71RequestPeriodic);
            link.WaitIdentified();
            link.Manager.SetProtocol(PlvcLink.DeviceId, ProtocolType.BaseProtocol);

            link.Manager.SendRawData(PlvcLink.DeviceId, new List<Tuple<string, object>> { Tuple.Create("DataAppToDevice", (object)LevelKeys()[0].byteValues) });
            link.Manager.StopTerminal(PlvcLink.DeviceId);
            link.Manager.SetProtocol(PlvcLink.DeviceId, ProtocolType.Aj71RequestPeriodic);

            Assert.Equal("terminal stop", link.Request(r => r == "terminal stop"));
            Assert.True(PlvcLink.WaitFor(() => link.Manager.DeviceData.DeviceNames.Length == 2), "periodic device not back");
        }
    }
}
