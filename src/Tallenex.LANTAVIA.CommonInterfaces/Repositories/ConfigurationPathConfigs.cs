/*
 * Describes where configuration files live: one personal path and seven shared paths, each with
 * its own on/off flag. The settings are kept in a bindable object that an XML file repository
 * loads and saves. GetPath checks them in a fixed order and returns the first path that is enabled
 * and exists on disk. DefaultSettingsFactory builds the object handed to the repository as its
 * default, with only the personal path filled in. ConfigurePathsUtils ties these together: it
 * builds the repository over "ConfigurationsPathSettings.xml", loads it, asks for a path and falls
 * back to the caller's personal path.
 */
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.LANTAVIA.CommonInterfaces.Utils;
using Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Implementations;
using Tallenex.Repository.Repositories.Implementations;
using Tallenex.Repository.Repositories.Interfaces;
using System.IO;

namespace Tallenex.LANTAVIA.CommonInterfaces.Repositories
{
    /// <summary>
    /// Each setter passes its property name as a string literal to SetProperty. Keep each literal
    /// matching its property when renaming.
    /// </summary>
    public class ConfigurationPathConfig : BindableBase
    {
        string _personalPath = "";
        public string PersonalPath
        {
            get { return _personalPath; }
            set { SetProperty(ref _personalPath, value, "PersonalPath"); }
        }

        string _sharedPath = "";
        public string SharedPath
        {
            get { return _sharedPath; }
            set { SetProperty(ref _sharedPath, value, "SharedPath"); }
        }

        string _sharedPath1 = "";
        public string SharedPath1
        {
            get { return _sharedPath1; }
            set { SetProperty(ref _sharedPath1, value, "SharedPath1"); }
        }

        string _sharedPath2 = "";
        public string SharedPath2
        {
            get { return _sharedPath2; }
            set { SetProperty(ref _sharedPath2, value, "SharedPath2"); }
        }

        string _sharedPath3 = "";
        public string SharedPath3
        {
            get { return _sharedPath3; }
            set { SetProperty(ref _sharedPath3, value, "SharedPath3"); }
        }

        string _sharedPath4 = "";
        public string SharedPath4
        {
            get { return _sharedPath4; }
            set { SetProperty(ref _sharedPath4, value, "SharedPath4"); }
        }

        string _sharedPath5 = "";
        public string SharedPath5
        {
            get { return _sharedPath5; }
            set { SetProperty(ref _sharedPath5, value, "SharedPath5"); }
        }

        string _sharedPath6 = "";
        public string SharedPath6
        {
            get { return _sharedPath6; }
            set { SetProperty(ref _sharedPath6, value, "SharedPath6"); }
        }



        /// <summary>
        /// Personal starts true and every Shared flag starts false, so a fresh object can resolve
        /// only to PersonalPath.
        /// </summary>
        bool _personal = true;
        public bool Personal
        {
            get { return _personal; }
            set { SetProperty(ref _personal, value, "Personal"); }
        }

        bool _shared = false;
        public bool Shared
        {
            get { return _shared; }
            set { SetProperty(ref _shared, value, "Shared"); }
        }

        bool _shared1 = false;
        public bool Shared1
        {
            get { return _shared1; }
            set { SetProperty(ref _shared1, value, "Shared1"); }
        }
        bool _shared2 = false;
        public bool Shared2
        {
            get { return _shared2; }
            set { SetProperty(ref _shared2, value, "Shared2"); }
        }

        bool _shared3 = false;
        public bool Shared3
        {
            get { return _shared3; }
            set { SetProperty(ref _shared3, value, "Shared3"); }
        }

        bool _shared4 = false;
        public bool Shared4
        {
            get { return _shared4; }
            set { SetProperty(ref _shared4, value, "Shared4"); }
        }

        bool _shared5 = false;
        public bool Shared5
        {
            get { return _shared5; }
            set { SetProperty(ref _shared5, value, "Shared5"); }
        }

        bool _shared6 = false;
        public bool Shared6
        {
            get { return _shared6; }
            set { SetProperty(ref _shared6, value, "Shared6"); }
        }

        /// <summary>
        /// The order is PersonalPath, SharedPath, then SharedPath1 through SharedPath6. For
        /// example, if Personal is true but PersonalPath is missing, and Shared2 is true with
        /// SharedPath2 present, SharedPath2 is returned. Null is returned when nothing qualifies.
        /// </summary>
        public string GetPath()
        {
            try
            {
                // Unset paths hold "" and fail Exists, so an enabled but empty entry is passed
                // over.
                if (Personal && Exists(PersonalPath))
                {
                    return PersonalPath;
                }
                if (Shared && Exists(SharedPath))
                {
                    return SharedPath;
                }
                if (Shared1 && Exists(SharedPath1))
                {
                    return SharedPath1;
                }
                if (Shared2 && Exists(SharedPath2))
                {
                    return SharedPath2;
                }
                if (Shared3 && Exists(SharedPath3))
                {
                    return SharedPath3;
                }
                if (Shared4 && Exists(SharedPath4))
                {
                    return SharedPath4;
                }
                if (Shared5 && Exists(SharedPath5))
                {
                    return SharedPath5;
                }
                if (Shared6 && Exists(SharedPath6))
                {
                    return SharedPath6;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// A path also counts if it names an existing file, not only a folder.
        /// </summary>
        bool Exists(string path)
        {
            return Directory.Exists(path) || File.Exists(path);
        }
        /// <summary>
        /// Through DefaultSettingsFactory, a null or whitespace personalPath is replaced by the
        /// application data folder.
        /// </summary>
        public static IRepository<ConfigurationPathConfig> ConstructRepository(string configPath, string personalPath)
        {
            return ConstructRepository(configPath, new DefaultSettingsFactory(personalPath));
        }
        public static IRepository<ConfigurationPathConfig> ConstructRepository(string configPath, IFactory<ConfigurationPathConfig> defaultSettingsProvider)
        {
            // The reader and the repository are both pointed at the same settings file.
            var reader = new XmlFullReader<ConfigurationPathConfig>(configPath);
            IRepository<ConfigurationPathConfig> repository = new XmlFileRepository<ConfigurationPathConfig>(configPath, reader, defaultSettingsProvider);
            return repository;
        }
    }

    public class DefaultSettingsFactory : IFactory<ConfigurationPathConfig>
    {
        readonly string _initialPath;
        /// <summary>
        /// With allowEmpty true, a null, empty or whitespace path is kept as given instead of being
        /// replaced.
        /// </summary>
        public DefaultSettingsFactory(string initialPath, bool allowEmpty = false)
        {
            if (string.IsNullOrWhiteSpace(initialPath) && !allowEmpty)
            {
                _initialPath = ApplicationDataUtils.GetApplicationDataAndToolFolder();
            }
            else
            {
                _initialPath = initialPath;
            }
        }
        public ConfigurationPathConfig Construct()
        {
            // Every other field keeps its initializer, so the resulting object resolves only to
            // this personal path.
            return new ConfigurationPathConfig { PersonalPath = _initialPath };
        }
    }


    public class ConfigurePathsUtils
    {
        public static IRepository<ConfigurationPathConfig> ConstructPathsConfigurationRepository(string personalPath)
        {
            var fileName = ApplicationDataUtils.GetFileFullPath("ConfigurationsPathSettings.xml", FileExistsAction.None);
            return ConfigurationPathConfig.ConstructRepository(fileName, personalPath);
        }

        public static string GetConfigurationsFolderPath(string personalPath)
        {
            try
            {
                var pathConfigRep = ConstructPathsConfigurationRepository(personalPath);
                // If Load returns null, this call throws and the catch falls through to
                // personalPath. An empty or null result from GetPath falls through the same way.
                string path = pathConfigRep.Load().GetPath();
                if (!string.IsNullOrWhiteSpace(path))
                {
                    return path;
                }
            }
            catch
            {
            }
            // Returned as given, even when it is null or empty.
            return personalPath;
        }
    }
}
