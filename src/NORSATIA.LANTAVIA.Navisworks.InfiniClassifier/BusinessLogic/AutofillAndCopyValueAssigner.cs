/*
 * Writes autofill and copied values as properties onto Navisworks model items and reports which
 * properties were written. Assign walks each element, and for every entry calls SetCustomValue or
 * CopyFromProperty depending on the entry's assignment type. SetCustomValue in turn calls
 * GetMiddlePointValue for bounding-box coordinates. Each element's non-null results are written in
 * one call through the property API and added to the returned list. A failure in a single entry is
 * swallowed, so the remaining entries and elements still run, and a progress bar, when shown,
 * advances once per element.
 */
using NORSATIA.LANTAVIA.Navisworks.Core;
using NORSATIA.LANTAVIA.Navisworks.Core.Comparers;
using NORSATIA.LANTAVIA.Navisworks.Core.ExtensionMethods;
using ApplicationInfo = Tallenex.LANTAVIA.AppInfo.ApplicationInfo;
using Tallenex.LANTAVIA.Pelvodor.Models.DTO;
using Tallenex.LANTAVIA.Pelvodor.Models.Enums;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO;
using Tallenex.LANTAVIA.ProgressBar;
using Tallenex.LANTAVIA.Utilities;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.BusinessLogic
{
    public class AutofillAndCopyValueAssigner
    {
        private NavisworksPropertyAPI _propertyApi;
        private LantaviaClassDtoProvider _lantaviaClassDtoProvider;

        public AutofillAndCopyValueAssigner(NavisworksPropertyAPI propertyApi, LantaviaClassDtoProvider lantaviaClassDtoProvider)
        {
            _propertyApi = propertyApi;
            _lantaviaClassDtoProvider = lantaviaClassDtoProvider;
        }
        /// <summary>
        /// Returns the written properties with duplicates removed by PropertyDtoEqualityComparer,
        /// so a property written to many elements is reported once. A null or empty entry list
        /// writes nothing and returns an empty list. An exception outside the per-entry handler
        /// ends the loop early and returns what was gathered up to that point.
        /// </summary>
        public List<PropertyDto> Assign(List<AutofillAndCopyEntry> autofillItems, ClassifierDto? selectedClassifier, TableDto selectedTable, IEnumerable<ModelItem> elements, IEnumerable<PropertyDto> copyFromParameters)
        {
            List<PropertyDto> affectedParameters = new List<PropertyDto>();
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(autofillItems))
                {
                    // Stays -1 unless a progress bar is shown and the count of currently selected
                    // elements could be read; -1 turns off the per-element progress steps below.
                    int elementsCount = -1;
                    if (Progress.IsShown)
                        try
                        {
                            elementsCount = Core.ModelItemUtils.GetSelectedElements().Count();
                            Progress.ProgressInit(elementsCount);
                        }
                        catch { }
                    int index = 1;
                    foreach (var item in elements)
                    {
                        // Collects this element's values so they can be written together in a
                        // single SetPropertiesByValueObject call.
                        List<PropertyDto> parameters = new List<PropertyDto>();
                        foreach (AutofillAndCopyEntry entry in autofillItems)
                        {
                            // A failure in one entry skips only that entry; the other entries for
                            // this element still run.
                            try
                            {
                                switch (entry.AssignmentType)
                                {
                                    case PropertyAssignmentType.AutoFillValue:
                                        PropertyDto? customProperty = SetCustomValue(item, entry, selectedClassifier, selectedTable);
                                        if (customProperty != null)
                                        {
                                            parameters.Add(customProperty);
                                        }
                                        break;
                                    case PropertyAssignmentType.CopyValue:
                                        PropertyDto? copyFromProperty = CopyFromProperty(item, entry, copyFromParameters);
                                        if (copyFromProperty != null)
                                        {
                                            parameters.Add(copyFromProperty);
                                        }
                                        break;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // An element for which no entry produced a value is left untouched and
                        // adds nothing to the result.
                        if (!CollectionUtils.IsNullOrEmptyIList(parameters))
                        {
                            _propertyApi.SetPropertiesByValueObject(item, parameters);
                            affectedParameters.AddRange(parameters);
                        }
                        if (elementsCount != -1)
                        {
                            // Shows the one-based position, e.g. 3/10 while the third of ten
                            // counted elements is processed.
                            Progress.SetComment($"{(index)}/{(elementsCount)}");
                            Progress.ProgressNext();
                            index++;
                        }
                    }
                    // Once all elements are done, clears the counter text and switches the bar
                    // back to marquee mode.
                    if (Progress.IsShown)
                    {
                        Progress.SetComment("");
                        Progress.ProgressMarquee();
                    }
                }
            }
            catch
            {

            }
            return affectedParameters.Distinct(new PropertyDtoEqualityComparer()).ToList();
        }
        /// <summary>
        /// The entry's CopyFromPropertyId picks the source of the value: the entry's own stored
        /// value, the selected classifier's or table's Id or Title, or a bounding-box centre
        /// coordinate. An unmatched identifier, a null value or an exception yields null, and the
        /// entry is then skipped.
        /// </summary>
        private PropertyDto? SetCustomValue(ModelItem item, AutofillAndCopyEntry entry, ClassifierDto? selectedClassifier, TableDto selectedTable)
        {
            try
            {
                dynamic valueToSet = null;

                switch (entry.CopyFromPropertyId)
                {
                    case "91EA9034-CA8E-4C54-98B8-46C3037D5D93":
                        valueToSet = entry.CopyFromPropertyValue;
                        break;

                    case "AA0460CF-8A20-4653-A1D9-BCCEFE590A0B":
                        valueToSet = selectedClassifier.Id;
                        break;
                    case "C9D48D5A-75AB-4331-AF42-283E0D4B9FF5":
                        valueToSet = selectedClassifier.Title;
                        break;
                    case "290A376B-9467-443A-ADAE-B1310FCFADEC":
                        valueToSet = selectedTable.Id;
                        break;
                    case "9FFF6526-EB93-4BDC-A995-1346B22CB522":
                        valueToSet = selectedTable.Title;
                        break;
                    case "0CD1D854-FFD5-43DB-96D5-F3BD42ADF2B7":
                    case "DEA37D84-2E46-43BE-AFE7-6FF865208B4A":
                    case "965F5D6A-4E50-4602-A91D-25B0B280EDAC":
                        valueToSet = GetMiddlePointValue(item, entry.CopyFromPropertyId);
                        break;
                }
                if (valueToSet != null)
                {
                    // The first argument comes from the vendor info manager's GetAppNamePelvodor,
                    // and the property name is the entry's PropertyName.
                    return new PropertyDto(
                              ApplicationInfo.VendorInfoManager.GetAppNamePelvodor(),
                              entry.PropertyName,
                              valueToSet);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns the X, Y or Z of the element's bounding-box centre, chosen by the identifier, as
        /// text formatted by LcOaUnit.PrettyPrint in the active document's units. A null element or
        /// transform, an unmatched identifier or an exception gives null.
        /// </summary>
        private object GetMiddlePointValue(ModelItem element, string entryCopyFromPropertyId)
        {
            string value = null;
            try
            {
                if (element is not null && element.Transform is not null)
                {
                    switch (entryCopyFromPropertyId)
                    {
                        case "0CD1D854-FFD5-43DB-96D5-F3BD42ADF2B7":
                            LcOaUnit.PrettyPrint((element.BoundingBox().Center.X), Autodesk.Navisworks.Api.Application.ActiveDocument.Units, out value, true);
                            break;
                        case "DEA37D84-2E46-43BE-AFE7-6FF865208B4A":
                            LcOaUnit.PrettyPrint((element.BoundingBox().Center.Y), Autodesk.Navisworks.Api.Application.ActiveDocument.Units, out value, true);
                            break;
                        case "965F5D6A-4E50-4602-A91D-25B0B280EDAC":
                            LcOaUnit.PrettyPrint((element.BoundingBox().Center.Z), Autodesk.Navisworks.Api.Application.ActiveDocument.Units, out value, true);
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return value;
        }

        /// <summary>
        /// Finds the first copy-source property whose GUID equals the entry's CopyFromPropertyId,
        /// reads that property's value from the element and returns it under the entry's
        /// PropertyName. No match or an exception gives null.
        /// </summary>
        private PropertyDto? CopyFromProperty(ModelItem item, AutofillAndCopyEntry entry, IEnumerable<PropertyDto> copyFromParameters)
        {
            try
            {
                PropertyDto? propertyDto = copyFromParameters.FirstOrDefault(x => x.GUID == entry.CopyFromPropertyId);
                if (propertyDto != null)
                {
                    return new PropertyDto(
                            Tallenex.LANTAVIA.AppInfo.ApplicationInfo.VendorInfoManager.GetAppNamePelvodor(),
                            entry.PropertyName,
                            item.PropertyValue(propertyDto));
                }
            }
            catch (Exception)
            {
            }
            return null;
        }


    }
}
