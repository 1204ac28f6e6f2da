/*
 * Converts one character to its digit value in a base: below base 11 only 0 to 9 count, and from
 * 11 up letters of either case are added. For example, 'c' in base 16 gives 2 + 10 = 12.
 */
using System;

namespace Dalbetec.Common
{
    public class ByteEx
    {
        public static Byte Parse(Char ch, int fromBase)
        {
            if (fromBase < 11)
            {
                if (('0' <= ch) && (ch <= '0' + fromBase - 1))
                    return Convert.ToByte(ch - '0');
            }
            else
            {
                if (('0' <= ch) && (ch <= '9'))
                    return Convert.ToByte(ch - '0');
                if (('a' <= ch) && (ch <= 'a' + fromBase - 11))
                    return Convert.ToByte(ch - 'a' + 10);
                if (('A' <= ch) && (ch <= 'A' + fromBase - 11))
                    return Convert.ToByte(ch - 'A' + 10);
            }

            // Any character outside the base ends up here.
            throw new ArgumentException("Not a hexadecimal digit: " + ch);
        }
    }
}
