using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net.Pdf;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net.PI.Pdf
{
    #region PdfDocument

    /// <summary>
    /// Wraps one native PDF document handle, which is freed on Dispose or by the finalizer.
    /// Signatures taken from it are valid only while it is not disposed.
    /// </summary>
    public class PdfDocument : IPdfDocument, IDisposable
    {
        #region private members

        /// <summary>
        /// True if the object has been disposed
        /// </summary>
        private bool mDisposed;

        /// <summary>
        /// The parent signing session
        /// </summary>
        private XSignSession mSession;

        /// <summary>
        /// The PDF document handle used in xsign functions
        /// </summary>
        private UInt32 mHandle;

        /// <summary>
        /// PDF document's title
        /// </summary>
        private string mPdfTitle;

        /// <summary>
        /// PDF document's file path
        /// </summary>
        private string mPdfPath;
        #endregion

        #region DLL import

        /// <summary>
        /// Given a path for a PDF document, open that document in memory
        /// and have xsign return a handle that you can use 
        /// to perform various operations on the document:
        /// sign it, extract a signature handle, etc.
        /// </summary>
        /// <param name="pData"></param>
        /// <param name="pPDFDocHandle"></param>
        /// <returns></returns>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_OpenPDFDocument(ref XS_OPEN_PDF_DOCUMENT_DATA pData, out UInt32 pPDFDocHandle);

        /// <summary>
        /// This is internal and takes the handle by ref so the library can update the caller's
        /// copy.
        /// </summary>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt32 XS_FreePDFDocument(IntPtr pData, ref UInt32 pDossierHandle);

        /// <summary>
        /// Given an open PDF document handle, update it with various operations made to it
        /// and save it to a path. Do not forget to process any error message,
        /// so that you can make sure the path specified is OK with respect to file-system restrictions.
        /// </summary>
        /// <param name="dossierHandle"></param>
        /// <param name="pData"></param>
        /// <returns></returns>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_SavePDFDocument(UInt32 dossierHandle, ref XS_IO_DATA pData);

        /// <summary>
        /// Given an open PDF document handle, embed a digital signature onto it,
        /// to be completed with a separate operation.
        /// </summary>
        /// <param name="pdfDocumentHandle"></param>
        /// <param name="pData"></param>
        /// <param name="signatureHandle"></param>
        /// <returns></returns>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_SignPDFDocument(
            UInt32 pdfDocumentHandle,
            ref XS_SIGN_PDF_DOCUMENT_DATA pData,
            out UInt32 signatureHandle);


        /// <summary>
        /// Returns an array of signature handles read from a PDF document
        /// </summary>
        /// <param name="documentHandle"></param>
        /// <param name="pSignatureHandles"></param>
        /// <returns></returns>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_GetPDFSignatures(
           UInt32 documentHandle,
           ref XS_HANDLE_ARRAY pSignatureHandles);

        /// <summary>
        /// Extracts a PDF document associated with a PDF signature, if having been saved as such.
        /// </summary>
        /// <param name="pdfSignatureHandle"></param>
        /// <param name="pData"></param>
        /// <param name="pdfDocumentHandle"></param>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_GetSignedPDFDocument(
            UInt32 pdfSignatureHandle,
            IntPtr pData,
            out UInt32 pdfDocumentHandle);

        /// <summary>
        /// Returns an array of signature handles for an opened PDF document
        /// </summary>
        /// <param name="pdfDocumentHandle"></param>
        /// <param name="pData"></param>
        /// <param name="pSignatureHandles"></param>
        /// <returns></returns>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_VerifyPDFDocument(
            UInt32 pdfDocumentHandle,
            IntPtr pData,
            ref XS_HANDLE_ARRAY pSignatureHandles);

        /// <summary>
        /// Sets signing data
        /// </summary>
        /// <param name="handle">The handle of a PDF document</param>
        /// <param name="informationId">The type of a signing data</param>
        /// <param name="pdfSigningDataStruct">The signing data</param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_SetInformation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_SetPDFSigningData(
        UInt32 handle,
        UInt32 informationId,
        ref XS_PDF_SIGNING_DATA pdfSigningDataStruct);

        /// <summary>
        /// Deletes the last version
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_DeleteLastPDFVersion(
        UInt32 handle);

        #endregion

        #region public properties

        /// <summary>
        /// Compute PDF's title
        /// </summary>
        public string Title
        {
            get
            {
                // "PDF" is the fallback when no path was opened.
                if (mPdfTitle == null)
                {
                    return "PDF";
                }
                else
                {
                    return mPdfTitle;
                }
            }
        }

        /// <summary>
        /// Opens the specified PDF
        /// </summary>
        /// <param name="pdfPath"></param>
        private void OpenPDFDocument(string pdfPath, bool validatePDF, ref UInt32 pdfDocHandle)
        {
            // Only the open, save and sign paths check disposal here.
            if (mDisposed)
            {
                throw new ObjectDisposedException("PdfDocument");
            }
            using (XSignString pdfPathStr = new XSignString(pdfPath))
            {
                // For example, "C:\docs\a.pdf" gives the title "a.pdf".
                mPdfTitle = Path.GetFileName(pdfPath);
                // Title and path are set before the native open, so they keep the new values even
                // if the open throws.
                mPdfPath = pdfPath;
                XS_OPEN_PDF_DOCUMENT_DATA openPdfData = new XS_OPEN_PDF_DOCUMENT_DATA(pdfPathStr, validatePDF);
                ErrorCodeParser.ParseResult(XS_OpenPDFDocument(ref openPdfData, out pdfDocHandle));
            }

        }

        /// <summary>
        /// Opens the specified PDF
        /// </summary>
        /// <param name="pdfData">The pdf's data</param>
        /// <param name="validatePDF">True if the PDF must be a valid signed PDF</param>
        /// <param name="pdfDocHandle">The resulting PDF handle</param>
        private void OpenPDFDocument(byte[] pdfData, bool validatePDF, ref UInt32 pdfDocHandle)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("PdfDocument");
            }
            // Opening from memory sets neither mPdfTitle nor mPdfPath, so Title and Size keep
            // whatever they held.
            using (XS_BUFFER buffer = new XS_BUFFER(pdfData))
            {
                // The library receives the buffer through a pointer to a marshalled XS_BUFFER
                // struct.
                using (XSignStruct<XS_BUFFER> pdfDataStr = new XSignStruct<XS_BUFFER>(buffer))
                {
                    XS_OPEN_PDF_DOCUMENT_DATA openPdfData = new XS_OPEN_PDF_DOCUMENT_DATA(pdfDataStr, validatePDF);
                    ErrorCodeParser.ParseResult(XS_OpenPDFDocument(ref openPdfData, out pdfDocHandle));
                }
            }
        }

        #endregion

        #region constructors

        internal PdfDocument(XSignSession session, string path)
        {
            // The session is kept so Dispose can check that the library is still initialized
            // before freeing the handle.
            mSession = session;
            mDisposed = false;
            mHandle = 0;
            // A document opened by path is always opened with validation on.
            bool validatePDF = true;
            OpenPDFDocument(path, validatePDF, ref mHandle);
        }

        #endregion

        #region public properties

        /// <summary>
        /// Size in bytes, or 0 if not available
        /// </summary>
        public long Size
        {
            get
            {
                if (mPdfPath == null)
                {
                    return 0;
                }
                else
                {
                    // The file on disk is read on every call, so the size ignores unsaved changes.
                    // FileInfo.Length throws FileNotFoundException if the file is gone.
                    return new FileInfo(mPdfPath).Length;
                }
            }
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Disposes resources
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                if (!mSession.Disposed && mSession.Initialized && mHandle != XSignSession.XS_INVALID_HANDLE)
                {
                    // The handle is handed back to the library only while the session is alive and
                    // initialized. Otherwise it is skipped, but the object is still marked
                    // disposed. mHandle goes by ref, so the native call may change it.
                    ErrorCodeParser.ParseResult(XS_FreePDFDocument(IntPtr.Zero, ref mHandle));
                }
                mDisposed = true;
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~PdfDocument()
        {
            // The finalizer takes the same path, so the native handle is freed even if Dispose is
            // never called.
            Dispose(false);
        }

        /// <summary>
        /// Disposes the instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(bool) already ignores a second call. Suppressing finalization only spares
            // the finalizer run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// True if Dispose has been called on this object
        /// </summary>
        public bool Disposed
        {
            get { return mDisposed; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Hashing and equality go by native handle, so two wrappers of one handle are equal.
        /// </summary>
        public override int GetHashCode()
        {
            return mHandle.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            PdfDocument doc = obj as PdfDocument;
            if (doc == null)
            {
                return false;
            }
            else
            {
                return mHandle == doc.mHandle;
            }
        }
        #endregion

        #region internal properties

        internal UInt32 Handle
        {
            get { return mHandle; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Save the signed PDF document to disk
        /// </summary>
        /// <param name="pdfDocumentPath"></param>
        public void Save(string pdfDocumentPath)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("PdfDocument");
            }
            using (XSignString dataPathStr = new XSignString(pdfDocumentPath))
            {
                XS_IO_DATA data = new XS_IO_DATA(dataPathStr);
                ErrorCodeParser.ParseResult(XS_SavePDFDocument(mHandle, ref data));
            }
        }

        /// <summary>
        /// Save the signed PDF document to memory
        /// </summary>
        /// <returns>Signed pdf in a memory buffer</returns>
        public byte[] Save()
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("PdfDocument");
            }
            // The library fills the XS_BUFFER that xsData points to, and the caller starts it
            // empty.
            using (XSignStruct<XS_BUFFER> xsData = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
            {
                XS_IO_DATA data = new XS_IO_DATA(xsData);

                ErrorCodeParser.ParseResult(XS_SavePDFDocument(mHandle, ref data));

                // The result is read back through xsData.Pointer, so this has to happen before the
                // using block disposes xsData. The method returns null when no struct comes back.
                XS_BUFFER? buffer = XSignStruct<XS_BUFFER>.GetStruct(xsData.Pointer);
                return buffer != null ? buffer.Value.GetBytes() : null;
            }
        }

        /// <summary>
        /// Sign the PDF document
        /// </summary>
        /// <returns></returns>
        public IPdfSignature Sign()
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("PdfDocument");
            }
            XS_SIGN_PDF_DOCUMENT_DATA signData = new XS_SIGN_PDF_DOCUMENT_DATA();
            // structSize must carry the unmanaged size. Marshal.SizeOf measures the marshalled
            // layout, not the managed one.
            signData.structSize = Convert.ToUInt32(Marshal.SizeOf(typeof(XS_SIGN_PDF_DOCUMENT_DATA)));
            UInt32 pdfSignatureHandle = 0;
            ErrorCodeParser.ParseResult(XS_SignPDFDocument(mHandle, ref signData, out pdfSignatureHandle));
            // The PdfSignature constructor throws ArgumentException if the library returns
            // XS_INVALID_HANDLE. The signature still has to be completed, through SetSignedHash
            // and then a save.
            return new PdfSignature(pdfSignatureHandle, this);
        }

        /// <summary>
        /// Returns a collection of PDF signature objects
        /// </summary>
        /// <returns></returns>
        public IList<IPdfSignature> GetSignatures()
        {
            // The array starts empty and the library fills it.
            XS_HANDLE_ARRAY signatures = new XS_HANDLE_ARRAY(null);
            ErrorCodeParser.ParseResult(XS_GetPDFSignatures(mHandle, ref signatures));
            return ToPdfSignatureList(signatures.GetHandles());
        }

        internal IList<IPdfSignature> ToPdfSignatureList(Int32[] handles)
        {
            // The list keeps the native order of the handles.
            List<IPdfSignature> vResult = new List<IPdfSignature>(handles.Length);
            foreach (Int32 vHandle in handles)
            {
                // The native array holds Int32 values, while signature handles are UInt32.
                // unchecked keeps the same bits and never throws, even in a checked build, so -1
                // becomes 4294967295.
                vResult.Add(new PdfSignature(unchecked((UInt32)vHandle), this));
            }

            return vResult;
        }

        /// <summary>
        /// Verifies the PDF document and returns the signatures embedded in it in a list
        /// </summary>
        /// <returns></returns>
        public IList<IPdfSignature> Verify()
        {
            XS_HANDLE_ARRAY signatures = new XS_HANDLE_ARRAY(null);
            // No verification options are passed; the null pointer is sent as is.
            IntPtr data = IntPtr.Zero;
            // Unlike GetSignatures, this verifies the document before returning its signature
            // handles.
            ErrorCodeParser.ParseResult(XS_VerifyPDFDocument(mHandle, data, ref signatures));
            return ToPdfSignatureList(signatures.GetHandles());
        }

        /// <summary>
        /// Sets signing data: signing time, position of signature on document etc.         
        /// </summary>
        /// <param name="pdfSigningData">The signing data</param>
        public void SetPdfSigningData(IPdfSigningData pdfSigningData)
        {
            XS_PDF_SIGNING_DATA data = new XS_PDF_SIGNING_DATA(pdfSigningData);
            // This import maps to the generic XS_SetInformation entry point. The id tells the
            // library to read the struct as PDF signing data.
            ErrorCodeParser.ParseResult(XS_SetPDFSigningData(mHandle, (UInt32)XS_INFORMATION.XSI_PDF_SIGNING_DATA, ref data));
        }

        /// <summary>
        /// Deletes the last version of a PDF document
        /// </summary>
        public void DeleteLastVersion()
        {
            ErrorCodeParser.ParseResult(XS_DeleteLastPDFVersion(mHandle));
        }

        #endregion
    }
    #endregion
}
