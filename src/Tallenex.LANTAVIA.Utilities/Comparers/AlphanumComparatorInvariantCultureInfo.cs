/*
 * Orders values by their text in the same natural order as AlphanumComparatorFast, with the same
 * run splitting and numeric run comparison but without the absolute-value option. When both whole
 * strings parse as double, they are compared as numbers straight away. Non-numeric runs compare
 * case-insensitively under the invariant culture. TreeNode values use their Text, a null sorts
 * first, and any exception gives -1.
 */
namespace Tallenex.LANTAVIA.Utilities.Comparers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Forms;


    public class AlphanumComparatorInvariantCultureInfo<T> : IComparer<T>
    {
        public int Compare(T x, T y)
        {
            try
            {
                String s1 = null;
                String s2 = null;
                if (x != null && !(x is TreeNode))
                {
                    s1 = x.ToString();
                }
                else if (x is TreeNode)
                {
                    s1 = (x as TreeNode).Text;
                }

                // A null sorts before everything else, and ties only with another null.
                if (s1 == null)
                {
                    return y == null ? 0 : -1;
                }
                if (y != null && !(y is TreeNode))
                {
                    s2 = y.ToString();
                }
                else if (y is TreeNode)
                {
                    s2 = (y as TreeNode).Text;
                }

                // A non-null x sorts after a null y.
                if (s2 == null)
                {
                    return 1;
                }

                double x1 = 0;
                double x2 = 0;

                // The whole-string check runs before any splitting, so "1e3" against "999"
                // compares 1000 with 999 rather than 1 with 999 run by run. Double.TryParse
                // without a culture argument uses the current culture.
                if (Double.TryParse(s1, out x1) && Double.TryParse(s2, out x2))
                {
                    if (x1 > x2)
                    {
                        return 1;
                    }
                    else if (x1 < x2)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }

                // Once every run of the shorter string has tied, the difference of the full
                // lengths decides, so "b2" sorts before "b2x".
                int len1 = s1.Length;
                int len2 = s2.Length;
                int marker1 = 0;
                int marker2 = 0;

                // Walk through two the strings with two markers.
                while (marker1 < len1 && marker2 < len2)
                {
                    char ch1 = s1[marker1];
                    char ch2 = s2[marker2];
                    // Some buffers we can build up characters in for each chunk.
                    char[] space1 = new char[len1];
                    int loc1 = 0;
                    char[] space2 = new char[len2];
                    int loc2 = 0;
                    // Walk through all following characters that are digits or characters in BOTH strings starting at the appropriate marker.

                    // Collect character of the same types(digit or nondigit) to a single chunk.
                    do
                    {
                        // A run continues while characters match the kind of its first one and
                        // aren't '-', or, after a leading '-', while digits follow, so "x-7y"
                        // splits into "x", "-7" and "y".
                        space1[loc1++] = ch1;
                        marker1++;

                        if (marker1 >= len1)
                        {
                            break;
                        }
                        ch1 = s1[marker1];
                    } while (char.IsDigit(ch1) == char.IsDigit(space1[0]) && space1[0] != '-' ? ch1 != '-' : space1[0] == '-' && char.IsDigit(ch1));

                    do
                    {
                        space2[loc2++] = ch2;
                        marker2++;
                        if (marker2 >= len2)
                        {
                            break;
                        }
                        ch2 = s2[marker2];
                    } while (char.IsDigit(ch2) == char.IsDigit(space2[0]) && space2[0] != '-' ? ch2 != '-' : space2[0] == '-' && char.IsDigit(ch2));

                    // Convert the chunks to strings.
                    string str1 = new string(space1);
                    string str2 = new string(space2);

                    // If we have collected numbers, compare them numerically. Otherwise, compare them as strings.
                    int result;
                    // Numeric runs try int, then double, and fall back to String.CompareTo, which
                    // stays case-sensitive, unlike the text branch below.
                    if (((char.IsDigit(space1[0]) || ((space1[0] == '-') && (space1.Length > 1) && (char.IsDigit(space1[1]))))) && ((char.IsDigit(space2[0]) || ((space2[0] == '-') && (space2.Length > 1) && (char.IsDigit(space2[1]))))))
                    {
                        try
                        {
                            int int1 = 0;
                            int int2 = 0;
                            double double1 = 0;
                            double double2 = 0;
                            if (Int32.TryParse(str1, out int1) && Int32.TryParse(str2, out int2))
                            {
                                result = int1.CompareTo(int2);
                            }
                            else if (Double.TryParse(str1, out double1) && Double.TryParse(str2, out double2))
                            {
                                result = double1.CompareTo(double2);
                            }
                            else
                            {
                                result = str1.CompareTo(str2);
                            }
                        }
                        catch
                        {
                            result = str1.CompareTo(str2); 
                        }
                    }
                    else
                    {
                        // Case is ignored here, so "Item2" against "item10" ties on the text run
                        // and is decided by 2 < 10.
                        result = string.Compare(str1, str2, true, CultureInfo.InvariantCulture);
                    }

                    // If they differ, we are done.
                    if (result != 0)
                    {
                        return result;
                    }
                }

                // If there are any characters left, they make the strings unequal.
                return len1 - len2;
            }
            catch
            {
            }
            // Any exception, such as one thrown by ToString, is reported as x sorting first.
            return -1;
        }
    }
}
