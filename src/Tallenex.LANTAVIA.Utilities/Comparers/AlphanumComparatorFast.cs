/*
 * Orders values by their text in natural order, so "file2" comes before "file10". Each string is
 * cut into runs of digits or non-digits, with a minus sign kept in front of a digit run that
 * follows it. Two runs that both start as numbers compare as int, then as double, and otherwise as
 * text. TreeNode values are compared by their Text and other values by ToString. The constructor
 * flag makes numeric runs compare by absolute value, and any exception ends the comparison with
 * -1.
 */
namespace Tallenex.LANTAVIA.Utilities.Comparers
{
    using System;
    using SystemMath = System.Math;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    public class AlphanumComparatorFast<T>: IComparer<T>
    {
        /// <summary>
        /// When true, numeric runs compare by absolute value, so "-5" and "5" tie.
        /// </summary>
        private bool _digitsAreAlwaysPositive;
        
        public AlphanumComparatorFast(bool considerAllDigitsAsPositive = false)
        {
            _digitsAreAlwaysPositive = considerAllDigitsAsPositive;
        }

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
                // Once every run of the shorter string has tied, the result is the difference of
                // the full lengths: "a1" against "a1b" gives 2 - 3 = -1.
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
                        // A run keeps going while the next character is of the same kind as its
                        // first and isn't '-', or, when the run starts with '-', while digits
                        // follow. So "v-12b" splits into "v", "-12" and "b", and "--" gives two
                        // runs of one '-' each.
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
                    // A run counts as a number when it starts with a digit, or with '-' followed
                    // by a digit. Example: "v-2" against "v-10" ties on "v", then -2 is greater
                    // than -10, so "v-2" sorts after. With the constructor flag, 2 is less than 10
                    // and it sorts first.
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
                                if (_digitsAreAlwaysPositive)
                                {
                                    int1 = SystemMath.Abs(int1);
                                    int2 = SystemMath.Abs(int2);
                                }
                                result = int1.CompareTo(int2);
                            }
                            else if (Double.TryParse(str1, out double1) && Double.TryParse(str2, out double2))
                            {
                                if (_digitsAreAlwaysPositive)
                                {
                                    double1 = SystemMath.Abs(double1);
                                    double2 = SystemMath.Abs(double2);
                                }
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
                        // Text runs use String.CompareTo, which compares by the current culture
                        // and is case-sensitive.
                        result = str1.CompareTo(str2);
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
