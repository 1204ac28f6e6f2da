using System;
using System.Globalization;

namespace Dalbetec.IO
{
    /// <summary>
    /// Konvertál számértéket méret kiírásra alkalmas szöveggé.
    /// </summary>
    public class FileSizeConverter
    {
        private NumberFormatInfo mByteFormatProvider;
        private NumberFormatInfo mNonByteFormatProvider;

        /// <summary>
        /// FileSizeConverter példányosítása
        /// </summary>
        public FileSizeConverter()
        {
            // A separate copy of the current culture's number format, so changing separators or
            // decimals never touches the shared culture object.
            mByteFormatProvider = new CultureInfo(CultureInfo.CurrentCulture.Name).NumberFormat;
            // Byte counts are whole numbers, so this provider always prints no decimals.
            mByteFormatProvider.NumberDecimalDigits = 0;

            mNonByteFormatProvider = new CultureInfo(CultureInfo.CurrentCulture.Name).NumberFormat;

            // Indexed by the prefix counter in ToString: 0 is bytes, 4 is terabytes. An array
            // shorter than HighestPrefix + 1 makes ToString throw.
            PrefixNameStrings = new string[] { "B", "KB", "MB", "GB", "TB" };
            LowestPrefix = SizePrefix.None;
            HighestPrefix = SizePrefix.Tera;
        }

        /// <summary>
        /// Szám ezres csoportokba rendezése közötti elválasztójel.
        /// </summary>
        public string NumberGroupSeparator
        {
            get { return mNonByteFormatProvider.NumberGroupSeparator; }
            set
            {
                // The separator is set on both providers so byte and non-byte output group digits
                // the same way.
                mByteFormatProvider.NumberGroupSeparator = value;
                mNonByteFormatProvider.NumberGroupSeparator = value;
            }
        }

        /// <summary>
        /// Tizedesek mennyisége a tizedespont után
        /// </summary>
        public int NumberDecimalDigits
        {
            get { return mNonByteFormatProvider.NumberDecimalDigits; }
            set { mNonByteFormatProvider.NumberDecimalDigits = value; }
        }

        /// <summary>
        /// 0. elem: bájt megnevezése
        /// 1. elem: kilobájt megnevezése
        /// 2. elem: megabájt megnevezése
        /// 3. elem: gigabájt megnevezése
        /// 4. elem: terabájt megnevezése
        /// </summary>
        public string[] PrefixNameStrings { get; set; }

        /// <summary>
        /// Nagyságrendi előtag minimum
        /// </summary>
        public SizePrefix LowestPrefix { get; set; }

        /// <summary>
        /// Nagyságrendi előtag maximum
        /// </summary>
        public SizePrefix HighestPrefix { get; set; }

        /// <summary>
        /// Konvertálás
        /// </summary>
        /// <param name="size">Fájl méret értéke bájtokban.</param>
        public string ToString(long size)
        {
            return ToString(System.Convert.ToDouble(size));
        }

        /// <summary>
        /// Konvertálás
        /// </summary>
        /// <param name="dsize">Fájl méret értéke bájtokban.</param>
        public string ToString(double dsize)
        {
            // Divides by 1024 until the value is below one unit of the next prefix, but never
            // stops below LowestPrefix and never goes past HighestPrefix. Example: 1536 gives 1.5
            // with counter 1.
            int prefixCounter = 0;
            for (; prefixCounter < (int)this.HighestPrefix; ++prefixCounter)
            {
                if (prefixCounter >= (int)this.LowestPrefix && dsize / 1024 < 1) break;

                dsize = dsize / 1024;
            }

            // Any nonzero size below one unit shows as 1, so a tiny file never reads as 0. This
            // happens when LowestPrefix forces a larger unit.
            if (0 < dsize && dsize < 1)
                dsize = 1;

            IFormatProvider Provider;
            // Counter 0 means the value is still in bytes, so the zero-decimal provider is used.
            if (prefixCounter == 0)
            {
                Provider = this.mByteFormatProvider;
            }
            else
                Provider = this.mNonByteFormatProvider;

            // The number is already formatted by "N", so the "#0.#" pattern has no effect on the
            // string.
            return String.Format("{0:#0.#} {1}", dsize.ToString("N", Provider), this.PrefixNameStrings[prefixCounter]);
        }
    }
}
