using System.Collections.Generic;
using System.IO;
using Prism.Events;
using Tallenex.LANTAVIA.CommonInterfaces;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Implementations;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.LANTAVIA.CommonInterfaces.Utils;
using Tallenex.LANTAVIA.Pelvodor.Models.DTO;
using Tallenex.LANTAVIA.Pelvodor.Models.DTO.MetafieldsPersistanceClasses;
using Tallenex.LANTAVIA.Pelvodor.UI.ViewModels;
using Tallenex.Repository.Repositories.Implementations;

namespace Tallenex.LANTAVIA.Pelvodor.UI.Factories
{
    /// <summary>
    /// The saved autofill-and-copy configurations. Its panel rebuilds the configuration from its
    /// entries, so saving goes through events.
    /// </summary>
    public class AutofillAndCopyRepositoryFactory : IFactory<RepositoryManagerViewModel<AutofillAndCopyValueConfiguration>, IEventAggregator>
    {
        public RepositoryManagerViewModel<AutofillAndCopyValueConfiguration> Construct(IEventAggregator eventAggregator)
        {
            return ConfigurationsRepositoryFactory.Construct<AutofillAndCopyValueConfiguration>(eventAggregator, "AutofillAndCopyConfigurations", true);
        }
    }

    /// <summary>
    /// The saved metafield configurations. Metafield entries write into the bound configuration,
    /// so it is saved directly.
    /// </summary>
    public class ConfigurationsRepositoryFactory : IFactory<RepositoryManagerViewModel<MetafieldsValueConfiguration>, IEventAggregator>
    {
        public RepositoryManagerViewModel<MetafieldsValueConfiguration> Construct(IEventAggregator eventAggregator)
        {
            return Construct<MetafieldsValueConfiguration>(eventAggregator, "MetafieldsConfigurations", false);
        }

        /// <summary>
        /// A manager over one folder of configuration files, under the folder of configurations
        /// that the paths settings name (the tool's application-data folder unless a shared one
        /// is set).
        /// </summary>
        internal static RepositoryManagerViewModel<T> Construct<T>(IEventAggregator eventAggregator, string folderName, bool useEventForSaving)
            where T : class, IConfiguration, new()
        {
            var folder = Path.Combine(ConfigurePathsUtils.GetConfigurationsFolderPath(ApplicationDataUtils.GetApplicationDataAndToolFolder()), folderName);
            var directoryRepository = new XmlDirectoryRepository<T>(folder, new XmlFullReaderFactory<T>());
            var fileRepFactory = new XmlRepositoryFullReaderFactory<T>();
            var availableConfigs = new AvailableConfigsProvider<T>(folder, fileRepFactory)
            {
                ExcludeNames = new List<string> { CurrentRepositoryProvider<T>.FileName + directoryRepository.FileExtension }
            };
            return new RepositoryManagerViewModel<T>(
                eventAggregator,
                useEventForSaving,
                folder,
                new CurrentRepositoryProvider<T>(directoryRepository, new XmlRepositoryFullReaderFactory<CurrentRepository>()),
                availableConfigs,
                new GenericEmptyConfigsChecker<T>(),
                new DefaultConfigurationFactory<T>(),
                directoryRepository,
                fileRepFactory);
        }

        private class DefaultConfigurationFactory<T> : IFactory<T> where T : IConfiguration, new()
        {
            public T Construct()
            {
                return new T { ConfigurationName = "Default", IsDefaultConfiguration = true };
            }
        }
    }
}
