/*
 * Writes the values of metafield entries as properties onto Navisworks model items and returns the
 * properties it wrote. Assign goes through each element and asks SetCustomValue for the property
 * DTOs that each entry yields. It then writes them to the item through the NavisworksPropertyAPI
 * given to the constructor. A progress indicator that is already shown is advanced once per
 * element and then switched to marquee mode. Exceptions are caught and dropped in Assign, per
 * entry and inside the helpers, so a failure yields fewer properties instead of an error.
 */
using Tallenex.LANTAVIA.Pelvodor.UI.ViewModels.MetafieldsViewModels;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO;
using Tallenex.LANTAVIA.ProgressBar;
using Tallenex.LANTAVIA.Utilities;
using NORSATIA.LANTAVIA.Navisworks.Core;
using NORSATIA.LANTAVIA.Navisworks.Core.Comparers;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;
using System;
using System.Collections.Generic;
using ApplicationInfo = Tallenex.LANTAVIA.AppInfo.ApplicationInfo;
using System.Linq;
using Tallenex.LANTAVIA.Pelvodor.Models.Enums;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.BusinessLogic
{
    public class MetaFieldsAssigner
    {
        /// <summary>
        /// Receives every property write; it is set once in the constructor.
        /// </summary>
        private NavisworksPropertyAPI _propertyApi;
        private LantaviaClassDtoProvider _lantaviaClassDtoProvider;
        public MetaFieldsAssigner(NavisworksPropertyAPI propertyApi)
        {
            _propertyApi = propertyApi;
        }

        /// <summary>
        /// Returns an empty list when metafieldsItems is null or empty, since nothing inside the
        /// guard runs.
        /// </summary>
        public List<PropertyDto> Assign(List<MetafieldEntryViewModel> metafieldsItems,
            ClassifierDto selectedClassifier, TableDto selectedTable, IEnumerable<ModelItem> elements)
        {
            var result = new List<PropertyDto>();
            try
            {
                if (!metafieldsItems.IsNullOrEmptyIList())
                {
                    // The value -1 means no progress tracking. It stays -1 when the indicator is
                    // not shown or its initialisation throws, and then no steps are reported in
                    // the loop.
                    int maxval = -1;

                    if (Progress.IsShown)
                    {
                        try
                        {
                            // The total is the count of the current selection, not of elements.
                            maxval = ModelItemUtils.GetSelectedElements().Count();
                            Progress.ProgressInit(maxval);
                        }
                        catch { }
                    }

                    // Starts at one, so after the first element the text reads "1/maxval".
                    int count = 1;
                    foreach (var item in elements)
                    {
                        var itemMetafields = new List<PropertyDto>();

                        foreach (var metaFieldEntryViewModel in metafieldsItems)
                        {
                            // An entry that throws is skipped, and the remaining entries for the
                            // same item still run.
                            try
                            {
                                var newMetafields = SetCustomValue(item, metaFieldEntryViewModel);

                                if (newMetafields != null)
                                {
                                    itemMetafields.AddRange(newMetafields);
                                }
                            }
                            catch (Exception e)
                            {

                            }
                        }
                        // An item with no produced values is neither written nor added to the
                        // result.
                        if (!itemMetafields.IsNullOrEmptyIList())
                        {
                            // All values for one item are written in a single call.
                            _propertyApi.SetPropertiesByValueObject(item, itemMetafields);
                            result.AddRange(itemMetafields);
                        }

                        if (maxval != -1)
                        {
                            Progress.SetComment($@"{count}/{maxval}");
                            Progress.ProgressNext();
                            count++;
                        }
                    }

                    // After the loop the text is cleared and the bar goes back to an indeterminate
                    // state.
                    if (Progress.IsShown)
                    {
                        Progress.SetComment("");
                        Progress.ProgressMarquee();
                    }
                }

            }
            catch (Exception e)
            {
            }

            // Collapses the duplicates that PropertyDtoEqualityComparer finds across elements.
            return result.Distinct(new PropertyDtoEqualityComparer()).ToList();
        }


        /// <summary>
        /// Turns one entry into zero, one or two DTOs, all under the Pelvodor app name. For
        /// example, a Map entry with both target properties set gives full_code under
        /// SelectedProperty and title under SelectedPropertyAdditional. A Url entry gives one DTO
        /// holding the URL's OriginalString.
        /// </summary>
        private List<PropertyDto> SetCustomValue(ModelItem item, MetafieldEntryViewModel entry)
        {
            var result = new List<PropertyDto>();
            try
            {
                // A Dummy property source means no target property was chosen, so nothing is
                // written for the main value.
                if (entry.SelectedProperty != null && entry.SelectedProperty.PropertySource != PropertySourceType.Dummy)
                {
                    // The value is dynamic because its type depends on the branch taken.
                    dynamic metaValue = null;

                    switch (entry.Metafield.MetafieldType)
                    {
                        case TableMetafieldType.Url:
                            metaValue = entry.MetafieldUrl.OriginalString;
                            break;
                        case TableMetafieldType.Map:
                            metaValue = entry.MetafieldSelectedMap.full_code;
                            break;
                        default:
                            metaValue = entry.MetafieldValue;
                            break;
                    }

                    // A null value adds nothing, so that property is not written.
                    if (metaValue != null)
                    {
                        result.Add(new PropertyDto(
                            ApplicationInfo.VendorInfoManager.GetAppNamePelvodor(), entry.SelectedProperty.Name, metaValue));
                    }
                }

                // Only Map entries carry a second value, so the Url and default branches in the
                // switch below are never reached.
                if (entry.Metafield.MetafieldType == TableMetafieldType.Map
                        && entry.SelectedPropertyAdditional != null
                        && entry.SelectedPropertyAdditional.PropertySource != PropertySourceType.Dummy)
                {
                    dynamic metaValue = null;

                    switch (entry.Metafield.MetafieldType)
                    {
                        case TableMetafieldType.Url:
                            metaValue = entry.MetafieldUrl.OriginalString;
                            break;
                        case TableMetafieldType.Map:
                            // The title goes to the additional property, while the main property
                            // above receives full_code.
                            metaValue = entry.MetafieldSelectedMap.title;
                            break;
                        default:
                            metaValue = entry.MetafieldValue;
                            break;
                    }

                    if (metaValue != null)
                    {
                        result.Add(new PropertyDto(
                            ApplicationInfo.VendorInfoManager.GetAppNamePelvodor(), entry.SelectedPropertyAdditional.Name, metaValue));
                    }
                }
            }
            catch (Exception e)
            {
            }

            // DTOs added before an exception are still returned.
            return result;
        }


        /// <summary>
        /// Расчитыавет среднюю точку
        /// </summary>
        /// <param name="element"></param>
        /// <param name="entryCopyFromPropertyId"></param>
        /// <returns></returns>
        private object GetMiddlePointValue(ModelItem element, string entryCopyFromPropertyId)
        {
            // Returns null unless the element has a transform and the id matches one of the three
            // cases. Each case formats the X, Y or Z of the bounding-box centre.
            string result = null;
            try
            {
                string convertedVal = null;
                if (element != null && element.Transform != null)
                {
                    switch (entryCopyFromPropertyId)
                    {
                        case "0CD1D854-FFD5-43DB-96D5-F3BD42ADF2B7":
                            // PrettyPrint formats the raw coordinate as text in the active
                            // document's units and writes it to convertedVal.
                            LcOaUnit.PrettyPrint(element.BoundingBox().Center.X,
                                Application.ActiveDocument.Units, out convertedVal, true);
                            result = convertedVal;
                            break;
                        case "DEA37D84-2E46-43BE-AFE7-6FF865208B4A":
                            LcOaUnit.PrettyPrint(element.BoundingBox().Center.Y,
                                Application.ActiveDocument.Units, out convertedVal, true);
                            result = convertedVal;
                            break;
                        case "965F5D6A-4E50-4602-A91D-25B0B280EDAC":
                            LcOaUnit.PrettyPrint(element.BoundingBox().Center.Z,
                                Application.ActiveDocument.Units, out convertedVal, true);
                            result = convertedVal;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
            }

            // If an exception occurs, result keeps null or the value set before it.
            return result;
        }
    }
}
