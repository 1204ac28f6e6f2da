using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Dalbetec.Localization
{
    public enum Language
    {
        /// <summary>
        /// The Description holds the culture name Init uses; a member without it makes
        /// GetDescriptionAttribute throw NullReferenceException.
        /// </summary>
        [Description("hu-HU")]
        HUN,
        [Description("en-US")]
        ENG
    }

    public static class LanguageManager
    {
        /// <summary>
        /// Until a language is chosen, Init() and CurrentLanguage use Hungarian.
        /// </summary>
        static CultureInfo mCultureInfo = new CultureInfo("hu-HU");

        /// <summary>
        /// Beállítja a rendszer kultúráját a kiválasztott nyelv kultúrájú
        /// </summary>
        /// <param name="language">Hangyelv</param>
        public static void Init(Language language)
        {
            mCultureInfo = new CultureInfo(GetDescriptionAttribute(language));
            System.Threading.Thread.CurrentThread.CurrentCulture = mCultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = mCultureInfo;
        }

        /// <summary>
        /// Beállítja a rendszer kultúráját a kiválasztott nyelvvel
        /// </summary>
        /// <param name="language">Karakteres conyelv paraméter</param>
        public static void Init(string language) {
            // Enum.Parse accepts the member names "HUN" and "ENG" case-sensitively and throws on
            // other names or null; a numeric string outside the members leaves GetMember with no
            // result, so memInfo[0] throws.
            Init((Language)Enum.Parse(typeof(Language), language));
        }


        /// <summary>
        /// Beállítja a rendszer utolsó nyelvét
        /// </summary>
        public static void Init()
        {
            // Only the calling thread changes, so each new thread needs this call to get the
            // stored culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = mCultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = mCultureInfo;
        }


        /// <summary>
        /// Az aktuális Culture Info visszaadására szolgál.
        /// </summary>
        public static CultureInfo CurrentCultureInfo
        {
            get
            {
                return mCultureInfo;
            }
        }

        /// <summary>
        /// Megmondja, hogy eltérnek-e az aktuális és kiválasztott nyelvek.
        /// </summary>
        /// <param name="newLanguage">Kiválasztott nyelv</param>
        /// <returns>igazzal tér vissza, ha a kiválaszttott nyelv tér az aktuálistól</returns>
        public static bool TestLanguageChange(Language newLanguage)
        {
            CultureInfo newcultureInfo = new CultureInfo(GetDescriptionAttribute(newLanguage));
            // CultureInfo.Equals compares the culture name, so reselecting the active language
            // returns false.
            return !mCultureInfo.Equals(newcultureInfo);
        }

        /// <summary>
        /// Megmondja, hogy eltérnek-e az aktuális és kiválasztott nyelvek.
        /// </summary>
        /// <param name="newLanguage">Kiválasztott nyelv</param>
        /// <returns>igazzal tér vissza, ha a kiválaszttott nyelv tér az aktuálistól</returns>
        public static bool TestLanguageChange(string newLanguage) {
            return TestLanguageChange((Language)Enum.Parse(typeof(Language), newLanguage));
        }


        /// <summary>
        /// Az aktuális nyelv visszaadására szolgál
        /// </summary>
        public static Language CurrentLanguage
        {
            get
            {
                // Any culture other than en-US is reported as HUN, including one set by other code
                // on the thread.
                if (!TestLanguageChange(Language.ENG))
                    return Language.ENG;
                else
                    return Language.HUN;
            }
        }


        /// <summary>
        /// Extension module az ENUM karakteres értékének visszaadására szolgáló metódushoz.
        /// </summary>
        static string GetDescriptionAttribute(this Enum enumVal)
        {
            DescriptionAttribute attribute = enumVal.GetAttributeOfType<DescriptionAttribute>();
            return attribute != null ? attribute.Description : enumVal.ToString();
        }

        /// <summary>
        /// Extension module az ENUM karakteres értékének visszaadására szolgáló metódushoz.
        /// </summary>
        static T GetAttributeOfType<T> (this Enum enumVal) where T : System.Attribute
        {
            var memInfo = enumVal.GetType().GetMember(enumVal.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            // Null means the member has no attribute of type T.
            return (attributes.Length > 0) ? (T)attributes[0] : null;
            }
    }
}
