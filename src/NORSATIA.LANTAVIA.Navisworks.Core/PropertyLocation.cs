/*
 * Property source: the item itself or its parent; Unknown is the default.
 */
namespace NORSATIA.LANTAVIA.Navisworks.Core
{
    public enum PropertyLocation
    {
        Unknown,
        Element,
        Parent

    }
}
