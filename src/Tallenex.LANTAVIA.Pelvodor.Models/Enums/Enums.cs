/*
 * Lists how a property value is assigned and which sources it can come from.
 */
namespace Tallenex.LANTAVIA.Pelvodor.Models.Enums
{
    public enum PropertyAssignmentType
    {
        AutoFillValue,
        CopyValue
    }

    public enum PropertySourceType
    {
        Dummy,
        FreeText,
        Parameter,
        HostParameter,
        CustomProvider,
        LantaviaTable
    }
}
