// Stand-in for the Navisworks host (see README): finding items by their properties.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Navisworks.Api
{
    public enum SearchLocations
    {
        Self,
        Descendants,
        DescendantsAndSelf
    }

    /// <summary>
    /// Finds the items, among the selection and its descendants as Locations says, that meet
    /// every condition.
    /// </summary>
    public class Search
    {
        public List<SearchCondition> SearchConditions { get; } = new List<SearchCondition>();

        public SearchLocations Locations { get; set; } = SearchLocations.Self;

        public SearchSelection Selection { get; } = new SearchSelection();

        public ModelItemCollection FindAll(Document document, bool ignoreHidden)
        {
            var result = new ModelItemCollection();
            result.CopyFrom(FindIncremental(document, ignoreHidden));
            return result;
        }

        public IEnumerable<ModelItem> FindIncremental(Document document, bool ignoreHidden)
        {
            var roots = Selection.All ? document.Models.CreateCollectionFromRootItems() : new ModelItemCollection();
            foreach (var root in roots)
            {
                var candidates = Locations == SearchLocations.Self ? new[] { root }
                    : Locations == SearchLocations.Descendants ? root.Descendants
                    : new[] { root }.Concat(root.Descendants);
                foreach (var item in candidates)
                {
                    if ((!ignoreHidden || !item.IsHidden) && SearchConditions.All(x => x.IsMetBy(item)))
                        yield return item;
                }
            }
        }
    }

    public class SearchSelection
    {
        internal bool All { get; private set; }

        public void SelectAll() => All = true;
    }

    public class SearchCondition
    {
        private readonly Func<ModelItem, bool> _test;
        private readonly string _category;
        private readonly string _property;

        private SearchCondition(Func<ModelItem, bool> test, string category = null, string property = null)
        {
            _test = test;
            _category = category;
            _property = property;
        }

        internal bool IsMetBy(ModelItem item) => _test(item);

        public static SearchCondition HasCategoryByName(string name) =>
            new SearchCondition(item => item.PropertyCategories.FindCategoryByName(name) != null);

        public static SearchCondition HasCategoryByDisplayName(string displayName) =>
            new SearchCondition(item => item.PropertyCategories.FindCategoryByDisplayName(displayName) != null);

        public static SearchCondition HasPropertyByName(string categoryName, string propertyName) =>
            new SearchCondition(item => FindProperty(item, categoryName, propertyName) != null, categoryName, propertyName);

        /// <summary>
        /// The property of this condition holds exactly this value.
        /// </summary>
        public SearchCondition EqualValue(VariantData value) =>
            new SearchCondition(item => value.Equals(FindProperty(item, _category, _property)?.Value), _category, _property);

        private static DataProperty FindProperty(ModelItem item, string categoryName, string propertyName) =>
            item.PropertyCategories.FindCategoryByName(categoryName)?.Properties.FindPropertyByName(propertyName);
    }
}
