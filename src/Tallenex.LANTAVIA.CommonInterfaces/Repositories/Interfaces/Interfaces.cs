/*
 * Contracts for configurations identified by name and GUID, with an extra default flag. Also
 * contracts for repositories that either keep many items addressed by file name under one
 * directory path or hold one fixed item.
 */
using System.Collections.Generic;

namespace Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces
{
    public interface IConfigurationBase
    {
        string ConfigurationName { get; set; }
        string GUID { get; set; }
    }

    public interface IConfiguration : IConfigurationBase
    {
        bool IsDefaultConfiguration { get; set; }
    }

    public interface IDirectoryRepository<T>
    {
        string RepositoryFullPath { get; set; }

        string Save(string fileName, T item);
        T Load(string fileName);
        bool Delete(string fileName);
        List<T> GetAll();
    }

    public interface IRepository<T>
    {
        bool Save(T item);
        T Load();
        bool Delete();
    }
}
