/*
 * Builds paths to files under the user's roaming application data folder and prepares them for
 * writing. GetApplicationDataAndToolFolder nests three segments below ApplicationData: the value
 * of VendorInfoManager.GetAppNamePelvodor, then PlatformInformation.Platform and
 * PlatformInformation.App as text. GetFileFullPath strips angle brackets from the name and creates
 * that folder when missing. If a file with that name already exists, it deletes the file or picks
 * a free indexed name, depending on the requested FileExistsAction. Any exception along the way
 * yields an empty string instead of a path.
 */
using Tallenex.LANTAVIA.AppInfo.ApplicationInfo;
using Tallenex.LANTAVIA.Utilities;
using Tallenex.LANTAVIA.Utilities.SerializationUtils;
using System;
using System.IO;

namespace Tallenex.LANTAVIA.CommonInterfaces.Utils
{
    /// <summary>
    /// Some common methods for Applocation data folder
    /// </summary>
    public static class ApplicationDataUtils
    {
        /// <summary>
        /// Gets ApplicationData folder + vendor folder + Platform Name + Application Name ie.. WF or QT.
        /// </summary>
        /// <returns></returns>
        public static string GetApplicationDataAndToolFolder()
        {
            // The nested Path.Combine calls give ApplicationData, vendor, platform and app in that
            // order; the folder is not created here, GetFileFullPath does that.
            return Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), VendorInfoManager.GetAppNamePelvodor()),
                                             PlatformInformation.Platform.ToString()),
                                             PlatformInformation.App.ToString());
        }

        /// <summary>
        /// Gets full path to the file in folder ApplicationData with vendor/Platform/AppName path
        /// </summary>
        /// <param name="fileName">Name of the file</param>
        /// <param name="fileExistsAction">What to do in case the file already exists</param>
        /// <returns></returns>
        public static string GetFileFullPath(string fileName, FileExistsAction fileExistsAction)
        {
            try
            {
                // The cleaned name is used both for the first path and for the indexed names built
                // below.
                fileName = FileNameUtils.PrepareFileName(fileName);
                string appDataFileFullPath = ApplicationDataUtils.GetApplicationDataAndToolFolder();
                if (!Directory.Exists(appDataFileFullPath))
                    Directory.CreateDirectory(appDataFileFullPath);

                var result = Path.Combine(appDataFileFullPath, fileName);
                if (File.Exists(result))
                {
                    // Any action value not handled by the three cases below leaves result pointing
                    // at the existing file.
                    switch (fileExistsAction)
                    {
                        case FileExistsAction.Delete:

                            InputOutputUtilities.DeleteFile(result);
                            break;

                        case FileExistsAction.DeleteOrAddIndex:

                            // The fallback to an indexed name runs only when deletion throws; a
                            // successful delete keeps the original path.
                            try
                            {
                                File.Delete(result);
                            }
                            catch (Exception)
                            {
                                int i = 1;
                                do
                                {
                                    // The index goes between base name and extension and counts up
                                    // from 1 until no file has that name: with "log.xml" and
                                    // "log1.xml" present the result is "log2.xml".
                                    string newFile = Path.GetFileNameWithoutExtension(fileName) + i.ToString() + Path.GetExtension(fileName);
                                    result = Path.Combine(appDataFileFullPath, newFile);
                                    i++;
                                }
                                while (File.Exists(result));

                            }
                            break;

                        case FileExistsAction.AddIndex:

                            // Same indexing as above, but without first trying to delete the
                            // existing file.
                            int index = 1;
                            do
                            {
                                string newFile = Path.GetFileNameWithoutExtension(fileName) + index.ToString() + Path.GetExtension(fileName);
                                result = Path.Combine(appDataFileFullPath, newFile);
                                index++;
                            }
                            while (File.Exists(result));
                            break;
                    }
                }
                return result;
            }
            catch
            {
            }
            // Reached only through the empty catch, so callers must treat an empty string as
            // failure.
            return string.Empty;
        }
    }
}
