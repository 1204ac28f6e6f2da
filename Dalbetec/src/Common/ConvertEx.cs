/*
 * Converts between strings of hex digit pairs and byte arrays, using ByteEx.Parse for each digit;
 * null maps to null in both directions.
 */
using System;
using System.Text;

namespace Dalbetec.Common
{
    public static class ConvertEx
    {
        public static byte ToByteNumber(char ch, int fromBase)
        {
            return ByteEx.Parse(ch, fromBase);
        }

        public static byte[] HexStringToByteArray(string value)
        {
            if (value == null)
                return null;

            // Odd lengths are rejected up front, so each loop pass reads a full high and low digit
            // pair; an empty string gives an empty array.
            if (value.Length % 2 != 0)
                throw new ArgumentException("The specified string is not a valid hex byte sequence.");

            byte[] data = new byte[value.Length / 2];
            int index = 0;
            CharEnumerator e = value.GetEnumerator();
            while(e.MoveNext())
            {
                data[index] = ByteEx.Parse(e.Current, 16);
                // High digit times 16 plus low digit: "1f" gives 1*16 + 15 = 31, and "ff" gives
                // 240 + 15 = 255, which still fits in a byte.
                data[index] *= 16;
                if (!e.MoveNext())
                    throw new ArgumentException("The specified string is not a valid hex byte sequence.");
                data[index] += ByteEx.Parse(e.Current, 16);
                index++;
            }

            return data;
        }

        public static string ByteArrayToHexString(this byte[] value)
        {
            if (value == null)
                return null;

            StringBuilder sb = new StringBuilder();
            foreach (byte v in value)
            {
                // Two lowercase digits per byte, so 31 becomes "1f" and 5 becomes "05", the same
                // form HexStringToByteArray reads.
                sb.AppendFormat("{0:x2}", v);
            }

            return sb.ToString();
        }
    }
}
