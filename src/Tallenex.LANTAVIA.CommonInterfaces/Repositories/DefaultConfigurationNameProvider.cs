/*
 * Stores the name of the default configuration in an XML file inside a configuration folder and
 * reads it back. Both loading methods deserialize that file. On failure they return an object with
 * an empty ConfigurationName. Either way, the result carries the full file path, so Persist later
 * writes to the same file.
 */
using Tallenex.LANTAVIA.Utilities.SerializationUtils;
using System.IO;

namespace Tallenex.LANTAVIA.CommonInterfaces.Repositories
{
    public class DefaultConfigurationNameProvider
    {
        /// <summary>
        /// This value is static and shared by all instances. Changing FileName affects only
        /// instances built or loaded afterwards.
        /// </summary>
        static string _fileName = "_Default_Configuration.xml";

        /// <summary>
        /// The parameterless constructor leaves this unset. That is why both loading methods copy
        /// the path onto the object they return.
        /// </summary>
        string _fullPath;

        public static string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        string _configurationName = "";
        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value; }
        }

        public DefaultConfigurationNameProvider() { }

        public DefaultConfigurationNameProvider(string path)
        {
            _fullPath = System.IO.Path.Combine(path, _fileName);
        }

        public void Persist()
        {
            try
            {
                // Errors are swallowed, so the caller cannot tell whether the file was written.
                Serializer.SerializeXml(this, this._fullPath);
            }
            catch
            {
            }
        }

        public static DefaultConfigurationNameProvider GetDefaultConfigInfo(string path)
        {
            try
            {
               var fullPath = System.IO.Path.Combine(path, _fileName);
                var res = Serializer.DeserializeXml(typeof(DefaultConfigurationNameProvider), fullPath, false, false) as DefaultConfigurationNameProvider;
                if (res != null)
                {
                    res._fullPath = fullPath;
                    return res;
                }
            }
            catch
            {
            }
            // The path constructor gives the fallback the same file location as a successful load.
            return new DefaultConfigurationNameProvider(path);
        }

        public DefaultConfigurationNameProvider GetDefaultConfig()
        {
            try
            {   
                var res = Serializer.DeserializeXml(typeof(DefaultConfigurationNameProvider), this._fullPath, false, false) as DefaultConfigurationNameProvider;
                if (res != null)
                {
                    res._fullPath = this._fullPath;
                    return res;
                }
            }
            catch
            {
            }
            var defaultConfig = new DefaultConfigurationNameProvider();
            defaultConfig._fullPath = this._fullPath;
            return defaultConfig;
        }
    }
}
