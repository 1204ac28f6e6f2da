using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net.XML.Internal
{
    /**
     * Native structure to hold information for Sign call.
     * Used to sign several documents in one step as opposed to signing the documents one-by-one.
     */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_SIGN_FILES_DATA
    {
        private readonly uint mStructSize;
        private uint mDossierHandle;
        private IntPtr mURLList;        
        private IntPtr mMimeTypeList;

        /**
         * Constructor.
         * @param URLList
         * @param MimeTypeList
         * @param DossierHandle
         */
        internal XS_SIGN_FILES_DATA(IList<Uri> URLList, IList<String> MimeTypeList, uint DossierHandle)
        {
            // With Pack = 1 this is 4 + 4 + 2 pointers, which is 16 bytes in a 32-bit process and
            // 24 in a 64-bit one.
            mStructSize = (uint)Marshal.SizeOf(typeof(XS_SIGN_FILES_DATA));
            // Every struct field must be assigned before the property setters below can be called
            // on this.
            mDossierHandle = 0;
            mURLList = IntPtr.Zero;
            this.mMimeTypeList = IntPtr.Zero;
            this.DossierHandle = DossierHandle;
            this.URLList = URLList;
            this.MimeTypeList = MimeTypeList;
        }

        internal static String EscapeUri(Uri uri)
        {
            // Absolute non-file URIs are passed on in their already escaped absolute form.
            if (uri.IsAbsoluteUri && !uri.IsFile)
            {
                return uri.AbsoluteUri;
            }
            
            // Required due to Mono bug: http://bugzilla.ximian.com/show_bug.cgi?id=79741

            String workURI = uri.OriginalString;
            // The scheme prefix is stripped so that only path segments are escaped; it is added
            // back below for absolute file URIs only.
            if (workURI.StartsWith("file:///")) //because NUnit
            {
                workURI = workURI.Replace("file:///", "");
            }
            // Both separator kinds are unified so each segment is escaped on its own. For example,
            // "docs\a b.xml" becomes "docs/a%20b.xml".
            workURI = workURI.Replace("/", "\\"); //Uri would escape the '/' as well
            String[] pathParts = workURI.Split('\\');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < pathParts.Length; i++)
            {
                if(i > 0) { sb.Append("/");}
                sb.Append(Uri.EscapeDataString(pathParts[i]));
            }
            // Relative paths come back without a scheme prefix.
            if (uri.IsAbsoluteUri && uri.IsFile) //because NUnit := Hungarian path
            {
                return "file:///" + sb.ToString();
            }
            else
            {
                return sb.ToString();
            } 
        }

        internal IList<Uri> URLList
        {
            set
            {
                StringBuilder sb = new StringBuilder();
                // Entries are joined with a single space, and each is followed by one, so the list
                // ends with a trailing space; an empty list gives an empty string.
                foreach (Uri uri in value)
                {   
                    String uriStr = XS_SIGN_FILES_DATA.EscapeUri(uri);                    
                    sb.Append(uriStr).Append(" ");
                }
                // The native copy is left to this struct (no finalizer frees it while the engine
                // may read it); Free releases it.
                XSignString urlString = new XSignString(sb.ToString());
                GC.SuppressFinalize(urlString);
                mURLList = urlString.Pointer;
            }
        }

        internal IList<String> MimeTypeList
        {
            set
            {
                StringBuilder sb = new StringBuilder();
                foreach (String mimetype in value)
                {
                    // Mime types are appended unescaped, unlike the URLs.
                    sb.Append(mimetype).Append(" ");
                }
                XSignString mimeTypeString = new XSignString(sb.ToString());
                GC.SuppressFinalize(mimeTypeString);
                mMimeTypeList = mimeTypeString.Pointer;
            }
        }

        internal uint DossierHandle
        {
            get { return mDossierHandle; }
            set { mDossierHandle = value; }
        }

        /// <summary>
        /// Frees the native URL and MIME type lists once the engine's call has returned.
        /// </summary>
        internal void Free()
        {
            Marshal.FreeHGlobal(mURLList);
            Marshal.FreeHGlobal(mMimeTypeList);
            mURLList = mMimeTypeList = IntPtr.Zero;
        }
    }
}
