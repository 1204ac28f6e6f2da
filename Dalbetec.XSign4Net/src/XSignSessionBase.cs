using System.Text;

namespace Dalbetec.XSign4Net
{
    /**
     * Common base of the sessions, holding the output encoding and the locale settings.
     */
    public abstract class XSignSessionBase
    {
        /// <summary>
        /// Only consulted when the output encoding is not UTF-8; UTF-8 output ignores the locale
        /// entirely.
        /// </summary>
        protected OutputEncoding mOutputEncoding;
        protected Locale mLocale;

        protected XSignSessionBase()
        {
        }

        /**
         * The encoding of the output, derived from the output encoding and the locale settings.
         */
        public Encoding OutEncoding
        {
            get
            {
                if (mOutputEncoding == OutputEncoding.XS_ENCODING_UTF8)
                {
                    return Encoding.UTF8;
                }
                // Each locale maps to a fixed single-byte code page.
                switch (mLocale)
                {
                    case Locale.XS_HUN:
                        return Encoding.GetEncoding("ISO-8859-2");
                    case Locale.XS_ENG:
                    case Locale.XS_GER:
                        return Encoding.GetEncoding("ISO-8859-1");
                    // Any locale other than the three listed falls back to the platform default
                    // code page.
                    default:
                        return Encoding.Default;
                }
            }
        }

        /**
         * Converts the locale to its three-letter code.
         * @param locale the locale
         * @return the code of the locale
         */
        protected string Locale2String(Locale locale)
        {
            switch (locale)
            {
                case Locale.XS_ENG:
                    return "eng";
                case Locale.XS_GER:
                    return "ger";
                // Every locale other than English and German, including unknown values, maps to
                // "hun".
                default:
                    return "hun";
            }
        }
    }
}
