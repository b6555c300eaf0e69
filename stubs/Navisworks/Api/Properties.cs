// Stand-in for the Navisworks host (see README): property categories (tabs) and their properties.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Navisworks.Api
{
    public static class PropertyCategoryNames
    {
        public const string Item = "Item";
        public const string Geometry = "Geometry";
    }

    public static class DataPropertyNames
    {
        public const string ItemHidden = "Hidden";
        public const string ItemLayer = "Layer";
    }

    public class PropertyCategoryCollection : IEnumerable<PropertyCategory>
    {
        private readonly List<PropertyCategory> _categories;

        internal PropertyCategoryCollection(IEnumerable<PropertyCategory> categories)
        {
            _categories = categories.ToList();
        }

        public PropertyCategory FindCategoryByDisplayName(string displayName) => _categories.FirstOrDefault(x => x.DisplayName == displayName);

        public PropertyCategory FindCategoryByName(string name) => _categories.FirstOrDefault(x => x.Name == name);

        public IEnumerator<PropertyCategory> GetEnumerator() => _categories.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A tab of properties; user-defined tabs are the ones written through the COM API.
    /// </summary>
    public class PropertyCategory
    {
        public PropertyCategory(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public string Name { get; }

        public string DisplayName { get; }

        internal bool UserDefined { get; set; }

        public DataPropertyCollection Properties { get; } = new DataPropertyCollection();
    }

    public class DataPropertyCollection : IEnumerable<DataProperty>
    {
        private readonly List<DataProperty> _properties = new List<DataProperty>();

        public void Add(DataProperty property) => _properties.Add(property);

        public DataProperty FindPropertyByDisplayName(string displayName) => _properties.FirstOrDefault(x => x.DisplayName == displayName);

        public DataProperty FindPropertyByName(string name) => _properties.FirstOrDefault(x => x.Name == name);

        public IEnumerator<DataProperty> GetEnumerator() => _properties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DataProperty
    {
        public DataProperty(string name, string displayName, VariantData value)
        {
            Name = name;
            DisplayName = displayName;
            Value = value;
        }

        public string Name { get; }

        public string DisplayName { get; }

        public VariantData Value { get; internal set; }
    }
}
