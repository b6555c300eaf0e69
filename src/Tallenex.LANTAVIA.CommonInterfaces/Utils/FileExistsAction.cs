/*
 * Lists the choices a caller can pass for treating a target file that already exists.
 */
namespace Tallenex.LANTAVIA.CommonInterfaces.Utils
{
    public enum FileExistsAction
    {
        None,
        Delete,
        DeleteOrAddIndex,
        AddIndex
    }
}
