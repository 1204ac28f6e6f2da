using System;
using System.Text;
using Microsoft.Win32;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;


namespace Dalbetec.Sdk.Commons
{
    public class FileUtils
    {
        #region GetShortPath
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)]string path, [MarshalAs(UnmanagedType.LPTStr)]StringBuilder shortPath, int shortPathLength);

        /// <summary>
        /// Accepts only existing directories. A missing one is reported as FileNotFoundException,
        /// not DirectoryNotFoundException.
        /// </summary>
        public static string GetShortDirectoryPath(string longPath)
        {
            if(!Directory.Exists(longPath))
            {
                throw new FileNotFoundException("The folder does not exist.",longPath);
            }

            StringBuilder shortPath = new StringBuilder(255);
            // A zero return means the call failed, and that failure becomes a Win32Exception.
            if (GetShortPathName(longPath, shortPath, shortPath.Capacity) > 0)
            {
                
                return shortPath.ToString();
            }
            else
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(),"Failed to get short path for: "+longPath);
            }
        }

        #endregion

        #region Extensions and MIME types
        /// <summary>
        /// helper method that handles null comparisons,
        /// then optionally ignores case
        /// </summary>
        private static bool AreEqual(string a, string b, bool caseSensitive)
        {
            // Null and empty count as equal to each other, so ("", null) is true whatever the case
            // setting.
            if(string.IsNullOrEmpty(a) )
            {
                return string.IsNullOrEmpty(b);
            }

            if(caseSensitive)
            {
                return string.Equals(a,b);
            }
            else
            {
                return string.Equals(a, b, StringComparison.CurrentCultureIgnoreCase);
            }
        }


        /// <summary>
        /// Checker function. Accepts an extension and a variable list of 
        /// valid extensions to test that extension against. Uses the
        /// caseSensitive parameter.
        /// 
        /// E.X:
        /// IsValidExtension(".pdf", false, ".xls", ".xlsx") = false
        ///  whereas
        ///  IsValidExtension(".XLS", false, ".xls", ".xlsx") = true
        ///  but
        ///  IsValidExtension(".XLS", true, ".xls", ".xlsx") = false
        ///  
        /// IsValidExtension(".pdf", false, ".*") = true
        /// </summary>
        public static bool IsValidExtension(string candidateExtension, bool caseSensitive, params string[] values)
        {
            // With no allowed values, only a null or empty candidate passes.
            if(values == null || values.Length == 0)
            {
                return string.IsNullOrEmpty(candidateExtension);
            }
            else
            {
                //magic chars
                for (int i = 0; i < values.Length; i++)
                {
                    // ".*" accepts any candidate, even null, as soon as it is reached in the list.
                    if (".*".Equals(values[i]))
                    {
                        return true;
                    }

                    //compare
                    if (AreEqual(candidateExtension, values[i], caseSensitive))
                    {
                        return true;
                    } 
                }
            }
            
            return false;
        }


        /// <summary>
        /// " Text/XML " gives "xml". Input without a slash comes back trimmed and lowercased as a
        /// whole.
        /// </summary>
        public static string GetSubMimeTypeFromMimeType(string mimeType)
        {
            if(string.IsNullOrEmpty(mimeType))
            {
                return null;
            }

            string retVal = mimeType.Trim().ToLower();
            int index = retVal.IndexOf("/");
            if(index > -1)
            {
                retVal = retVal.Substring(index + 1);
            }
            return retVal;

        }


        /// <summary>
        /// Calculates the extension of the given file. Will work 
        /// for either full filename or pure extension as well.
        /// 
        /// Will return exceptions from the utilized methods if
        /// problems arise while getting extension. 
        /// 
        /// Returns "." if the name has no extension.
        /// </summary>
        public static string CalculateExtension(string candidateExtension)
        {
            // Null or empty gives empty, but whitespace-only trims to "" and then gives ".".
            if(string.IsNullOrEmpty(candidateExtension))
            {
                return string.Empty;
            }

            candidateExtension = candidateExtension.Trim().ToLower();

            string extensionRetVal = candidateExtension;
            
            //find last path separator
            int lastPathSeparatorIndex = candidateExtension.LastIndexOfAny(new char[] { '\\', '/' });
            //if not found, it must not be a filename, but a pure extension
            lastPathSeparatorIndex = lastPathSeparatorIndex > 0 ? lastPathSeparatorIndex + 1 : 0;
            //filename string must begin somwhere from here.
            extensionRetVal = candidateExtension.Substring(lastPathSeparatorIndex);



            
            // "C:\Docs\Report.PDF" gives ".pdf" and "a.tar.gz" gives ".gz". A bare "pdf" with no
            // dot gives ".", so pure extensions need the leading dot.
            int lastDotIndex = extensionRetVal.LastIndexOf('.');
            if(lastDotIndex < 0)
            {
                //no extension found
                return ".";
            }

            return extensionRetVal.Substring(lastDotIndex);
        }

        /// <summary>
        /// calculates extension of the given file optionally with
        /// the ".".
        /// Parameters behave just as CalculateExtension(string)
        /// method.
        /// </summary>
        public static string CalculateExtension(string candidateExtension, bool withPoint)
        {
            string extension = CalculateExtension(candidateExtension);
            // ".pdf" becomes "pdf" and "." becomes "". Empty input stays empty.
            if(withPoint || string.IsNullOrEmpty(extension))
            {
                return extension;
            }
            else
            {
                int lastDotIndex = extension.LastIndexOf('.');
                return extension.Substring(lastDotIndex + 1);
            }

            
        }


        /// <summary>
        /// determines extension if empty or unknown
        /// </summary>
        public static string CalculateExtension(string candidateExtension, string candidateMimeType)
        {
            string extension = CalculateExtension(candidateExtension);

            // The name's extension is kept only if the registry maps it to a content type.
            // Otherwise the MIME type's registered extension is used, and if that is empty too,
            // the name's extension (possibly "." or "") is returned.
            if(GetMimeTypeFromExtension(extension)!= null)
            {
                return extension;
            }

            string retVal = GetExtensionFromMimeType(candidateMimeType);
            if(!string.IsNullOrEmpty(retVal))
            {
                // This value comes straight from the registry and is not lowercased.
                return retVal;
            }

            return extension;
        }


        /// <summary>
        ///  Accepts an extension and returns MIME type
        ///  by querying registry. Possible values:
        ///  .xml > text/xml
        ///  .pdf > application/pdf
        ///  .doc > application/msword
        ///  etcetera
        /// </summary>
        public static string GetMimeTypeFromExtension(string extension)
        {
            if(string.IsNullOrEmpty(extension))
            {
                return null;
            }

            extension = extension.Trim().ToLower();
            
            // GetMimeType recomputes the extension, so a full file name works here as well.
            return GetMimeType(extension);
        }

        /// <summary>
        /// Accepts a Mime type and returns an extension
        /// by querying registry.  Possible values:
        /// text/xml > .xml
        /// application/ pdf > .pdf
        /// application/msword > .doc
        /// etcetera
        /// </summary>
        public static string GetExtensionFromMimeType(string mimeType)
        {
            if(string.IsNullOrEmpty(mimeType))
            {
                return string.Empty;
            }

            mimeType = mimeType.Trim().ToLower();
            return GetExtension(mimeType);
        }


        /// <summary>
        /// Accepts a file name or an extension.
        /// 
        /// Returns mimeType if exists, otherwhise null.
        /// </summary>
        private static string GetMimeType(string fileNameOrExt)
        {
            string retVal = null;
            string extension = CalculateExtension(fileNameOrExt);
            // Reads the "Content Type" value under HKEY_CLASSES_ROOT\<ext>, so results depend on
            // the local machine's registrations.
            RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(extension);
            if ((regKey != null) && (regKey.GetValue("Content Type") != null))
            {
                retVal = regKey.GetValue("Content Type").ToString();
            }
            return retVal;
        }


        /// <summary>
        /// Gets the extension registered for the passed in mimeType. 
        /// Returns an empty string if no value exists.
        /// </summary>
        private static string GetExtension(string mimeType)
        {
            string retVal = string.Empty;
            // Reads the "Extension" value under HKEY_CLASSES_ROOT\MIME\Database\Content
            // Type\<mime>. Unlike GetMimeType, this returns an empty string rather than null when
            // nothing is registered.
            RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(@"MIME\Database\Content Type\" + mimeType, false);

            if ((regKey != null) && regKey.GetValue("Extension") != null)
            {
                retVal = regKey.GetValue("Extension").ToString();
            }
            return retVal;

        }
        #endregion

    }
}
