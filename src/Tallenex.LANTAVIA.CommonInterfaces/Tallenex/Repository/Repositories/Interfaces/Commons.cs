/*
 * Repository contracts over configuration files, where each entry is a DeserializedObjectFromFile
 * that pairs the deserialized object with its file information and its own repository. The simple
 * form only lists configurations and returns the default one. The full form adds saving, deleting,
 * renaming, creating a named configuration from an existing item, choosing the default and
 * reloading.
 */
using System.Collections.Generic;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Implementations;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.LANTAVIA.Utilities;
using Tallenex.LANTAVIA.CommonInterfaces.Utils;
using Tallenex.LANTAVIA.Utilities.SerializationUtils;
using Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Interfaces;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;


namespace Tallenex.Repository.Repositories.Interfaces
{
    public interface IConfigurationFilesRepositorySimple<T>
    {
        IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; }

        DeserializedObjectFromFile<T> GetDefaultConfig();
    }

    public interface IConfigurationFilesRepository<T>
    {
        IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; }

        void Save(DeserializedObjectFromFile<T> item);
        void Delete(DeserializedObjectFromFile<T> item);
        void Rename(DeserializedObjectFromFile<T> item, string newName);
        DeserializedObjectFromFile<T> New(DeserializedObjectFromFile<T> itemFrom, string configurationName);
        DeserializedObjectFromFile<T> GetDefaultConfig();
        void SetDefaultConfig(DeserializedObjectFromFile<T> item);

        void ReLoad();
    }
}
