using System;

namespace Tallenex.LANTAVIA.AppInfo.ApplicationInfo
{
    /// <summary>
    /// Enum to choose between Revit and Navisworks
    /// </summary>
    public enum CurrentPlatform
    {
        /// <summary>
        /// First member, so also the zero default; PlatformInformation.Platform starts here.
        /// </summary>
        Revit,
        Navisworks
    }


}
