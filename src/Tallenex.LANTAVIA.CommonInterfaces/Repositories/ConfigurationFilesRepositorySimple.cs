/*
 * Keeps the T configurations loaded from one folder, together with the record that names the
 * default configuration. The constructor creates the folder, reads that record and calls ReLoad.
 * Any failure there is swallowed, so fields can be left unset. Only ReLoad replaces the
 * Configurations set. UpdateConfigs swaps an item in place by matching ConfigurationName. The
 * lookup methods first look for the configuration whose name equals the stored default name, and
 * otherwise fall back to the first suitable entry.
 */
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.Repository.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tallenex.LANTAVIA.CommonInterfaces.Repositories
{
    public class ConfigurationFilesRepositorySimple<T> : IConfigurationFilesRepositorySimple<T> where T : IConfiguration
    {

        string _path;
        IEnumerable<DeserializedObjectFromFile<T>> _configurations;
        
        DefaultConfigurationNameProvider _defaultConfigInfo;

        public DefaultConfigurationNameProvider DefaultConfigInfo
        {
            get { return _defaultConfigInfo; }
            set { _defaultConfigInfo = value; }
        }

        public IEnumerable<DeserializedObjectFromFile<T>> Configurations
        {
            get { return _configurations; }
        }

        /// <summary>
        /// Keeps the default-name record's own file out of the load so it is not read as a
        /// configuration. This is a separate copy of the name, so changing
        /// DefaultConfigurationNameProvider.FileName does not update it.
        /// </summary>
        string _excludeFile = "_Default_Configuration.xml";

        public ConfigurationFilesRepositorySimple(string path)
        {
            try
            {
                _path = path;
                // Creating the folder first means a fresh path yields an empty set rather than a
                // failure. The call does nothing if the folder already exists.
                System.IO.Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch
            {
            }
        }

        public string GetFullPath(string fileName)
        {
            return System.IO.Path.Combine(_path, fileName);
        }

        public void ReLoad()
        {
            // A new provider is built on every call, and its result replaces the whole set. Items
            // swapped in by UpdateConfigs are therefore lost unless they were also written to
            // disk.
            var provider = new SerializedTypeProvider(this._path);
            provider.ExcludeNames = new List<string>(){_excludeFile};
            _configurations = provider.GetObjectsAndFileInfoFromPath<T>(true);
        }

        public DeserializedObjectFromFile<T> GetDefaultConfig()
        {
            try
            {
              var defaultConfig = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName); 
              if (defaultConfig != null)
              {
                  return defaultConfig;
              }
            }
            catch
            {
            }
           // Used when no entry matches the default name or the lookup threw. It skips entries
           // named "-1" and returns null when nothing is left.
           return  Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1"); 
        }

        public void UpdateConfigs(T config)
        {
            try
            {
                if (config != null && Configurations != null)
                {
                    foreach (var item in Configurations)
                    {
                        if (item != null && item.Item != null)
                            if (item.Item.ConfigurationName == config.ConfigurationName)
                            {
                                // Only the Item on the existing wrapper is replaced, so its file
                                // path and FileRep are kept. The loop stops at the first entry
                                // whose name matches.
                                item.Item = config;
                                break;
                            }
                    }
                }
            }
            catch
            {
            }
        }

        public T GetDefaultConfigItem()
        {
            try
            {
                // An empty set is reloaded here, so files added after construction can still be
                // found.
                if (_configurations.Count() == 0)
                {
                    ReLoad();
                }
                var conf = GetConfigBaseInfo(false).FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                {
                    if (conf != null)
                    {
                        return conf;
                    }
                }
                // First throws when the list is empty. The catch turns that into default(T), which
                // is null for reference types.
                conf = GetConfigBaseInfo(false).First();
                {
                    if (conf != null)
                    {
                        return conf;
                    }
                }
            }
            catch
            {
            }
            return default(T);
        }
        /// <summary>
        /// May return zero items list, checking wold be required
        /// </summary>
        public List<T> GetConfigBaseInfo(bool addToCount = false)
        {
            List<T> configList = new List<T>();
            try
            {
                foreach (var config in Configurations)
                {
                    if (config != null)
                    {
                        // Unlike GetConfigBaseInfoWithoutDefault, wrappers whose Item is null
                        // still contribute a null entry here.
                        configList.Add(config.Item); 
                    }
                }
            }
            catch
            {
            }
            return configList;
        }


        public List<T> GetConfigBaseInfoWithoutDefault(bool addToCount = false)
        {
            List<T> configList = new List<T>();
            try
            {
                foreach (var config in Configurations)
                {
                    if (config != null)
                    {
                        if (config.Item != null)
                        {
                            // Drops the placeholder entry by its exact display name. Entries with
                            // a null Item have already been left out.
                            if (config.Item.ConfigurationName != "-- Select Configuration --")
                            {
                                configList.Add(config.Item);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return configList;
        }
    }
}
