/*
 * Represents one selectable property as a tree node, with a Guid, a display name, a source kind,
 * and links to its parent and children. Equality and hashing use only the Guid, so lists match
 * items by identity even when their names differ.
 */
using Tallenex.LANTAVIA.Pelvodor.Models.Enums;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;
using System;
using System.Collections.Generic;

namespace Tallenex.LANTAVIA.Pelvodor.UI.ViewModels
{
    public class PropertyViewModel : BindableBase, IHierarchicalViewModel, IEquatable<PropertyViewModel>
    {

        #region Private variables
        private string _name;
        private string _guid;
        #endregion

        public List<PropertyViewModel> Children { get; set; } = new List<PropertyViewModel>();

        /// <summary>
        /// Unlike Name, the Guid setter raises no change notification, so bindings do not see a new
        /// value.
        /// </summary>
        public string Guid
        {
            get => _guid;
            set
            {
                _guid = value;
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value);
            }
        }
        public PropertySourceType PropertySource { get; set; }

        public PropertyViewModel Parent { get; set; }
        public int ItemLevel { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// A root item returns its stored ItemLevel; any other item counts its ancestors through
        /// Parent. Example: an item whose parent has no parent returns 1, whatever its ItemLevel
        /// holds.
        /// </summary>
        public int GetItemLevel()
        {
            if (Parent == null)
                return ItemLevel;

            int level = 0;
            var local = Parent;
            while (local != null)
            {
                level++;
                local = local?.Parent;
            }
            return level;
        }

        #region IEquatable implementation

        public override bool Equals(object obj)
        {
            return Equals(obj as PropertyViewModel);
        }

        public bool Equals(PropertyViewModel other)
        {
            // Equality is by Guid only; two items whose Guid is null are equal, and no item equals
            // null.
            return other != null && Guid == other.Guid;
        }

        public override int GetHashCode()
        {
            return this.Guid.GetHashCode();
        }

        #endregion

    }
}
