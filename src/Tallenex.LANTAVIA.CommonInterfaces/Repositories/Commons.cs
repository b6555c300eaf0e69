/*
 * Declares a read-write or read-only repository mode and a pass-through checker for lists of
 * objects deserialized from files.
 */
using Tallenex.LANTAVIA.AppInfo;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.LANTAVIA.Utilities.SerializationUtils;
using Tallenex.LANTAVIA.CommonInterfaces.Utils;
using Tallenex.LANTAVIA.Utilities;
using System.Collections.Generic;

namespace Tallenex.LANTAVIA.CommonInterfaces.Repositories
{
    public enum RepositoryMode
    {
        ReadWrite,
        Read
    }

    public class GenericEmptyConfigsChecker<T> : IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>>
    {
        public List<DeserializedObjectFromFile<T>> Provide(List<DeserializedObjectFromFile<T>> items)
        {
            // Returns the same list instance unchanged; no entry is filtered or altered, and a
            // null list comes back as null.
            return items;
        }
    }
}
