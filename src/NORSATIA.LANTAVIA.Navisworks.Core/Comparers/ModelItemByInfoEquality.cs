/*
 * Model items match when InstanceGuid, class name, class display name and display name all agree;
 * the hash is taken from those four values joined into one string.
 */
using Autodesk.Navisworks.Api;
using System.Collections.Generic;

namespace NORSATIA.LANTAVIA.Navisworks.Core.Comparers
{
    public class ModelItemByInfoEquality : IEqualityComparer<ModelItem>
    {
        public bool Equals(ModelItem x, ModelItem y) => x?.InstanceGuid == y?.InstanceGuid && x?.ClassName == y?.ClassName && x?.ClassDisplayName == y?.ClassDisplayName && x?.DisplayName == y?.DisplayName;
        public int GetHashCode(ModelItem obj) => (obj.InstanceGuid.ToString() + obj.ClassName + obj.ClassDisplayName + obj.DisplayName).GetHashCode();
    }
}
