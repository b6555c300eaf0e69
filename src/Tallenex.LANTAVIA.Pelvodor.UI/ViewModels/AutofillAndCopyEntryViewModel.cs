/*
 * Wraps one autofill-or-copy rule (an AutofillAndCopyEntry) for editing. It holds a list of target
 * properties and two source lists, one for fixed values and one for properties to copy from, and
 * keeps a selection for each. The constructor copies the lists, then SetValues restores the
 * selections from the wrapped entry with write-back suppressed; after that, each selection setter
 * writes its Guid, name and source back into that same entry object. The IDataErrorInfo indexer
 * runs CollectErrors, so the view shows a message when a stored Id no longer matches any list
 * item. Row removal and target changes are announced through the event aggregator, and the parent
 * adds or clears the duplicate-target error through the public error methods.
 */
using Tallenex.LANTAVIA.Pelvodor.Models;
using Tallenex.LANTAVIA.Pelvodor.Models.DTO;
using Tallenex.LANTAVIA.Pelvodor.Models.Enums;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Tallenex.LANTAVIA.Pelvodor.UI.ViewModels
{
    public class AutofillAndCopyEntryViewModel : ViewModelBaseWithUIValidation, IDataErrorInfo
    {
        #region Constructors

        /// <summary>
        /// ToList gives this row its own lists, so later changes to the caller's sequences do not
        /// reach it; a null sequence stays null. SetValues must run after the lists are stored,
        /// because it picks the selections from them.
        /// </summary>
        public AutofillAndCopyEntryViewModel(IEventAggregator eventAggregator, AutofillAndCopyEntry autofillAndCopyEntry, IEnumerable<PropertyViewModel> properties, IEnumerable<PropertyViewModel> customProperties, IEnumerable<PropertyViewModel> copyFromProperties)
        {
            _eventAggregator = eventAggregator;

            _autofillAndCopyEntry = autofillAndCopyEntry;

            _properties = properties?.ToList();
            _customProperties = customProperties?.ToList();
            _copyFromProperties = copyFromProperties?.ToList();

            SetValues();

            RemoveItemCommand = new RelayCommand(RemoveItem);
        }

        #endregion

        #region Private properties

        /// <summary>
        /// The model row that the selection setters edit in place. It may be null, and then the
        /// setters change only this view model.
        /// </summary>
        private AutofillAndCopyEntry _autofillAndCopyEntry;
        #endregion

        #region Public properties

        /// <summary>
        /// A new random identifier for each row instance. It is not stored in the model, so rows
        /// rebuilt from a configuration get new values.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public System.Windows.Input.ICommand RemoveItemCommand { get; set; }


        /// <summary>
        /// Unlike the selection setters, this writes through to the entry even while _allowAssign
        /// is false. SetValues depends on it being restored first, because the assignment type
        /// decides which source selection gets restored.
        /// </summary>
        public PropertyAssignmentType AssignmentType
        {
            get => _assignmentType;
            set
            {
                SetProperty(ref _assignmentType, value);
                if (_autofillAndCopyEntry != null)
                    _autofillAndCopyEntry.AssignmentType = _assignmentType;
            }
        }

        /// <summary>
        /// Only a non-null selection is written to the entry, so clearing the selection keeps the
        /// old PropertyId and CollectErrors can still name the missing property. The duplication
        /// check event fires only for changes made outside SetValues.
        /// </summary>
        public PropertyViewModel SelectedProperty
        {
            get => _selectedProperty;
            set
            {
                SetProperty(ref _selectedProperty, value);
                if (_allowAssign && _autofillAndCopyEntry != null && _selectedProperty != null)
                {
                    _autofillAndCopyEntry.PropertyId = _selectedProperty.Guid;
                    _autofillAndCopyEntry.PropertyName = _selectedProperty.Name;

                    _eventAggregator.GetEvent<Events.AutofillAndCopyValueSelectedPropertyChangedCheckForDuplicationEvent>().Publish();
                }
            }
        }

        public List<PropertyViewModel> Properties
        {
            get => _properties;
            set
            {
                SetProperty(ref _properties, value);
            }
        }

        /// <summary>
        /// This setter and SelectedCopyFromProperty write the same CopyFromPropertyId,
        /// CopyFromPropertyValue and PropertySource fields, so whichever is set last wins in the
        /// entry. GetCurrentAutofillAndCopyEntry settles this by AssignmentType.
        /// </summary>
        public PropertyViewModel SelectedCustomProperty
        {
            get => _selectedCustomProperty;
            set
            {
                SetProperty(ref _selectedCustomProperty, value);

                if (_allowAssign && _autofillAndCopyEntry != null && _selectedCustomProperty != null)
                {
                    _autofillAndCopyEntry.CopyFromPropertyId = _selectedCustomProperty.Guid;
                    _autofillAndCopyEntry.CopyFromPropertyValue = _selectedCustomProperty.Name;
                    _autofillAndCopyEntry.PropertySource = _selectedCustomProperty.PropertySource;
                }
            }
        }

        /// <summary>
        /// Typed text for the fixed value. It renames the selected custom item itself, so the text
        /// shows as that item's Name and is copied to CopyFromPropertyValue; with no custom item
        /// selected, the text is kept only here.
        /// </summary>
        public string SelectedCustomPropertyValue
        {
            get => _selectedCustomPropertyValue;
            set
            {
                SetProperty(ref _selectedCustomPropertyValue, value);

                if (_allowAssign && _autofillAndCopyEntry != null && _selectedCustomProperty != null)
                {
                    SelectedCustomProperty.Name = _selectedCustomPropertyValue;
                    _autofillAndCopyEntry.CopyFromPropertyValue = _selectedCustomPropertyValue;
                }
            }
        }

        public List<PropertyViewModel> CustomProperties
        {
            get => _customProperties;
            set
            {
                SetProperty(ref _customProperties, value);
            }
        }

        public PropertyViewModel SelectedCopyFromProperty
        {
            get => _selectedCopyFromProperty;
            set
            {
                SetProperty(ref _selectedCopyFromProperty, value);

                if (_allowAssign && _autofillAndCopyEntry != null && _selectedCopyFromProperty != null)
                {
                    _autofillAndCopyEntry.CopyFromPropertyId = _selectedCopyFromProperty.Guid;
                    _autofillAndCopyEntry.CopyFromPropertyValue = _selectedCopyFromProperty.Name;
                    _autofillAndCopyEntry.PropertySource = _selectedCopyFromProperty.PropertySource;
                }
            }
        }

        public List<PropertyViewModel> CopyFromProperties
        {
            get => _copyFromProperties;
            set
            {
                SetProperty(ref _copyFromProperties, value);
            }
        }

        /// <summary>
        /// The whole-object error is always empty; validation runs per column through the indexer.
        /// </summary>
        public string Error => string.Empty;
        /// <summary>
        /// CollectErrors runs again on every lookup, so the message always reflects the current
        /// selection. Columns without a rule return an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                CollectErrors(columnName);
                return !_uiErrors.ContainsKey(columnName) ? string.Empty : _uiErrors[columnName];
            }
        }

        #endregion

        #region Fields

        private Prism.Events.IEventAggregator _eventAggregator;

        private PropertyAssignmentType _assignmentType;

        private PropertyViewModel _selectedProperty;

        private List<PropertyViewModel> _properties;

        private PropertyViewModel _selectedCustomProperty;

        private string _selectedCustomPropertyValue;

        private List<PropertyViewModel> _customProperties;

        private PropertyViewModel _selectedCopyFromProperty;

        private List<PropertyViewModel> _copyFromProperties;

        /// <summary>
        /// False while SetValues restores state, so the selection setters neither write back into
        /// the entry being read nor publish the duplication event.
        /// </summary>
        private bool _allowAssign = true;

        /// <summary>
        /// When false, CollectErrors keeps the existing error for the column. This lets an error
        /// added from outside survive the indexer call that the binding makes after
        /// PropertyChanged.
        /// </summary>
        private bool _removeErrors = true;

        #endregion

        #region Private methods

        /// <summary>
        /// This method will take whole model class with all data and assign to current view model
        /// </summary>
        private void SetValues()
        {
            try
            {
                // With no entry, the first item of each list is selected, but the setters skip
                // write-back and the event because the entry is null.
                if (_autofillAndCopyEntry == null)
                {
                    SelectedProperty = _properties?.FirstOrDefault();
                    SelectedCustomProperty = _customProperties?.FirstOrDefault();
                    SelectedCopyFromProperty = _copyFromProperties?.FirstOrDefault();
                }
                else
                {
                    // AssignmentType is restored first because it decides which source list gets
                    // matched below.
                    _allowAssign = false;
                    //Assign ods actual data to properties
                    AssignmentType = _autofillAndCopyEntry.AssignmentType;

                    // Items are matched by Guid; if the stored PropertyId is not in the list, the
                    // selection becomes null and CollectErrors reports the stored PropertyName.
                    SelectedProperty = Properties?.FirstOrDefault(x => x.Guid == _autofillAndCopyEntry.PropertyId);

                    // Only one source is restored: AutoFillValue matches CustomProperties, and
                    // every other type matches CopyFromProperties.
                    if (_assignmentType == PropertyAssignmentType.AutoFillValue)
                    {
                        SelectedCustomProperty = CustomProperties?.FirstOrDefault(x => x.Guid == _autofillAndCopyEntry.CopyFromPropertyId);
                        // For a FreeText source, the saved CopyFromPropertyValue replaces the
                        // item's Name, so the edit box shows the saved text; other sources keep
                        // their list name.
                        if (SelectedCustomProperty != null && SelectedCustomProperty.PropertySource == PropertySourceType.FreeText)
                        {
                            SelectedCustomProperty.Name = _autofillAndCopyEntry.CopyFromPropertyValue;
                        }
                        SelectedCustomPropertyValue = SelectedCustomProperty?.Name;
                    }
                    else
                    {
                        SelectedCopyFromProperty = CopyFromProperties?.FirstOrDefault(x => x.Guid == _autofillAndCopyEntry.CopyFromPropertyId);
                    }
                }
            }
            catch (Exception e)
            {
                
            }
            // Reset after the try block so the setters write through again even if restoring
            // threw.
            _allowAssign = true;
        }

        /// <summary>
        /// Replaces the target list and picks the selection again. An entry with no PropertyId gets
        /// the first item, stored only in the field, so nothing is written to the entry and no
        /// event is published. Otherwise the stored PropertyId is matched through the setter.
        /// </summary>
        public void UpdateCopyToProperties(IEnumerable<PropertyViewModel> copyToProperties)
        {
            Properties = null;
            Properties = copyToProperties.ToList();
            if (string.IsNullOrWhiteSpace(_autofillAndCopyEntry?.PropertyId))
            {
                _selectedProperty = Properties?.FirstOrDefault();
            }
            else
            {
                SelectedProperty = Properties.FirstOrDefault(x => x.Guid == _autofillAndCopyEntry.PropertyId);
            }
        }

        /// <summary>
        /// The stored source is matched again only for CopyValue entries with a CopyFromPropertyId.
        /// Otherwise the first item is chosen through the setter, which writes its Guid, name and
        /// source into the entry's copy-from fields.
        /// </summary>
        public void UpdateCopyFromProperties(IEnumerable<PropertyViewModel> copyFromProperties)
        {
            CopyFromProperties = null;
            CopyFromProperties = copyFromProperties.ToList();
            if (!string.IsNullOrWhiteSpace(_autofillAndCopyEntry?.CopyFromPropertyId) && _autofillAndCopyEntry.AssignmentType == PropertyAssignmentType.CopyValue)
            {
                SelectedCopyFromProperty = CopyFromProperties.FirstOrDefault(x => x.Guid == _autofillAndCopyEntry.CopyFromPropertyId);
            }
            else
            {
                SelectedCopyFromProperty = CopyFromProperties?.FirstOrDefault();

            }
        }


        /// <summary>
        /// The row asks its owner to remove it by publishing itself, since it holds no reference to
        /// its collection.
        /// </summary>
        private void RemoveItem(object obj)
        {
            _eventAggregator.GetEvent<Events.AutofillAndCopyValueEntryRemoveEvent>().Publish(this);
        }

        /// <summary>
        /// Builds a new entry from the current selections instead of returning the wrapped one. For
        /// example, CopyValue with a copy-from item selected takes that item's Guid, Name and
        /// PropertySource and ignores the custom selection. If a needed selection is null, the
        /// member access throws and the method returns null.
        /// </summary>
        public AutofillAndCopyEntry GetCurrentAutofillAndCopyEntry()
        {
            try
            {
                AutofillAndCopyEntry entry = new AutofillAndCopyEntry()
                {
                    AssignmentType = _assignmentType,
                    PropertyId = SelectedProperty.Guid,
                    PropertyName = SelectedProperty.Name,

                };

                // Any other assignment type leaves the source fields unset.
                switch (AssignmentType)
                {
                    case PropertyAssignmentType.AutoFillValue:
                        entry.PropertySource = _selectedCustomProperty.PropertySource;
                        entry.CopyFromPropertyId = _selectedCustomProperty.Guid;
                        entry.CopyFromPropertyValue = _selectedCustomProperty.Name;
                        break;
                    case PropertyAssignmentType.CopyValue:
                        entry.PropertySource = _selectedCopyFromProperty.PropertySource;
                        entry.CopyFromPropertyId = _selectedCopyFromProperty.Guid;
                        entry.CopyFromPropertyValue = _selectedCopyFromProperty.Name;
                        break;
                }
                return entry;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// A missing selection is reported only when the entry has a stored Id, so a new empty row
        /// shows no error, and source checks apply only to the list that matches AssignmentType.
        /// Example: PropertyId is set but no list item has that Guid, so SelectedProperty is null
        /// and the message names the stored PropertyName.
        /// </summary>
        private void CollectErrors(string propertyName)
        {
            // Clears the column's previous message first, so a corrected selection stops showing
            // the error.
            if (_removeErrors)
            {
                RemoveUIValidationError(propertyName);
            }
            switch (propertyName)
            {
                case nameof(SelectedProperty):
                    {
                        if (SelectedProperty == null)
                        {
                            if (!string.IsNullOrWhiteSpace(_autofillAndCopyEntry?.PropertyId))
                                AddUIValidationError(nameof(SelectedProperty), string.Format(Mui.Localization.GetString("messagePropertyWasNotFoundInCurrentList", "{0} property was not found in current list"), _autofillAndCopyEntry.PropertyName));
                        }
                    }
                    break;
                case nameof(SelectedCopyFromProperty):
                    {
                        if (_assignmentType == PropertyAssignmentType.CopyValue && SelectedCopyFromProperty == null)
                        {
                            if (!string.IsNullOrWhiteSpace(_autofillAndCopyEntry?.CopyFromPropertyId))
                                AddUIValidationError(nameof(SelectedCopyFromProperty), string.Format(Mui.Localization.GetString("messagePropertyWasNotFoundInCurrentList", "{0} property was not found in current list"), _autofillAndCopyEntry.CopyFromPropertyValue));
                        }
                    }
                    break;
                case nameof(SelectedCustomProperty):
                    {
                        if (_assignmentType == PropertyAssignmentType.AutoFillValue && SelectedCustomProperty == null)
                        {
                            if (!string.IsNullOrWhiteSpace(_autofillAndCopyEntry?.CopyFromPropertyId))
                                AddUIValidationError(nameof(SelectedCustomProperty), string.Format(Mui.Localization.GetString("messagePropertyWasNotFoundInCurrentList", "{0} property was not found in current list"), _autofillAndCopyEntry.CopyFromPropertyValue));

                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Marks this row as a duplicate target. _removeErrors stays off while PropertyChanged is
        /// raised, because the binding then queries the indexer, which would otherwise remove the
        /// error just added.
        /// </summary>
        public void AddErrorValidationForSelectedProperty()
        {
            _removeErrors = false;
            AddUIValidationError(nameof(SelectedProperty), Mui.Localization.GetString("messagePropertyAlreadySelected", "Property is already selected"));
            OnPropertyChanged(nameof(SelectedProperty));
            _removeErrors = true;
        }

        /// <summary>
        /// With _removeErrors off, CollectErrors does not clear anything again, but it can still
        /// add the not-found message if that case applies.
        /// </summary>
        public void RemoveErrorValidationForSelectedProperty()
        {
            _removeErrors = false;
            RemoveUIValidationError(nameof(SelectedProperty));
            OnPropertyChanged(nameof(SelectedProperty));
            _removeErrors = true;
        }
        #endregion
    }

}
