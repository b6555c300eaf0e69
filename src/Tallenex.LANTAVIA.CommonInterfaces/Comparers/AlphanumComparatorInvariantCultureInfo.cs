/*
 * Sorts values by their display text in natural alphanumeric order, so digit runs compare as
 * numbers and letter runs compare case-insensitively. A TreeNode supplies its Text and any other
 * value its ToString(). If both texts parse whole as doubles, they are compared numerically.
 * Otherwise both texts are cut in step into chunks, and the first unequal pair of chunks decides.
 * Any exception gives -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Tallenex.LANTAVIA.CommonInterfaces.Comparers
{
    public class AlphanumComparatorInvariantCultureInfo<T> : IComparer<T>
    {
        public int Compare(T x, T y)
        {
            try
            {
                string sx1 = null;
                string sy1 = null;

                if (x != null && !(x is System.Windows.Forms.TreeNode))
                    sx1 = x.ToString();
                else if(x is System.Windows.Forms.TreeNode)
                    sx1 = (x as System.Windows.Forms.TreeNode).Text;

                // A null sorts before everything else, and ties only with another null.
                if (sx1 == null) return y == null ? 0 : -1;

                if (y != null && !(y is System.Windows.Forms.TreeNode))
                    sy1 = y.ToString();
                else if (y is System.Windows.Forms.TreeNode)
                    sy1 = (y as System.Windows.Forms.TreeNode).Text;

                if (sy1 == null) return 1;

                double doubleresult1;
                double doubleresult2;
                // The whole-text check uses current-culture parsing, so "2.5" against "10" returns
                // -1 here before any chunking.
                if (Double.TryParse(sx1, out doubleresult1) && Double.TryParse(sy1, out doubleresult2))
                {
                    if (doubleresult1 > doubleresult2)
                        return 1;
                    if (doubleresult1 < doubleresult2)
                        return -1;
                    return 0;
                }

                int len1 = sx1.Length;
                int len2 = sy1.Length;
                int marker1 = 0;
                int marker2 = 0;

                // Walks both strings chunk by chunk and stops when either string runs out. For
                // example, "file2" against "file10" gives the chunks "file" and "file", which tie,
                // then "2" and "10", where 2 < 10 returns -1.
                while (marker1 < len1 && marker2 < len2)
                {
                    char ch1 = sx1[marker1];
                    char ch2 = sy1[marker2];

                    // Each chunk buffer is as long as its whole string, so any chunk fits.
                    char[] space1 = new char[len1];
                    int loc1 = 0;
                    char[] space2 = new char[len2];
                    int loc2 = 0;

                    // The chunk grows while the next char has the same digit-ness as the chunk's
                    // first char and neither of them is '-', or while a chunk that began with '-'
                    // meets a digit. A '-' therefore ends a plain chunk and starts a new one, so
                    // "ab-3" splits into "ab" and "-3".
                    do
                    {
                        space1[loc1++] = ch1;
                        marker1++;

                        if (marker1 >= len1)
                            break;
                        
                        ch1 = sx1[marker1];

                        if (char.IsDigit(ch1) == char.IsDigit(space1[0]) && space1[0] != '-')
                            if (ch1 != '-')
                                continue;

                        if (space1[0] == '-' && char.IsDigit(ch1))
                            continue;

                        break;

                    } while (true);

                    do
                    {
                        space2[loc2++] = ch2;
                        marker2++;

                        if (marker2 >= len2)
                            break;

                        ch2 = sy1[marker2];

                        if (char.IsDigit(ch2) == char.IsDigit(space2[0]) && space2[0] != '-')
                            if (ch2 != '-')
                                continue;

                        if (space2[0] == '-' && char.IsDigit(ch2))
                            continue;

                        break;

                    } while (true);

                    string str1 = new string(space1);
                    string str2 = new string(space2);

                    int result;

                    // The numeric path runs only when both chunks start with a digit, or with '-'
                    // followed by a digit.
                    if ((char.IsDigit(space1[0]) ||
                        (space1[0] == '-' && space1.Length > 1 && char.IsDigit(space1[1]))) &&
                        (char.IsDigit(space2[0]) ||
                        (space2[0] == '-' && space2.Length > 1 && char.IsDigit(space2[1]))))
                    {
                        try
                        {
                            int thisNumericChunk = 0;
                            int thatNumericChunk = 0;
                            double number1 = 0;
                            double number2 = 0;

                            // Int32 is tried first. A chunk too big for Int32, such as
                            // "123456789012", falls back to double, and if that also fails, to
                            // culture-sensitive string comparison.
                            if (Int32.TryParse(str1, out thisNumericChunk) && Int32.TryParse(str2, out thatNumericChunk))
                            {
                                result = thisNumericChunk.CompareTo(thatNumericChunk);
                            }
                            else
                            {
                                if (Double.TryParse(str1, out number1) && Double.TryParse(str2, out number2))
                                {
                                    result = number1.CompareTo(number2);
                                }
                                else
                                {
                                    result = str1.CompareTo(str2);
                                }
                            }
                        }
                        catch
                        {
                            result = str1.CompareTo(str2);
                        }
                    }
                    else
                    {
                        // Text chunks compare case-insensitively under the invariant culture, so
                        // "File" and "file" tie.
                        result = String.Compare(str1, str2, true, CultureInfo.InvariantCulture);
                    }

                    // The first differing chunk decides; on a tie both markers move on to the next
                    // chunk.
                    if (result != 0)
                        return result;
                }

                // Returns the length difference, so when every compared chunk tied, the shorter
                // text sorts first.
                return len1 - len2;
            }
            catch { }

            // Reached only after an exception in the comparison, and the result is -1 whatever the
            // operands.
            return -1;
        }
    }
}
