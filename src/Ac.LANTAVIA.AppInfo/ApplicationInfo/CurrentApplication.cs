using System;

namespace Tallenex.LANTAVIA.AppInfo.ApplicationInfo
{
    /// <summary>
    /// Enum to choose between LANTAVIA and PELVODOR SYNC
    /// </summary>
    public enum CurrentApplication
    {
        /// <summary>
        /// First member, so also the zero default; PlatformInformation.App starts here.
        /// </summary>
        LANTAVIA,
        SYNC
    }

}
