/*
 * Checks the Data collection of typed Id/Value/Meta entries: writing it to XML and reading it back
 * keeps each field and the order of entries, and Set, Add and Remove refuse an empty type or id
 * and a null value.
 */
using System.Linq;
using System.Xml.Linq;
using LANRITRO.ConfigurationData;
using Xunit;

namespace LANRITRO.Tests.ConfigurationData
{
    public class DataTests
    {
        [Fact]
        public void XmlRoundTrip_KeepsEveryFieldAndOrder()
        {
            var data = new Data();
            data.Set("DeviceData", "DeviceId", "aks");
            data.Set("Parameter", "P1", "", "ref|onchange");
            // Setting the same type and id again replaces the value in place, so DeviceId stays
            // first with aks2 and no meta, shown as "-".
            data.Set("DeviceData", "DeviceId", "aks2");

            // Going through a string and parsing again makes sure nothing survives only in memory.
            var xml = XElement.Parse(data.ToXElement("Project").ToString());
            var read = Data.Get(xml);

            Assert.Equal(new[] { "DeviceId aks2 -", "P1  ref|onchange" },
                read.Select(d => $"{d.Id} {d.Value} {d.Meta ?? "-"}"));
            Assert.Equal(new[] { "DeviceData", "Parameter" }, read.Select(d => d.Type));
        }

        [Fact]
        public void RejectsEmptyTypeOrId_AndNullValue()
        {
            var data = new Data();

            Assert.False(data.Set("", "id", "v"));
            Assert.False(data.Set("type", "id", null, "meta"));
            Assert.False(data.Add("type", null, "v"));
            Assert.Empty(data);
            // Remove with an empty id removes nothing and reports 0.
            Assert.Equal(0, data.Remove("type", ""));
        }
    }
}
