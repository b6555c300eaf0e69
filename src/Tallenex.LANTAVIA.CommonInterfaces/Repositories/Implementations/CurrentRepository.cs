/*
 * Record naming a configuration by name and GUID; CurrentRepositoryProvider saves it to mark which
 * configuration is current.
 */
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using System.Xml.Serialization;

namespace Tallenex.LANTAVIA.CommonInterfaces.Repositories.Implementations
{
    public class CurrentRepository : IConfigurationBase
    {
        public string ConfigurationName { get; set; }
        public string GUID { get; set; }
    }
}
