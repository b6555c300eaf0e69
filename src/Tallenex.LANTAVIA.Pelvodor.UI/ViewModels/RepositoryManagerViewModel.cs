/*
 * Keeps a list of saved configurations and tracks which one is selected, for binding to a
 * configuration management UI. Init loads and filters the list, then picks the entry whose name
 * matches the current repository. Each selection change is published on the event aggregator. The
 * Save, Save As and Rename commands either act directly on the selected entry or, in event mode,
 * publish an "invoked" event and wait for a matching event to deliver the updated item to a
 * handler here.
 */
using Tallenex.LANTAVIA.Pelvodor.UI.Events;
using Tallenex.LANTAVIA.CommonInterfaces;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.LANTAVIA.CommonInterfaces.UI;
using Tallenex.LANTAVIA.Mui;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Tallenex.LANTAVIA.Pelvodor.UI.ViewModels {
    public partial class RepositoryManagerViewModel<T> : BindableBase where T : class, IConfiguration {
        /// <summary>
        /// When true, the commands only announce the request, and the write happens later, when
        /// SaveItem, SaveAsItem or RenameItem receives an item through its subscribed event.
        /// </summary>
        private bool _useEventForSaving;
        private IEventAggregator _eventAggregator;
        public Window ParentWindow { get; set; }
        private string _repositoryPath;
        private IFactory<T> _defaultRepProvider;
        private IDirectoryRepository<T> _currentDirectoryRepository;
        private IFactory<IRepository<T>, string> _fileRepFactory;
        private CurrentRepositoryProvider<T> _currentConfigProvider;
        private IProvider<List<DeserializedObjectFromFile<T>>> _availableConfigsProvider;
        /// <summary>
        /// Takes the list produced by _availableConfigsProvider and returns the list actually
        /// shown, so Init always runs the provider first and this checker second.
        /// </summary>
        private IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> _availableConfigsChecker;
        public IEventAggregator EventAggregator {
            get {
                return _eventAggregator;
            }
            set {
                _eventAggregator = value;
            }
        }
        public ICommand SaveCommand { get; set; }
        public ICommand SaveAsCommand { get; set; }
        public ICommand RenameCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        private DeserializedObjectFromFile<T> _currentConfig;
        public DeserializedObjectFromFile<T> CurrentConfig {
            get {
                return _currentConfig;
            }
            set {
                // SetProperty raises change notification first. A non-null selection is then
                // broadcast with its item, while setting null publishes nothing.
                SetProperty(ref _currentConfig, value);
                if (_currentConfig != null)
                    EventAggregator.GetEvent<RepositoryChangedEvent<T>>().Publish(_currentConfig?.Item);
            }
        }
        private ObservableCollection<DeserializedObjectFromFile<T>> _availableConfigurations;
        public ObservableCollection<DeserializedObjectFromFile<T>> AvailableConfigurations {
            get {
                return _availableConfigurations;
            }
            set {
                SetProperty(ref _availableConfigurations, value);
            }
        }
        public RepositoryManagerViewModel(IEventAggregator eventAggregator, bool useEventForSaving, string repositoryPath, CurrentRepositoryProvider<T> currentConfigProvider, IProvider<List<DeserializedObjectFromFile<T>>> availableConfigsProvider, IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> availableConfigsChecker, IFactory<T> defaultRepProvider, IDirectoryRepository<T> currentDirectoryRepository, IFactory<IRepository<T>, string> fileRepFactory) {
            this._eventAggregator = eventAggregator;
            this._useEventForSaving = useEventForSaving;
            this._repositoryPath = repositoryPath;
            this._currentConfigProvider = currentConfigProvider;
            this._availableConfigsProvider = availableConfigsProvider;
            this._availableConfigsChecker = availableConfigsChecker;
            this._defaultRepProvider = defaultRepProvider;
            this._currentDirectoryRepository = currentDirectoryRepository;
            this._fileRepFactory = fileRepFactory;
            Initialize();
        }
        /// <summary>
        /// Runs from the constructor, so the commands exist before any binding. The list and the
        /// selection stay empty until Init is called.
        /// </summary>
        private void Initialize() {
            SaveCommand = new RelayCommandWithRS(ExecuteSaveCommand, CanExecuteSaveCommand);
            SaveAsCommand = new RelayCommandWithRS(ExecuteSaveAsCommand, CanExecuteSaveAsCommand);
            RenameCommand = new RelayCommandWithRS(ExecuteRenameCommand, CanExecuteRenameCommand);
            DeleteCommand = new RelayCommandWithRS(ExecuteDeleteCommand, CanExecuteDeleteCommand);
            // The three handlers are subscribed only in event mode, so in direct mode those events
            // are ignored here.
            if (_useEventForSaving) {
                _eventAggregator.GetEvent<RepositorySaveEvent<T>>().Subscribe(SaveItem);
                _eventAggregator.GetEvent<RepositorySaveAsEvent<T>>().Subscribe(SaveAsItem);
                _eventAggregator.GetEvent<RepositoryRenameEvent<T>>().Subscribe(RenameItem);
            }
        }
        /// <summary>
        /// Can be called again to reload. The new collection replaces the old one, and the
        /// selection is then chosen afresh.
        /// </summary>
        public void Init() {
            List<DeserializedObjectFromFile<T>> available = _availableConfigsProvider.Provide();
            available = _availableConfigsChecker.Provide(available);
            AvailableConfigurations = new ObservableCollection<DeserializedObjectFromFile<T>>(available);
            AddDefaultIfEmpty();
            T current = _currentConfigProvider.GetCurrentRepository(null);
            // Example: if the current repository is named "A" and the list holds "B" and "A", then
            // "A" is selected. If no name matches, or no current repository is returned, the first
            // entry is chosen, or null when the list is empty.
            CurrentConfig = AvailableConfigurations.FirstOrDefault(c => current != null && c?.Item?.ConfigurationName == current.ConfigurationName) ?? AvailableConfigurations.FirstOrDefault();
        }
        // save command
        private bool CanExecuteSaveCommand(object obj) {
            return true;
        }
        private void ExecuteSaveCommand(object obj) {
            if (!_useEventForSaving) {
                // Writes through the file repository of the selected entry. This requires
                // CurrentConfig to be set, because no null check is made here.
                _currentConfig.FileRep.Save(_currentConfig.Item);
            } else {
                _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Publish();
            }
        }
        /// <summary>
        /// Replaces the selected entry's item with the received one before saving, so the in-memory
        /// list matches what is written. SetCurrentRep runs after the save.
        /// </summary>
        private void SaveItem(T item) {
            _currentConfig.Item = item;
            _currentConfig.FileRep.Save(item);
            SetCurrentRep();
        }
        // saveAs command
        private bool CanExecuteSaveAsCommand(object obj) {
            return true;
        }
        private void ExecuteSaveAsCommand(object obj) {
            if (!_useEventForSaving) {
                SaveAsItem();
            } else {
                _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Publish();
            }
        }
        /// <summary>
        /// The received item becomes the current item before the parameterless SaveAsItem runs,
        /// then SetCurrentRep follows.
        /// </summary>
        private void SaveAsItem(T item) {
            _currentConfig.Item = item;
            SaveAsItem();
            SetCurrentRep();
        }
        // rename command
        private bool CanExecuteRenameCommand(object obj) {
            // Returns false when nothing is selected, the entry has no item, or the item is the
            // default configuration. For example, a null _currentConfig gives null == false, which
            // is false.
            return _currentConfig?.Item?.IsDefaultConfiguration == false;
        }
        private void ExecuteRenameCommand(object obj) {
            if (!_useEventForSaving) {
                RenameItem();
            } else {
                _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Publish();
            }
        }
        /// <summary>
        /// Stores the received item on the selected entry first, so the parameterless RenameItem
        /// works on the updated item.
        /// </summary>
        private void RenameItem(T item) {
            _currentConfig.Item = item;
            RenameItem();
        }
        /// <summary>
        /// Shows a modal dialog pre-filled with currentValue, with all existing configuration names
        /// passed as reserved. It returns the typed text only when ShowDialog returns true. It
        /// returns null on cancel or if building or showing the dialog throws.
        /// </summary>
        private string GetName(string caption, string currentValue) {
            try {
                GetValue getValueDlg = new GetValue(false) {
                    CheckIsValidFileName = true,
                    Title = caption,
                    labelValue = {
                        Content = Mui.Localization.GetString("messageEnterConfigurationName")
                    },
                    tbValue = {
                        Text = currentValue
                    },
                    ReservedNames = AvailableConfigurations.Select(c => c.Item.ConfigurationName).ToList() ?? new List<string>()
                };
                if (ParentWindow != null) {
                    getValueDlg.Owner = ParentWindow;
                }
                getValueDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                var res = getValueDlg.ShowDialog();
                if (res == true) {
                    return getValueDlg.tbValue.Text;
                }
            } catch { }
            return null;
        }
        /// <summary>
        /// Uses the same rule as rename, so the command is disabled when nothing is selected or the
        /// default configuration is selected.
        /// </summary>
        private bool CanExecuteDeleteCommand(object obj) {
            return _currentConfig?.Item?.IsDefaultConfiguration == false;
        }
    }
}
