using System;
using Microsoft.Win32;

namespace Dalbetec.XSign4Net.PI
{
    /// <summary>
    /// This class provides several utility methods for MIME types and file extensions.
    /// </summary>
    public class FileUtils
    {
        /// <summary>
        /// Null and empty count as equal to each other. The case-insensitive mode uses
        /// current-culture rules, so results can vary with the thread culture.
        /// </summary>
        private static bool AreEqual(string a, string b, bool caseSensitive)
        {
            if (string.IsNullOrEmpty(a))
                return string.IsNullOrEmpty(b);
            return caseSensitive ? string.Equals(a, b) : string.Equals(a, b, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// This method checks if the first argument is equal to any of the following additional arguments. (Be aware of the <c>extension</c> argument
        /// must begin with a point.)
        /// </summary>
        /// <param name="candidateExtension">This may be an extension or a file name, if a file name is provided the algorithm retrieves the latest
        /// part of the string starting from a directory separator ('\' or '/') with a '.' follows. So if the string "/a/b/file.txt" is provided the
        /// extension is the first occurence of ".txt". If there is no such occurence and the string contains no '.' at all the whole string is treated to
        /// be an extension (like "homepage", "SYS.INI").</param>
        /// <param name="caseSensitive">Determines whether the comparison is case-sensitive or not.</param>
        /// <param name="values">Possible extension values.</param>
        /// <returns><c>true</c> if extension is equal to any extension passed to the final param extensions, <c>false</c> otherwise (for example there are
        /// no extensions).</returns>
        public static bool IsValidExtension(string candidateExtension, bool caseSensitive, params string[] values)
        {
            // With no values given, only a null or empty candidate is accepted.
            if (values == null || values.Length == 0)
                return string.IsNullOrEmpty(candidateExtension);

            for (int i = 0; i < values.Length; i++)
            {
                // The candidate is compared whole, without extracting an extension from a file
                // name first.
                if (AreEqual(candidateExtension, values[i], caseSensitive))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Removes type information part from a given <c>MIME</c> type (for example HTML from "text/html")
        /// </summary>
        /// <param name="mimeType">A mime type instance the sub type of will be returned.</param>
        /// <returns>Mime subtype be null or empty if input is null or doesn't contain "/" character.</returns>
        public static string GetSubMimeTypeFromMimeType(string mimeType)
        {
            if (string.IsNullOrEmpty(mimeType))
                return null;
            // The input is trimmed and lower-cased, so " Text/HTML " gives "html". Without a '/',
            // the whole normalized string is returned.
            string mime = mimeType.Trim().ToLower();
            int i = mime.IndexOf("/");
            if (i > -1)
                mime = mime.Substring(i + 1);
            return mime;
        }

        /// <summary>
        /// This method tries to get the extension from the given 'extension'. This is useful when you give it a file name (in the 'candidateExtension' parameter).
        /// If you do not provide extension but only a mime type, it may return the extension that belongs to the mime type. First the 'candidateExtension' argument
        /// is processed.
        /// </summary>
        /// <param name="candidateExtension">extension or file name follows. If the string "/a/b/file.txt" is provided the extension is the first occurence of ".txt".
        /// If there is no such occurence and the string contains no '.' at all the whole string is treated to
        /// be an extension (like "homepage", "SYS.INI"). The empty string is also a valid string which is a distinct extension.</param>
        /// <returns>Extension <c>?.xxx</c> the first part starting with the last '.' character. The <c>'?'</c> and the <c>'.'</c> are managed by this method
        /// so always a valid extension be null or empty.
        /// </returns>
        public static string CalculateExtension(string candidateExtension)
        {
            // Null and empty give an empty string, while any other input whose file name has no
            // dot gives ".".
            if (string.IsNullOrEmpty(candidateExtension))
                return string.Empty;
            candidateExtension = candidateExtension.Trim().ToLower();
            // The path is cut at the last separator first, so a dot in a directory name is
            // ignored. "a.b/file" gives "." and "/a/b/File.TXT" gives ".txt".
            string ext = candidateExtension;
            // first separate the path from the file with the last separator
            int lastSepIndex = candidateExtension.LastIndexOfAny(new char[] { '\\', '/' });
            // if there is a slash or a backslash the first index must be set after that (otherwise it is 0)
            lastSepIndex = lastSepIndex > 0 ? lastSepIndex + 1 : 0;
            // get only the real file name (if parameter was a complete file path)
            ext = candidateExtension.Substring(lastSepIndex);
            // get the real extension (up to the last point)
            int extIndex = ext.LastIndexOf('.');
            // The result keeps the dot and runs from the last '.', so "archive.tar.gz" gives
            // ".gz". Whitespace-only input trims to empty and gives ".".
            return extIndex < 0 ? "." : ext.Substring(extIndex);
		}

        /// <summary>
        /// This method tries to get the extension from the given 'extension'. This is useful when you give it a file name (in the 'candidateExtension' parameter).
        /// If you do not provide extension but only a mime type, it may return the extension that belongs to the mime type. First the 'candidateExtension' argument
        /// is processed.
        /// </summary>
        /// <param name="candidateExtension">extension or file name follows. If the string "/a/b/file.txt" is provided the extension is the first occurence of ".txt".
        /// If there is no such occurence and the string contains no '.' at all the whole string is treated to
        /// be an extension (like "homepage", "SYS.INI"). The empty string is also a valid string which is a distinct extension.</param>
        /// <param name="withPoint">Whether to return the extension with the point character.</param>
        /// <returns>Extension <c>?.xxx</c> the first part starting with the last '.' character. The <c>'?'</c> and the <c>'.'</c> are managed by this method
        /// so always a valid extension be null or empty.
        /// </returns>
        public static string CalculateExtension(string candidateExtension, bool withPoint)
        {
            string retVal = CalculateExtension(candidateExtension);
            if (withPoint || string.IsNullOrEmpty(retVal))
                return retVal;
            // The "." returned for input without an extension becomes an empty string here, while
            // ".txt" gives "txt".
            int extIndex = retVal.LastIndexOf('.');
            return retVal.Substring(extIndex + 1);
        }

        /// <summary>
        /// Logic of this method, tries to determine the correct extension to the provided file. First processes the candidateExtension argument.
        /// </summary>
        public static string CalculateExtension(string candidateExtension, string candidateMimeType)
        {
            string extension = CalculateExtension(candidateExtension);
            // The name-derived extension wins whenever the registry knows a MIME type for it.
            // Otherwise the MIME type is tried, and if that yields nothing the name-derived value
            // is returned, which may be "." or empty.
            if (GetMimeTypeFromExtension(extension) != null)
                return extension;
            string extFromMime = GetExtensionFromMimeType(candidateMimeType);
            if (!string.IsNullOrEmpty(extFromMime))
                return extFromMime;
            return extension;
        }

        /// <summary>
        /// Tries to find the <c>MIME type</c> to a given file name or extension.
        /// </summary>
        /// <param name="extension">Extension or file name (unix style with '/' or windows style with '\'). If the path does not follow
        /// any separator do not matter. See the <see cref="CalculateExtension(string)"/> method.</param>
        /// <returns>Mime type related to 'extension'.</returns>
        public static string GetMimeTypeFromExtension(string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return null;
            // The value is normalized here and again inside GetMimeType through
            // CalculateExtension, so a full path ending in "a.PDF" is looked up as ".pdf".
            extension = extension.Trim().ToLower();
            string mimeType = GetMimeType(extension);
            return mimeType;
        }

        /// <summary>
        /// Tries to find the extension (with leading dot) to a given MIME type.
        /// </summary>
        /// <param name="mimeType"> <c>MIME</c> type.</param>
        /// <returns>Extension to 'mime' parameter or an empty string.</returns>
        public static string GetExtensionFromMimeType(string mimeType)
        {
            if (string.IsNullOrEmpty(mimeType))
                return string.Empty;
            // The MIME type is lower-cased before the registry lookup. An unknown type gives an
            // empty string, never null.
            mimeType = mimeType.Trim().ToLower();
            return GetExtension(mimeType);
        }

        private static string GetMimeType(string fileNameOrExt)
        {
            string mimeType = null;
            string extension = CalculateExtension(fileNameOrExt);
            // The lookup uses the machine's HKEY_CLASSES_ROOT, so results depend on what is
            // registered on that Windows installation. A missing key or value yields null.
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(extension);
            if (rk != null && rk.GetValue("Content Type") != null)
#pragma warning disable
                mimeType = rk.GetValue("Content Type").ToString();
#pragma warning restore
            return mimeType;
        }

        private static string GetExtension(string mimeType)
        {
            string extension = string.Empty;
            // The key is opened read-only, and the extension stored there is returned exactly as
            // stored.
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(@"MIME\Database\Content Type\" + mimeType, false);
            if (rk != null && rk.GetValue("Extension") != null)
#pragma warning disable
                extension = rk.GetValue("Extension").ToString();
#pragma warning restore
            return extension;
        }
    }
}
