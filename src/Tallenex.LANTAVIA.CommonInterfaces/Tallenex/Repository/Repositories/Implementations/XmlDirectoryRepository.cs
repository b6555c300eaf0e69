using Tallenex.LANTAVIA.CommonInterfaces;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories;
using Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Tallenex.Repository.Repositories.Implementations
{
    /// <summary>
    /// Repository for directory path containing several object files
    /// </summary>
    public class XmlDirectoryRepository<T> : IDirectoryRepository<T>
    {
        /// <summary>
        /// Reader for exact settings file
        /// </summary>
        private IFactory<IXmlReader<T>,string> _xmlReaderFactory;

        /// <summary>
        /// Default settings provider
        /// </summary>
        private IFactory<T> _defaultSettingsProvider;

        /// <summary>
        /// Full path to the directory from w hich we read object file
        /// </summary>
        public string RepositoryFullPath { get; set; }

        /// <summary>
        /// Appended to every file name this class builds, so the name passed to Save, Load and
        /// Delete must come without an extension.
        /// </summary>
        public string FileExtension = ".xml";
        
        /// <summary>
        /// Save object into the file of the given name in the repository folder
        /// </summary>
        /// <param name="fileName">Name of the file without extension</param>
        /// <param name="configuration">Object to save</param>
        public string Save(string fileName,T configuration)
        {
            // No check is made on fileName, so a name containing a directory separator reaches a
            // path outside RepositoryFullPath.
            string fullPath = Path.Combine(RepositoryFullPath, fileName + FileExtension);
            // A new reader is built per call; the factory receives the full path, not the bare
            // name.
            if (_xmlReaderFactory.Construct(fullPath).SerializeItem(configuration))
                return fullPath;
            else
                return "";
        }

        /// <summary>
        /// Constructor for Repository which is able to handle collections - reads and writes them to individual XML files.
        /// </summary>
        /// <param name="repositoryFullPath">Full path to the repository folder</param>
        /// <param name="xmlReaderFactory">Custom XML file reader</param>
        public XmlDirectoryRepository(string repositoryFullPath, IFactory<IXmlReader<T>,string> xmlReaderFactory)
        {
            RepositoryFullPath = repositoryFullPath;
            _xmlReaderFactory = xmlReaderFactory;
        }

        /// <summary>
        /// Constructor for Repository which is able to handle collections - reads and writes them to individual XML files.
        /// </summary>
        /// <param name="repositoryFullPath">Full path to the repository folder</param>
        /// <param name="xmlReaderFactory">Custom XML file reader</param>
        /// <param name="defaultSettingsProvider">Factory providing object in case there is no XML file available</param>
        public XmlDirectoryRepository(string repositoryFullPath, IFactory<IXmlReader<T>,string> xmlReaderFactory, IFactory<T> defaultSettingsProvider) :
            this(repositoryFullPath, xmlReaderFactory)
        {
            _defaultSettingsProvider = defaultSettingsProvider;
        }

        /// <summary>
        /// Load object from the file of the given name in the repository folder
        /// </summary>
        /// <param name="fileName">Name of the file without extension</param>
        /// <returns></returns>
        public T Load(string fileName)
        {
            // A missing or unreadable file yields null here, which is what triggers the fallback
            // below.
            var result = _xmlReaderFactory.Construct(Path.Combine(RepositoryFullPath, fileName + FileExtension)).DeserializeItem();
            if (result == null && _defaultSettingsProvider != null)
            {
                // The default object is written straight back, so the next Load finds the file;
                // the save result is ignored and the default is returned even if writing failed.
                result = _defaultSettingsProvider.Construct();
                Save(fileName,result);
            }

            return result;
        }

        /// <summary>
        /// Delete individual file we are not interested in
        /// </summary>
        /// <param name="fileName">Name of the file without extension</param>
        public bool Delete(string fileName)
        {
            string fullPath = Path.Combine(RepositoryFullPath, fileName + FileExtension);
            // Returns false both when the file was never there and when the delete did not take
            // effect.
            if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
                return !File.Exists(fullPath);
            }

            return false;
        }

        /// <summary>
        /// Looks up whole repository directory for files with matching xml extension, tries to load objects from these files
        /// </summary>
        public List<T> GetAll()
        {
            // Unlike Load, this does not use the reader factory or FileExtension and never falls
            // back to defaults.
            var serializedTypeProvider = new SerializedTypeProvider(RepositoryFullPath);
            return serializedTypeProvider.GetObjectsFromPath<T>(true);
        }
    }
}
