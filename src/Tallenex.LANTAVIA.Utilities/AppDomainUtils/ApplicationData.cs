/*
 * Builds paths under the current user's roaming application data folder from a product folder and,
 * for most methods, a sub-product folder. Both folder names come from resource strings, each
 * passed through ConfigAppDomain.GetValue under a named key together with the resource value. The
 * path methods create any missing folders level by level. When the target file already exists,
 * they apply a FileExistsAction, either deleting the file or picking the first free name with a
 * number appended. The XML methods resolve a name through these path methods and hand the result
 * to Serializer, so saving deletes an earlier file first and loading returns null when no file is
 * there. A few helpers probe write access, or copy, rename or delete files.
 */
namespace Tallenex.LANTAVIA.Utilities.AppDomainUtils
{
    using System;
    using System.IO;
    using Tallenex.LANTAVIA.Utilities.SerializationUtils;

    public class ApplicationData
    {
        /// <summary>
        /// Chooses what the path methods do when the target file already exists. None returns the
        /// existing path, and Delete removes the file. AddIndex leaves the file and picks the first
        /// free name with a number before the extension. DeleteOrAddIndex tries File.Delete and
        /// picks an indexed name only if that throws. Example: with data.xml and data1.xml present,
        /// AddIndex gives data2.xml. GetFileNameInUserLocal acts only on Delete.
        /// </summary>
        public enum FileExistsAction
        {
            None,
            Delete,
            DeleteOrAddIndex,
            AddIndex
        }

        #region User application data folder
        /// <summary>
        /// true maps to Delete and false to None, so with false an existing file's path is returned
        /// untouched.
        /// </summary>
        public static string GetFileName(string FileName, bool DeleteIfExist)
        {
            return GetFileName(FileName, DeleteIfExist ? ApplicationData.FileExistsAction.Delete : ApplicationData.FileExistsAction.None);
        }
        /// <summary>
        /// Uses the same true/false mapping, but the file goes directly in the product folder,
        /// without the sub-product level.
        /// </summary>
        public static string GetFileNameInToolsFolder(string FileName, bool DeleteIfExist)
        {
            return GetFileNameInToolsFolder(FileName, DeleteIfExist ? ApplicationData.FileExistsAction.Delete : ApplicationData.FileExistsAction.None);
        }
        /// <summary>
        /// Builds ApplicationData\product\sub-product without creating anything. The sub-product
        /// name goes through two lookups, and the second takes the result of the first as its
        /// second argument, so the ApplicationData_SubProduct_HACK key is applied on top of
        /// ApplicationData_SubProduct. GetFileName resolves its folder the same way.
        /// </summary>
        public static string GetApplicationDataAndToolFolder()
        {
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string sSerializationPath = Tallenex.LANTAVIA.Utilities.Properties.Resources.ApplicationData_Product;
            string sSerializationExtensionPath = Tallenex.LANTAVIA.Utilities.Properties.Resources.ApplicationData_SubProduct;

            sSerializationPath = ConfigAppDomain.GetValue("ApplicationData_Product", sSerializationPath);
            sSerializationExtensionPath = ConfigAppDomain.GetValue("ApplicationData_SubProduct", sSerializationExtensionPath);
            sSerializationExtensionPath = ConfigAppDomain.GetValue("ApplicationData_SubProduct_HACK", sSerializationExtensionPath);


            string sSerializationPath1 = Path.Combine(sSerializationPath, sSerializationExtensionPath);

            return Path.Combine(appDataPath, sSerializationPath1);

        }

        /// <summary>
        /// Appends folderName to the product\sub-product folder; the folder is created only when
        /// createIfNotExist is true and it is missing.
        /// </summary>
        public static string GetFolderInApplicationDataAndToolFolder(string folderName, bool createIfNotExist = true)
        {
            string sSerializationPath1 = GetApplicationDataAndToolFolder();
            sSerializationPath1 = Path.Combine(sSerializationPath1, folderName);
            
            if(createIfNotExist && !InputOutputUtilities.DirectoryExists(sSerializationPath1))
            {
                InputOutputUtilities.CreateDirectory(sSerializationPath1);
            }

            return sSerializationPath1;

        }

        /// <summary>
        /// Unlike the overload without arguments, this one skips the sub-product level: the result
        /// is ApplicationData\product\toolName, and by default nothing is created.
        /// </summary>
        public static string GetApplicationDataAndToolFolder(string toolName, bool createIfNotExist = false)
        {
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string sSerializationPath = Tallenex.LANTAVIA.Utilities.Properties.Resources.ApplicationData_Product;
            string sSerializationExtensionPath = ConfigAppDomain.GetValue("ApplicationData_Product", sSerializationPath);

            string setupPath = toolName;

            string sSerializationPath1 = Path.Combine(sSerializationExtensionPath, setupPath);
            string sSerializationPath2 = Path.Combine(appDataPath, sSerializationPath1);
            
            if (createIfNotExist && !InputOutputUtilities.DirectoryExists(sSerializationPath2))
            {
                InputOutputUtilities.CreateDirectory(sSerializationPath2);
            }

            return sSerializationPath2;
        }

        /// <summary>
        /// Plain join with no configuration lookups and no folder creation, giving
        /// ApplicationData\t4rName\toolWithVersionName.
        /// </summary>
        public static string GetApplicationDataAndToolFolder(string t4rName, string toolWithVersionName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), t4rName, toolWithVersionName);
        }

        /// <summary>
        /// Returns only the product level, after its configuration lookup; the folder is not
        /// created.
        /// </summary>
        public static string GetApplicationData()
        {
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string sSerializationPath = Tallenex.LANTAVIA.Utilities.Properties.Resources.ApplicationData_Product;
            string sSerializationExtensionPath = ConfigAppDomain.GetValue("ApplicationData_Product", sSerializationPath);
            return Path.Combine(appDataPath, sSerializationExtensionPath);
        }

        /// <summary>
        /// Main resolver behind the XML load and save methods. FileName first goes through
        /// StringUtils.PrepareFileName. If the prepared name still holds a subfolder, as with
        /// Logs\run.xml, the result folder becomes ApplicationData\product\sub-product\Logs and the
        /// file name run.xml, so that subfolder is created too. An existing file is then handled by
        /// fileExistsAction before the path is returned.
        /// </summary>
        public static string GetFileName(string FileName, ApplicationData.FileExistsAction fileExistsAction)
        {
            FileName = StringUtils.PrepareFileName(FileName);
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string sSerializationPath = Tallenex.LANTAVIA.Utilities.Properties.Resources.ApplicationData_Product;
            string sSerializationExtensionPath = Tallenex.LANTAVIA.Utilities.Properties.Resources.ApplicationData_SubProduct;
            sSerializationPath = ConfigAppDomain.GetValue("ApplicationData_Product", sSerializationPath);
            sSerializationExtensionPath = ConfigAppDomain.GetValue("ApplicationData_SubProduct", sSerializationExtensionPath);
            sSerializationExtensionPath = ConfigAppDomain.GetValue("ApplicationData_SubProduct_HACK", sSerializationExtensionPath);

            string sSerializationPath1 = Path.Combine(sSerializationPath, sSerializationExtensionPath);
            string sSerializationPath2 = Path.Combine(sSerializationPath1, FileName);
            // Splitting the combined path again moves any folder part of FileName onto the folder
            // side and leaves just the file name.
            string sResultFileName = Path.GetFileName(sSerializationPath2);
            sSerializationPath1 = Path.GetDirectoryName(sSerializationPath2);
            string sResultFolder = Path.Combine(appDataPath, sSerializationPath1);
            if (Directory.Exists(sResultFolder) == false)
            {
                // Only the relative part is split on backslashes and walked from appDataPath,
                // creating each missing level in turn.
                string[] dirs = sSerializationPath1.Split('\\');
                string startDir = appDataPath;
                foreach (string dir in dirs)
                {
                    startDir = Path.Combine(startDir, dir);
                    if (Directory.Exists(startDir) == false)
                    {
                        Directory.CreateDirectory(startDir);
                    }
                }
            }
            string sBinaryName = sResultFolder + "\\" + sResultFileName;

            if (File.Exists(sBinaryName))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(sBinaryName);
                        break;
                    // File.Delete throws when the file can't be removed, for instance while
                    // another process holds it open. Only then is an indexed name chosen, and the
                    // old file stays.
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(sBinaryName);
                        }
                        catch (Exception)
                        {
                            int i = 1;
                            // The index starts at 1, so the plain name is never tried again, and
                            // the loop stops at the first name that doesn't exist. Only the name
                            // and extension of FileName are used, so the indexed file sits in
                            // sResultFolder even when FileName named a subfolder.
                            do
                            {
                                string newName = Path.GetFileNameWithoutExtension(FileName) + i.ToString() + Path.GetExtension(FileName);
                                sBinaryName = Path.Combine(sResultFolder, newName);
                                i++;
                            }
                            while (File.Exists(sBinaryName));
                        }

                        break;
                    // Keeps the existing file and always moves to an indexed name: with report.txt
                    // present this returns report1.txt if that is free.
                    case FileExistsAction.AddIndex:
                        {
                            int i = 1;
                            do
                            {
                                string newName = Path.GetFileNameWithoutExtension(FileName) + i.ToString() + Path.GetExtension(FileName);
                                sBinaryName = Path.Combine(sResultFolder, newName);
                                i++;
                            }
                            while (File.Exists(sBinaryName));
                        }
                            break;
                }
            }
            return sBinaryName;
        }

        /// <summary>
        /// Folder is relative to the local, non-roaming application data folder and may hold
        /// several levels separated by backslashes, each created if missing. Only Delete is acted
        /// on; any other action returns the existing file's path unchanged.
        /// </summary>
        public static string GetFileNameInUserLocal(string Folder, string FileName, ApplicationData.FileExistsAction fileExistsAction)
        {
            string localDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string folder = Path.Combine(localDataPath, Folder);
            if (Directory.Exists(folder) == false)
            {
                string[] dirs = Folder.Split('\\');
                string startDir = localDataPath;
                for (int i = 0; i <= dirs.Length - 1; i++)
                {
                    startDir = startDir + "\\" + dirs[i];
                    if (Directory.Exists(startDir) == false)
                    {
                        Directory.CreateDirectory(startDir);
                    }
                }
            }
            string fileName = Path.Combine(folder, FileName);

            if (File.Exists(fileName))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(fileName);
                        break;
                }
            }
            return fileName;
        }

        /// <summary>
        /// Folder is taken as a full path, and FileName is appended to it with a backslash.
        /// Subfolders named in FileName are created only when Folder itself is missing; the loop
        /// bound leaves out the last segment, which is the file name.
        /// </summary>
        public static string GetFileNameInFolder(string FileName, string Folder, ApplicationData.FileExistsAction fileExistsAction)
        {
            string folder = Folder;
            if (Directory.Exists(folder) == false)
            {
                // When Folder is missing, it is created with each subfolder segment of FileName
                // beneath it; the last segment is the file name itself.
                string[] dirs = FileName.Split('\\');
                string startDir = Folder;
                Directory.CreateDirectory(startDir);
                for (int i = 0; i < dirs.Length - 1; i++)
                {
                    startDir = startDir + "\\" + dirs[i];
                    if (Directory.Exists(startDir) == false)
                    {
                        Directory.CreateDirectory(startDir);
                    }
                }
            }
            string fileName = folder + "\\" + FileName;

            if (File.Exists(fileName))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(fileName);
                        break;
                    // Collision handling matches GetFullPath, with the index built from FileName's
                    // own name and extension and placed in folder.
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                            int i = 1;
                            do
                            {
                                string newName =
                                    Path.GetFileNameWithoutExtension(FileName) + i.ToString() +
                                    Path.GetExtension(FileName);
                                fileName = Path.Combine(folder, newName);
                                i++;
                            } while (File.Exists(fileName));
                        }

                        break;
                    case FileExistsAction.AddIndex:
                        {
                            int i = 1;
                            do
                            {
                                string newName =
                                    Path.GetFileNameWithoutExtension(FileName) + i.ToString() +
                                    Path.GetExtension(FileName);
                                fileName = Path.Combine(folder, newName);
                                i++;
                            } while (File.Exists(fileName));
                        }
                        break;
                }
            }
            return fileName;
        }

        /// <summary>
        /// Returns just the product folder name after its configuration lookup, not a full path.
        /// </summary>
        public static string GetToolNameFolderName()
        {
            string getNotVersionedFileName = Tallenex.LANTAVIA.Utilities.Properties.Resources.ApplicationData_Product;
            return ConfigAppDomain.GetValue("ApplicationData_Product", getNotVersionedFileName);
        }

       
        /// <summary>
        /// Folder is a full path and FolderName may hold several levels separated by backslashes,
        /// each created in turn if missing; the combined path is returned.
        /// </summary>
        public static string GetFolderNameInFolder(string FolderName, string Folder, ApplicationData.FileExistsAction fileExistsAction)
        {
            string folder = Path.Combine(Folder, FolderName);
            if (Directory.Exists(folder) == false)
            {
                string[] dirs = FolderName.Split('\\');
                string startDir = Folder;
                for (int i = 0; i <= dirs.Length - 1; i++)
                {
                    startDir = startDir + "\\" + dirs[i];
                    if (Directory.Exists(startDir) == false)
                    {
                        Directory.CreateDirectory(startDir);
                    }
                }
            }

            return folder;
        }       

        /// <summary>
        /// Puts the file directly in the product folder, with no sub-product level. FileName is not
        /// passed through PrepareFileName, and no folder it names is created; only the product
        /// folder levels are.
        /// </summary>
        public static string GetFileNameInToolsFolder(string FileName, ApplicationData.FileExistsAction fileExistsAction)
        {
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string sSerializationPath = Tallenex.LANTAVIA.Utilities.Properties.Resources.ApplicationData_Product;
            sSerializationPath = ConfigAppDomain.GetValue("ApplicationData_Product", sSerializationPath);
            string sResultFolder = Path.Combine(appDataPath, sSerializationPath);
            if (Directory.Exists(sResultFolder) == false)
            {
                string[] dirs = sSerializationPath.Split('\\');
                string startDir = appDataPath;
                for (int i = 0; i <= dirs.Length - 1; i++)
                {
                    startDir = startDir + "\\" + dirs[i];
                    if (Directory.Exists(startDir) == false)
                    {
                        Directory.CreateDirectory(startDir);
                    }
                }
            }
            string sBinaryName = sResultFolder + "\\" + FileName;

            if (File.Exists(sBinaryName))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(sBinaryName);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(sBinaryName);
                        }
                        catch (Exception)
                        {
                            int i = 1;
                            do
                            {
                                string newName = Path.GetFileNameWithoutExtension(FileName) + i.ToString() + Path.GetExtension(FileName);
                                sBinaryName = Path.Combine(sResultFolder, newName);
                                i++;
                            }
                            while (File.Exists(sBinaryName));
                        }

                        break;
                    case FileExistsAction.AddIndex:
                        {
                            int i = 1;
                            do
                            {
                                string newName = Path.GetFileNameWithoutExtension(FileName) + i.ToString() + Path.GetExtension(FileName);
                                sBinaryName = Path.Combine(sResultFolder, newName);
                                i++;
                            }
                            while (File.Exists(sBinaryName));
                        }
                            break;
                }
            }
            return sBinaryName;
        }
       
        /// <summary>
        /// Resolving with true deletes any earlier file of that name and creates the folders before
        /// Serializer writes the object.
        /// </summary>
        public static void SerializeXml(object oSerializationObject, string sFileName)
        {
            string LocalFileName = ApplicationData.GetFileName(sFileName, true);
            Serializer.SerializeXml(oSerializationObject, LocalFileName);
        }

        /// <summary>
        /// Product and sub-product folders come from the arguments, with no configuration lookup.
        /// Missing levels are created, and any earlier file is deleted through GetFullPath before
        /// writing.
        /// </summary>
        public static void SerializeXml(object oSerializationObject, string sFileName, string productFolder, string subProductFolder)
        {
            string folder = Path.Combine(productFolder, subProductFolder);
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string folder1 = Path.Combine(appDataPath, folder);
            if (Directory.Exists(folder1) == false)
            {
                string[] dirs = folder.Split('\\');
                string startDir = appDataPath;
                for (int i = 0; i <= dirs.Length - 1; i++)
                {
                    startDir = startDir + "\\" + dirs[i];
                    if (Directory.Exists(startDir) == false)
                    {
                        Directory.CreateDirectory(startDir);
                    }
                }
            }
            string file = ApplicationData.GetFullPath(folder1, sFileName, ApplicationData.FileExistsAction.Delete);
            Serializer.SerializeXml(oSerializationObject, file);
        }

        /// <summary>
        /// Resolving with true already deletes an existing file and creates missing folders; the
        /// resolved path is then passed to InputOutputUtilities.DeleteFile.
        /// </summary>
        public static void DeleteFile(string sFileName)
        {
            InputOutputUtilities.DeleteFile(ApplicationData.GetFileName(sFileName, true));
        }

        /// <summary>
        /// Returns null when the file is missing, though resolving the name still creates any
        /// missing folders. The fourth argument to Serializer.DeserializeXml is the flag that
        /// DeserializeXmlFromPath exposes as useCanDeserializeToCheck, here false.
        /// </summary>
        public static object DeserializeXml(Type oSerializationClass, string sFileName)
        {
            string LocalFileName = ApplicationData.GetFileName(sFileName, false);
            if (File.Exists(LocalFileName))
            {
                return Serializer.DeserializeXml(oSerializationClass, LocalFileName, false, false);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reads ApplicationData\productFolder\subProductFolder\sFileName without creating
        /// anything; returns null when the file isn't there.
        /// </summary>
        public static object DeserializeXml(Type oSerializationClass, string sFileName, string productFolder, string subProductFolder)
        {
            string folder = Path.Combine(productFolder, subProductFolder);
            string localFileName = ApplicationData.GetFullPath(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), folder), sFileName,
                ApplicationData.FileExistsAction.None);
            if (File.Exists(localFileName))
            {
                return Serializer.DeserializeXml(oSerializationClass, localFileName, false, false);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the same path as the overload above and returns it without checking that the file
        /// exists.
        /// </summary>
        public static string GetFilePath(string sFileName, string productFolder, string subProductFolder)
        {
            string folder = Path.Combine(productFolder, subProductFolder);
            string localFileName = ApplicationData.GetFullPath(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), folder), sFileName,
                ApplicationData.FileExistsAction.None);
            return localFileName;
        }

        /// <summary>
        /// Joins folder and FileName with a backslash and applies fileExistsAction. No folder is
        /// created, so callers that write must make sure folder exists first.
        /// </summary>
        public static string GetFullPath(string folder, string FileName, ApplicationData.FileExistsAction fileExistsAction)
        {
            string result = folder + "\\" + FileName;
            if (File.Exists(result))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(result);
                        break;
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(result);
                        }
                        catch (Exception)
                        {
                            int i = 1;
                            do
                            {
                                string newName = Path.GetFileNameWithoutExtension(FileName) + i.ToString() + Path.GetExtension(FileName);
                                result = Path.Combine(folder, newName);
                                i++;
                            }
                            while (File.Exists(result));
                        }

                        break;
                    case FileExistsAction.AddIndex:
                        {
                            int i = 1;
                            do
                            {
                                string newName = Path.GetFileNameWithoutExtension(FileName) + i.ToString() + Path.GetExtension(FileName);
                                result = Path.Combine(folder, newName);
                                i++;
                            }
                            while (File.Exists(result));
                        }
                        break;
                }
            }
            return result;
        }


        /// <summary>
        /// Probes the product\sub-product folder built from the resource strings alone, without the
        /// configuration overrides the path methods apply. If that folder is missing, the probe
        /// goes to the ApplicationData root instead. A test file is created, written and deleted,
        /// and any exception gives false.
        /// </summary>
        public static Boolean CheckWritePermissionsInApplicationDataFolder()
        {
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string sSerializationPath = Tallenex.LANTAVIA.Utilities.Properties.Resources.ApplicationData_Product;
            string sSerializationExtensionPath = Tallenex.LANTAVIA.Utilities.Properties.Resources.ApplicationData_SubProduct;
            string sSerializationPath1 = Path.Combine(sSerializationPath, sSerializationExtensionPath);
            string sResultFolder = Path.Combine(appDataPath, sSerializationPath1);
            string testPath = sResultFolder + "\\test_Permissions.txt";
            if (Directory.Exists(sResultFolder) == true)
            {
                try
                {
                    using (FileStream fs = new FileStream(testPath, FileMode.Create))
                    {
                        using (TextWriter SW = new StreamWriter(fs))
                        {
                            SW.WriteLine("some text");
                        }
                    }
                    File.Delete(testPath);
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                testPath = appDataPath + "\\test_Permissions.txt";
                
                try
                {
                    using (FileStream fs = new FileStream(testPath, FileMode.Create))
                    {
                        using (TextWriter SW = new StreamWriter(fs))
                        {
                            SW.WriteLine("sometext");
                        }
                    }
                    File.Delete(testPath);
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the same probe in a given folder, but a missing folder returns true without any
        /// test.
        /// </summary>
        public static Boolean CheckWritePermissionsInApplicationDataFolder(string folder)
        {
            string testPath = folder + "\\test_Permissions.txt";
            if (Directory.Exists(folder) == true)
            {
                try
                {
                    using (FileStream fs = new FileStream(testPath, FileMode.Create))
                    {
                        using (TextWriter SW = new StreamWriter(fs))
                        {
                            SW.WriteLine("some text");
                        }
                    }
                    File.Delete(testPath);
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion       

        /// <summary>
        /// Any exception while resolving or reading gives null, the same result as a missing file,
        /// so callers can't tell the two apart.
        /// </summary>
        public static object DeserializeXml(Type oSerializationClass, string sFileName, bool catchExceptions)
        {
            try
            {
                string LocalFileName = ApplicationData.GetFileName(sFileName, false);
                if (File.Exists(LocalFileName))
                {
                    return Serializer.DeserializeXml(oSerializationClass, LocalFileName, false, false);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// fullPath is used as given, with no folder resolution; returns null when no file is
        /// there.
        /// </summary>
        public static object DeserializeXmlFromPath(Type oSerializationClass, string fullPath, bool useCanDeserializeToCheck = false)
        {
            if (File.Exists(fullPath))
            {
                return Serializer.DeserializeXml(oSerializationClass, fullPath, false, useCanDeserializeToCheck);
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Resolves with None, so an existing file is left alone, though missing folders are still
        /// created.
        /// </summary>
        public static string GetFilePath(string sFileName)
        {
            string LocalFileName = ApplicationData.GetFileName(sFileName, false);
           
            return LocalFileName;
        }

        /// <summary>
        /// The copy overwrites a file already at the target only once it succeeds. Errors are
        /// swallowed, and a failed copy leaves both files in place.
        /// </summary>
        public static void RenameFile(string pathOld, string pathNew)
        {
            try
            {
                // Both names are resolved under the product\sub-product folder, and resolving with
                // false leaves an existing file at either path in place.
                string LocalFileName = ApplicationData.GetFileName(pathOld, false);
                string LocalFileNameNew = ApplicationData.GetFileName(pathNew, false);
                File.Copy(LocalFileName, LocalFileNameNew, true);
                // The old file is deleted only after the copy has succeeded, since a throwing
                // File.Copy jumps straight to the empty catch.
                File.Delete(LocalFileName);
            }
            catch (Exception) { }
        }

        public static void SerializeXmlWithPath(object oSerializationObject, string fullPath)
        {
            Serializer.SerializeXml(oSerializationObject, fullPath);
        }

        /// <summary>
        /// Plain join with no configuration lookup and no folder creation.
        /// </summary>
        public static string GetFolderPath(string productFolder, string subProductFolder)
        {
            string folder = Path.Combine(productFolder, subProductFolder);
            string folder1 = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), folder);
            return folder1;
        }

        public static void DeleteFileByFullPath(string fullPath)
        {
            try
            {
                File.Delete(fullPath);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// destinationFileName is resolved with Delete, so a file of that name is removed before
        /// copying. Returns the new full path on success, or an empty string if the copy throws.
        /// </summary>
        public static string CopyFile2IsolatedStorage(string sourceFullFileName, string destinationFileName)
        {
            string interfaceName = ApplicationData.GetFileName(destinationFileName, true);
            try
            {
                File.Copy(sourceFullFileName, interfaceName);
                return interfaceName;
            }
            catch { }
            return string.Empty;
        }
    }

}
