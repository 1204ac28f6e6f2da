/*
 * String extensions that append "(2)" or increment an existing trailing "(n)" counter, cutting the
 * text before the counter when the result would exceed a length limit.
 */
using System;

namespace Dalbetec.Common
{
    public static class StringEx
    {
        #region Numbered
        /// <summary>
        /// Sorszámozza az adott szöveget a maximum hosszúság figyelembevételével.
        /// </summary>
        /// <param name="str">Szöveg</param>
        /// <param name="maxLength">Maximum hosszúság</param>
        /// <returns>Sorszámozott szöveg</returns>
        public static string Numbered(this string str, int maxLength)
        {
            if (maxLength < 3)
                throw new ArgumentException("maxLength can not be less than 3");

            if (str == string.Empty)
                return "(2)";

            int start = str.LastIndexOf('(');
            int end = str.LastIndexOf(')');
            uint num = 0;
            // Only a parenthesised unsigned number that ends the string counts; "x(abc)" fails
            // TryParse and falls through to become "x(abc)(2)".
            if (start != -1 && end == str.Length - 1
                && uint.TryParse(str.Substring(start + 1, str.Length - 2 - start), out num))
            {
                // numLen estimates the width of "(n+1)": for "File(9)", num 9 gives round(log10
                // 10) + 3 = 4, so with maxLength 7 the text is cut at 3 to give "Fil(10)", and
                // with 10 it stays "File(10)".
                int numLen = Convert.ToInt32(Math.Log10(num + 1)) + 3;
                if (start + numLen > maxLength)
                    start = maxLength - numLen;

                return string.Format("{0}({1})", str.Substring(0, start), num + 1);
            }

            // For example, "abc" with maxLength 5 becomes "ab(2)".
            if (str.Length + 3 > maxLength)
                return str.Substring(0, maxLength - 3) + "(2)";

            return str + "(2)";
        }

        /// <summary>
        /// Sorszámozza az adott szöveget
        /// </summary>
        /// <param name="str">Szöveg</param>
        /// <returns>Sorszámozott szöveg</returns>
        public static string Numbered(this string str)
        {
            if (str == null)
                return null;

            // Three extra characters mean an unnumbered string is never truncated.
            return Numbered(str, str.Length + 3);
        }
        #endregion
    }
}
