/*
 * Checks how NavisworksPropertyAPI writes properties into the SampleDocument model.
 * UpsertParameter writes a named tab on the selected items, filling each value from a format and
 * numbering the items, and a later call updates that tab in place. The first test makes no Select
 * call and still writes four items. SetPropertiesByValueObject writes typed values onto one item
 * and its children. The results are read back through SampleDocument.Value and TabCount, or
 * through an item's property categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Navisworks.Api;
using NORSATIA.LANTAVIA.Navisworks.Core;
using Tallenex.LANTAVIA.ProgressBar;
using Xunit;

namespace LANTAVIA.Tests.Navisworks
{
    public class PropertyWritingTests
    {
        /// <summary>
        /// xUnit creates a fresh instance, and so a fresh model, for each test, so writes to the
        /// model do not carry over between tests.
        /// </summary>
        private readonly SampleDocument _model = new SampleDocument();
        private readonly NavisworksPropertyAPI _api = new NavisworksPropertyAPI();

        /// <summary>
        /// Each property carries a tab, a name, a title, a code, a format and a start number. The
        /// format receives the code as {0}, the title as {1} and a running number as {2}, so
        /// "{0}-{2:000}" with code 21.1 and start 7 gives 21.1-007 for the first item written, then
        /// 008, and so on.
        /// </summary>
        private static List<PropertyDto> ClassProperties(string code = "21.1") => new List<PropertyDto>
        {
            new PropertyDto("PELVODOR", "Code", "Outer walls", code, "{0}-{2:000}", 7),
            new PropertyDto("PELVODOR", "Title", "Outer walls", code, "{1}", 1),
        };

        [Fact]
        public void UpsertParameter_WritesTheClassToEachSelectedItem_AndNumbersThem()
        {
            _api.UpsertParameter("PELVODOR", ClassProperties());

            var written = new[] { _model.WallA, _model.WallAPart, _model.WallB, _model.Door };
            // Four items are written, so the numbers run from 007 to 010. The test does not fix
            // which item gets which number, hence the sort.
            Assert.Equal(new[] { "21.1-007", "21.1-008", "21.1-009", "21.1-010" },
                written.Select(x => SampleDocument.Value(x, "PELVODOR", "Code")).OrderBy(x => x));
            Assert.All(written, x => Assert.Equal("Outer walls", SampleDocument.Value(x, "PELVODOR", "Title")));
            // The hidden wall, the layer, the group, the empty item and the file get no PELVODOR
            // tab at all.
            Assert.All(new[] { _model.HiddenWall, _model.Layer, _model.Group, _model.Empty, _model.File },
                x => Assert.Equal(0, SampleDocument.TabCount(x, "PELVODOR")));
        }

        [Fact]
        public void UpsertParameter_ASecondWriteUpdatesTheSameTab_AndKeepsOtherProperties()
        {
            _model.Select(_model.WallB);
            // Note is written first, so the later class writes must keep a property that they do
            // not carry themselves.
            _api.UpsertParameter("PELVODOR", new List<PropertyDto> { new PropertyDto("PELVODOR", "Note", "", "keep", "{0}", 1) });
            _api.UpsertParameter("PELVODOR", ClassProperties("21.1"));
            _api.UpsertParameter("PELVODOR", ClassProperties("22.4"));

            // After three writes there is still one PELVODOR tab. Its code has been replaced and
            // renumbered from 007 for the single item, and the new properties follow Note.
            Assert.Equal(1, SampleDocument.TabCount(_model.WallB, "PELVODOR"));
            Assert.Equal("22.4-007", SampleDocument.Value(_model.WallB, "PELVODOR", "Code"));
            Assert.Equal("keep", SampleDocument.Value(_model.WallB, "PELVODOR", "Note"));
            Assert.Equal(new[] { "Note", "Code", "Title" },
                _model.WallB.PropertyCategories.FindCategoryByDisplayName("PELVODOR").Properties.Select(x => x.DisplayName));
        }

        [Fact]
        public void UpsertParameter_KeepsAnotherUserDefinedTab()
        {
            // Element is a second user-defined tab, and the class writes must neither remove it
            // nor merge into it.
            _api.SetPropertiesByValueObject(_model.WallB, new List<PropertyDto> { new PropertyDto("Element", "Material", "Concrete") });
            _model.Select(_model.WallB);
            _api.UpsertParameter("PELVODOR", ClassProperties("21.1"));
            _api.UpsertParameter("PELVODOR", ClassProperties("22.4"));

            // The built-in Item tab stays first, followed by Element and then PELVODOR in the
            // order they were added.
            Assert.Equal(new[] { "Item", "Element", "PELVODOR" }, _model.WallB.PropertyCategories.Select(x => x.DisplayName));
            Assert.Equal("Concrete", SampleDocument.Value(_model.WallB, "Element", "Material"));
            Assert.Equal("22.4-007", SampleDocument.Value(_model.WallB, "PELVODOR", "Code"));
        }

        [Fact]
        public void UpsertParameter_WithTheProgressWindowShown()
        {
            // Progress is static, so hiding it in finally keeps a failed assertion from leaving it
            // shown for later tests.
            Progress.Show("Processing data...", true);
            try
            {
                Assert.True(Progress.IsShown);
                _api.UpsertParameter("PELVODOR", ClassProperties());
                Assert.Equal("Outer walls", SampleDocument.Value(_model.Door, "PELVODOR", "Title"));
            }
            finally
            {
                Progress.Hide();
            }
            Assert.False(Progress.IsShown);
        }

        [Fact]
        public void SetPropertiesByValueObject_WritesTypedValues()
        {
            var properties = new List<PropertyDto>
            {
                new PropertyDto("PELVODOR", "Table id", 7),
                new PropertyDto("PELVODOR", "Centre X", 1.5),
                new PropertyDto("PELVODOR", "Classified", true),
                new PropertyDto("PELVODOR", "Title", "Walls"),
            };

            // Each value keeps its type: the int reads back as Int32, the double as a double, the
            // bool as a Boolean and the string as display text.
            _api.SetPropertiesByValueObject(_model.WallA, properties);

            var tab = _model.WallA.PropertyCategories.FindCategoryByDisplayName("PELVODOR");
            Assert.Equal(7, tab.Properties.FindPropertyByDisplayName("Table id").Value.ToInt32());
            Assert.Equal(1.5, tab.Properties.FindPropertyByDisplayName("Centre X").Value.ToAnyDouble());
            Assert.True(tab.Properties.FindPropertyByDisplayName("Classified").Value.ToBoolean());
            Assert.Equal("Walls", tab.Properties.FindPropertyByDisplayName("Title").Value.ToDisplayString());

            // The same write on the hidden wall adds no tab.
            _api.SetPropertiesByValueObject(_model.HiddenWall, properties);
            Assert.Equal(0, SampleDocument.TabCount(_model.HiddenWall, "PELVODOR"));
        }

        [Fact]
        public void SetPropertiesByValueObject_GivesChildrenTheValueObject()
        {
            // With ValueObject set, the stored value is the int 21 rather than text produced by
            // the "{0}-x" format.
            var property = new PropertyDto("PELVODOR", "Code", "Walls", "21", "{0}-x", 1) { ValueObject = 21 };

            // Writing on the layer also writes its descendants, Wall A and Wall A part.
            _api.SetPropertiesByValueObject(_model.Layer, new List<PropertyDto> { property });

            Assert.All(new[] { _model.Layer, _model.WallA, _model.WallAPart },
                x => Assert.Equal(21, x.PropertyCategories.FindCategoryByDisplayName("PELVODOR").Properties.Single().Value.ToInt32()));
        }

        [Fact]
        public void GetAlreadyAssignedLANTAVIAParams_ListsThePropertyNamesOfTheTab()
        {
            // Code and Title are written on visible items. The hidden wall is then unhidden just
            // long enough to receive its own property, and hidden again.
            _model.Select(_model.WallA, _model.Door);
            _api.UpsertParameter("PELVODOR", ClassProperties());
            _model.Select(_model.HiddenWall);
            _model.HiddenWall.IsHidden = false;
            _api.UpsertParameter("PELVODOR", new List<PropertyDto> { new PropertyDto("PELVODOR", "Hidden only", "", "x", "{0}", 1) });
            _model.HiddenWall.IsHidden = true;

            // The result comes from Wall A and the door even though only the hidden wall is
            // selected, so the query is not limited to the selection and skips the hidden item's
            // "Hidden only".
            Assert.Equal(new[] { "Code", "Title" }, _api.GetAlreadyAssignedLANTAVIAParams("PELVODOR"));
            // A tab name that no item has gives an empty list.
            Assert.Empty(_api.GetAlreadyAssignedLANTAVIAParams("Other"));
        }

        [Fact]
        public void GetSelectedElementsParameters_ListsEachTabAndPropertyOnce()
        {
            _model.Select(_model.WallB, _model.Door);
            _api.UpsertParameter("PELVODOR", ClassProperties());

            var properties = _api.GetSelectedElementsParameters();

            // Both items share every tab and property, yet each tab/property pair appears once:
            // the Item properties first, then the PELVODOR ones in the order they were written.
            Assert.Equal(new[] { "Item/Name", "Item/Hidden", "Item/Layer", "PELVODOR/Code", "PELVODOR/Title" },
                properties.Select(x => x.PropertyTabName + "/" + x.PropertyName));
        }
    }
}
