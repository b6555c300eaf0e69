/*
 * Property DTOs match when their GUID keys match, meaning the same tab, property name and
 * location.
 */
using System.Collections.Generic;

namespace NORSATIA.LANTAVIA.Navisworks.Core.Comparers
{
    public class PropertyDtoEqualityComparer : IEqualityComparer<PropertyDto>
    {
        public bool Equals(PropertyDto x, PropertyDto y) => x?.GUID == y?.GUID;

        public int GetHashCode(PropertyDto obj) => obj.GUID.GetHashCode();
    }
}
