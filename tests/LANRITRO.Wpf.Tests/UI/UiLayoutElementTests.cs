/*
 * Checks renaming and id listing on a nested element tree: the rename stops at the first match in
 * depth-first order, custom elements are listed under a prefixed id, and the list can be filtered
 * by display type.
 */
using System.Collections.Generic;
using LANRITRO.UI;
using Xunit;

namespace LANRITRO.Wpf.Tests.UI
{
    public class UiLayoutElementTests
    {
        [Fact]
        public void TheDisplayNameGoesToTheFirstElementWithTheIdAndTheIdsAreCollectedInOrder()
        {
            var first = new UiLayoutElement { Id = "p1", DisplayName = "old" };
            var repeat = new UiLayoutElement { Id = "p1", DisplayName = "old" };
            var custom = new UiLayoutElement { CustomId = "Foo", DisplayType = 2 };
            var root = new UiLayoutElement
            {
                Elements = new List<UiLayoutElement> { new UiLayoutElement { Elements = new List<UiLayoutElement> { first } }, repeat, custom }
            };

            // The nested copy is reached before the top-level repeat, so only it is renamed.
            Assert.True(root.SetDisplayName(0, "p1", "Pressure"));
            Assert.Equal("Pressure", first.DisplayName);
            Assert.Equal("old", repeat.DisplayName);
            // The custom element's listed id is refused as a rename target.
            Assert.False(root.SetDisplayName(0, "ui_custom_Foo", "x"));

            Assert.Equal(new[] { "p1", "p1", "ui_custom_Foo" }, root.GetElementIds());
            Assert.Equal(new[] { "ui_custom_Foo" }, root.GetElementIds(2));
            // No element has display type 7, so the result is null, not empty.
            Assert.Null(root.GetElementIds(7));
        }
    }
}
