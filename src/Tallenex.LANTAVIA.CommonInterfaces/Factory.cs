/*
 * Factory contracts that build one T with no input, one T from a helper value, or a sequence of T
 * from a helper.
 */
using System.Collections.Generic;

namespace Tallenex.LANTAVIA.CommonInterfaces
{
    public interface IFactory<T>
    {
        T Construct();
    }

    public interface IFactory<T, THelper>
    {
        T Construct(THelper helper);
    }

    public interface IManyFactory<T, THelper>
    {
        IEnumerable<T> Construct(THelper helper);
    }
}
