// Stand-in for the Navisworks host (see README): the model tree and its geometry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Navisworks.Api
{
    /// <summary>
    /// A node of the model tree with its property categories. Every item has an Item category
    /// holding its name, hidden flag and layer.
    /// </summary>
    public class ModelItem
    {
        private readonly List<ModelItem> _children = new List<ModelItem>();
        private readonly BoundingBox3D _geometry;

        internal List<PropertyCategory> Categories { get; } = new List<PropertyCategory>();

        /// <summary>
        /// An item with geometry inside the given box, or without geometry when box is null.
        /// </summary>
        public ModelItem(string displayName, string classDisplayName, BoundingBox3D box = null)
        {
            DisplayName = displayName;
            ClassName = classDisplayName;
            ClassDisplayName = classDisplayName;
            _geometry = box;
            var item = new PropertyCategory(PropertyCategoryNames.Item, "Item");
            item.Properties.Add(new DataProperty("Name", "Name", VariantData.FromDisplayString(displayName)));
            item.Properties.Add(new DataProperty(DataPropertyNames.ItemHidden, "Hidden", VariantData.FromBoolean(false)));
            item.Properties.Add(new DataProperty(DataPropertyNames.ItemLayer, "Layer", VariantData.FromDisplayString("")));
            Categories.Add(item);
        }

        public Guid InstanceGuid { get; set; } = Guid.NewGuid();

        public string DisplayName { get; }

        public string ClassName { get; }

        public string ClassDisplayName { get; }

        public bool IsLayer { get; set; }

        public bool IsCollection { get; set; }

        public bool HasModel { get; set; }

        public bool HasGeometry => _geometry != null;

        public bool IsHidden
        {
            get => ItemProperty(DataPropertyNames.ItemHidden).Value.ToBoolean();
            // Navisworks has no setter here: IsHidden is read-only there, and items are hidden
            // through the document's models. This stub's setter writes the Hidden property of the
            // Item category, which BoundingBox and Search then read.
            set => ItemProperty(DataPropertyNames.ItemHidden).Value = VariantData.FromBoolean(value);
        }

        public ModelItem Parent { get; private set; }

        public IEnumerable<ModelItem> Children => _children.ToList();

        public IEnumerable<ModelItem> Descendants => _children.SelectMany(x => new[] { x }.Concat(x.Descendants)).ToList();

        public PropertyCategoryCollection PropertyCategories => new PropertyCategoryCollection(Categories);

        public Transform3D Transform { get; } = new Transform3D();

        /// <summary>
        /// Adds a child; its Layer property names the nearest layer above it.
        /// </summary>
        public ModelItem AddChild(ModelItem child)
        {
            child.Parent = this;
            child.ItemProperty(DataPropertyNames.ItemLayer).Value = IsLayer ? VariantData.FromDisplayString(DisplayName) : ItemProperty(DataPropertyNames.ItemLayer).Value;
            _children.Add(child);
            return child;
        }

        public BoundingBox3D BoundingBox() => BoundingBox(true);

        /// <summary>
        /// The box around the item's own geometry and its children's; null when there is none.
        /// </summary>
        public BoundingBox3D BoundingBox(bool ignoreHidden)
        {
            var boxes = _children.Where(x => !ignoreHidden || !x.IsHidden).Select(x => x.BoundingBox(ignoreHidden)).Concat(new[] { _geometry }).Where(x => x != null).ToList();
            if (boxes.Count == 0)
                return null;
            return new BoundingBox3D(
                new Point3D(boxes.Min(x => x.Min.X), boxes.Min(x => x.Min.Y), boxes.Min(x => x.Min.Z)),
                new Point3D(boxes.Max(x => x.Max.X), boxes.Max(x => x.Max.Y), boxes.Max(x => x.Max.Z)));
        }

        private DataProperty ItemProperty(string name) => Categories[0].Properties.FindPropertyByName(name);
    }

    /// <summary>
    /// The item's placement in the model; always the identity here.
    /// </summary>
    public class Transform3D
    {
    }

    public class ModelItemCollection : IEnumerable<ModelItem>
    {
        private readonly List<ModelItem> _items = new List<ModelItem>();

        public int Count => _items.Count;

        public void Add(ModelItem item) => _items.Add(item);

        public void CopyFrom(IEnumerable<ModelItem> items)
        {
            var list = items.ToList();
            _items.Clear();
            _items.AddRange(list);
        }

        public IEnumerable<ModelItem> DescendantsAndSelf => _items.SelectMany(x => new[] { x }.Concat(x.Descendants));

        public IEnumerator<ModelItem> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ModelItemEnumerableCollection : IEnumerable<ModelItem>
    {
        private readonly IEnumerable<ModelItem> _items;

        public ModelItemEnumerableCollection(IEnumerable<ModelItem> items)
        {
            _items = items;
        }

        public ModelItemEnumerableCollection WhereInstanceGuid(Guid guid) => new ModelItemEnumerableCollection(_items.Where(x => x.InstanceGuid == guid));

        public IEnumerator<ModelItem> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BoundingBox3D
    {
        public BoundingBox3D(Point3D min, Point3D max)
        {
            Min = min;
            Max = max;
        }

        public Point3D Min { get; }

        public Point3D Max { get; }

        public Point3D Center => new Point3D((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2, (Min.Z + Max.Z) / 2);
    }

    public class Point3D
    {
        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public override string ToString() => $"{X}, {Y}, {Z}";
    }

    public class Point2D
    {
        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        public override string ToString() => $"{X}, {Y}";
    }
}
