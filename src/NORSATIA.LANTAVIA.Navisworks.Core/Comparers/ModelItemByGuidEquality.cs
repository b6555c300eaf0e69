/*
 * Compares model items only by InstanceGuid; two nulls are equal, and a null never equals a
 * non-null item.
 */
using Autodesk.Navisworks.Api;
using System.Collections.Generic;

namespace NORSATIA.LANTAVIA.Navisworks.Core.Comparers
{
    public class ModelItemByGuidEquality : IEqualityComparer<ModelItem>
    {
        public bool Equals(ModelItem x, ModelItem y) => x?.InstanceGuid == y?.InstanceGuid;
        public int GetHashCode(ModelItem obj) => obj.InstanceGuid.GetHashCode();
    }
}
