/*
 * Contract that reads one T and writes one back, with the write reporting success as a bool.
 */
namespace Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Interfaces
{
    public interface IXmlReader<T>
    {
        T DeserializeItem();
        bool SerializeItem(T item);
    }
}
