using Tallenex.LANTAVIA.CommonInterfaces;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories;
using Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Interfaces;
using System;
using System.Linq;
using System.IO;

namespace Tallenex.Repository.Repositories.Implementations
{
    /// <summary>
    /// Repository over one XML file; Mode decides whether Save writes, and the optional functions
    /// transform the item after reading and before writing.
    /// </summary>
    public class XmlFileRepository<T> : IRepository<T>
    {
        /// <summary>
        /// Custom XML file reader/writer
        /// </summary>
        private IXmlReader<T> _xmlReader;

        /// <summary>
        /// Factory providing object in case there is no XML config available
        /// </summary>
        private IFactory<T> _defaultSettingsProvider;

        /// <summary>
        /// Function we want to process reading result by
        /// </summary>
        private Func<T, T> _loadProcessingFunc;

        /// <summary>
        /// Function we want to process item by before writing
        /// </summary>
        private Func<T, T> _saveProcessingFunc;

        /// <summary>
        /// Repository mode - Read/ReadWrite
        /// </summary>
        public RepositoryMode Mode { get; set; }

        /// <summary>
        /// Full path to XML settings file
        /// </summary>
        public string RepositoryFullPath { get; private set; }

        /// <summary>
        /// Save settings to XML
        /// </summary>
        /// <param name="item">Settings we want to save</param>
        public bool Save(T item)
        {
            // In Read mode Save reports success without writing anything; any other mode besides
            // ReadWrite reports failure.
            if (Mode == RepositoryMode.ReadWrite)
            {
                // A null item skips the save transform but is still handed to the reader for
                // writing.
                if (item != null && _saveProcessingFunc != null)
                    item = _saveProcessingFunc(item);
                return _xmlReader.SerializeItem(item);
            }
            else if (Mode == RepositoryMode.Read)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Constructor for Repository which reads one file and supplies it "as is". It is able to write changes to XML
        /// </summary>
        /// <param name="repositoryFullPath">Full path to XML file containing settings we want to read</param>
        /// <param name="xmlReader">XML reader to serialize and deserialize item</param>
        public XmlFileRepository(string repositoryFullPath, IXmlReader<T> xmlReader)
        {
            RepositoryFullPath = repositoryFullPath;
            _xmlReader = xmlReader;
        }

        /// <summary>
        /// Constructor for Repository which reads one file and supplies it "as is"
        /// </summary>
        /// <param name="repositoryFullPath">Full path to XML file containing settings we want to read</param>
        /// <param name="xmlReader">XML reader to serialize and deserialize item</param>
        /// <param name="defaultSettingsProvider">Function to create default settings in case previous serialization fails</param>
        public XmlFileRepository(string repositoryFullPath, IXmlReader<T> xmlReader, IFactory<T> defaultSettingsProvider) :
            this(repositoryFullPath, xmlReader)
        {
            _defaultSettingsProvider = defaultSettingsProvider;
        }

        /// <summary>
        /// Constructor for Repository which reads one file and supplies it "as is"
        /// </summary>
        /// <param name="repositoryFullPath">Full path to XML file containing settings we want to read</param>
        /// <param name="xmlReader">XML reader to serialize and deserialize item</param>
        /// <param name="defaultSettingsProvider">Function to create default settings in case previous serialization fails</param>
        /// <param name="loadProcessingFunc">Function we want to process reading result by</param>
        /// <param name="saveProcessingFunc">Function we want to process item by before writing</param>
        public XmlFileRepository(string repositoryFullPath, IXmlReader<T> xmlReader, IFactory<T> defaultSettingsProvider, Func<T, T> loadProcessingFunc, Func<T,T> saveProcessingFunc) :
            this(repositoryFullPath, xmlReader, defaultSettingsProvider)
        {
            _loadProcessingFunc = loadProcessingFunc;
            _saveProcessingFunc = saveProcessingFunc;
        }

        /// <summary>
        /// Load settings from the repository file
        /// </summary>
        /// <returns></returns>
        public T Load()
        {
            var result = _xmlReader.DeserializeItem();
            // The load transform runs only on a real result; if it returns null the default
            // provider below still applies.
            if (result != null && _loadProcessingFunc != null)
                result=_loadProcessingFunc(result);

            if (result == null && _defaultSettingsProvider != null)
            {
                result = _defaultSettingsProvider.Construct();
                // Defaults are persisted only when not in Read mode; Save itself would also be a
                // no-op in Read mode.
                if (Mode != RepositoryMode.Read)
                    Save(result);
            }
            return result;
        }

        /// <summary>
        /// delete existing repositoy file
        /// </summary>
        public bool Delete()
        {
            // Deletes the file directly rather than through the reader, so it works whatever
            // reader was supplied.
            if (File.Exists(RepositoryFullPath))
            {
                File.Delete(RepositoryFullPath);
                return !File.Exists(RepositoryFullPath);
            }

            return false;
        }
    }
}
