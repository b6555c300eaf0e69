/*
 * String helpers: remove angle brackets from file names, turn positive numbers into
 * spreadsheet-style column letters, and HTML-decode text.
 */
using System;
using System.Web;

namespace Tallenex.LANTAVIA.Utilities.SerializationUtils
{
    public class StringUtils
    {
        #region ToLetter & NumberToLetterLower

        public static string PrepareFileName(string fileName)
        {
            return fileName.Replace("<", "").Replace(">", "");
        }

        public static string NumberToLetterLower(int number)
        {
            if (number == 0)
            {
                return "";
            }
            else
            {
                // This is bijective base 26, where 0 gives "". Tracing 28: (27)/26 = 1 gives "a",
                // then 27 % 26 = 1 gives 'b', so the result is "ab"; likewise 26 gives "z".
                return NumberToLetterLower((number - 1) / 26) + (char)(97 + (number - 1) % 26);
            }
        }

        public static string NumberToLetter(int number)
        {
            if (number == 0)
            {
                return "";
            }
            else
            {
                // Same scheme in upper case. Tracing 702: 701/26 = 26 gives "Z", then 701 % 26 =
                // 25 gives 'Z', so the result is "ZZ".
                return NumberToLetter((number - 1) / 26) + (char)(65 + (number - 1) % 26);
            }
        }
        #endregion

        /// <summary>
        /// If s is null or white space, then no decoding applied. It returns s.
        /// </summary>
        public static string DecodeString(string s)
        {
            if (!string.IsNullOrWhiteSpace(s))
            {
                // For example, "a &amp; b" becomes "a & b".
                s = HttpUtility.HtmlDecode(s);
            }
            return s;
        }

    }
}
