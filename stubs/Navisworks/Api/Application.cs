// Stand-in for the Navisworks host (see README): the active document that the host opens.
using Autodesk.Navisworks.Api.DocumentParts;

namespace Autodesk.Navisworks.Api
{
    /// <summary>
    /// The running host; whoever plays the host sets the active document.
    /// </summary>
    public static class Application
    {
        public static Document ActiveDocument { get; set; }
    }

    /// <summary>
    /// A document: its models, its current selection and the units its values are given in.
    /// </summary>
    public class Document
    {
        public Document(Units units = Units.Meters)
        {
            Units = units;
        }

        public DocumentModels Models { get; } = new DocumentModels();

        public DocumentCurrentSelection CurrentSelection { get; } = new DocumentCurrentSelection();

        public Units Units { get; }
    }

    public enum Units
    {
        Meters,
        Centimeters,
        Millimeters,
        Feet,
        Inches
    }
}

namespace Autodesk.Navisworks.Api.DocumentParts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The root items of the loaded models.
    /// </summary>
    public class DocumentModels
    {
        private readonly ModelItemCollection _rootItems = new ModelItemCollection();

        public event EventHandler<EventArgs> CollectionChanged;

        /// <summary>
        /// Loads a model given by its root item.
        /// </summary>
        public void Add(ModelItem rootItem)
        {
            _rootItems.Add(rootItem);
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public ModelItemEnumerableCollection RootItemDescendantsAndSelf => new ModelItemEnumerableCollection(_rootItems.DescendantsAndSelf);

        public ModelItemCollection CreateCollectionFromRootItems()
        {
            var collection = new ModelItemCollection();
            collection.CopyFrom(_rootItems);
            return collection;
        }
    }

    /// <summary>
    /// The items the user has selected.
    /// </summary>
    public class DocumentCurrentSelection
    {
        private readonly ModelItemCollection _selectedItems = new ModelItemCollection();

        public event EventHandler<EventArgs> Changed;

        public ModelItemCollection SelectedItems
        {
            get
            {
                var copy = new ModelItemCollection();
                copy.CopyFrom(_selectedItems);
                return copy;
            }
        }

        /// <summary>
        /// Selects these items in place of the current selection.
        /// </summary>
        public void CopyFrom(IEnumerable<ModelItem> items)
        {
            _selectedItems.CopyFrom(items.ToList());
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
