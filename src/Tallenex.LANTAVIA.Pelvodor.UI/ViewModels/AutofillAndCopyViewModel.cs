/*
 * Holds the autofill-and-copy rows for the active configuration and connects them to the
 * repository through event aggregator messages. When a RepositoryChangedEvent delivers a
 * configuration, BindActiveConfig keeps it and rebuilds one row per stored entry. Save, save-as
 * and rename requests publish that configuration after rebuilding its items from the rows. The
 * current target and source property lists are cached for new and rebound rows, and updates to
 * them are pushed to the existing rows. Rows remove themselves by publishing a remove event that
 * this class handles.
 */
using Tallenex.LANTAVIA.Pelvodor.UI.Factories;
using Tallenex.LANTAVIA.CollectionExtensions;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;
using Tallenex.LANTAVIA.Utilities;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Tallenex.LANTAVIA.Pelvodor.UI.ViewModels
{
    public class AutofillAndCopyViewModel : BindableBase
    {
        #region Constructors

        /// <summary>
        /// _currentConfig stays null until the first RepositoryChangedEvent, yet UseAutofillAndCopy
        /// and GetCurrentAutofillAndCopyConfiguration write into it.
        /// </summary>
        public AutofillAndCopyViewModel(IEventAggregator eventAggregator, RepositoryManagerViewModel<Models.DTO.AutofillAndCopyValueConfiguration> repositoryVm)
        {
            _hardcodedCopyFromPropertiesFactory = new HardCodedPropertiesFactory();
            _eventAggregator = eventAggregator;
            RepositoryVm = repositoryVm;
            AddNewCommand = new RelayCommand(ExecuteAddNewCommand);
            SubscribeEvents();
        }

        #endregion

        #region Private properties
        private ObservableCollection<AutofillAndCopyEntryViewModel> _autoFillAndCopyItems = new ObservableCollection<AutofillAndCopyEntryViewModel>();
        #endregion

        #region Public properties
        public System.Windows.Input.ICommand AddNewCommand { get; set; }

        public RepositoryManagerViewModel<Models.DTO.AutofillAndCopyValueConfiguration> RepositoryVm
        {
            get => _repositoryVm;
            set
            {
                SetProperty(ref _repositoryVm, value);
            }
        }

        /// <summary>
        /// Writes straight into the bound configuration, so the flag is already current when a save
        /// rebuilds the items.
        /// </summary>
        public bool UseAutofillAndCopy
        {
            get => _useAutofillAndCopy;
            set
            {
                SetProperty(ref _useAutofillAndCopy, value);
                _currentConfig.UseAutofillAndCopyValue = _useAutofillAndCopy;
            }
        }


        public ObservableCollection<ViewModels.AutofillAndCopyEntryViewModel> AutoFillAndCopyItems
        {
            get => _autoFillAndCopyItems;
            set
            {
                SetProperty(ref _autoFillAndCopyItems, value);
            }
        }

        #endregion

        #region Fields

        private Prism.Events.IEventAggregator _eventAggregator;

        private Models.DTO.AutofillAndCopyValueConfiguration _currentConfig;

        private List<PropertyViewModel> _copyToProperties;

        private List<PropertyViewModel> _copyFromProperties;

        RepositoryManagerViewModel<Models.DTO.AutofillAndCopyValueConfiguration> _repositoryVm;

        private bool _useAutofillAndCopy;

        private HardCodedPropertiesFactory _hardcodedCopyFromPropertiesFactory;

        #endregion

        #region Private Methods


        /// <summary>
        /// The new row gets a non-null empty entry, so SetValues takes its restore path and matches
        /// the entry's Ids against the lists instead of defaulting to the first items. The entry
        /// joins _currentConfig.Items only when a save rebuilds them.
        /// </summary>
        private void ExecuteAddNewCommand(object obj)
        {
            AutofillAndCopyEntryViewModel vm = new AutofillAndCopyEntryViewModel(_eventAggregator, new Models.DTO.AutofillAndCopyEntry(), _copyToProperties, _hardcodedCopyFromPropertiesFactory.Construct(), _copyFromProperties);
            AutoFillAndCopyItems.Add(vm);
        }

        private void SubscribeEvents()
        {
            // The change event is typed by configuration, but the save, save-as and rename
            // invocations are not, so this class answers every such request with its own typed
            // event.
            _eventAggregator.GetEvent<Events.RepositoryChangedEvent<Models.DTO.AutofillAndCopyValueConfiguration>>().Subscribe(BindActiveConfig);
            _eventAggregator.GetEvent<Events.RepositorySaveInvokedEvent>().Subscribe(SaveConfig);
            _eventAggregator.GetEvent<Events.RepositorySaveAsInvokedEvent>().Subscribe(SaveAsConfig);
            _eventAggregator.GetEvent<Events.RepositoryRenameInvokedEvent>().Subscribe(RenameConfig);
            _eventAggregator.GetEvent<Events.AutofillAndCopyValueEntryRemoveEvent>().Subscribe(RemoveItem);
        }

        private void SaveConfig()
        {
            _eventAggregator.GetEvent<Events.RepositorySaveEvent<Models.DTO.AutofillAndCopyValueConfiguration>>().Publish(GetCurrentAutofillAndCopyConfiguration());
        }

        private void SaveAsConfig()
        {
            _eventAggregator.GetEvent<Events.RepositorySaveAsEvent<Models.DTO.AutofillAndCopyValueConfiguration>>().Publish(GetCurrentAutofillAndCopyConfiguration());
        }


        private void RenameConfig()
        {
            _eventAggregator.GetEvent<Events.RepositoryRenameEvent<Models.DTO.AutofillAndCopyValueConfiguration>>().Publish(GetCurrentAutofillAndCopyConfiguration());
        }

        /// <summary>
        /// Removes the row from the collection only; the configuration keeps the entry until the
        /// next save rebuilds Items.
        /// </summary>
        private void RemoveItem(AutofillAndCopyEntryViewModel item)
        {
            AutoFillAndCopyItems.Remove(item);
        }

        /// <summary>
        /// Rows are rebuilt from scratch, so old rows and their errors are dropped. Each new row
        /// gets the cached property lists, which are null if no update has arrived yet.
        /// </summary>
        private void BindActiveConfig(Models.DTO.AutofillAndCopyValueConfiguration config)
        {
            _currentConfig = config;
            UseAutofillAndCopy = config.UseAutofillAndCopyValue;
            AutoFillAndCopyItems.Clear();
            foreach (var item in _currentConfig.Items)
            {
                AutofillAndCopyEntryViewModel vm = new AutofillAndCopyEntryViewModel(_eventAggregator, item, _copyToProperties, _hardcodedCopyFromPropertiesFactory.Construct(), _copyFromProperties);
                AutoFillAndCopyItems.Add(vm);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Caches the list for future rows and gives the same list to each existing row so it can
        /// match its selection again.
        /// </summary>
        public void UpdateCopyToProperties(IEnumerable<PropertyViewModel> properties)
        {
            _copyToProperties = properties?.ToList();
            foreach (var item in AutoFillAndCopyItems)
            {
                item.UpdateCopyToProperties(_copyToProperties);
            }
        }

        public void UpdateCopyFromProperties(IEnumerable<PropertyViewModel> properties)
        {
            _copyFromProperties = properties?.ToList();
            foreach (var item in AutoFillAndCopyItems)
            {
                item.UpdateCopyFromProperties(_copyFromProperties);
            }
        }

        /// <summary>
        /// Changes and returns the bound configuration itself, not a copy: Items is cleared and
        /// refilled in row order. A row that cannot build its entry adds null, and if something
        /// throws, the configuration is returned as far as it got.
        /// </summary>
        public Models.DTO.AutofillAndCopyValueConfiguration GetCurrentAutofillAndCopyConfiguration()
        {
            try
            {
                _currentConfig.UseAutofillAndCopyValue = UseAutofillAndCopy;
                _currentConfig.Items.Clear();
                foreach (var item in _autoFillAndCopyItems)
                {
                    _currentConfig.Items.Add(item.GetCurrentAutofillAndCopyEntry());
                }
            }
            catch
            {

            }
            return _currentConfig;
        }

        /// <summary>
        /// Names are compared with ==, which is case-sensitive; null or empty input on either side
        /// gives false. Example: rows targeting Height and Width, checked against a list holding
        /// Width, give true.
        /// </summary>
        public bool AnySelectedPropertySame(List<string> properties)
        {
            try
            {
                if (!properties.IsNullOrEmptyIList() && !_autoFillAndCopyItems.IsNullOrEmptyIList())
                {
                    return _autoFillAndCopyItems.Any(x => properties.Any(p => x.SelectedProperty?.Name == p));
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// The same check, made against the target Guids.
        /// </summary>
        public bool AnySelectedPropertySameByGuid(List<string> guids)
        {
            try
            {
                if (!guids.IsNullOrEmptyIList() && !_autoFillAndCopyItems.IsNullOrEmptyIList())
                {
                    return _autoFillAndCopyItems.Any(x => guids.Any(p => x.SelectedProperty?.Guid == p));
                }
            }
            catch
            { }
            return false;
        }

        public void RemoveErrorValidationForSelectedProperty()
        {
            if (AutoFillAndCopyItems != null && AutoFillAndCopyItems.Count > 0)
            {
                AutoFillAndCopyItems.ForEachExt(x => x.RemoveErrorValidationForSelectedProperty());
            }
        }

        #endregion
    }
}
