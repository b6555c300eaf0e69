// Stand-in for the Navisworks host (see README): the COM types that the interface declarations
// kept in Navisworks.Core extend or name.
using System.Collections;
using System.Runtime.InteropServices;

namespace Autodesk.Navisworks.Api.Interop.ComApi
{
    public interface InwBase
    {
    }

    public interface InwCollBase : InwBase, IEnumerable
    {
    }

    public interface InwGUIPropertyNode : InwBase
    {
    }

    public interface InwOaPath : InwBase
    {
    }

    public interface InwOpState9 : InwBase
    {
        object ObjectFactory(nwEObjectType eType, [Optional] object ovReserved1, [Optional] object ovReserved2);
    }

    public enum nwEObjectType
    {
        eObjectType_nwOaProperty,
        eObjectType_nwOaPropertyVec
    }
}
