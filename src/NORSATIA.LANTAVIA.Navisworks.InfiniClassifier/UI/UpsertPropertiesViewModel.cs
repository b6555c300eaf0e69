/*
 * Backs a Navisworks dock pane that picks a class from a remote classifier and writes it and
 * related values as properties onto the selected model items. Connecting, either from saved
 * credentials in ViewLoaded or through the login dialog in ExecuteConnect, sets _api and starts a
 * chain of setters: segment, then classifiers and tables, then classes, which feed a text-filtered
 * view. Selection changes refresh _selectedElements and _copyFromParameters, and
 * ExecuteSetProperties later passes both to the assigners built in InitAutofillAndCopy, so the
 * pane must be connected and initialized before properties are written. The shared EventAggregator
 * lets the autofill and metafield child view models ask for duplicate-name checks across the code,
 * title, autofill and metafield selections.
 */
using NORSATIA.LANTAVIA.Navisworks.Core;
using NORSATIA.LANTAVIA.Navisworks.Core.ExtensionMethods;
using NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.BusinessLogic;
using ApplicationInfo = Tallenex.LANTAVIA.AppInfo.ApplicationInfo;
using Tallenex.LANTAVIA.Pelvodor.Models.DTO;
using Tallenex.LANTAVIA.Pelvodor.Models.Enums;
using Tallenex.LANTAVIA.Pelvodor.UI.Events;
using Tallenex.LANTAVIA.Pelvodor.UI.Factories;
using Tallenex.LANTAVIA.Pelvodor.UI.UserControls.LoginViews.ViewModels;
using Tallenex.LANTAVIA.Pelvodor.UI.UserControls.LoginViews.Views;
using Tallenex.LANTAVIA.Pelvodor.UI.ViewModels;
using Tallenex.LANTAVIA.Pelvodor.UI.ViewModels.MetafieldsViewModels;
using Tallenex.LANTAVIA.CollectionExtensions;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI;
using Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO;
using Tallenex.LANTAVIA.Mui;
using Tallenex.LANTAVIA.ProgressBar;
using Tallenex.LANTAVIA.Utilities;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.ComApi;
using Autodesk.Navisworks.Api.Plugins;
using Prism.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using Application = Autodesk.Navisworks.Api.Application;
using Localization = Tallenex.LANTAVIA.Mui.Localization;
using GenericCommand = NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.BusinessLogic.GenericCommand;
using ProgressBar = Tallenex.LANTAVIA.ProgressBar.Progress;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.UI
{
    /// <summary>
    /// Owns the code and title child view models plus the autofill-and-copy and metafield view
    /// models, and works out when they may write properties and which target names clash.
    /// </summary>
    public class UpsertPropertiesViewModel : ViewModelBaseWithUIValidation
    {
        /// <summary>
        /// Created per instance and given to both AutofillAndCopyVm and MetafieldsVM, so events
        /// they publish reach the subscription made in the constructor.
        /// </summary>
        private EventAggregator _eventAggregator;
        /// <summary>
        /// Null until ViewLoaded or ExecuteConnect authenticates; SelectedClassifier, SelectedTable
        /// and the loaders call it directly.
        /// </summary>
        private Api _api;
        private string _apiEndPoint;
        /// <summary>
        /// Loaded once at construction; its saved segment, classifier and table IDs are read on
        /// each connect and written back by SaveLantaviaUiConfig.
        /// </summary>
        private LantaviaConfiguration _lantaviaConfig = LantaviaConfiguration.GetConfig();

        #region  Classifier properties        

        /// <summary>
        /// Property locations read from the selection on each selection change, so copy-from
        /// sources cover the item itself and its parent.
        /// </summary>
        private List<PropertyLocation> _copyFromParamLocations = new List<PropertyLocation>()
        {
            PropertyLocation.Element, PropertyLocation.Parent
        };

        private PropertyDtoToPropertyViewModelsProvider _propertyDtoToPropertyViewModelsProvider = new PropertyDtoToPropertyViewModelsProvider();
        private List<ClassDto> _classes;
        private List<TableDto> _classifierTables;
        private string _filter;
        private ClassDto _selectedClass;
        private ClassifierDto _selectedClassifier;
        private TableDto _selectedTable;
        private ListCollectionView _filteredClasses;
        private NavisworksPropertyAPI _propertyApi;
        private bool _isConnected;
        private List<ClassifierDto> _classifiers;
        private List<TableDto> _tables;
        private SegmentDto _selectedSegment;
        private List<SegmentDto> _availableSegments;
        private PropertyAssignPreparationViewModel _codePropertyVm;
        private PropertyAssignPreparationViewModel _titlePropertyVm;
        private LantaviaPropertiesAsPropertyViewModelsProvider _lantaviaPropertiesAsPropertyViewModelsProvider;
        private AutofillAndCopyViewModel _autofillAndCopyVm;
        private AutofillAndCopyValueAssigner _autofillAndCopyValueAssigner;
        private MetaFieldsAssigner _metaFieldsAssigner;
        private MetafieldsViewModel _metafieldsVM;
        private List<PropertyDto> _copyFromParameters;
        /// <summary>
        /// Snapshot from the last CurrentSelection_Changed run; ExecuteSetProperties writes to
        /// these items, not to a fresh read of the selection.
        /// </summary>
        private IEnumerable<ModelItem> _selectedElements;
        private bool _anyError;
        /// <summary>
        /// Its Visible flag gates ReloadInfiniBimProperties and CurrentSelection_Changed, so a
        /// hidden pane does no property work.
        /// </summary>
        private readonly DockPanePlugin _plugin;
        public LantaviaConfiguration LantaviaConfig { get => _lantaviaConfig; set => _lantaviaConfig = value; }
        public bool IsConnected
        {
            get => _isConnected;

            set
            {
                // Raises the change only on a real change, so bindings don't refresh for a
                // repeated value.
                if (value == _isConnected) return;
                _isConnected = value;
                OnPropertyChanged();
            }
        }

        public ICommand Connect { get; set; }

        public ICommand SetPropertyCommand { get; set; }

        public ICommand UpdateClassSelection { get; set; }

        public ICommand RefreshSearch { get; set; }

        /// <summary>
        /// The getter returns an empty string rather than null, so the class filter can call
        /// ToLowerInvariant on it; an empty string is contained in every text, so an empty filter
        /// shows all classes.
        /// </summary>
        public string FilterString
        {
            get
            {
                if (_filter == null)
                {
                    return string.Empty;
                }

                return _filter;
            }
            set
            {
                if (value == _filter) return;
                _filter = value;
                OnPropertyChanged();

                // Re-runs the filter predicate over every flattened class. While no table has been
                // chosen the view is null and this is skipped, as happens in the constructor.
                FilteredClasses?.Refresh();
            }
        }

        public List<ClassifierDto> Classifiers
        {
            get => _classifiers;
            set
            {
                // List<T> doesn't override Equals, so this compares references: a newly built list
                // always raises the change, even with the same items.
                if (Equals(value, _classifiers)) return;
                _classifiers = value;
                OnPropertyChanged();
            }
        }

        public ClassifierDto SelectedClassifier
        {
            get => _selectedClassifier;
            set
            {
                if (Equals(value, _selectedClassifier)) return;
                _selectedClassifier = value;
                OnPropertyChanged();

                // Changing the classifier reloads Tables, but SelectedTable is left as it was; the
                // caller has to pick a table from the new list, as LoadApiClassifiersAndTables
                // does.
                Tables = _api.GetTables(_selectedClassifier)?.ToList();
            }
        }
        /// <summary>
        /// Has no equality check, so each assignment raises a change, including the reload made by
        /// every SelectedClassifier change.
        /// </summary>
        public List<TableDto> Tables
        {
            get => _tables;
            set
            {
                _tables = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Choosing a table reloads its classes and rebuilds the filtered view. Setting null raises
        /// the changes but keeps the old Classes and FilteredClasses.
        /// </summary>
        public TableDto SelectedTable
        {
            get => _selectedTable;
            set
            {
                if (Equals(value, _selectedTable)) return;
                _selectedTable = value;
                OnPropertyChanged();
                OnPropertyChanged("Classes");
                if (value != null)
                {
                    // Classes reloads from the API for the chosen table, and the class tree is
                    // then rebuilt into a filterable view.
                    Classes = _api.GetClasses(_selectedTable)?.ToList();
                    // The view is built over the FlattenList result of a copied array, not over
                    // Classes, so filtering changes only what the view shows.
                    FilteredClasses = new ListCollectionView(Classes.ToArray().FlattenList());
                    // A class passes when its title, full code, description or synonyms contain
                    // the filter, ignoring case. For example, the filter "wal" matches the title
                    // "Wall"; a null field counts as no match through "?? false".
                    FilteredClasses.Filter = delegate (object o)
                    {
                        ClassDto dto = o as ClassDto;

                        if ((dto.Title?.ToLowerInvariant().Contains(FilterString.ToLowerInvariant()) ?? false)
                            || (dto.FullCode?.ToLowerInvariant().Contains(FilterString.ToLowerInvariant()) ?? false) 
                            || (dto.Description?.ToLowerInvariant().Contains(FilterString.ToLowerInvariant()) ?? false)
                            || (dto.Synonyms?.ToLowerInvariant().Contains(FilterString.ToLowerInvariant()) ?? false))
                        { return true; }

                        return false;
                    };
                }
            }
        }
        public List<ClassDto> Classes
        {
            get => _classes;
            set
            {
                if (Equals(value, _classes)) return;
                _classes = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Besides raising its own change, a new class makes the code and title view models refresh
        /// FormattedFullCode and tells the metafield view model which class now applies.
        /// </summary>
        public ClassDto SelectedClass
        {
            get => _selectedClass;
            set
            {
                if (Equals(value, _selectedClass)) return;
                _selectedClass = value;
                OnPropertyChanged();
                CodePropertyVm?.OnPropertyChanged("FormattedFullCode");
                TitlePropertyVm?.OnPropertyChanged("FormattedFullCode");
                MetafieldsVM?.ClassChanged(_selectedClass);
            }
        }

        /// <summary>
        /// Has no equality check, so each non-null assignment reloads classifiers and tables even
        /// for the same segment; null only raises the change.
        /// </summary>
        public SegmentDto SelectedSegment
        {
            get => _selectedSegment;
            set
            {
                _selectedSegment = value;
                OnPropertyChanged();
                if (_selectedSegment != null) LoadApiClassifiersAndTables();
            }
        }

        public List<SegmentDto> AvailableSegments
        {
            get => _availableSegments;
            set
            {
                _availableSegments = value;
                OnPropertyChanged();
            }
        }

        public ListCollectionView FilteredClasses
        {
            get => _filteredClasses;
            set
            {
                if (Equals(value, _filteredClasses)) return;
                _filteredClasses = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the view model for the code property; it and TitlePropertyVm are built in the
        /// constructor with different pattern strings.
        /// </summary>
        public PropertyAssignPreparationViewModel CodePropertyVm
        {
            get { return _codePropertyVm; }
            set
            {
                _codePropertyVm = value;
                OnPropertyChanged();
            }
        }

        public PropertyAssignPreparationViewModel TitlePropertyVm
        {
            get { return _titlePropertyVm; }
            set
            {
                _titlePropertyVm = value;
                OnPropertyChanged();
            }
        }
        #endregion

        public AutofillAndCopyViewModel AutofillAndCopyVm
        {
            get => _autofillAndCopyVm;
            set
            {
                _autofillAndCopyVm = value;
                OnPropertyChanged("AutofillAndCopyVm");
            }
        }

        public MetafieldsViewModel MetafieldsVM
        {
            get => _metafieldsVM;
            set
            {
                _metafieldsVM = value;
                OnPropertyChanged("MetafieldsVM");
            }
        }

        /// <summary>
        /// SetProperty, from the base class, stores the value and raises the change.
        /// </summary>
        public bool AnyError
        {
            get => _anyError;
            set => SetProperty(ref _anyError, value);
        }

        /// <summary>
        /// Localized once at construction, with "Tree" as the fallback text.
        /// </summary>
        private string _labelTree = Localization.GetString("labelTree", "Tree");
        public string LabelTree
        {
            get => _labelTree;
            set => SetProperty(ref _labelTree, value);
        }

        /// <summary>
        /// Builds the child view models and commands, then subscribes to the active document's
        /// model and selection events, so Application.ActiveDocument is dereferenced here and must
        /// exist when the pane is built.
        /// </summary>
        public UpsertPropertiesViewModel(string apiEndpoint, DockPanePlugin plugin)
        {
            _plugin = plugin;
            _eventAggregator = new EventAggregator();
            _apiEndPoint = apiEndpoint;
            IsConnected = false;
            _propertyApi = new NavisworksPropertyAPI();

            // The two instances share this view model and the property API and differ only in the
            // pattern string passed in.
            CodePropertyVm = new PropertyAssignPreparationViewModel(this, _propertyApi, "{0}");
            TitlePropertyVm = new PropertyAssignPreparationViewModel(this, _propertyApi, "{1}");
            
            // Both repositories are built from factories given the same aggregator, so repository
            // events share the channel used by the child view models.
            AutofillAndCopyVm = new AutofillAndCopyViewModel(_eventAggregator, new AutofillAndCopyRepositoryFactory().Construct(_eventAggregator));

            MetafieldsVM = new MetafieldsViewModel(_eventAggregator, new NewtonsoftJsonSerializer(), new ConfigurationsRepositoryFactory().Construct(_eventAggregator));

            Application.ActiveDocument.Models.CollectionChanged += ModelsOnCollection_Changed;

            Connect = new GenericCommand(ExecuteConnect, "Connect to LANTAVIA");
            // FilteredClasses is still null at this point, so this assignment raises the change
            // and skips the refresh.
            FilterString = string.Empty;
            UpdateClassSelection = new GenericCommand(ExecuteUpdateClassSelection, "UpdateClassSelection");
            // Unlike the other commands, this one has a CanExecute check, CanExecuteSetProperties,
            // so the button follows the validation state.
            SetPropertyCommand = new RelayCommandWithRS(ExecuteSetProperties, CanExecuteSetProperties);
            RefreshSearch = new GenericCommand(ExecuteRefreshSearch, "RefreshSearch");
            Application.ActiveDocument.CurrentSelection.Changed += CurrentSelection_Changed;
            // Each duplication-check event published by the children runs a full clear-and-recheck
            // of duplicate names.
            _eventAggregator.GetEvent<AutofillAndCopyValueSelectedPropertyChangedCheckForDuplicationEvent>().Subscribe(CheckForSamePropertyEvent);
        }

        /// <summary>
        /// Returns true only when a class is selected and neither the code nor the title view model
        /// has errors. A null child counts as having no errors because of "!= true". Autofill
        /// entries count only when autofill is enabled and has entries, and metafield entries count
        /// only when writing metafields is enabled and has entries. For example, with
        /// UseAutofillAndCopy false, an autofill entry with errors does not block the command.
        /// </summary>
        private bool CanExecuteSetProperties(object obj)
        {
            bool result = SelectedClass != null &&
                CodePropertyVm?.HasErrors != true &&
                TitlePropertyVm?.HasErrors != true;

            if (result && AutofillAndCopyVm != null)
            {
                if(result && AutofillAndCopyVm.UseAutofillAndCopy && AutofillAndCopyVm.AutoFillAndCopyItems != null && AutofillAndCopyVm.AutoFillAndCopyItems.Count>0)
                {
                    result = AutofillAndCopyVm.AutoFillAndCopyItems.All(au => !au.HasErrors);
                }
            }
            if (result && MetafieldsVM != null)
            {
                if (result && MetafieldsVM.WriteMetafields && MetafieldsVM.MetafieldItems != null && MetafieldsVM.MetafieldItems.Count > 0)
                {
                    result = MetafieldsVM.MetafieldItems.All(au => !au.HasErrors);
                }
            }

            return result;
        }

        /// <summary>
        /// Declared async but awaits nothing, so it runs to completion on the calling thread, modal
        /// dialog included.
        /// </summary>
        private async void ExecuteConnect(object obj)
        {
            LoginMainViewViewModel loginVM = new LoginMainViewViewModel(_apiEndPoint);
            LoginMainView loginView = new LoginMainView(loginVM);
            // Only an OK result (true) continues; Cancel or a closed dialog leaves the connection
            // state as it was.
            if (loginView.ShowDialog() == true)
            {
                // A null ApiClassifier after OK leaves _api null and IsConnected unchanged, so the
                // panel stays disconnected.
                _api = (loginView.DataContext as LoginMainViewViewModel)?.ApiClassifier;
                if (_api != null)
                {
                    ProgressBar.Show(Localization.GetString("messageProcessingData", "Processing data..."), true);
                    IsConnected = true;
                    _api = (loginView.DataContext as LoginMainViewViewModel)?.ApiClassifier;
                    if (MetafieldsVM != null) MetafieldsVM.ApiClassifier = _api;
                    // Segments are loaded before autofill is initialized. Loading segments sets
                    // the classifier and table through their setters, and the assigners built
                    // later read SelectedClassifier and SelectedTable. As in ViewLoaded, a failing
                    // server call is swallowed so that it never reaches the host.
                    try
                    {
                        LoadSegmentsForUser();
                        InitAutofillAndCopy();
                    }
                    catch (Exception) { }
                    ProgressBar.Hide();
                }
            }
        }

        /// <summary>
        /// Writes, in order, the code and title properties, then the autofill-and-copy values, then
        /// the metafields, onto _selectedElements. Each name it writes is added to both child view
        /// models' lists of assigned names. The completion message is shown once, by the last stage
        /// that runs.
        /// </summary>
        private void ExecuteSetProperties(object obj)
        {
            if (SelectedClass != null)
            {

                // Runs before the confirmation prompt, so the current segment, classifier and
                // table are saved even when the user cancels.
                SaveLantaviaUiConfig();

                var showClosingTreeAndFindItemWindowsMessage = MessageBox.Show(Localization.GetString("messageCloseSelectionTreeAndFindItemWindowsBeforeContinuing", "We recommend that you close the 'Selection Tree' and 'Find Item' dialogue windows before continuing. If they are already closed, please click OK."),
                        ApplicationInfo.VendorInfoManager.GetInfinityClassifierFullName(), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (showClosingTreeAndFindItemWindowsMessage == MessageBoxResult.Cancel) return;

                List<PropertyDto> properties = new List<PropertyDto>();
                // Code and title are each written only if a target property name was picked, so a
                // run may write one, both or neither.
                if (!string.IsNullOrWhiteSpace(CodePropertyVm?.PropertyName))
                {
                    properties.Add(new PropertyDto(ApplicationInfo.VendorInfoManager.GetAppNamePelvodor(), CodePropertyVm.PropertyName, SelectedClass.Title, SelectedClass.FullCode, CodePropertyVm.ValuePattern, CodePropertyVm.AutoNumberStart));
                }
                if (!string.IsNullOrWhiteSpace(TitlePropertyVm?.PropertyName))
                {
                    properties.Add(new PropertyDto(ApplicationInfo.VendorInfoManager.GetAppNamePelvodor(), TitlePropertyVm.PropertyName, SelectedClass.Title, SelectedClass.FullCode, TitlePropertyVm.ValuePattern, TitlePropertyVm.AutoNumberStart));
                }

                ProgressBar.Show(Localization.GetString("messageProcessingData", "Processing data..."), true);

                if (properties.Count > 0)
                {
                    // All the gathered properties go in one upsert call, under the name returned
                    // by GetAppNamePelvodor.
                    _propertyApi.UpsertParameter(ApplicationInfo.VendorInfoManager.GetAppNamePelvodor(), properties);
                    foreach (var property in properties)
                    {
                        // Every written name goes into both lists, so the code and title pickers
                        // both show it as already assigned.
                        CodePropertyVm.AddInfiniBimPropertiesForSelection(new List<string>() { property.PropertyName });
                        TitlePropertyVm.AddInfiniBimPropertiesForSelection(new List<string>() { property.PropertyName });
                    }

                    // Shows the message here only when no later stage will run. For example, code
                    // only, with autofill off and metafields off, ends here; with metafields
                    // enabled and non-empty, the message waits until the metafield stage.
                    if (AutofillAndCopyVm == null || !AutofillAndCopyVm.UseAutofillAndCopy || !(AutofillAndCopyVm.AutoFillAndCopyItems?.Count > 0))
                    {
                        if (MetafieldsVM == null || !MetafieldsVM.WriteMetafields || MetafieldsVM.CollectionIsEmpty)
                        {
                            ShowPelvodorPropertiesAssignedMessage();
                        }
                    }
                }

                if (AutofillAndCopyVm != null && AutofillAndCopyVm.UseAutofillAndCopy)
                {
                    if (AutofillAndCopyVm.AutoFillAndCopyItems?.Count > 0)
                    {
                        // Relies on _autofillAndCopyValueAssigner from InitAutofillAndCopy and on
                        // the selection snapshot and copy-from parameters from the last selection
                        // change.
                        var autofillAndAssignAssignedProperties = _autofillAndCopyValueAssigner.Assign(AutofillAndCopyVm.GetCurrentAutofillAndCopyConfiguration().Items, SelectedClassifier, SelectedTable, _selectedElements, _copyFromParameters);
                        if (!CollectionUtils.IsNullOrEmptyIList(autofillAndAssignAssignedProperties))
                        {
                            foreach (var metafield in autofillAndAssignAssignedProperties)
                            {
                                CodePropertyVm.AddInfiniBimPropertiesForSelection(new List<string>() { metafield.PropertyName });
                                TitlePropertyVm.AddInfiniBimPropertiesForSelection(new List<string>() { metafield.PropertyName });
                            }
                        }
                        if (MetafieldsVM == null || !MetafieldsVM.WriteMetafields || MetafieldsVM.CollectionIsEmpty)
                        {
                            ShowPelvodorPropertiesAssignedMessage();
                        }
                    }
                }

                if (MetafieldsVM != null && MetafieldsVM.WriteMetafields && !MetafieldsVM.CollectionIsEmpty)
                {
                    // The metafield configuration is saved before the values are written, so the
                    // saved state matches what was applied.
                    MetafieldsVM.SaveCurrentConfig();
                    // Only entries with WriteMetafield true are passed to the assigner.
                    var metafieldAssignedProperties = _metaFieldsAssigner.Assign(MetafieldsVM?.MetafieldItems?.ToList().FindAll(x => x.WriteMetafield == true), SelectedClassifier, SelectedTable, _selectedElements);
                    if (!CollectionUtils.IsNullOrEmptyIList(metafieldAssignedProperties))
                    {
                        foreach (var metafield in metafieldAssignedProperties)
                        {
                            CodePropertyVm.AddInfiniBimPropertiesForSelection(new List<string>() { metafield.PropertyName });
                            TitlePropertyVm.AddInfiniBimPropertiesForSelection(new List<string>() { metafield.PropertyName });
                        }
                    }

                    // The metafield stage is always last when it runs, so it always shows the
                    // message.
                    ShowPelvodorPropertiesAssignedMessage();
                }

                // ShowPelvodorPropertiesAssignedMessage already hides the bar. This covers the runs
                // where no message was shown.
                if (ProgressBar.IsShown)
                {
                    ProgressBar.Hide();
                }
            }
        }

        /// <summary>
        /// Writes the current choices so LoadSegmentsForUser and LoadApiClassifiersAndTables can
        /// select them again on the next connect. A null choice keeps its previously saved value.
        /// </summary>
        private void SaveLantaviaUiConfig()
        {
            try
            {
                if(LantaviaConfig != null)
                {
                    if (SelectedSegment != null) LantaviaConfig.SelectedSegmentUUID = SelectedSegment.UUID;
                    if (SelectedClassifier != null) LantaviaConfig.SelectedClassifierID = SelectedClassifier.Id;
                    if (SelectedTable != null) LantaviaConfig.SelectedTableID = SelectedTable.Id;
                    LantaviaConfig.WriteConfig();
                }
            }
            catch
            {
                //Swallow because this is not a functionality that must be crucial.
            }
        }

        /// <summary>
        /// Static, because it uses only the shared progress bar, localization and vendor info. The
        /// bar is hidden first, so it is not left showing behind the modal message box.
        /// </summary>
        private static void ShowPelvodorPropertiesAssignedMessage()
        {
            if (ProgressBar.IsShown)
            {
                ProgressBar.Hide();
            }
            var pelvodorName = ApplicationInfo.VendorInfoManager.GetInfinityClassifierFullName();
            MessageBox.Show(string.Format(Localization.GetString("messageProcessCompletedAddedPropertiesCanBeExaminedInPropertiesWindowUnderAppTab", "Process Completed.\r\nAdded properties can be examined in the Properties window under {0} tab."), pelvodorName), pelvodorName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

        }

        /// <summary>
        /// A parameter that isn't a ClassDto, including null, leaves the selection unchanged.
        /// </summary>
        private void ExecuteUpdateClassSelection(object p)
        {
            ClassDto dto = p as ClassDto;
            if (dto != null)
            {
                SelectedClass = dto;
            }
        }

        /// <summary>
        /// A null parameter sets the filter to null, which the getter turns into an empty string,
        /// so every class shows again.
        /// </summary>
        private void ExecuteRefreshSearch(object p)
        {
            FilterString = p?.ToString();
        }

        /// <summary>
        /// Walks the tree in pre-order, each parent before its descendants, by recursing into
        /// Children. For example, A with child B, B with child C, and a sibling D yields A, B, C,
        /// D.
        /// </summary>
        private IEnumerable<ClassDto> FlattenClasses(IEnumerable<ClassDto> source)
        {
            foreach (var parent in source)
            {
                yield return parent;
                foreach (var child in FlattenClasses(parent.Children))
                    yield return child;
            }
        }

        /// <summary>
        /// Adding or removing models can change which properties already exist, so the
        /// assigned-name lists are read again.
        /// </summary>
        private void ModelsOnCollection_Changed(object sender, EventArgs e)
        {
            ReloadInfiniBimProperties();
        }

        /// <summary>
        /// Refreshes the code and title lists of property names already written under the app name,
        /// but only when the pane is visible and connected. Any exception is swallowed.
        /// </summary>
        public void ReloadInfiniBimProperties()
        {
            bool showProgressHere = false;
            try
            {
                if (_plugin.Visible && IsConnected)
                {
                    // Shows the bar only if no caller has done so, and records this in
                    // showProgressHere. The finally then hides only a bar this call opened,
                    // leaving a caller's bar (such as ViewLoaded's) in place.
                    if (!ProgressBar.IsShown)
                    {
                        showProgressHere = true;
                        Tallenex.LANTAVIA.ProgressBar.Progress.Show(Localization.GetString("messageProcessingData", "Processing data..."), true);
                    }

                    // Both the COM bridge state and the active document are checked before the
                    // property API is asked for names.
                    if(ComApiBridge.State != null && Application.ActiveDocument != null)
                    {                        
                        var pelvodorPropNames = _propertyApi.GetAlreadyAssignedLANTAVIAParams(ApplicationInfo.VendorInfoManager.GetAppNamePelvodor());

                        // The same list instance is handed to both child view models.
                        CodePropertyVm.InfiniBimProperties = pelvodorPropNames;
                        TitlePropertyVm.InfiniBimProperties = pelvodorPropNames;
                    }
                }
            }
            catch
            {
                //Swallow if any current state problem
            }
            finally
            {
                if (showProgressHere)
                {
                    ProgressBar.Hide();
                }
            }

        }

        /// <summary>
        /// On load, tries to connect with saved credentials and, on success, loads segments and
        /// initializes autofill and metafields. Any exception is swallowed, and the bar is hidden
        /// afterwards.
        /// </summary>
        public void ViewLoaded()
        {
            ProgressBar.Show(Localization.GetString("messageProcessingData", "Processing data..."), true);
            try
            {
                Creds creds = Creds.GetCreds();
                if (creds != null)
                {
                    // A null result here skips the rest, leaving the pane disconnected and
                    // autofill uninitialized.
                    _api = Api.Authenticate(_apiEndPoint, creds.Eml, creds.Ky);
                    if (_api != null)
                    {
                        // Drops this method's reference to the credentials object once
                        // authentication has returned a client.
                        creds = null;
                        if (MetafieldsVM != null) MetafieldsVM.ApiClassifier = _api;

                        IsConnected = true;
                        LoadSegmentsForUser();
                        InitAutofillAndCopy();
                    }
                }
                else
                {
                    //Still need to initialize the repos without ic credentials
                    AutofillAndCopyVm.RepositoryVm.Init();
                    // This call does nothing unless the pane is visible and connected, because of
                    // the checks at the start of CurrentSelection_Changed.
                    CurrentSelection_Changed(null, null);
                }
            }
            catch (Exception) { }

            ProgressBar.Hide();
        }

        /// <summary>
        /// Declared async but awaits nothing. While the pane is visible and connected, it stores
        /// the current selection and its element and parent properties, then offers those
        /// properties to the autofill view model as copy-from sources. Exceptions are swallowed.
        /// </summary>
        private async void CurrentSelection_Changed(object sender, EventArgs e)
        {
            bool showProgressHere = false;
            try
            {
                if (_plugin.Visible && IsConnected)
                {
                    if (!ProgressBar.IsShown)
                    {
                        showProgressHere = true;
                        Tallenex.LANTAVIA.ProgressBar.Progress.Show(Localization.GetString("messageProcessingData", "Processing data..."), true);
                    }

                    _selectedElements = ModelItemUtils.GetSelectedElements();
                    // ToList fixes the collected properties at this point, so ExecuteSetProperties
                    // uses the values as they were when the selection changed.
                    _copyFromParameters = _selectedElements.CollectProperties(_copyFromParamLocations).ToList();

                    AutofillAndCopyVm.UpdateCopyFromProperties(_propertyDtoToPropertyViewModelsProvider.Provide(_copyFromParameters, PropertySourceType.Parameter));
                }
            }
            catch(Exception) { }         
            finally
            {
                if (showProgressHere)
                {
                    ProgressBar.Hide();
                }
            }
        }

        /// <summary>
        /// Clearing must come first: the checks only ever add errors, so without clearing, a clash
        /// the user has already resolved would keep its error.
        /// </summary>
        public void CheckForSamePropertyEvent()
        {
            CleanDuplicateSelectedPropertyErrors();
            CheckForSameProperty();
        }

        /// <summary>
        /// Flags clashes between the code and title names, between code or title and any autofill
        /// or metafield selection, and then within each autofill and metafield entry. An exception
        /// ends the remaining checks silently.
        /// </summary>
        private void CheckForSameProperty()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(CodePropertyVm?.PropertyName))
                {
                    // When code and title name the same property, both are flagged.
                    if (!string.IsNullOrWhiteSpace(TitlePropertyVm?.PropertyName) && CodePropertyVm.PropertyName == TitlePropertyVm.PropertyName)
                    {
                        CodePropertyVm.AddErrorValidationForSelectedProperty();
                        TitlePropertyVm.AddErrorValidationForSelectedProperty();
                    }
                }

                if (!string.IsNullOrWhiteSpace(CodePropertyVm?.PropertyName))
                {
                    if (AutofillAndCopyVm.AnySelectedPropertySame(new List<string>() { CodePropertyVm?.PropertyName }))
                    {
                        CodePropertyVm.AddErrorValidationForSelectedProperty();
                    }
                }

                if (!string.IsNullOrWhiteSpace(TitlePropertyVm?.PropertyName))
                {
                    if (AutofillAndCopyVm.AnySelectedPropertySame(new List<string>() { TitlePropertyVm?.PropertyName }))
                    {
                        TitlePropertyVm.AddErrorValidationForSelectedProperty();
                    }
                }

                if (!string.IsNullOrWhiteSpace(CodePropertyVm?.PropertyName))
                {
                    if (MetafieldsVM.AnySelectedPropertySame(new List<string>() { CodePropertyVm?.PropertyName }))
                    {
                        CodePropertyVm.AddErrorValidationForSelectedProperty();
                    }
                }

                if (!string.IsNullOrWhiteSpace(TitlePropertyVm?.PropertyName))
                {
                    if (MetafieldsVM.AnySelectedPropertySame(new List<string>() { TitlePropertyVm?.PropertyName }))
                    {
                        TitlePropertyVm.AddErrorValidationForSelectedProperty();
                    }
                }

                // Entries are checked one by one only while autofill is enabled, so disabled
                // autofill entries keep the cleared state.
                if (AutofillAndCopyVm != null && AutofillAndCopyVm.UseAutofillAndCopy)
                {
                    AutofillAndCopyVm?.AutoFillAndCopyItems?.ForEachExt(au =>
                    {
                        CheckAutofillAndCopySelectedPropertyForDuplication(au);
                    });
                }

                if (MetafieldsVM != null && MetafieldsVM.WriteMetafields )
                {
                    MetafieldsVM?.MetafieldItems?.ForEachExt(au =>
                    {
                        CheckMetafieldItemSelectedPropertyForDuplication(au);
                    });
                }

      
            }
            catch { }
        }

        /// <summary>
        /// An autofill entry is flagged when its target name equals the code name, the title name,
        /// or another autofill entry's name. Entries are told apart by GUID, so an entry never
        /// matches itself. For example, two entries both naming "Mark" each get flagged on their
        /// own pass.
        /// </summary>
        private void CheckAutofillAndCopySelectedPropertyForDuplication(AutofillAndCopyEntryViewModel obj)
        {
            // A name whose source is Dummy counts as unset and is never reported as a duplicate.
            if (!string.IsNullOrWhiteSpace(obj?.SelectedProperty?.Name) && obj.SelectedProperty.PropertySource != PropertySourceType.Dummy)
            {
                if (!string.IsNullOrWhiteSpace(CodePropertyVm?.PropertyName))
                {
                    if (obj.SelectedProperty.Name == CodePropertyVm?.PropertyName)
                    {
                        obj.AddErrorValidationForSelectedProperty();
                    }
                }

                if (!string.IsNullOrWhiteSpace(TitlePropertyVm?.PropertyName))
                {
                    if (obj.SelectedProperty.Name == TitlePropertyVm?.PropertyName)
                    {
                        obj.AddErrorValidationForSelectedProperty();
                    }
                }

                if (AutofillAndCopyVm != null && AutofillAndCopyVm.AutoFillAndCopyItems.Count > 0)
                {
                    if (AutofillAndCopyVm.AutoFillAndCopyItems.Any(x =>
                        x.SelectedProperty != null
                        && x.GUID != obj.GUID
                        && x.SelectedProperty.Name == obj.SelectedProperty.Name
                        ))
                    {
                        obj.AddErrorValidationForSelectedProperty();
                    }
                }

            }

        }

        /// <summary>
        /// Checks one metafield entry in two parts. The primary selection, when named, not Dummy
        /// and written, is compared with code, title, autofill targets, other entries' primaries
        /// and other Map entries' secondaries. Then, for Map entries, the secondary selection is
        /// compared with the same sets and with the entry's own primary. Clashes on the primary and
        /// on the secondary are flagged through separate methods.
        /// </summary>
        private void CheckMetafieldItemSelectedPropertyForDuplication(MetafieldEntryViewModel obj)
        {
            if (!string.IsNullOrWhiteSpace(obj?.SelectedProperty?.Name) && obj.SelectedProperty.PropertySource != PropertySourceType.Dummy && obj.WriteMetafield)
            {
                if (!string.IsNullOrWhiteSpace(CodePropertyVm?.PropertyName))
                {
                    if (obj.SelectedProperty.Name == CodePropertyVm?.PropertyName)
                    {
                        obj.AddErrorValidationForSelectedProperty();
                    }
                }

                if (!string.IsNullOrWhiteSpace(TitlePropertyVm?.PropertyName))
                {
                    if (obj.SelectedProperty.Name == TitlePropertyVm?.PropertyName)
                    {
                        obj.AddErrorValidationForSelectedProperty();
                    }
                }

                // Here autofill entries count only while autofill is enabled, and an entry's GUID
                // is not compared because the two lists hold different entry types.
                if (AutofillAndCopyVm != null && AutofillAndCopyVm.UseAutofillAndCopy && AutofillAndCopyVm.AutoFillAndCopyItems.Count > 0)
                {
                    /////////****AUTOFILL AND COPY ITEMS CHECK FOR DUPLICATES******///////
                    if (AutofillAndCopyVm.AutoFillAndCopyItems.Any(x =>
                        x.SelectedProperty != null
                        && x.SelectedProperty.Name == obj.SelectedProperty.Name
                        ))
                    {
                        obj.AddErrorValidationForSelectedProperty();
                    }
                }

                if (MetafieldsVM != null && MetafieldsVM.MetafieldItems.Count > 0)
                {
                    /////////****METAFIELD PRIMARY ITEMS CHECK FOR DUPLICATES******///////
                    if (MetafieldsVM.MetafieldItems.Any(x =>
                        x.SelectedProperty != null
                        && x.SelectedProperty.PropertySource != PropertySourceType.Dummy
                        && x.WriteMetafield
                        && x.GUID != obj.GUID
                        && x.SelectedProperty.Name == obj.SelectedProperty.Name
                        ))
                    {
                        obj.AddErrorValidationForSelectedProperty();
                    }

                    /////////****METAFIELD SECONDARY ITEMS CHECK FOR DUPLICATES******///////
                    if (MetafieldsVM.MetafieldItems.Any(x =>
                        x.GUID != obj.GUID
                        && x.WriteMetafield
                        && x.Metafield.MetafieldType == TableMetafieldType.Map
                        && x.SelectedPropertyAdditional != null
                        && x.SelectedPropertyAdditional.PropertySource != PropertySourceType.Dummy
                        && x.SelectedPropertyAdditional.Name == obj.SelectedProperty.Name
                        ))
                    {
                        obj.AddErrorValidationForSelectedProperty();
                    }
                }

                
            }

            /////////****METAFIELD SECONDARY ITEMS CHECK FOR DUPLICATES******///////
            if (obj != null &&
                obj.WriteMetafield &&
                obj.Metafield != null &&
                obj.Metafield.MetafieldType == TableMetafieldType.Map)
            {
                // The secondary is checked only when it is named and not Dummy, and this block
                // runs whether or not the primary passed the first block's conditions.
                if (!string.IsNullOrWhiteSpace(obj?.SelectedPropertyAdditional?.Name) && obj.SelectedPropertyAdditional.PropertySource != PropertySourceType.Dummy)
                {
                    if (!string.IsNullOrWhiteSpace(obj?.SelectedProperty?.Name) && obj.SelectedProperty.PropertySource != PropertySourceType.Dummy)
                    {
                        // When an entry's own primary and secondary targets share a name, only the
                        // secondary is flagged.
                        if (obj.SelectedProperty.Name == obj.SelectedPropertyAdditional.Name)
                        {
                            obj.AddErrorValidationForSelectedPropertyAdditional();
                        }
                    }


                    if (!string.IsNullOrWhiteSpace(CodePropertyVm?.PropertyName))
                    {
                        if (obj.SelectedPropertyAdditional.Name == CodePropertyVm?.PropertyName)
                        {
                            obj.AddErrorValidationForSelectedPropertyAdditional();
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(TitlePropertyVm?.PropertyName))
                    {
                        if (obj.SelectedPropertyAdditional.Name == TitlePropertyVm?.PropertyName)
                        {
                            obj.AddErrorValidationForSelectedPropertyAdditional();
                        }
                    }

                    if (AutofillAndCopyVm != null && AutofillAndCopyVm.UseAutofillAndCopy && AutofillAndCopyVm.AutoFillAndCopyItems.Count > 0)
                    {
                        /////////****AUTOFILL AND COPY ITEMS CHECK FOR DUPLICATES******///////
                        if (AutofillAndCopyVm.AutoFillAndCopyItems.Any(x =>
                            x.SelectedProperty != null
                            && x.SelectedProperty.PropertySource != PropertySourceType.Dummy
                            && x.SelectedProperty.Name == obj.SelectedPropertyAdditional.Name
                            ))
                        {
                            obj.AddErrorValidationForSelectedPropertyAdditional();
                        }
                    }

                    if (MetafieldsVM != null && MetafieldsVM.MetafieldItems.Count > 0)
                    {
                        /////////****METAFIELD PRIMARY ITEMS CHECK FOR DUPLICATES******///////
                        if (MetafieldsVM.MetafieldItems.Any(x =>
                            x.SelectedProperty != null
                            && x.SelectedProperty.PropertySource != PropertySourceType.Dummy
                            && x.WriteMetafield
                            && x.GUID != obj.GUID
                            && x.SelectedProperty.Name == obj.SelectedPropertyAdditional.Name
                            ))
                        {
                            obj.AddErrorValidationForSelectedPropertyAdditional();
                        }

                        /////////****METAFIELD SECONDARY ITEMS CHECK FOR DUPLICATES******///////
                        if (MetafieldsVM.MetafieldItems.Any(x =>
                            x.GUID != obj.GUID
                            && x.WriteMetafield
                            && x.Metafield.MetafieldType == TableMetafieldType.Map
                            && x.SelectedPropertyAdditional != null
                            && x.SelectedPropertyAdditional.PropertySource != PropertySourceType.Dummy
                            && x.SelectedPropertyAdditional.Name == obj.SelectedPropertyAdditional.Name
                            ))
                        {
                            obj.AddErrorValidationForSelectedPropertyAdditional();
                        }
                    }

                }

            }
        }

        /// <summary>
        /// Clears the duplicate-name flags on all four child view models, including the metafield
        /// secondary flags, so CheckForSameProperty starts from a clean state.
        /// </summary>
        private void CleanDuplicateSelectedPropertyErrors()
        {
            CodePropertyVm?.RemoveErrorValidationForSelectedProperty();
            TitlePropertyVm?.RemoveErrorValidationForSelectedProperty();
            AutofillAndCopyVm?.RemoveErrorValidationForSelectedProperty();
            MetafieldsVM?.RemoveErrorValidationForSelectedProperty();
            MetafieldsVM?.RemoveErrorValidationForSelectedPropertyAdditional();
        }

        /// <summary>
        /// Restores the saved segment by a case-insensitive UUID match; for example, a saved "ABC"
        /// selects the segment "abc". Otherwise it falls back to the first segment. A null list
        /// leaves SelectedSegment as it was. Setting SelectedSegment starts
        /// LoadApiClassifiersAndTables.
        /// </summary>
        private void LoadSegmentsForUser()
        {
            AvailableSegments = _api.GetClientSegments()?.ToList();
            if (_lantaviaConfig != null && AvailableSegments?.Any(x => x.UUID.ToLower() == _lantaviaConfig.SelectedSegmentUUID?.ToLower()) == true)
                SelectedSegment = AvailableSegments.Find(x => x.UUID.ToLower() == _lantaviaConfig.SelectedSegmentUUID.ToLower());
            else if (AvailableSegments != null) SelectedSegment = AvailableSegments?.FirstOrDefault();
        }

        /// <summary>
        /// Restores the saved classifier and table by ID, falling back to the first of each. The
        /// classifier must be set first, because its setter fills Tables, which the table choice
        /// then reads. If the chosen classifier equals the current one, the setter returns early
        /// and Tables keeps its earlier contents.
        /// </summary>
        private void LoadApiClassifiersAndTables()
        {
            if (_api != null)
            {
                Classifiers = _api.GetClassifiers(_selectedSegment)?.ToList();
                if (_lantaviaConfig != null && Classifiers?.Any(x => x.Id == _lantaviaConfig.SelectedClassifierID) == true)
                    SelectedClassifier = Classifiers.Find(x => x.Id == _lantaviaConfig.SelectedClassifierID);
                else SelectedClassifier = Classifiers?.FirstOrDefault();
                if (_lantaviaConfig != null && Tables?.Any(x => x.Id == _lantaviaConfig.SelectedTableID) == true)
                    SelectedTable = Tables.Find(x => x.Id == _lantaviaConfig.SelectedTableID);
                else SelectedTable = Tables?.FirstOrDefault();

                // The code and title view models are marked connected and given the client only
                // after a successful load.
                CodePropertyVm.IsConnected = true;
                TitlePropertyVm.IsConnected = true;
                CodePropertyVm.Client = _api;
                TitlePropertyVm.Client = _api;
            }
        }

        /// <summary>
        /// Builds the class-DTO provider over _api and the two assigners used by
        /// ExecuteSetProperties, then fills the copy-to lists of both autofill and metafields and
        /// initializes their repositories. _api must already be set, and when it is called from a
        /// connect, the segment chain has already selected classifier and table.
        /// </summary>
        private void InitAutofillAndCopy()
        {
            var lantaviaClassDtoProvider = new LantaviaClassDtoProvider(_api);
            _autofillAndCopyValueAssigner = new AutofillAndCopyValueAssigner(_propertyApi, lantaviaClassDtoProvider);
            _lantaviaPropertiesAsPropertyViewModelsProvider = new LantaviaPropertiesAsPropertyViewModelsProvider(lantaviaClassDtoProvider);
            // Provide is called separately for autofill and for metafields, so each receives its
            // own result.
            AutofillAndCopyVm?.UpdateCopyToProperties(_lantaviaPropertiesAsPropertyViewModelsProvider.Provide());
            AutofillAndCopyVm?.RepositoryVm.Init();

            _metaFieldsAssigner = new MetaFieldsAssigner(_propertyApi);
            MetafieldsVM?.Repository.Init();
            MetafieldsVM?.UpdateProperties(_lantaviaPropertiesAsPropertyViewModelsProvider.Provide());

            CurrentSelection_Changed(null, null); //LANTAVIA properties are initialized and CopyFrom locations need to be read too
            // Runs last so the assigned-name lists reflect the now-connected state.
            ReloadInfiniBimProperties();
        }
    }
}
