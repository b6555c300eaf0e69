using System.Collections.Generic;
using Tallenex.LANTAVIA.CommonInterfaces;
using Tallenex.LANTAVIA.Pelvodor.Models;
using Tallenex.LANTAVIA.Pelvodor.Models.Enums;
using Tallenex.LANTAVIA.Pelvodor.UI.ViewModels;

namespace Tallenex.LANTAVIA.Pelvodor.UI.Factories
{
    /// <summary>
    /// The values that autofill can write besides copied properties: a free text and values taken
    /// from the classification and from the item's bounding box.
    /// </summary>
    public class HardCodedPropertiesFactory : IFactory<List<PropertyViewModel>>
    {
        /// <summary>
        /// A new list each time, since an entry renames its free-text item to the typed value.
        /// </summary>
        public List<PropertyViewModel> Construct()
        {
            return new List<PropertyViewModel>
            {
                Create(AutofillConstants.FreeTextPropertyGuid, "labelFreeText", "Free text", PropertySourceType.FreeText),
                Create(AutofillConstants.ClassificationSystemIDPropertyGuid, "labelClassificationSystemId", "Classification system ID", PropertySourceType.CustomProvider),
                Create(AutofillConstants.ClassificationSystemTitlePropertyGuid, "labelClassificationSystemTitle", "Classification system title", PropertySourceType.CustomProvider),
                Create(AutofillConstants.ClassificationTableIDPropertyGuid, "labelClassificationTableId", "Classification table ID", PropertySourceType.CustomProvider),
                Create(AutofillConstants.ClassificationTableTitlePropertyGuid, "labelClassificationTableTitle", "Classification table title", PropertySourceType.CustomProvider),
                Create(AutofillConstants.XMiddleInsertionPointFromComponentPropertyGuid, "labelXMiddlePoint", "X of the element's centre", PropertySourceType.CustomProvider),
                Create(AutofillConstants.YMiddleInsertionPointFromComponentPropertyGuid, "labelYMiddlePoint", "Y of the element's centre", PropertySourceType.CustomProvider),
                Create(AutofillConstants.ZMiddleInsertionPointFromComponentPropertyGuid, "labelZMiddlePoint", "Z of the element's centre", PropertySourceType.CustomProvider),
            };
        }

        /// <summary>
        /// The "no property" entry that heads the metafield property lists.
        /// </summary>
        public static PropertyViewModel ConstructDummy()
        {
            return Create(AutofillConstants.DummyPropertyGuid, "labelNoProperty", "<No property>", PropertySourceType.Dummy);
        }

        private static PropertyViewModel Create(string guid, string nameKey, string defaultName, PropertySourceType source)
        {
            return new PropertyViewModel { Guid = guid, Name = Mui.Localization.GetString(nameKey, defaultName), PropertySource = source };
        }
    }
}
