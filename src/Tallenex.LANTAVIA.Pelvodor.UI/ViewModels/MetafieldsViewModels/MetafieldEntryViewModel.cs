/*
 * Backs one metafield row in the UI, showing the metafield's value as text, a link, an image
 * address or a list of map relations, and letting the user pick a main property, an additional
 * property and a map relation. The selection setters write straight into the attached
 * MetafieldEntryConfiguration and publish a duplication-check event, but only while _allowAssign
 * is true and a configuration is attached. The constructor builds the property lists with a
 * placeholder at index 0 and picks default selections. SetSelectionByConfig attaches a
 * configuration and restores the selections from it, and UpdateProperties rebuilds the lists and
 * applies that configuration again. Validation messages live in the base class's _uiErrors, are
 * recomputed per property by the IDataErrorInfo indexer, and can be set from outside through the
 * Add/Remove methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Tallenex.LANTAVIA.Pelvodor.Models.DTO.MetafieldsPersistanceClasses;
using Tallenex.LANTAVIA.Pelvodor.UI.Factories;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO;
using Prism.Events;

namespace Tallenex.LANTAVIA.Pelvodor.UI.ViewModels.MetafieldsViewModels
{
    public class MetafieldEntryViewModel : ViewModelBaseWithUIValidation, IDataErrorInfo
    {
        #region fields

        /// <summary>
        /// Used to publish the duplication-check event whenever a main or additional property
        /// selection is written into the configuration.
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Stays null until SetSelectionByConfig attaches one; while it is null, the selection
        /// setters change only view state.
        /// </summary>
        private Models.DTO.MetafieldsPersistanceClasses.MetafieldEntryConfiguration _entryConfig;
        private MetafieldDto _metafield;
        private InfiniBim.ClassifierAPI.Api _api;
        private ISerializer _serializer;

        //--- main controls

        private bool _writeMetafield;
        private PropertyViewModel _selectedProperty;
        private PropertyViewModel _selectedPropertyAdditional;

        /// <summary>
        /// Gates every write-through from the setters into _entryConfig; the setters copy nothing
        /// while it is false.
        /// </summary>
        private bool _allowAssign = true;

        //--- readonly controls

        private List<PropertyViewModel> _properties;
        private List<PropertyViewModel> _propertiesAdditional;
        private string _metafieldValue;
        private Uri _metafieldUrl;
        private List<InfiniBim.ClassifierAPI.DTO.MetafieldMapDto> _metafieldMapRelations;
        private InfiniBim.ClassifierAPI.DTO.MetafieldMapDto _metafieldSelectedMap;
        
        /// <summary>
        /// Inserted at index 0 of both property lists as a placeholder entry, which is why the
        /// default additional selection skips to index 1.
        /// </summary>
        private PropertyViewModel _dummyProperty = HardCodedPropertiesFactory.ConstructDummy();

        /// <summary>
        /// Both labels start with the same generic text; the constructor replaces them for Map
        /// metafields.
        /// </summary>
        private string _mainPropertyLabel = Mui.Localization.GetString("labelPropertyName", "Property Name");
        private string _additionalPropertyLabel = Mui.Localization.GetString("labelPropertyName", "Property Name");

        #endregion

        #region properties

        //---main params

        public MetafieldEntryConfiguration EntryConfig
        {
            get { return _entryConfig; }
            set { SetProperty(ref _entryConfig, value); }
        }

        public MetafieldDto Metafield
        {
            get { return _metafield; }
            set { SetProperty(ref _metafield, value); }
        }

        public string GUID => _metafield?.Uid;

        public string MainPropertyLabel
        {
            get { return _mainPropertyLabel; }
            set { SetProperty(ref _mainPropertyLabel, value); }
        }

        public string AdditionalPropertyLabel
        {
            get { return _additionalPropertyLabel; }
            set { SetProperty(ref _additionalPropertyLabel, value); }
        }

        //--main controls

        public bool WriteMetafield
        {
            get { return _writeMetafield; }
            set
            {
                // The configuration is updated after the change notification, and it is updated
                // even when the value did not change.
                SetProperty(ref _writeMetafield, value);
                
                if (_allowAssign && _entryConfig != null)
                {
                    _entryConfig.WriteMetafield = _writeMetafield;
                }
            }
        }

        public PropertyViewModel SelectedProperty
        {
            get { return _selectedProperty; }
            set
            {
                SetProperty(ref _selectedProperty, value);

                // A null selection leaves the stored id and name in the configuration as they
                // were, so the validation indexer can still report which property went missing.
                if (_allowAssign && _entryConfig != null && _selectedProperty != null)
                {
                    _entryConfig.PropertyId = _selectedProperty.Guid;
                    _entryConfig.PropertyName = _selectedProperty.Name;

                    // Published on every non-null assignment, including one that restores the same
                    // item, so listeners recheck duplicates each time.
                    _eventAggregator.GetEvent<Events.AutofillAndCopyValueSelectedPropertyChangedCheckForDuplicationEvent>().Publish();
                }
            }
        }

        public PropertyViewModel SelectedPropertyAdditional
        {
            get { return _selectedPropertyAdditional; }
            set
            {
                SetProperty(ref _selectedPropertyAdditional, value);

                // Same write-through as SelectedProperty, but into the additional id and name
                // fields of the configuration.
                if (_allowAssign && _entryConfig != null && _selectedPropertyAdditional != null)
                {
                    _entryConfig.PropertyAdditionalId = _selectedPropertyAdditional.Guid;
                    _entryConfig.PropertyAdditionalName = _selectedPropertyAdditional.Name;

                    _eventAggregator.GetEvent<Events.AutofillAndCopyValueSelectedPropertyChangedCheckForDuplicationEvent>().Publish();
                }
            }
        }

        //---readonly controls

        public List<PropertyViewModel> Properties
        {
            get { return _properties; }
            set { SetProperty(ref _properties, value); }
        }

        public List<PropertyViewModel> PropertiesAdditional
        {
            get { return _propertiesAdditional; }
            set { SetProperty(ref _propertiesAdditional, value); }
        }

        public string MetafieldValue
        {
            get { return _metafieldValue; }
            set { SetProperty(ref _metafieldValue, value); }
        }

        public Uri MetafieldUrl
        {
            get { return _metafieldUrl; }
            set { SetProperty(ref _metafieldUrl, value); }
        }

        public List<InfiniBim.ClassifierAPI.DTO.MetafieldMapDto> MetafieldMapRelations //--- select Map Relation GUID
        {
            get { return _metafieldMapRelations; }
            set { SetProperty(ref _metafieldMapRelations, value); }
        }

        public InfiniBim.ClassifierAPI.DTO.MetafieldMapDto MetafieldSelectedMap //--- selected Map for MetafieldMapRelations control
        {
            get { return _metafieldSelectedMap; }
            set
            {
                SetProperty(ref _metafieldSelectedMap, value);

                // Only the relation's GUID is stored; assigning null keeps the previously stored
                // GUID.
                if (_allowAssign && _entryConfig != null && _metafieldSelectedMap != null)
                {
                    _entryConfig.SelectedMapRelationGuid = _metafieldSelectedMap.GUID;
                }
            }
        }

        #endregion

        #region ctor
        /// <summary>
        /// The metafield must not be null, because its type is read directly on the next lines.
        /// </summary>
        public MetafieldEntryViewModel(IEventAggregator eventAggregator, InfiniBim.ClassifierAPI.Api api, 
            ISerializer serializer, MetafieldDto metafield, IEnumerable<PropertyViewModel> properties)
        {
            _eventAggregator = eventAggregator;
            _api = api;
            _serializer = serializer;
            _metafield = metafield;

            if (_metafield.MetafieldType == TableMetafieldType.Map)
            {
                MainPropertyLabel = Mui.Localization.GetString("labelPropertyForClassCode", "Property for class code");
                AdditionalPropertyLabel = Mui.Localization.GetString("labelPropertyForClassTitle", "Property for class title");
            }

                // Runs before the property lists exist; it fills the value fields from the
                // metafield and, for Map metafields, asks the API for relations.
                SetMetafieldValue();

            // Copying the sequence keeps the caller's collection unchanged by the placeholder
            // insert. For example, [A, B] becomes [dummy, A, B]: the main selection is dummy and
            // the additional one is A, while an empty input gives [dummy] with both selections set
            // to dummy.
            var source = properties != null
                ? new List<PropertyViewModel>(properties)
                : null;

            if (source != null)
            {
                source.Insert(0, _dummyProperty);
            }

            // Backing fields are set directly, so no change notifications, configuration writes or
            // events happen during construction. The two lists are separate instances that hold
            // the same items.
            _properties = source;
            _propertiesAdditional = source != null
                ? new List<PropertyViewModel>(source) 
                : null;

            if (_properties != null)
            {
                _selectedProperty = _properties.FirstOrDefault();
                _selectedPropertyAdditional = _propertiesAdditional.Count > 1 ? _propertiesAdditional[1] : _propertiesAdditional.FirstOrDefault();
            }
        }
        #endregion

        /// <summary>
        /// Chooses how to read Value by metafield type. The Textfield, Url and Image branches write
        /// the backing fields without notifying, so a later call does not refresh bindings for
        /// those. Only the Map branch goes through a property setter. Any parse failure is
        /// swallowed and leaves the earlier values in place.
        /// </summary>
        public void SetMetafieldValue()
        {
            if (_metafield != null)
            {
                var metaType = _metafield.MetafieldType;
                switch (metaType)
                {
                    case TableMetafieldType.Textfield:

                        // The string form of Value is trimmed; a null Value gives a null text.
                        _metafieldValue = _metafield?.Value?.ToString().Trim();
                        return;
                    case TableMetafieldType.Url:

                        try
                        {
                            var jstr = _metafield?.Value?.ToString();
                            // Value is read as serialized MetafieldUrl data: its title becomes the
                            // shown text and its url becomes a relative-or-absolute Uri. If the
                            // Uri constructor throws, the title has already been stored.
                            var url = _serializer.Deserialize<MetafieldUrl>(jstr);

                            if (url != null)
                            {
                                _metafieldValue = url.title;
                                _metafieldUrl = new Uri(url.url, UriKind.RelativeOrAbsolute);
                            }
                        }
                        catch
                        {
                            //ignored
                        }

                        break;


                    case TableMetafieldType.Image:

                        try
                        {
                            var jstr = _metafield?.Value?.ToString();

                            // The raw string is used both as the shown text and as the Uri. A null
                            // string makes the Uri constructor throw, which is swallowed and
                            // leaves the text null.
                            _metafieldValue = jstr;
                            _metafieldUrl = new Uri(jstr, UriKind.RelativeOrAbsolute);

                        }
                        catch (Exception)
                        {
                            //ignored
                        }

                        break;
                    case TableMetafieldType.Map:

                        try
                        {
                            if (_api != null)
                            {
                                // Value is read as a serialized int array of map ids; for example,
                                // an array of 3 and 7 is passed to GetClassifierRelationshipMap as
                                // those two ids. The relation list is replaced only when the API
                                // returns at least one map; nothing is fetched without an API
                                // instance.
                                string json = _metafield?.Value?.ToString();

                                if (!string.IsNullOrWhiteSpace(json))
                                {
                                    int[] mapIds = _serializer.Deserialize<int[]>(json);

                                    if (mapIds != null && mapIds.Length > 0)
                                    {
                                        MetafieldMapDto[] maps = _api.GetClassifierRelationshipMap(mapIds);
                                        List<MetafieldMapDto> mapsList = maps?.ToList();
                                        if (mapsList != null && mapsList.Count > 0)
                                        {
                                            MetafieldMapRelations = mapsList;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //ignored
                        }

                        break;
                    // Other metafield types leave the value and the URL unset.
                    default:
                        return;
                }
            }
        }

        public void UpdateProperties(IEnumerable<PropertyViewModel> properties)
        {
            // Nulling both lists first means bound controls always see a change before the new
            // lists arrive, even when the new contents match the old.
            Properties = null;
            PropertiesAdditional = null;

            var source = properties != null
                ? new List<PropertyViewModel>(properties)
                : null;

            if (source != null)
            {
                source.Insert(0, _dummyProperty);
            }

            Properties = source;
            PropertiesAdditional = source != null ? new List<PropertyViewModel>(source) : null;

            if (Properties != null)
            {
                // The current configuration is applied again so that selections point at items in
                // the new lists. With no configuration, the default-selection branch is used.
                SetSelectionByConfig(_entryConfig);
            }
        }

        public void SetSelectionByConfig(MetafieldEntryConfiguration entryConfig)
        {
            // The configuration is attached first, so the setters below write the restored values
            // back into it and publish the duplication-check event.
            _entryConfig = entryConfig;

            if (Properties != null)
            {
                if (_entryConfig != null)
                {
                    WriteMetafield = _entryConfig.WriteMetafield;

                    // An empty id selects the first entry, the placeholder, and the setter then
                    // copies the placeholder's Guid and Name into the configuration.
                    if (string.IsNullOrWhiteSpace(_entryConfig?.PropertyId))
                    {
                        SelectedProperty = Properties?.FirstOrDefault();
                    }
                    else
                    {
                        // An id with no match yields null; the configuration keeps the old id, and
                        // the indexer then reports the property as not found using the stored
                        // name.
                        SelectedProperty = Properties.FirstOrDefault(x => x.Guid == _entryConfig.PropertyId);
                    }

                    if (string.IsNullOrWhiteSpace(_entryConfig?.PropertyAdditionalId))
                    {
                        SelectedPropertyAdditional = PropertiesAdditional?.FirstOrDefault();
                    }
                    else
                    {
                        SelectedPropertyAdditional = PropertiesAdditional.FirstOrDefault(x => x.Guid == _entryConfig.PropertyAdditionalId);
                    }

                    // The map relation is restored only for Map metafields, and it falls back to
                    // the first relation when no GUID is stored.
                    if (Metafield.MetafieldType == TableMetafieldType.Map)
                    {
                        if (string.IsNullOrWhiteSpace(_entryConfig?.SelectedMapRelationGuid))
                        {
                            MetafieldSelectedMap = MetafieldMapRelations?.FirstOrDefault();
                        }
                        else
                        {
                            MetafieldSelectedMap = MetafieldMapRelations?.FirstOrDefault(x =>
                                x.GUID == _entryConfig.SelectedMapRelationGuid);
                        }
                    }
                }
                else
                {
                    // Without a configuration, the main selection is the placeholder and the
                    // additional selection is the first real property, or the placeholder when the
                    // list holds only that entry.
                    SelectedProperty = Properties.FirstOrDefault();
                    SelectedPropertyAdditional = PropertiesAdditional.Count > 1 ? PropertiesAdditional[1] : PropertiesAdditional.FirstOrDefault();
                }
            }
        }

        #region IDataErrorInfo and ValidationTools

        /// <summary>
        /// Only per-property errors are reported, never an object-level one.
        /// </summary>
        public string Error => string.Empty;

        public string this[string columnName]
        {
            get
            {
                // Errors for the queried property are recomputed on every read, then the stored
                // message, or an empty string, is returned.
                CollectErrors(columnName);
                if (!_uiErrors.ContainsKey(columnName))
                    return string.Empty;

                return _uiErrors[columnName];
            }
        }

        /// <summary>
        /// When true, CollectErrors clears a property's existing error before checking it again.
        /// The Add/Remove methods lower it around their notification so that a query made during it
        /// keeps the message they just set.
        /// </summary>
        private bool _removeErrors = true;
        
        private void CollectErrors(string propertyName)
        {
            if (_removeErrors)
            {
                RemoveUIValidationError(propertyName);
            }

            switch (propertyName)
            {
                case "WriteMetafield":

                    // Turning writing off clears the errors of both selections, since the row will
                    // not be written.
                    if (!_writeMetafield)
                    {
                        RemoveUIValidationError("SelectedProperty");
                        RemoveUIValidationError("SelectedPropertyAdditional");
                    }

                    break;

                case "SelectedProperty":
                    // Reports an error only when the configuration names a property id that has no
                    // matching item in the current list.
                    if (SelectedProperty == null && !string.IsNullOrWhiteSpace(_entryConfig?.PropertyId))
                    {
                        AddUIValidationError("SelectedProperty",
                            string.Format(
                                Mui.Localization.GetString("messagePropertyWasNotFoundInCurrentList",
                                    "{0} property was not found in current list"), _entryConfig.PropertyName));
                        return;
                    }

                    break;

                case "SelectedPropertyAdditional":

                    // The additional property is validated only for Map metafields, the only type
                    // whose labels use it for class titles.
                    if (Metafield.MetafieldType == TableMetafieldType.Map)
                    {
                        if (SelectedPropertyAdditional == null && !string.IsNullOrWhiteSpace(_entryConfig?.PropertyAdditionalId))
                        {
                            AddUIValidationError("SelectedPropertyAdditional",
                                string.Format(
                                    Mui.Localization.GetString("messagePropertyWasNotFoundInCurrentList",
                                        "{0} property was not found in current list"), _entryConfig.PropertyAdditionalName));
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Puts an "already selected" message on SelectedProperty and raises change notification so
        /// that bindings re-read it. The flag is restored immediately after the notification.
        /// </summary>
        public void AddErrorValidationForSelectedProperty()
        {
            _removeErrors = false;
            AddUIValidationError("SelectedProperty", Mui.Localization.GetString("messagePropertyAlreadySelected", "Property is already selected"));
            OnPropertyChanged("SelectedProperty");
            _removeErrors = true;
        }

        /// <summary>
        /// Clears the SelectedProperty error and notifies. A re-query may still add a not-found
        /// error from CollectErrors, because that check runs regardless of the flag.
        /// </summary>
        public void RemoveErrorValidationForSelectedProperty()
        {
            _removeErrors = false;
            RemoveUIValidationError("SelectedProperty");
            OnPropertyChanged("SelectedProperty");
            _removeErrors = true;
        }

        /// <summary>
        /// The same as AddErrorValidationForSelectedProperty, applied to the additional property.
        /// </summary>
        public void AddErrorValidationForSelectedPropertyAdditional()
        {
            _removeErrors = false;
            AddUIValidationError("SelectedPropertyAdditional", Mui.Localization.GetString("messagePropertyAlreadySelected", "Property is already selected"));
            OnPropertyChanged("SelectedPropertyAdditional");
            _removeErrors = true;
        }

        /// <summary>
        /// The same as RemoveErrorValidationForSelectedProperty, applied to the additional
        /// property.
        /// </summary>
        public void RemoveErrorValidationForSelectedPropertyAdditional()
        {
            _removeErrors = false;
            RemoveUIValidationError("SelectedPropertyAdditional");
            OnPropertyChanged("SelectedPropertyAdditional");
            _removeErrors = true;
        }

        #endregion
    }
}
