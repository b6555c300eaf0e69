using System;
using System.IO;

namespace Tallenex.LANTAVIA.Utilities.SerializationUtils
{
    /// <summary>
    /// Static helpers around System.IO that swallow every exception, so callers get null, false, an
    /// empty string or silence instead of a throw.
    /// </summary>
    public class InputOutputUtilities
    {
        /// <summary>
        /// Returns null if it has any exception
        /// </summary>
        public static string[] GetFilesFiltered(string path, string filter, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            // Stays null when the search throws, for example on a missing folder or a denied path,
            // so callers must check for null rather than an empty array.
            string[] files = null;
            try
            {
                files = Directory.GetFiles(path, filter, searchOption);
            }
            catch
            {
            }
            return files;
        }

        /// <summary>
        /// A failed delete is ignored; the file may still exist afterwards.
        /// </summary>
        public static void DeleteFile(string fullFileName)
        {
            try
            {
                File.Delete(fullFileName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true also when the folder already existed, since Directory.CreateDirectory does
        /// not fail in that case.
        /// </summary>
        public static bool CreateDirectory(string fullpath)
        {
            try
            {
                Directory.CreateDirectory(fullpath);
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Returns empty string if it has any exception
        /// </summary>
        public static  string GetFileDirectoryPath(string filePath)
        {
            try
            {
                // Only an existing file yields its folder; a path to a folder or to a file not yet
                // created gives an empty string.
                if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
                {
                    return Path.GetDirectoryName(filePath);
                }
            }
            catch
            {
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns empty string if it file is empty or it has any exception
        /// </summary>
        public static string GetFileName(string file)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(file))
                {
                    return Path.GetFileName(file);
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns empty string if it file is empty or it has any exception
        /// </summary>
        public static string GetFileNameWithoutExtension(string file)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(file))
                {
                    return Path.GetFileNameWithoutExtension(file); 
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Ignores any exception
        /// </summary>
        public static void CopyDirectoryAndSubDirectories(string sourceDirectory, string destDirectory, bool overwriteFiles = true, string copyFilesFilter = "*.*")
        {
            // Every folder, the destination itself first, is created before any file is copied,
            // so each File.Copy target folder is in place.
            try
            {
                Directory.CreateDirectory(destDirectory);
                //Now Create all of the directories
                foreach (string dirPath in Directory.GetDirectories(sourceDirectory, "*", SearchOption.AllDirectories))
                {
                    try
                    {
                        // Only the leading source path is swapped for the destination.
                        Directory.CreateDirectory(destDirectory + dirPath.Substring(sourceDirectory.Length));
                    }
                    catch
                    {
                    }

                }
                //Copy all the files
                foreach (string newPath in Directory.GetFiles(sourceDirectory, copyFilesFilter, SearchOption.AllDirectories))
                {
                    // Each file is copied on its own, so one locked or existing file (with
                    // overwriteFiles false) skips only that file.
                    try
                    {
                        File.Copy(newPath, destDirectory + newPath.Substring(sourceDirectory.Length), overwriteFiles);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        public static void RenameDirectory(string currentDirectory, string newDirectory)
        {
            try
            {   
                // A missing source does nothing; an existing target makes Directory.Move throw,
                // which is swallowed, so the rename silently does not happen.
                if (DirectoryExists(currentDirectory))
                {
                    Directory.Move(currentDirectory, newDirectory);
                }
            }
            catch
            {
            }

        }

        public static void DeleteDirectory(string currentDirectory)
        {
            try
            {   
                if (Directory.Exists(currentDirectory))
                {
                    // Recursive delete; a locked file can leave the folder partly deleted with no
                    // error reported.
                    Directory.Delete(currentDirectory, true);
                }
            }
            catch
            {
            }
        }
       
        public static bool FileExists(string filePath)
        {
            bool exists = false;
            try
            {
                if (!string.IsNullOrWhiteSpace(filePath))
                {
                    exists = File.Exists(filePath);
                    if (!exists)
                    {
                        // Names holding HTML entities such as "&amp;" are tried again in decoded
                        // form, so a name stored encoded still finds its file.
                        if (filePath.Contains("&"))
                        {
                            exists = File.Exists(StringUtils.DecodeString(filePath));
                        }
                    }
                }
            }
            catch
            {
            }
            return exists;
        }

        public static bool DirectoryExists(string dir)
        {
            bool exists = false;
            try
            {
                if (!string.IsNullOrWhiteSpace(dir))
                {
                    exists = Directory.Exists(dir);
                }
            }
            catch
            {
            }
            return exists;
        }
    }
}
