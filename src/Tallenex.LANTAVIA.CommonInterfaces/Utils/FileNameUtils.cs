using Tallenex.LANTAVIA.Mui;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Windows;


namespace Tallenex.LANTAVIA.CommonInterfaces.Utils
{
    public static class FileNameUtils
    {
        /// <summary>
        /// Check whether name of the file does not contain invalid character
        /// </summary>
        /// <param name="fileName">Full path to file</param>
        /// <param name="showDialog">Indicator whether we want to show dialog window in case of error</param>
        /// <returns>true in case name of the file does not conatin invalid charcteres</returns>
        public static bool IsFileNameValid(string fileName, bool showDialog = true)
        {
            bool result = IsValidFileName(fileName);
            // Non-short-circuit &; the dialog lists every invalid character separated by commas.
            if (!result & showDialog)
                System.Windows.MessageBox.Show(string.Format(Mui.Localization.GetString("globalMessageFileNameIsNotValid")
                                                                                    , Path.GetInvalidFileNameChars().Aggregate("", (x, y) => x + ", " + y)));
            return result;
        }

        /// <summary>
        /// Check whether string contain only file name valid characters
        /// </summary>
        /// <param name="fileName">String to check</param>
        /// <returns>true in case file name does not contain failed characters</returns>
        private static bool IsValidFileName(string fileName)
        {
            // Null or empty counts as invalid; separators are among the invalid characters, so a
            // full path fails.
            return !string.IsNullOrEmpty(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Removes invalid characters left '<' and '>' from a file name.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string PrepareFileName(string fileName)
        {
            // Throws on null; other invalid characters are left in place.
            string file = fileName.Replace("<", "").Replace(">", "");
            return file;
        }

        /// <summary>
        /// Shows dialog with info about invalid files
        /// </summary>
        /// <param name="invalidFileNames">Invalid files descriptions</param>
        public static void ShowInvalidFilesMessage(List<string> invalidFileNames)
        {
            // Expects at least one entry; an empty list makes invalidFileNames[0] throw.
            MessageBox.Show(string.Format(Mui.Localization.GetString("globalMessageFileNamesAreInvalid")
                                          , invalidFileNames.Skip(1).Aggregate("\"" + invalidFileNames[0] + "\"",
                                                                                (x,y)=> x + ", \"" + y + "\""),
                                          Path.GetInvalidFileNameChars().Aggregate("", (x, y) => x + ", " + y)));
        }

        /// <summary>
        /// Remove invalid file name characters
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string FixFileNameValid(string fileName)
        {
            try
            {
                string result = "";
                // Each invalid character becomes "_", so length is kept, e.g. "a:b" becomes "a_b".
                foreach (var c in fileName)
                {
                    if (Path.GetInvalidFileNameChars().Any(x=>x==c))
                        result += "_";
                    else
                        result += c;
                }
                return result;
            }
            catch
            {
            }
            // Reached only when the loop throws, i.e. on null, which is returned unchanged.
            return fileName;
        }
    }
}
