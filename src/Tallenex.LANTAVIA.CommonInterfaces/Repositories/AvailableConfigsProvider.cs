/*
 * Scans the top level of one folder for XML files, deserializes each into T, and returns the ones
 * that succeed. Each result is paired with its file path and, when a factory was given, with a
 * repository built from that path. Files named in ExcludeNames are skipped. A file that throws or
 * deserializes to null is dropped without notice. A missing or unreadable folder gives an empty
 * list, so callers get a list that may be empty but is never null.
 */
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.LANTAVIA.Utilities.SerializationUtils;
using Tallenex.LANTAVIA.CommonInterfaces.Utils;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Tallenex.LANTAVIA.CommonInterfaces.Repositories
{
    public class AvailableConfigsProvider<T> : IProvider<List<DeserializedObjectFromFile<T>>> where T : IConfiguration
    {
        string _repositoryFolder;
        IFactory<Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces.IRepository<T>, string> _fileRepFactory;

        /// <summary>
        /// Entries are matched exactly and case-sensitively against the bare file name, not the
        /// full path. Setting this to null turns exclusion off rather than failing, because of the
        /// null-conditional check.
        /// </summary>
        public List<string> ExcludeNames { get; set; } = new List<string>();

        string _fileFilter = "*.xml";

        /// <summary>
        /// Passed unchanged to Serializer.DeserializeXml for every file this provider reads.
        /// </summary>
        bool _useCanDeserializeToCheck = true;

        public AvailableConfigsProvider(string repositoryFolder, IFactory<Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces.IRepository<T>, string> fileRepFactory, bool useCanDeserializeToCheck = true)
        {
            _repositoryFolder = repositoryFolder;
            _fileRepFactory = fileRepFactory;
            _useCanDeserializeToCheck = useCanDeserializeToCheck;
        }

        public List<DeserializedObjectFromFile<T>> Provide()
        {
            var availableConfigs = new List<DeserializedObjectFromFile<T>>();
            try
            {
                if (System.IO.Directory.Exists(_repositoryFolder))
                {
                    // GetFilesFiltered returns null instead of throwing when listing fails, which
                    // is why the result is null-checked before the loop.
                    var files = InputOutputUtilities.GetFilesFiltered(_repositoryFolder, _fileFilter, System.IO.SearchOption.TopDirectoryOnly);
                    if (files != null)
                    {
                        foreach (var fileName in files)
                        {
                            // Each file has its own try, so one unreadable or mismatched file does
                            // not stop the remaining files from loading.
                            try
                            {
                                // For example, a listed path ending in "\cfg\b.xml" is reduced to
                                // "b.xml" before the comparison.
                                if (ExcludeNames?.Any(x => Path.GetFileName(fileName) == x) == true)
                                {
                                    continue;
                                }
                                // If the deserialized object is not a T, this cast throws, and the
                                // per-file catch skips that file.
                                var config = (T)Serializer.DeserializeXml(typeof(T), fileName, _useCanDeserializeToCheck, false);
                                if (config != null)
                                {
                                    var deserializedObjectFromFile = new DeserializedObjectFromFile<T>(config, fileName);
                                    // FileRep stays null when no factory was supplied.
                                    deserializedObjectFromFile.FileRep = _fileRepFactory?.Construct(fileName);
                                    availableConfigs.Add(deserializedObjectFromFile);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return availableConfigs;
        }
    }
}
