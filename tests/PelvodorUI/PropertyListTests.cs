/*
 * Checks the list of fixed properties that the factory builds, its separate dummy entry, and how
 * property view models work out their level and compare as equal.
 */
using System.Linq;
using Tallenex.LANTAVIA.Pelvodor.Models;
using Tallenex.LANTAVIA.Pelvodor.Models.Enums;
using Tallenex.LANTAVIA.Pelvodor.UI.Factories;
using Tallenex.LANTAVIA.Pelvodor.UI.ViewModels;
using Xunit;

namespace LANTAVIA.Tests.PelvodorUI
{
    public class PropertyListTests
    {
        [Fact]
        public void HardCodedProperties_OfferFreeTextAndTheClassificationAndCentreValues()
        {
            var factory = new HardCodedPropertiesFactory();
            var first = factory.Construct();

            // The order is part of the contract: free text, then system ID and title, then table
            // ID and title, then the X, Y and Z middle insertion points, eight entries in all.
            Assert.Equal(
                new[]
                {
                    AutofillConstants.FreeTextPropertyGuid,
                    AutofillConstants.ClassificationSystemIDPropertyGuid, AutofillConstants.ClassificationSystemTitlePropertyGuid,
                    AutofillConstants.ClassificationTableIDPropertyGuid, AutofillConstants.ClassificationTableTitlePropertyGuid,
                    AutofillConstants.XMiddleInsertionPointFromComponentPropertyGuid, AutofillConstants.YMiddleInsertionPointFromComponentPropertyGuid,
                    AutofillConstants.ZMiddleInsertionPointFromComponentPropertyGuid,
                },
                first.Select(x => x.Guid));
            Assert.Equal(PropertySourceType.FreeText, first[0].PropertySource);
            // Every entry after the first, seven in all, comes from a custom provider.
            Assert.All(first.Skip(1), x => Assert.Equal(PropertySourceType.CustomProvider, x.PropertySource));
            Assert.Equal("Free text", first[0].Name);

            // Each entry renames its own free-text item to the typed text.
            first[0].Name = "typed";
            // A second Construct still yields "Free text", so each call builds new items and a
            // rename on one list does not reach later lists.
            Assert.Equal("Free text", factory.Construct()[0].Name);

            // The dummy comes from a static method and is not part of the constructed list.
            var dummy = HardCodedPropertiesFactory.ConstructDummy();
            Assert.Equal(AutofillConstants.DummyPropertyGuid, dummy.Guid);
            Assert.Equal(PropertySourceType.Dummy, dummy.PropertySource);
        }

        [Fact]
        public void PropertyViewModel_LevelsAndEquality()
        {
            var root = new PropertyViewModel { Guid = "a", ItemLevel = 3 };
            var child = new PropertyViewModel { Guid = "b", Parent = root };
            var grandchild = new PropertyViewModel { Guid = "c", Parent = child };

            // The root has no parent and reports the ItemLevel it was given, 3. Each child counts
            // its parents instead of building on the root's 3, so one parent gives 1 and two give
            // 2.
            Assert.Equal(new[] { 3, 1, 2 }, new[] { root, child, grandchild }.Select(x => x.GetItemLevel()));
            // Only the Guid matters for equality here: a different Name with the same Guid still
            // compares equal.
            Assert.Equal(root, new PropertyViewModel { Guid = "a", Name = "other" });
            Assert.NotEqual(root, child);
        }
    }
}
