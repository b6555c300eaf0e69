/*
 * Provider contracts that return a value on demand, optionally with a settable message, or derive
 * a value from a given item.
 */
namespace Tallenex.LANTAVIA.CommonInterfaces
{
    public interface IProvider<TValue>
    {
        TValue Provide();

    }

    public interface IProviderWithMessage<T> : IProvider<T>
    {
        string Message { get; set; }
    }

    public interface IValueProvider<T, TValue>
    {
        TValue Provide(T item);
    }
}
