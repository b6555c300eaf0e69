/*
 * Finds model items in the active document by instance GUID and lists the category and property
 * display names on them or their parents as PropertyDto records. Each public sequence overload of
 * CollectProperties wraps a lazy CollectModelItemProperties helper, then removes duplicates by
 * tab, name and location and sorts the result. PropertyValue goes the other way, finding a DTO's
 * property on an item and formatting it through VariantDataExtensions, which turn a VariantData
 * into text or a CLR value.
 */
using NORSATIA.LANTAVIA.Navisworks.Core.Comparers;

using Autodesk.Navisworks.Api;

using System;
using System.Collections.Generic;
using System.Linq;

namespace NORSATIA.LANTAVIA.Navisworks.Core.ExtensionMethods
{
    public static class ModelItemExtensions
    {
        /// <summary>
        /// new Guid throws at once for a null or malformed string. The method returns the first
        /// item with that instance GUID, or null when none matches or the value is Guid.Empty.
        /// </summary>
        public static ModelItem GetModelItem(this string guid)
        {
            var items = GetModelItems(new Guid(guid));
            if (items == null) return null;

            return items.FirstOrDefault();
        }

        /// <summary>
        /// Lazy, so a malformed string throws only when enumeration reaches it. Items come out
        /// grouped per input string in input order, and a GUID listed twice yields its items twice.
        /// </summary>
        public static IEnumerable<ModelItem> GetModelItems(this IEnumerable<string> guids)
        {
            if (guids == null) { yield break; }

            foreach (var guid in guids)
            {
                var list = GetModelItems(new Guid(guid));
                foreach (var item in list)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Guid.Empty returns an empty list without searching. Any other value filters every
        /// model's RootItemDescendantsAndSelf in Application.ActiveDocument, so an active document
        /// must be open.
        /// </summary>
        public static IEnumerable<ModelItem> GetModelItems(this Guid guid)
        {
            if (guid == Guid.Empty) return new List<ModelItem>();

            var modelItems = Application.ActiveDocument.Models.RootItemDescendantsAndSelf.WhereInstanceGuid(guid);
            return modelItems;
        }

        /// <summary>
        /// Distinct keeps the first DTO for each key, then sorting follows enum order (Unknown,
        /// Element, Parent) and then property name. Example: an item with Item/Name, asked for
        /// Element and Parent, gives two DTOs, Element first. OrderBy buffers everything, so
        /// progress runs on first enumeration, not when this returns.
        /// </summary>
        public static IEnumerable<PropertyDto> CollectProperties(this IEnumerable<ModelItem> modelItems, List<PropertyLocation> locations)
            => CollectModelItemProperties(modelItems, locations).Distinct(new PropertyDtoEqualityComparer()).OrderBy(x => x.Location).ThenBy(x => x.PropertyName);

        /// <summary>
        /// Visits each item's locations in list order. Parent reads item.Parent and skips the
        /// location when there is none; Element and Unknown both read the item itself.
        /// </summary>
        private static IEnumerable<PropertyDto> CollectModelItemProperties(this IEnumerable<ModelItem> modelItems, List<PropertyLocation> locations)
        {
            if (modelItems == null) yield break;

            // -1 turns off per-item progress; it stays -1 when no bar is shown or counting fails.
            int count = -1;
            if (Tallenex.LANTAVIA.ProgressBar.Progress.IsShown)
                try
                {
                    // Count enumerates the source before the main loop, so a lazy source runs an
                    // extra time. If Count throws, no steps are made; if only ProgressInit throws,
                    // steps still run.
                    count = modelItems.Count();
                    Tallenex.LANTAVIA.ProgressBar.Progress.ProgressInit(count);
                }
                catch { }

            int i = 1;
            foreach (ModelItem item in modelItems)
            {

                foreach (var location in locations)
                {
                    ModelItem mItem = item;
                    if (location != PropertyLocation.Element)
                    {
                        if (location == PropertyLocation.Parent)
                        {
                            mItem = item.Parent;
                        }
                    }
                    if (mItem != null)
                    {
                        foreach (var property in mItem.CollectProperties(location))
                        {
                            yield return property;
                        }
                    }
                }

                // One step per item after all its locations are yielded; with 3 items the comment
                // reads 1/3, 2/3, then 3/3.
                if (count != -1)
                {
                    Tallenex.LANTAVIA.ProgressBar.Progress.SetComment($"{i}/{count}");
                    Tallenex.LANTAVIA.ProgressBar.Progress.ProgressNext();
                    i++;
                }
            }
            // IsShown is checked again rather than count, so the bar resets even when counting
            // failed, but only if the consumer enumerates to the end.
            if (Tallenex.LANTAVIA.ProgressBar.Progress.IsShown)
            {
                Tallenex.LANTAVIA.ProgressBar.Progress.SetComment("");
                Tallenex.LANTAVIA.ProgressBar.Progress.ProgressMarquee();
            }
        }

        /// <summary>
        /// Same deduplication and ordering as the list overload, for one location and without
        /// progress reporting.
        /// </summary>
        public static IEnumerable<PropertyDto> CollectProperties(this IEnumerable<ModelItem> modelItems, PropertyLocation location)
            => CollectModelItemProperties(modelItems, location).Distinct(new PropertyDtoEqualityComparer()).OrderBy(x => x.Location).ThenBy(x => x.PropertyName);

        /// <summary>
        /// Reads each item's own properties, or its parent's for the Parent location.
        /// </summary>
        private static IEnumerable<PropertyDto> CollectModelItemProperties(IEnumerable<ModelItem> modelItems, PropertyLocation location)
        {
            if (modelItems == null) yield break;

            foreach (ModelItem item in modelItems)
            {
                // A null Parent is passed on as it is; CollectProperties yields nothing for null,
                // so items without a parent add no DTOs.
                foreach (var property in (location == PropertyLocation.Parent ? item.Parent : item).CollectProperties(location))
                {
                    yield return property;
                }
            }
        }

        /// <summary>
        /// Yields one DTO per data property of each category, carrying only the two display names
        /// and the given location; no value is read. Repeated names on an item are removed only by
        /// the sequence overloads.
        /// </summary>
        public static IEnumerable<PropertyDto> CollectProperties(this ModelItem modelItem, PropertyLocation location)
        {
            if (modelItem == null) yield break;
            foreach (PropertyCategory pc in modelItem.PropertyCategories)
            {
                foreach (DataProperty dp in pc.Properties)
                {
                    yield return new PropertyDto(pc.DisplayName, dp.DisplayName) { Location = location };
                }
            }
        }

        /// <summary>
        /// For the Parent location this reads modelItem.Parent, then finds the category by
        /// PropertyTabName and the property by PropertyName, both by display name. It returns
        /// GetDisplayValue's string, or null when any of these is missing or any step throws,
        /// including for null arguments.
        /// </summary>
        public static object PropertyValue(this ModelItem modelItem, PropertyDto property)
        {
            try
            {

                ModelItem mItem = modelItem;
                if (property.Location == PropertyLocation.Parent)
                {
                    mItem = modelItem.Parent;
                }
                if (mItem != null)
                {
                    var tab = mItem.PropertyCategories.FindCategoryByDisplayName(property.PropertyTabName);
                    if (tab != null)
                    {
                        var dataProperty = tab.Properties.FindPropertyByDisplayName(property.PropertyName);
                        if (dataProperty != null)
                        {
                            return dataProperty.Value.GetDisplayValue();
                        }
                    }
                }
            }
            catch { }
            return null;
        }
    }

    public static class VariantDataExtensions
    {
        /// <summary>
        /// None gives the empty string and types outside the listed cases give null. Exceptions are
        /// swallowed; where a converted value is assigned, a failure leaves the initial empty
        /// string. DateTime and Int32 text follow the current culture.
        /// </summary>
        public static string GetDisplayValue(this VariantData vData)
        {
            string result = "";
            try
            {
                switch (vData.DataType)
                {
                    case VariantDataType.None:
                        break;
                    case VariantDataType.Boolean:
                        result = vData.ToBoolean().ToString();
                        break;
                    case VariantDataType.DateTime:
                        result = vData.ToDateTime().ToString();
                        break;
                    case VariantDataType.DisplayString:
                        result = vData.ToDisplayString();
                        break;
                    case VariantDataType.Double:

                        // Plain Double passes false as PrettyPrint's last argument, while angle,
                        // area, length and volume pass true. All four use the active document's
                        // units, so one value can print differently in another document.
                        Autodesk.Navisworks.Api.Interop.LcOaUnit.PrettyPrint(vData, Application.ActiveDocument.Units, out result, false);
                        break;
                    case VariantDataType.DoubleAngle:
                        Autodesk.Navisworks.Api.Interop.LcOaUnit.PrettyPrint(vData, Application.ActiveDocument.Units, out result, true);
                        break;
                    case VariantDataType.DoubleArea:
                        Autodesk.Navisworks.Api.Interop.LcOaUnit.PrettyPrint(vData, Application.ActiveDocument.Units, out result, true);
                        break;
                    case VariantDataType.DoubleLength:
                        Autodesk.Navisworks.Api.Interop.LcOaUnit.PrettyPrint(vData, Application.ActiveDocument.Units, out result, true);
                        break;
                    case VariantDataType.DoubleVolume:
                        Autodesk.Navisworks.Api.Interop.LcOaUnit.PrettyPrint(vData, Application.ActiveDocument.Units, out result, true);
                        break;
                    case VariantDataType.IdentifierString:
                        result = vData.ToIdentifierString();
                        break;
                    case VariantDataType.Int32:
                        result = vData.ToInt32().ToString();
                        break;
                    case VariantDataType.NamedConstant:
                        result = vData.ToNamedConstant().DisplayName;
                        break;
                    case VariantDataType.Point2D:
                        result = vData.ToPoint2D().ToString();
                        break;
                    case VariantDataType.Point3D:
                        result = vData.ToPoint3D().ToString();
                        break;
                    default:
                        result = null;
                        break;
                }
            }
            catch { }
            return result;
        }

        public static object GetValue(this VariantData vData)
        {
            object result = null;
            try
            {
                switch (vData.DataType)
                {
                    case VariantDataType.None:
                        break;
                    case VariantDataType.Boolean:
                        result = vData.ToBoolean();
                        break;
                    case VariantDataType.DateTime:
                        result = vData.ToDateTime();
                        break;
                    case VariantDataType.DisplayString:
                        result = vData.ToDisplayString();
                        break;
                    case VariantDataType.Double:
                        result = vData.ToAnyDouble();
                        break;
                    case VariantDataType.DoubleAngle:
                        result = vData.ToDoubleAngle();
                        break;
                    case VariantDataType.DoubleArea:
                        result = vData.ToAnyDouble();
                        break;
                    case VariantDataType.DoubleLength:
                        result = vData.ToAnyDouble();
                        break;
                    case VariantDataType.DoubleVolume:
                        result = vData.ToAnyDouble();
                        break;
                    case VariantDataType.IdentifierString:
                        result = vData.ToIdentifierString();
                        break;
                    case VariantDataType.Int32:
                        result = vData.ToInt32();
                        break;
                    case VariantDataType.NamedConstant:
                        result = vData.ToNamedConstant().DisplayName;
                        break;
                    case VariantDataType.Point2D:
                        result = vData.ToPoint2D();
                        break;
                    case VariantDataType.Point3D:
                        result = vData.ToPoint3D();
                        break;
                    default:
                        result = null;
                        break;
                }
            }
            catch { }
            return result;
        }
    }
}
