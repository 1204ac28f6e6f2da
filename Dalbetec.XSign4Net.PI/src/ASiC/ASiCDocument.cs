using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net.ASiC;

using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net.ASiC
{
    /// <summary>
    /// Class representing a document in an ASiC container
    /// </summary>
    public class ASiCDocument : ASiCObject, Dalbetec.XSign4Net.ASiC.IASiCDocument, ISaveableDocument
    {
        /// <summary>
        /// Cached extension; null means it has not yet been read from the path in the container.
        /// </summary>
        private string mExtension;
        /// <summary>
        /// Title is kept only in managed memory and is never sent to the engine in this class.
        /// </summary>
        private string mTitle;

        /// <summary>
        /// XS_ASiC_ExportDocument C interface function
        /// Exports the document to a file
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_ASiC_ExportDocument", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern UInt32 XS_ASiC_ExportDocument(UInt32 documentHandle, ref XS_IO_DATA pData);
        
        /// <summary>
        /// XS_ASiC_GetSignaturesOfDocument C interface function
        /// Returns the singatures that signed this document
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_ASiC_GetSignaturesOfDocument", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern UInt32 XS_ASiC_GetSignaturesOfDocument(UInt32 documentHandle, ref XS_HANDLE_ARRAY pSignatureHandles);

        /// <summary>
        /// XS_ASiC_RemoveDocument C interface function
        /// Remove document from container
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_ASiC_RemoveDocument", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern UInt32 XS_ASiC_RemoveDocument(UInt32 documentHandle);

        /// <summary>
        /// Initializes a new instance of the <see cref="ASiCDocument"/> class.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="container">The container.</param>
        internal ASiCDocument(UInt32 handle, ASiCContainer container) : base(handle, container) { }

        /// <summary>
        /// Checks only for disposal, not for removal, unlike the base class.
        /// </summary>
        public override int GetHashCode()
        {
            if (mContainer != null && mContainer.Disposed)
                throw new ObjectDisposedException("Parent ASiCContainer object already disposed!");

            return mHandle.GetHashCode();
        }

        /// <summary>
        /// Matches only other ASiCDocument instances; a signature with the same handle is not equal
        /// to a document.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (mContainer != null && mContainer.Disposed)
                throw new ObjectDisposedException("Parent ASiCContainer object already disposed!");

            ASiCDocument that = obj as ASiCDocument;

            if (that == null)
                return false;

            return mHandle == that.mHandle;
        }

        /// <summary>
        /// Gets the file size.
        /// </summary>
        /// <value>
        /// The file size.
        /// </value>
        public Int64 FileSize
        {
            get 
            {
                CanDo();
                // The engine returns the size as text; Int64.Parse throws if it is empty or not
                // numeric.
                return Int64.Parse(XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_OBJ_SIZE));
            }
        }

        /// <summary>
        /// Gets the path in container.
        /// </summary>
        /// <value>
        /// The path in container.
        /// </value>
        public String PathInContainer
        {
            get 
            {
                CanDo();
                // Path of the document inside the container as the engine reports it.
                return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_ASIC_DOC_PATH_IN_CONTAINER);
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public String Title
        {
            get 
            {
                // Returns whatever was last set, or null if nothing was set; no validity check is
                // made.
                return mTitle;
            }
            set
            {
                mTitle = value;
            }
        }
      
        /// <summary>
        /// Gets or sets the extension.
        /// </summary>
        /// <value>
        /// The extension.
        /// </value>
        public String Extension
        {
            get 
            {
                CanDo();
                // Computed once on first read; a value set through the setter takes precedence and
                // is never recalculated.
                if (mExtension == null)
                {
                    // Path.GetExtension keeps the leading dot, e.g. "docs/a.pdf" gives ".pdf"; a
                    // path with no extension gives an empty string.
                    mExtension = String.Format("{0}", Path.GetExtension(this.PathInContainer));
                }

                return mExtension;
            }
            set 
            {
                CanDo();
                mExtension = value; 
            }
        }

        /// <summary>
        /// Gets the MIME type.
        /// </summary>
        /// <value>
        /// The MIME type.
        /// </value>
        public String MIMEType
        {
            get 
            {
                // Read straight from the engine on every access.
                return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_MIME_TYPE);
            }
        }

        /// <summary>
        /// Exports the document to a file
        /// </summary>
        /// <param name="path">The path.</param>
        public void Save(String path)
        {
            // Checked before the native path string is created so a removed or disposed document
            // fails without a native call.
            CanDo();

            using (XSignString xsPath = new XSignString(path))
            {
                // The IO data points into xsPath, so the export must finish inside this using
                // block.
                XS_IO_DATA ioData = new XS_IO_DATA(xsPath);

                ErrorCodeParser.ParseResult(XS_ASiC_ExportDocument(this.mHandle, ref ioData));
            }
        }

        /// <summary>
        /// The content of the document, exported into memory.
        /// </summary>
        public byte[] Content
        {
            get
            {
                CanDo();

                using (XSignStruct<XS_BUFFER> xsBuffer = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
                {
                    XS_IO_DATA ioData = new XS_IO_DATA(xsBuffer);

                    ErrorCodeParser.ParseResult(XS_ASiC_ExportDocument(this.mHandle, ref ioData));

                    XS_BUFFER? buffer = XSignStruct<XS_BUFFER>.GetStruct(xsBuffer.Pointer);
                    return buffer.HasValue ? buffer.Value.GetBytes() : null;
                }
            }
        }

        /// <summary>
        /// Gets the signatures.
        /// </summary>
        /// <returns>List of signatures that signed this document</returns>
        public IList<IASiCSignature> GetSignatures()
        {
            CanDo();

            // Passed empty; the engine fills in the handle array.
            XS_HANDLE_ARRAY xsHandleArray = new XS_HANDLE_ARRAY(null);
            ErrorCodeParser.ParseResult(XS_ASiC_GetSignaturesOfDocument(this.mHandle, ref xsHandleArray));

            // The container maps the returned handles to its own signature wrappers.
            return mContainer.ToASiCSignatureList(xsHandleArray.GetHandles());
        }

        /// <summary>
        /// Removes this instance.
        /// </summary>
        public void Remove()
        {
            // Throws if the document was already removed, so the native removal never runs twice
            // through this object.
            CanDo();

            // If the native removal fails, ParseResult throws before the container link is cleared
            // and the object stays usable.
            ErrorCodeParser.ParseResult(XS_ASiC_RemoveDocument(this.mHandle));
            // From here on CanDo throws InvalidOperationException for this object.
            base.mContainer = null;
        }
    }
}
