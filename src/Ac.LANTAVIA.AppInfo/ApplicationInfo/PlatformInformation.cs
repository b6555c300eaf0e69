/*
 * Shares mutable static fields selecting the host platform and application, reassignable from
 * anywhere.
 */
namespace Tallenex.LANTAVIA.AppInfo.ApplicationInfo
{
    public class PlatformInformation
    {
        public static CurrentPlatform Platform = CurrentPlatform.Revit;

        public static CurrentApplication App = CurrentApplication.LANTAVIA;
    }
}
