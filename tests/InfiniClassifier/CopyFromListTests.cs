/*
 * Checks two list helpers of the classifier plug-in: the conversion of collected properties into
 * copy-from entries with their display names and keys, and the flattening of a class tree into one
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using NORSATIA.LANTAVIA.Navisworks.Core;
using NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.BusinessLogic;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO;
using Tallenex.LANTAVIA.Pelvodor.Models.Enums;
using Xunit;

namespace LANTAVIA.Tests.InfiniClassifier
{
    public class CopyFromListTests
    {
        [Fact]
        public void PropertiesOfTheSelection_BecomeCopyFromEntries_NamedByTabAndLocation()
        {
            var properties = new List<PropertyDto>
            {
                new PropertyDto("Element", "Material") { Location = PropertyLocation.Element },
                new PropertyDto("Element", "Material") { Location = PropertyLocation.Parent },
                new PropertyDto("Item", "Name"),
            };

            // Each entry's Name is the property name followed by its tab and a location label:
            // Element gives Instance, Parent gives Host and an unset location gives Unknown. Its
            // Guid joins the tab, the name and the location's enum name with dashes, for example
            // Element-Material-Parent.
            var entries = new PropertyDtoToPropertyViewModelsProvider().Provide(properties, PropertySourceType.Parameter);

            Assert.Equal(new[] { "Material [Element, Instance]", "Material [Element, Host]", "Name [Item, Unknown]" }, entries.Select(x => x.Name));
            Assert.Equal(new[] { "Element-Material-Element", "Element-Material-Parent", "Item-Name-Unknown" }, entries.Select(x => x.Guid));
            Assert.All(entries, x => Assert.Equal(PropertySourceType.Parameter, x.PropertySource));
            // A null property list gives an empty result, not an exception.
            Assert.Empty(new PropertyDtoToPropertyViewModelsProvider().Provide(null, PropertySourceType.Parameter));
        }

        [Fact]
        public void FlatenList_PutsEachClassBeforeItsChildren()
        {
            var classes = new[]
            {
                new ClassDto { FullCode = "21", Children = new[] { new ClassDto { FullCode = "21.1", Children = new[] { new ClassDto { FullCode = "21.1.a" } } }, new ClassDto { FullCode = "21.2" } } },
                new ClassDto { FullCode = "22" },
            };

            // The order is depth-first with parents first: 21, then 21.1 and its child 21.1.a,
            // then 21.2, and only then the next root, 22.
            Assert.Equal(new[] { "21", "21.1", "21.1.a", "21.2", "22" }, classes.FlattenList().Select(x => x.FullCode));
        }
    }
}
