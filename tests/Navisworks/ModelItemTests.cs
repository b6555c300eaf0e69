/*
 * Runs the model item helpers against SampleDocument, a small fixed model with a layer, walls, a
 * wall part, a door, a hidden wall, a group and other items. The tests check which items a
 * selection expands to, how properties are gathered from items and from their parents, and how
 * values are displayed in the document's units.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Navisworks.Api;
using NORSATIA.LANTAVIA.Navisworks.Core;
using NORSATIA.LANTAVIA.Navisworks.Core.ExtensionMethods;
using Xunit;

namespace LANTAVIA.Tests.Navisworks
{
    public class ModelItemTests
    {
        private readonly SampleDocument _model = new SampleDocument();

        [Fact]
        public void GetSelectedElements_KeepsEachAnalysableItemOnce()
        {
            // Wall A is selected both directly and through the layer, yet it appears only once in
            // the result.
            _model.Select(_model.Layer, _model.WallA, _model.Group);

            var elements = ModelItemUtils.GetSelectedElements();

            Assert.Equal(new[] { "Door", "Wall A", "Wall A part", "Wall B" }, elements.Select(x => x.DisplayName).OrderBy(x => x));
            // Of the flattened items, only Wall A has the layer as its parent.
            Assert.Equal(new[] { "Wall A" }, new[] { _model.WallA, _model.HiddenWall, _model.Empty }.FlattenModelItems().Where(x => x.Parent == _model.Layer).Select(x => x.DisplayName));
            Assert.Equal(new[] { "Door", "Wall A", "Wall A part", "Wall B" }, new[] { _model.Layer }.GetChildren().Select(x => x.DisplayName).OrderBy(x => x));
        }

        [Fact]
        public void CollectProperties_ReadsElementAndHostProperties_DistinctAndOrdered()
        {
            // This writes PELVODOR/Code = 21 on Wall A, the parent of Wall A part, so the Parent
            // entries include a property that only the parent carries.
            new NavisworksPropertyAPI().SetPropertiesByValueObject(_model.WallA, new List<PropertyDto> { new PropertyDto("PELVODOR", "Code", "21") });

            // The repeated Wall A part and the overlap between Wall A and Wall A part's parent
            // collapse to one entry per location, tab and name, eight in all. Element entries come
            // before Parent entries even though Parent is listed first.
            var properties = new[] { _model.WallAPart, _model.WallA, _model.WallAPart }
                .CollectProperties(new List<PropertyLocation> { PropertyLocation.Parent, PropertyLocation.Element }).ToList();

            Assert.Equal(
                new[] { "Element PELVODOR/Code", "Element Item/Hidden", "Element Item/Layer", "Element Item/Name",
                        "Parent PELVODOR/Code", "Parent Item/Hidden", "Parent Item/Layer", "Parent Item/Name" },
                properties.Select(x => $"{x.Location} {x.PropertyTabName}/{x.PropertyName}").ToArray());

            var hostCode = properties.Single(x => x.Location == PropertyLocation.Parent && x.PropertyName == "Code");
            // PropertyValue follows the entry's location: for a Parent entry it reads from the
            // item's parent. So Wall A part gives Wall A's code, and Wall B, whose parent lacks
            // that code, gives null.
            Assert.Equal("21", _model.WallAPart.PropertyValue(hostCode));
            Assert.Null(_model.WallB.PropertyValue(hostCode));
            Assert.Equal("Wall A part", _model.WallAPart.PropertyValue(properties.Single(x => x.Location == PropertyLocation.Element && x.PropertyName == "Name")));
            // The overload that takes a single location also finds the parent's code.
            Assert.Contains(new[] { _model.WallAPart }.CollectProperties(PropertyLocation.Parent), x => x.Location == PropertyLocation.Parent && x.PropertyName == "Code");
        }

        [Fact]
        public void GetDisplayValue_FormatsByTypeInDocumentUnits()
        {
            // ActiveDocument is static, and setting it to millimetres makes lengths display with
            // an mm suffix.
            Application.ActiveDocument = new Document(Units.Millimeters);

            Assert.Equal("2500 mm", VariantData.FromDoubleLength(2500).GetDisplayValue());
            // Plain doubles and booleans are shown in their ToString form, so the expected text
            // follows the current culture.
            Assert.Equal(1.25.ToString(), VariantData.FromDouble(1.25).GetDisplayValue());
            Assert.Equal(true.ToString(), VariantData.FromBoolean(true).GetDisplayValue());
            Assert.Equal("42", VariantData.FromInt32(42).GetDisplayValue());
            Assert.Equal("Wall", VariantData.FromDisplayString("Wall").GetDisplayValue());
            // GetValue returns the raw number, not the display text.
            Assert.Equal(2.5, VariantData.FromDoubleLength(2.5).GetValue());
        }
    }
}
