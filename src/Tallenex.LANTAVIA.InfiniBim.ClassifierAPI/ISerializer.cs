/*
 * Text serializer contract. Api and TokenDataProvider use it to read JSON responses.
 */
namespace Tallenex.LANTAVIA.InfiniBim.ClassifierAPI
{
    public interface ISerializer
    {
        string Serialize(object data);
        T Deserialize<T>(string data);
    }
}
