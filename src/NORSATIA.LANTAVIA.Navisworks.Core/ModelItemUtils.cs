/*
 * Resolves Navisworks model items from GUID strings or the active document's current selection and
 * expands them into their nested items. GetChildren and FlattenModelItems both filter through
 * IsValidModelItemForAnalysis, while GetModelItems returns its GUID matches unfiltered. The
 * flatten overloads share one HashSet, so an item reached by several paths is collected once.
 */
using NORSATIA.LANTAVIA.Navisworks.Core.Comparers;
using Autodesk.Navisworks.Api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORSATIA.LANTAVIA.Navisworks.Core
{
    public static class ModelItemUtils
    {
        public static List<ModelItem> GetModelItems(string[] guids)
        {
            // A string that fails to parse leaves p as Guid.Empty, which the Where then drops;
            // duplicate GUIDs are kept and yield duplicate matches.
            var items = guids.Select(x => { System.Guid.TryParse(x, out Guid p); return p; }).Where(x => x != Guid.Empty).ToArray();

            // Each GUID is searched across every root item and all its descendants in the active
            // document.
            return items.SelectMany(x => Application.ActiveDocument.Models.RootItemDescendantsAndSelf.WhereInstanceGuid(x)).ToList();
        }
        public static IEnumerable<ModelItem> GetChildren(this IEnumerable<ModelItem> items)
        {
            foreach (var item in items)
            {
                // Recurses level by level through Children, so each nested item is yielded once.
                if (item.Children.Any())
                {
                    // Valid descendants are yielded before their parent, and an invalid parent
                    // still passes on its valid descendants.
                    foreach (var child in GetChildren(item.Children))
                    {
                        if (child.IsValidModelItemForAnalysis())
                        {
                            yield return child;
                        }
                    }
                }
                if (item.IsValidModelItemForAnalysis())
                {
                    yield return item;
                }
            }
        }
        public static bool IsValidModelItemForAnalysis(this ModelItem item)
        {
            try
            {
                // Only visible, bounded items with an instance GUID that are not layers,
                // collections or items that have a model qualify.
                if (item.InstanceGuid != Guid.Empty && !item.IsHidden && !item.IsLayer && !item.IsCollection && !item.HasModel && item.BoundingBox(false) != null)
                {
                    return true;
                }
            }
            catch { }
            // Any exception raised while reading these properties also counts as not valid.
            return false;
        }
        public static IEnumerable<ModelItem> GetSelectedElements()
        {
            var selection = Application.ActiveDocument.CurrentSelection;

            var selectedItems = FlattenModelItems(selection.SelectedItems);

            return selectedItems;
        }
        public static List<ModelItem> FlattenModelItems(this IEnumerable<ModelItem> items)
        {
            // The comparer, not reference identity, decides which items count as duplicates.
            HashSet<ModelItem> collectedItems = new HashSet<ModelItem>(new ModelItemByInfoEquality());

            foreach (ModelItem item in items)
            {
                if (!collectedItems.Contains(item))
                {
                    collectedItems.Add(item);
                    // Descendants already spans every level, so the recursion mostly meets items
                    // the Contains check then skips.
                    if (item.Descendants.Any())
                    {
                        FlattenModelItems(item.Descendants, collectedItems);
                    }
                }
            }

            // Filtering waits until the end, so invalid containers still contribute their
            // descendants.
            return collectedItems.ToList().FindAll(x => x.IsValidModelItemForAnalysis());
        }
        public static void FlattenModelItems(IEnumerable<ModelItem> items, HashSet<ModelItem> collectedItems)
        {
            foreach (ModelItem item in items)
            {
                if (!collectedItems.Contains(item))
                {
                    collectedItems.Add(item);
                    if (item.Descendants.Any())
                    {
                        FlattenModelItems(item.Descendants, collectedItems);
                    }
                }
            }
        }
    }
}
