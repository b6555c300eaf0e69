using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Implementations;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.LANTAVIA.Utilities;
using Tallenex.LANTAVIA.Utilities.SerializationUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Tallenex.LANTAVIA.CommonInterfaces.Repositories
{
    /// <summary>
    /// Resolves which configuration in a directory repository is the selected one, using a pointer
    /// file kept next to the configurations.
    /// </summary>
    public class CurrentRepositoryProvider<T> where T : IConfiguration
    {
        public CurrentRepositoryProvider(IDirectoryRepository<T> directoryRep, IFactory<IRepository<CurrentRepository>, string> currentRepFactory)
        {
            if (directoryRep == null || currentRepFactory == null)
                throw new ArgumentNullException();

            _directoryRep = directoryRep;

            // The pointer file sits in the repository folder as FileName plus ".xml", so it is
            // resolved once here. Later changes to FileName or RepositoryFullPath do not move it.
            _currentRep = currentRepFactory.Construct(Path.Combine(_directoryRep.RepositoryFullPath, FileName + ".xml"));
        }

        /// <summary>
        /// Static and settable, so a change affects every provider constructed afterwards, whatever
        /// its T.
        /// </summary>
        public static string FileName { get; set; } = "_Default_Configuration";

        private IDirectoryRepository<T> _directoryRep;
        private IRepository<CurrentRepository> _currentRep;

        /// <summary>
        /// Loads the current configuration by its name, or by its GUID if it is not found by name.
        /// If nothing is found it will use the default values provider, otherwise it will return NULL
        /// </summary>
        public T GetCurrentRepository(IFactory<T> defaultValuesProvider = null)
        {
            T currentItem = default(T);

            var currentRepConfig = _currentRep.Load();

            if (currentRepConfig != null)
            {
                // Lookup by name comes first. The GUID is only a fallback for a configuration that
                // was renamed after it was selected.
                currentItem = _directoryRep.Load(currentRepConfig.ConfigurationName);

                if (currentItem == null)
                {
                    var all = _directoryRep.GetAll();

                    if (!CollectionUtils.IsNullOrEmptyIList(all))
                    {
                        // Find returns default(T) when no GUID matches, so currentItem can still
                        // be null here.
                        currentItem = all.Find(x => x.GUID == currentRepConfig.GUID);
                    }
                }
            }

            // The default factory is used only when nothing was resolved. Its result is returned
            // but never saved as the current selection.
            if (currentItem == null && defaultValuesProvider != null)
            {
                currentItem = defaultValuesProvider.Construct();
            }

            return currentItem;
        }

        /// <summary>
        /// Set the current configuration
        /// </summary>
        /// <param name="name"></param>
        public void Set(string guid, string name)
        {
            // The selection is stored as name plus GUID, so GetCurrentRepository can still find it
            // by GUID after a rename.
            var currentRepRef = new CurrentRepository()
            {
                ConfigurationName = name,
                GUID = guid,
            };

            _currentRep.Save(currentRepRef);
        }
    }

    /// <summary>
    /// Class that defines an item together with its serialized file from the file system
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DeserializedObjectFromFile<T>
    {
        private string _path;
        private T _item;
        private FileInfo _fileInformation;

        public T Item
        {
            get { return _item; }
            set { _item = value; }
        }

        public FileInfo FileInformation
        {
            get { return _fileInformation; }
            set { _fileInformation = value; }
        }

        public DeserializedObjectFromFile(T item, string fullPath)
        {
            _item = item;
            _path = fullPath;

            // FileInformation stays null when the file does not exist or FileInfo creation throws,
            // so callers must allow for null.
            if (System.IO.File.Exists(fullPath))
                try
                {
                    _fileInformation = new FileInfo(fullPath);
                }
                catch { }
        }

        public IRepository<T> FileRep { get; set; }
    }

    /// <summary>
    /// A type provider for the name of the saved configuration
    /// </summary>
    public class SerializedTypeProvider
    {
        private List<string> _excludeNames;
        private string _path;

        /// <summary>
        /// A list of file names that will be ignored
        /// </summary>
        public List<string> ExcludeNames
        {
            get { return _excludeNames; }
            set { _excludeNames = value; }
        }

        public SerializedTypeProvider(string path)
        {
            _path = path;
        }

        /// <summary>
        /// The file filter used to get the file infos
        /// </summary>
        private string _fileFilter = "*.xml";

        /// <summary>
        /// Returns every top-level *.xml file that deserializes to T. Files that fail or yield null
        /// are skipped silently, and a missing folder gives an empty list. ExcludeNames is not
        /// applied here.
        /// </summary>
        public List<T> GetObjectsFromPath<T>(bool useCanDeserializeToCheck = false)
        {
            var objects = new List<T>();
            try
            {
                if (Directory.Exists(_path))
                {
                    // Get all file names in the directory
                    string[] files = InputOutputUtilities.GetFilesFiltered(_path, _fileFilter, SearchOption.TopDirectoryOnly);

                    if (files != null)
                        // Loop through each file
                        foreach (var path in files)
                        {
                            try
                            {
                                var obj = (T)Serializer.DeserializeXml(typeof(T), path, useCanDeserializeToCheck, false);

                                if (obj != null)
                                    objects.Add(obj);
                            }
                            catch { }
                        }
                }
            }
            catch { }

            return objects;
        }

        public List<DeserializedObjectFromFile<T>> GetObjectsAndFileInfoFromPath<T>(bool useCanDeserializeToCheck = false)
        {
            var objects = new List<DeserializedObjectFromFile<T>>();
            try
            {
                if (Directory.Exists(_path))
                {
                    // Get all file names in the directory
                    string[] files = InputOutputUtilities.GetFilesFiltered(_path, _fileFilter, SearchOption.TopDirectoryOnly);

                    if (files != null)
                    {
                        // Loop through each file
                        foreach (var path in files)
                        {
                            try
                            {
                                // Exclusion compares the bare file name with exact, case-sensitive
                                // equality.
                                if (!CollectionUtils.IsNullOrEmptyIList(_excludeNames))
                                    if (_excludeNames.Any(x => Path.GetFileName(path) == x))
                                        continue;

                                var obj = (T)Serializer.DeserializeXml(typeof(T), path, useCanDeserializeToCheck, false);

                                if (obj != null)
                                    objects.Add(new DeserializedObjectFromFile<T>(obj, path));
                            }
                            catch { }
                        }
                    }
                }
            }
            catch {}

            return objects;
        }

        /// <summary>
        /// Scans the folder for the file at fullPath, matched ignoring case and separators; null
        /// if it is missing or does not deserialize.
        /// </summary>
        public static DeserializedObjectFromFile<T> GetObjectAndFileInfoFromFullPath<T>(string fullPath)
        {
            DeserializedObjectFromFile<T> result = null;

            try
            {
                var path = Path.GetDirectoryName(fullPath);

                if (Directory.Exists(path))
                {
                    // Get all file names in the directory
                    string[] files = InputOutputUtilities.GetFilesFiltered(path, "*.xml", SearchOption.TopDirectoryOnly);

                    if (files != null)
                    {
                        // Loop through each file
                        foreach (var file in files)
                        {
                            try
                            {
                                var obj = (T)Serializer.DeserializeXml(typeof(T), file, false, false);

                                if (obj != null && string.Equals(Path.GetFullPath(file), Path.GetFullPath(fullPath), StringComparison.OrdinalIgnoreCase))
                                {
                                    result = new DeserializedObjectFromFile<T>(obj, file);
                                    break;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch {}

            return result;
        }
    }
}
