/*
 * Holds one of the panels that writes the owner's selected class as a property: a property name, a
 * value pattern and an auto-number start. The shown value comes from the pattern, the owner's
 * SelectedClass, the number and the current time. Changing the name asks the owner to check for
 * duplicates, and the owner flags or clears a duplicate through the two error methods. Errors are
 * reported through IDataErrorInfo, where a query normally clears the error it asks about.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NORSATIA.LANTAVIA.Navisworks.Core;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.UI
{
    /// <summary>
    /// One of the two panels that write the selected class as a property: the property's name and
    /// the pattern of its value ({0} code, {1} title, {2} number, {3} date).
    /// </summary>
    public class PropertyAssignPreparationViewModel : ViewModelBaseWithUIValidation, IDataErrorInfo
    {
        private readonly UpsertPropertiesViewModel _owner;
        private string _propertyName;
        private string _valuePattern;
        /// <summary>
        /// Starts at 1 and fills the {2} slot of the pattern.
        /// </summary>
        private int _autoNumberStart = 1;
        private List<string> _infiniBimProperties = new List<string>();
        private bool _isConnected;
        private Api _client;
        private bool _removeErrors = true;

        public PropertyAssignPreparationViewModel(UpsertPropertiesViewModel owner, NavisworksPropertyAPI propertyApi, string valuePattern)
        {
            _owner = owner;
            _valuePattern = valuePattern;
        }

        public string PropertyName
        {
            get => _propertyName;
            set
            {
                SetProperty(ref _propertyName, value);
                // Every change asks the owner to check whether the same property is chosen twice.
                _owner.CheckForSamePropertyEvent();
            }
        }

        public string ValuePattern
        {
            get => _valuePattern;
            set
            {
                SetProperty(ref _valuePattern, value);
                // FormattedFullCode has no field of its own, so its change is raised by hand
                // whenever one of its inputs changes.
                OnPropertyChanged(nameof(FormattedFullCode));
            }
        }

        public int AutoNumberStart
        {
            get => _autoNumberStart;
            set
            {
                SetProperty(ref _autoNumberStart, value);
                OnPropertyChanged(nameof(FormattedFullCode));
            }
        }

        /// <summary>
        /// The value the pattern gives for the selected class, as it is written to the first item.
        /// </summary>
        public string FormattedFullCode
        {
            get
            {
                var selectedClass = _owner.SelectedClass;
                if (selectedClass == null || _valuePattern == null)
                    return string.Empty;
                try
                {
                    // With pattern "{0} - {1}", FullCode "21.1" and Title "Walls", this gives
                    // "21.1 - Walls". A pattern such as "{5}" or "{0" throws FormatException,
                    // which is shown as an empty string.
                    return string.Format(_valuePattern, selectedClass.FullCode, selectedClass.Title, _autoNumberStart, DateTime.Now);
                }
                catch (FormatException)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Names of the properties already written, offered as the property name.
        /// </summary>
        public List<string> InfiniBimProperties
        {
            get => _infiniBimProperties;
            set => SetProperty(ref _infiniBimProperties, value);
        }

        public bool IsConnected
        {
            get => _isConnected;
            set => SetProperty(ref _isConnected, value);
        }

        public Api Client
        {
            get => _client;
            set => SetProperty(ref _client, value);
        }

        public void AddInfiniBimPropertiesForSelection(List<string> propertyNames)
        {
            // Union keeps the existing order and drops repeats, so ["A", "B"] with ["B", "C"]
            // gives ["A", "B", "C"]. A null current list counts as empty, but propertyNames must
            // not be null.
            InfiniBimProperties = (InfiniBimProperties ?? new List<string>()).Union(propertyNames).ToList();
        }

        public string Error => string.Empty;

        public string this[string columnName]
        {
            get
            {
                // Each query normally drops the stored error for the column first, so an error
                // lasts only until the next time the binding asks.
                if (_removeErrors)
                    RemoveUIValidationError(columnName);
                return _uiErrors.TryGetValue(columnName, out var error) ? error : string.Empty;
            }
        }

        public void AddErrorValidationForSelectedProperty()
        {
            // The flag is off while the change is raised, so a query that the notification causes
            // returns the new error instead of clearing it; the flag is back on afterwards.
            _removeErrors = false;
            AddUIValidationError(nameof(PropertyName), Tallenex.LANTAVIA.Mui.Localization.GetString("messagePropertyAlreadySelected", "Property is already selected"));
            OnPropertyChanged(nameof(PropertyName));
            _removeErrors = true;
        }

        public void RemoveErrorValidationForSelectedProperty()
        {
            _removeErrors = false;
            RemoveUIValidationError(nameof(PropertyName));
            OnPropertyChanged(nameof(PropertyName));
            _removeErrors = true;
        }
    }
}
