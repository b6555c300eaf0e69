using System;
using System.IO;
using System.Linq;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories;
using Tallenex.LANTAVIA.Utilities.SerializationUtils;

namespace Tallenex.LANTAVIA.Pelvodor.UI.ViewModels
{
    /// <summary>
    /// Writing, copying, renaming and deleting the configuration files.
    /// </summary>
    public partial class RepositoryManagerViewModel<T>
    {
        /// <summary>
        /// With no configuration file yet, the default configuration is saved and listed.
        /// </summary>
        private void AddDefaultIfEmpty()
        {
            if (AvailableConfigurations.Count > 0)
                return;
            AvailableConfigurations.Add(SaveAsEntry(_defaultRepProvider.Construct()));
        }

        /// <summary>
        /// Remembers the current configuration, so that it is current again the next time.
        /// </summary>
        private void SetCurrentRep()
        {
            if (_currentConfig?.Item != null)
                _currentConfigProvider.Set(_currentConfig.Item.GUID, _currentConfig.Item.ConfigurationName);
        }

        /// <summary>
        /// Saves a copy of the current configuration under a name the user gives, and makes it
        /// current.
        /// </summary>
        private void SaveAsItem()
        {
            var name = GetName(Mui.Localization.GetString("captionSaveConfigurationAs", "Save configuration as"), _currentConfig.Item.ConfigurationName);
            if (string.IsNullOrWhiteSpace(name))
                return;
            var copy = Serializer.CloneObjectByXml(_currentConfig.Item);
            copy.ConfigurationName = name;
            copy.GUID = Guid.NewGuid().ToString();
            copy.IsDefaultConfiguration = false;
            var entry = SaveAsEntry(copy);
            AvailableConfigurations.Add(entry);
            CurrentConfig = entry;
            SetCurrentRep();
        }

        /// <summary>
        /// Moves the current configuration's file to a name the user gives.
        /// </summary>
        private void RenameItem()
        {
            var name = GetName(Mui.Localization.GetString("captionRenameConfiguration", "Rename configuration"), _currentConfig.Item.ConfigurationName);
            if (string.IsNullOrWhiteSpace(name))
                return;
            var oldPath = _currentConfig.FileInformation?.FullName;
            _currentConfig.Item.ConfigurationName = name;
            var path = _currentDirectoryRepository.Save(name, _currentConfig.Item);
            if (oldPath != null && !string.Equals(oldPath, path, StringComparison.OrdinalIgnoreCase))
                File.Delete(oldPath);
            _currentConfig.FileInformation = new FileInfo(path);
            _currentConfig.FileRep = _fileRepFactory.Construct(path);
            // A new list makes the views show the new name.
            AvailableConfigurations = new System.Collections.ObjectModel.ObservableCollection<DeserializedObjectFromFile<T>>(AvailableConfigurations);
            CurrentConfig = _currentConfig;
            SetCurrentRep();
        }

        /// <summary>
        /// Deletes the current configuration's file; the first one left becomes current.
        /// </summary>
        private void ExecuteDeleteCommand(object obj)
        {
            var deleted = _currentConfig;
            if (deleted == null)
                return;
            if (deleted.FileInformation != null)
                InputOutputUtilities.DeleteFile(deleted.FileInformation.FullName);
            AvailableConfigurations.Remove(deleted);
            CurrentConfig = AvailableConfigurations.FirstOrDefault();
            SetCurrentRep();
        }

        private DeserializedObjectFromFile<T> SaveAsEntry(T item)
        {
            var path = _currentDirectoryRepository.Save(item.ConfigurationName, item);
            return new DeserializedObjectFromFile<T>(item, path) { FileRep = _fileRepFactory.Construct(path) };
        }
    }
}
