/*
 * Keeps one entry per metafield of the selected class and ties each entry's choices to an item of
 * the current metafields configuration. A configuration arrives through RepositoryChangedEvent and
 * is rebound to the existing entries, while ClassChanged rebuilds the entries for a new class. New
 * entries take the current property list and ApiClassifier, so both should be set before
 * ClassChanged. If no configuration has arrived yet, the entries get null and are rebound later.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Events;
using Tallenex.LANTAVIA.CollectionExtensions;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO;
using Tallenex.LANTAVIA.Pelvodor.Models.DTO.MetafieldsPersistanceClasses;
using Tallenex.LANTAVIA.Pelvodor.Models.Enums;
using Tallenex.LANTAVIA.Utilities;

namespace Tallenex.LANTAVIA.Pelvodor.UI.ViewModels.MetafieldsViewModels
{
    /// <summary>
    /// The metafields of the selected class, one entry each, with the properties they are written
    /// to kept in the current metafields configuration.
    /// </summary>
    public class MetafieldsViewModel : BindableBase
    {
        private IEventAggregator _eventAggregator;
        private ISerializer _serializer;
        private RepositoryManagerViewModel<MetafieldsValueConfiguration> _repository;
        private MetafieldsValueConfiguration _currentConfig;
        private ObservableCollection<MetafieldEntryViewModel> _metafieldItems = new ObservableCollection<MetafieldEntryViewModel>();
        private List<PropertyViewModel> _properties;
        private bool _writeMetafields;

        public MetafieldsViewModel(IEventAggregator eventAggregator, ISerializer serializer, RepositoryManagerViewModel<MetafieldsValueConfiguration> repository)
        {
            _eventAggregator = eventAggregator;
            _serializer = serializer;
            Repository = repository;
            // Each configuration the repository makes current is bound here, including entries
            // that already exist.
            _eventAggregator.GetEvent<Events.RepositoryChangedEvent<MetafieldsValueConfiguration>>().Subscribe(BindActiveConfig);
        }

        public RepositoryManagerViewModel<MetafieldsValueConfiguration> Repository
        {
            get => _repository;
            set => SetProperty(ref _repository, value);
        }

        /// <summary>
        /// The signed-in client, which loads the relations of map metafields.
        /// </summary>
        public Api ApiClassifier { get; set; }

        public bool WriteMetafields
        {
            get => _writeMetafields;
            set
            {
                SetProperty(ref _writeMetafields, value);
                // Writes through to the bound configuration; before one is bound, only this view
                // model keeps the value.
                if (_currentConfig != null)
                    _currentConfig.WriteMetafields = _writeMetafields;
            }
        }

        public ObservableCollection<MetafieldEntryViewModel> MetafieldItems
        {
            get => _metafieldItems;
            set => SetProperty(ref _metafieldItems, value);
        }

        /// <summary>
        /// Computed from a collection that changes in place, so ClassChanged raises its change by
        /// hand.
        /// </summary>
        public bool CollectionIsEmpty => MetafieldItems.Count == 0;

        private void BindActiveConfig(MetafieldsValueConfiguration config)
        {
            _currentConfig = config;
            // Assigning through the property also copies the same value back into the
            // configuration.
            WriteMetafields = config.WriteMetafields;
            foreach (var item in MetafieldItems)
            {
                item.SetSelectionByConfig(GetEntryConfig(item.GUID));
            }
        }

        /// <summary>
        /// The configuration's entry for the metafield; a new one is added when there is none.
        /// </summary>
        private MetafieldEntryConfiguration GetEntryConfig(string metafieldGuid)
        {
            if (_currentConfig == null)
                return null;
            // Entries are matched by metafield GUID, so one configuration item serves a metafield
            // across classes.
            var entry = _currentConfig.Items.FirstOrDefault(x => x.MetafielGUID == metafieldGuid);
            if (entry == null)
            {
                // Adding the missing item means each metafield ever shown gains a configuration
                // item, saved with the configuration; a later lookup finds it, so items are not
                // duplicated.
                entry = new MetafieldEntryConfiguration { MetafielGUID = metafieldGuid };
                _currentConfig.Items.Add(entry);
            }
            return entry;
        }

        public void ClassChanged(ClassDto selectedClass)
        {
            MetafieldItems.Clear();
            // A null class or a class with no metafields leaves the list empty.
            foreach (var metafield in selectedClass?.Metafields ?? new MetafieldDto[0])
            {
                // A MetafieldEntryViewModel is built for each metafield with the client and
                // property list current at this moment. Later changes to ApiClassifier do not
                // reach entries that already exist.
                var item = new MetafieldEntryViewModel(_eventAggregator, ApiClassifier, _serializer, metafield, _properties);
                MetafieldItems.Add(item);
                item.SetSelectionByConfig(GetEntryConfig(item.GUID));
            }
            OnPropertyChanged(nameof(CollectionIsEmpty));
        }

        public void UpdateProperties(IEnumerable<PropertyViewModel> properties)
        {
            // A null list is stored as null and passed on to every entry.
            _properties = properties?.ToList();
            foreach (var item in MetafieldItems)
            {
                item.UpdateProperties(_properties);
            }
        }

        public void SaveCurrentConfig()
        {
            Repository.SaveCommand.Execute(null);
        }

        /// <summary>
        /// Whether a written metafield goes to one of these property names.
        /// </summary>
        public bool AnySelectedPropertySame(List<string> properties)
        {
            if (properties.IsNullOrEmptyIList() || MetafieldItems.IsNullOrEmptyIList())
                return false;
            // Only metafields set to be written count. For example, an entry writing to "Material"
            // with properties ["Material"] gives true, and a Map metafield also counts its
            // additional property.
            return MetafieldItems.Any(x => x.WriteMetafield
                && (IsAnyOf(x.SelectedProperty, properties)
                    || (x.Metafield.MetafieldType == TableMetafieldType.Map && IsAnyOf(x.SelectedPropertyAdditional, properties))));
        }

        private static bool IsAnyOf(PropertyViewModel property, List<string> names)
        {
            // The "<No property>" placeholder never counts as a match, even if its name is in the
            // list.
            return property != null && property.PropertySource != PropertySourceType.Dummy && names.Contains(property.Name);
        }

        public void RemoveErrorValidationForSelectedProperty()
        {
            MetafieldItems.ForEachExt(x => x.RemoveErrorValidationForSelectedProperty());
        }

        public void RemoveErrorValidationForSelectedPropertyAdditional()
        {
            MetafieldItems.ForEachExt(x => x.RemoveErrorValidationForSelectedPropertyAdditional());
        }
    }
}
