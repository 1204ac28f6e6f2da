using Dalbetec.XSign4Net.Internal;
using Dalbetec.XSign4Net.PDF.Internal;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

namespace Dalbetec.XSign4Net.PDF
{
    /// <summary>
    /// Represents a PDF document.
    /// </summary>
    public class PdfDocument : IDisposable
    {
        /// <summary>
        /// The disposed state of the object.
        /// </summary>
        private bool mDisposed;

        /// <summary>
        /// The <see cref="XSignSession"/> that manages this document
        /// </summary>
        private XSignSession mSession;

        /// <summary>
        /// Handle of the document.
        /// </summary>
        private UInt32 mHandle;

        /// <summary>
        /// The title of the PDF document.
        /// </summary>
        private String mPdfTitle;

        /// <summary>
        /// The path of the PDF document.
        /// </summary>
        private String mPdfPath;

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_OpenPDFDocument(ref XS_OPEN_PDF_DOCUMENT_DATA pData, out UInt32 pPDFDocHandle);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal extern static UInt32 XS_FreePDFDocument(IntPtr pData, ref UInt32 pDossierHandle);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_SavePDFDocument(UInt32 dossierHandle, ref XS_SAVE_PDF_DOCUMENT_DATA pData);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_SignPDFDocument(UInt32 pdfDocumentHandle, ref XS_SIGN_PDF_DOCUMENT_DATA pData, out UInt32 signatureHandle);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_GetPDFSignatures(UInt32 documentHandle, ref XS_HANDLE_ARRAY pSignatureHandles);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_VerifyPDFDocument(UInt32 pdfDocumentHandle, ref XS_VERIFY_PDF_DOCUMENT_DATA pData, ref XS_HANDLE_ARRAY pSignatureHandles);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_PDFCreateValidationReport(UInt32 handle, ref XS_IO_DATA pData);

        /// <summary>
        /// The generic XS_SetInformation entry point is bound under a typed name, so the
        /// information id passed with it must match the struct type given here.
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_SetInformation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_SetPDFSigningData(UInt32 handle, UInt32 informationId, ref XS_PDF_SIGNING_DATA pdfSigningDataStruct);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_DeleteLastPDFVersion(UInt32 handle);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_PDFAddTimeStamp(UInt32 pdfDocumentHandle, ref XS_PDF_ADD_TIMESTAMP_DATA pData);

        /// <summary>
        /// The attachment struct is passed by value, so the engine receives a copy of it rather
        /// than a reference.
        /// </summary>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_PDFAddAttachment(UInt32 pdfDocumentHandle, XS_ADD_PDF_ATTACHMENT_DATA pData);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_PDFAddMetadata(UInt32 pdfDocumentHandle, XS_ADD_PDF_METADATA_DATA pData);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static UInt32 XS_GetPDFSignatureFormFields(UInt32 pdfDocumentHandle, out XS_PDF_FORM_FIELDS pData);

        /// <summary>
        /// Gets the title of the PDF document.
        /// </summary>
        /// <value>
        /// The title of the PDF document.
        /// </value>
        public String Title
        {
            get
            {
                // Only the path overload sets the title, so documents opened from memory always
                // report "PDF".
                if (mPdfTitle == null)
                    return "PDF";

                return mPdfTitle;
            }
        }

        /// <summary>
        /// Opens the PDF Document and sets the document handle.
        /// </summary>
        /// <param name="pdfPath">The path of the PDF document.</param>
        /// <param name="validatePDF">if set to <c>true</c>, the PDF document validation will be performed.</param>
        /// <param name="pdfDocHandle">The PDF document handle.</param>
        /// <param name="password">Password to access carefully secured documents.</param>
        private void OpenPDFDocument(string pdfPath, bool validatePDF, ref UInt32 pdfDocHandle, SecureString password)
        {
            if (mDisposed)
                throw new ObjectDisposedException("PdfDocument");

            // The marshalled path must stay alive until the native open returns, so the whole call
            // stays inside this block.
            using (var pdfPathString = new XSignString(pdfPath))
            {
                // Title and path are set before the native open, so they are already assigned even
                // if the open then throws.
                mPdfTitle = Path.GetFileName(pdfPath);
                mPdfPath = pdfPath;

                XS_OPEN_PDF_DOCUMENT_DATA dataStruct;
                long result;
                // An empty password opens without credentials; any non-empty one is wrapped and
                // passed to the engine.
                if (password.Length == 0)
                {
                    dataStruct = new XS_OPEN_PDF_DOCUMENT_DATA(pdfPathString, validatePDF);
                    result = XS_OpenPDFDocument(ref dataStruct, out pdfDocHandle);
                }
                else
                {
                    // The password wrapper is disposed as soon as the open call returns, so it
                    // lives only for that one call.
                    using (var passwordSvc = new XSignSecureString(password))
                    {
                        dataStruct = new XS_OPEN_PDF_DOCUMENT_DATA(pdfPathString, validatePDF, passwordSvc);
                        result = XS_OpenPDFDocument(ref dataStruct, out pdfDocHandle);
                    }
                }

                ErrorCodeParser.ParseResult(result);
            }
        }

        /// <summary>
        /// Opens the PDF Document and sets the document handle.
        /// </summary>
        /// <param name="pdfData">The data of the PDF document.</param>
        /// <param name="validatePDF">if set to <c>true</c>, the PDF document validation will be performed.</param>
        /// <param name="pdfDocHandle">The PDF document handle.</param>
        /// <param name="password">Password to access carefully secured documents.</param>
        private void OpenPDFDocument(byte[] pdfData, bool validatePDF, ref UInt32 pdfDocHandle, SecureString password)
        {
            if (mDisposed)
                throw new ObjectDisposedException("PdfDocument");

            // The buffer and its struct wrapper are disposed in reverse order after the call,
            // struct first and buffer second.
            using (var pdfDataByteArray = new XS_BUFFER(pdfData))
            using (var pdfDataBuf = new XSignStruct<XS_BUFFER>(pdfDataByteArray))
            {
                XS_OPEN_PDF_DOCUMENT_DATA dataStruct;
                long result;
                if (password.Length == 0)
                {
                    dataStruct = new XS_OPEN_PDF_DOCUMENT_DATA(pdfDataBuf, validatePDF);
                    result = XS_OpenPDFDocument(ref dataStruct, out pdfDocHandle);
                }
                else
                {
                    using (var passwordSvc = new XSignSecureString(password))
                    {
                        dataStruct = new XS_OPEN_PDF_DOCUMENT_DATA(pdfDataBuf, validatePDF, passwordSvc);
                        result = XS_OpenPDFDocument(ref dataStruct, out pdfDocHandle);
                    }
                }

                ErrorCodeParser.ParseResult(result);
            }

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDocument"/> class.
        /// </summary>
        /// <param name="session">The XSign service global session.</param>
        /// <param name="path">The path of the PDF document.</param>
        /// <param name="password">Password to access carefully secured documents.</param>
        internal PdfDocument(XSignSession session, string path, SecureString password)
        {
            this.mSession = session;
            this.mDisposed = false;
            this.mHandle = 0;

            // Both constructors always ask the engine to validate the PDF while opening it.
            bool validatePdf = true;
            OpenPDFDocument(path, validatePdf, ref mHandle, password);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDocument"/> class.
        /// </summary>
        /// <param name="session">The XSign service global session.</param>
        /// <param name="pdfData">The data of the PDF document.</param>
        /// <param name="password">Password to access carefully secured documents.</param>
        internal PdfDocument(XSignSession session, byte[] pdfData, SecureString password)
        {
            this.mSession = session;
            this.mDisposed = false;
            this.mHandle = 0;

            bool validatePdf = true;
            OpenPDFDocument(pdfData, validatePdf, ref mHandle, password);
        }

        /// <summary>
        /// Gets the size of the PDF document.
        /// </summary>
        /// <value>
        /// The size of the PDF document.
        /// </value>
        public long Size
        {
            get
            {
                // Documents opened from memory report 0. For path-based documents the length is
                // read from disk at each call, so it reflects the file as it is on disk and not
                // unsaved changes in the engine.
                if (null == mPdfPath)
                    return 0;
                else
                {
                    FileInfo fileInfo = new FileInfo(mPdfPath);
                    return fileInfo.Length;
                }
            }
        }


        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls and a later finalizer run do nothing after the
            // first pass.
            if (!mDisposed)
            {
                // The native free runs only while the owning session is alive and initialized and
                // the handle is valid; in every other case the document is just marked disposed
                // and the engine is not called.
                if (!mSession.Disposed && mSession.Initialized && mHandle != XSignSession.XS_INVALID_HANDLE)
                {
                    // No extra data is passed, and the handle goes by reference so the engine can
                    // write back to it during the free.
                    long result = XS_FreePDFDocument(IntPtr.Zero, ref mHandle);
                    ErrorCodeParser.ParseResult(result);
                }
                mDisposed = true;
            }
        }

        /// <summary>
        /// This runs the same release path when Dispose was never called.
        /// </summary>
        ~PdfDocument()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the resources associated with an <see cref="Dalbetec.XSign4Net.PDF.PdfDocument"/> instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because the native free has already been attempted.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets a value indicating whether the object has been disposed.
        /// </summary>
        public bool Disposed
        {
            get { return mDisposed; }
        }

        /// <summary>
        /// Gets a hash code for this instance.
        /// </summary>
        /// <returns>An <see cref="System.Int32"/> value with a hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // The hash comes from the native handle, so it matches Equals, which also compares
            // handles.
            return mHandle.GetHashCode();
        }

        /// <summary>
        /// Returns whether the specified object is equal to this PDF document object.
        /// </summary>
        /// <param name="obj">The object to check.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            PdfDocument obj2 = obj as PdfDocument;
            if (obj2 == null)
            {
                return false;
            }
            // Two wrappers around the same native handle compare equal even if they are different
            // instances.
            return mHandle == obj2.mHandle;
        }

        internal UInt32 Handle
        {
            get { return mHandle; }
        }

        /// <summary>
        /// Saves the PDF document to the physical file.
        /// </summary>
        /// <param name="pdfDocumentPath">The path of the file to save.</param>
        public void Save(String pdfDocumentPath)
        {
            if (mDisposed)
                throw new ObjectDisposedException("PdfDocument");

            using (var pdfDocumentPathStr = new XSignString(pdfDocumentPath))
            {
                // The path is marshalled for the duration of the save call only.
                XS_SAVE_PDF_DOCUMENT_DATA pdfDocumentData = new XS_SAVE_PDF_DOCUMENT_DATA(pdfDocumentPathStr);
                long result = XS_SavePDFDocument(this.mHandle, ref pdfDocumentData);
                ErrorCodeParser.ParseResult(result);
            }
        }

        /// <summary>
        /// Saves the PDF document to a byte array.
        /// </summary>
        /// <returns>The PDF document contents</returns>
        public byte[] Save()
        {
            if (mDisposed)
                throw new ObjectDisposedException("PdfDocument");

            // An empty buffer struct is handed to the engine to fill. The bytes are read back from
            // its pointer before the block disposes it.
            using (var pdfDocumentByteArrayStruct = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
            {
                XS_SAVE_PDF_DOCUMENT_DATA pdfDocumentData = new XS_SAVE_PDF_DOCUMENT_DATA(pdfDocumentByteArrayStruct);
                long result = XS_SavePDFDocument(this.mHandle, ref pdfDocumentData);
                ErrorCodeParser.ParseResult(result);
                // The null-conditional yields null rather than throwing when no buffer struct can
                // be read back.
                return XSignStruct<XS_BUFFER>.GetStruct(pdfDocumentByteArrayStruct.Pointer)?.GetBytes();
            }
        }

        /// <summary>
        /// Signs the PDF document.
        /// </summary>
        /// <param name="ignoreMod">The doc. modification check level</param>
        public PdfSignature Sign(PDFIgnoreModificationCheckError ignoreMod = PDFIgnoreModificationCheckError.IGNORE_NO)
        {
            // A reserve of 0 keeps the reserved signature space of the other overload at zero.
            return Sign(0, ignoreMod);
        }

		/// <summary>
		/// Signs the PDF document with given size reduction
		/// </summary>
		/// <param name="preserveSize">amount of space to be reserved for the signature</param>
		/// <param name="ignoreMod">the doc. modification check level</param>
		/// <returns></returns>
		public PdfSignature Sign(uint preserveSize, PDFIgnoreModificationCheckError ignoreMod = PDFIgnoreModificationCheckError.IGNORE_NO)
        {
            if (mDisposed)
                throw new ObjectDisposedException("PdfDocument");

            UInt32 signatureHandle = 0;
            XS_SIGN_PDF_DOCUMENT_DATA dataStruct = new XS_SIGN_PDF_DOCUMENT_DATA();
            // The size of the struct is sent along with it, so the engine can check the layout it
            // was given.
            dataStruct.structSize = Convert.ToUInt32(Marshal.SizeOf(typeof(XS_SIGN_PDF_DOCUMENT_DATA)));
            dataStruct.ignoreModificationCheckError = Convert.ToUInt32(ignoreMod);
            dataStruct.preserveSize = preserveSize;
            long result = XS_SignPDFDocument(this.mHandle, ref dataStruct, out signatureHandle);
            ErrorCodeParser.ParseResult(result);

            // The signature keeps a reference to this document together with the engine's handle.
            PdfSignature signature = new PdfSignature(signatureHandle, this);
            return signature;
        }

        /// <summary>
        /// Method to obtain the signatures of the current PDF document.
        /// </summary>
        /// <returns>The list of the signatures that document contains</returns>
        public IList<PdfSignature> GetSignatures()
        {
            // Starts with no handles; the engine fills the array with the document's signature
            // handles.
            XS_HANDLE_ARRAY pHandles = new XS_HANDLE_ARRAY(null);
            long result = XS_GetPDFSignatures(this.mHandle, ref pHandles);
            ErrorCodeParser.ParseResult(result);
            return ToPdfSignatureList(pHandles.GetHandles());
        }

        /// <summary>
        /// Convert to the PdfSignature list
        /// </summary>
        /// <param name="handles">an array containing the handles of the Pdf signatures</param>
        /// <returns></returns>
        internal IList<PdfSignature> ToPdfSignatureList(int[] handles)
        {
            // A missing handle array becomes an empty list, so callers never get null here.
            if (handles == null)
                return new List<PdfSignature>();

            List<PdfSignature> signatureList = new List<PdfSignature>(handles.Length);
            foreach (Int32 handle in handles)
            {
                // Handles are reinterpreted as unsigned; for example, -1 becomes 4294967295.
                PdfSignature signature = new PdfSignature((UInt32)handle, this);
                signatureList.Add(signature);
            }
            return signatureList;
        }

        /// <summary>
        /// Verifies the signatures of the document
        /// </summary>
        /// <param name="ignoreUnknownSubfilterFlags">if set to true the /I /Reject flags will be ignored</param>
        /// <param name="allowEmptyPDF">allow the verification of a PDF containing no signatures</param>
        /// <param name="ignoreModificationCheckError">the doc. modification check level</param>
        /// <returns>A list of digital signatures being in the doc. The signature are ordered according to the signing date.</returns>
        public IList<PdfSignature> Verify(bool ignoreUnknownSubfilterFlags = false, bool allowEmptyPDF = false, PDFIgnoreModificationCheckError ignoreModificationCheckError = PDFIgnoreModificationCheckError.IGNORE_NO)
        {
            XS_HANDLE_ARRAY pHandles = new XS_HANDLE_ARRAY(null);

            XS_VERIFY_PDF_DOCUMENT_DATA pData = new XS_VERIFY_PDF_DOCUMENT_DATA(ignoreUnknownSubfilterFlags, allowEmptyPDF, ignoreModificationCheckError);
            long result = XS_VerifyPDFDocument(this.mHandle, ref pData, ref pHandles);
            ErrorCodeParser.ParseResult(result);
            // The list keeps the engine's order, which the summary describes as signing-date
            // order.
            return ToPdfSignatureList(pHandles.GetHandles());
        }

        /// <summary>
        /// Creates the validation report.
        /// </summary>
        /// <param name="reportFilePath">The report file path.</param>
        public void CreateValidationReport(String reportFilePath)
        {
            using (var reportFilePathStr = new XSignString(reportFilePath))
            {
                XS_IO_DATA pData = new XS_IO_DATA(reportFilePathStr);
                long result = XS_PDFCreateValidationReport(this.mHandle, ref pData);
                ErrorCodeParser.ParseResult(result);
            }
        }

        /// <summary>
        /// Creates the validation report.
        /// </summary>
        /// <returns>validation report binary data</returns>
        public byte[] CreateValidationReport()
        {
            using (var outputBufferStruct = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
            {
                var pData = new XS_IO_DATA(outputBufferStruct);
                long result = XS_PDFCreateValidationReport(this.mHandle, ref pData);
                ErrorCodeParser.ParseResult(result);
                // As in Save(), the report bytes are read back before the output struct is
                // disposed, and the result may be null.
                return XSignStruct<XS_BUFFER>.GetStruct(outputBufferStruct.Pointer)?.GetBytes();
            }
        }

        /// <summary>
        /// Method to set the pdf signing data.
        /// </summary>
        /// <param name="pdfSigningData">The data structure that contains the pdf signing parameters</param>
        /// <exception cref="ErrorCodeException"></exception>
        public void SetPdfSigningData(PdfSigningData pdfSigningData)
        {
            XS_PDF_SIGNING_DATA pdfSigningDataStruct = new XS_PDF_SIGNING_DATA(pdfSigningData);

            // The PDF_SIGNING_DATA id tells XS_SetInformation to read the third argument as an
            // XS_PDF_SIGNING_DATA.
            long result = XS_SetPDFSigningData(this.mHandle, (uint)XS_INFORMATION.XSI_PDF_SIGNING_DATA, ref pdfSigningDataStruct);
            ErrorCodeParser.ParseResult(result);
        }

        /// <summary>
        /// Deletes last document version without saving it to the filesystem.
        /// </summary>
        /// <exception cref="Dalbetec.XSign4Net.Internal.ErrorCodeException"/>
        public void DeleteLastVersion()
        {
            long result = XS_DeleteLastPDFVersion(this.mHandle);
            ErrorCodeParser.ParseResult(result);
        }

        /// <summary>
        /// Adds time stamp
        /// </summary>
        /// <param name="ignoreModificationCheckError">The manner documents with modification check errors are handled</param>
        public void AddTimeStamp(PDFIgnoreModificationCheckError ignoreModificationCheckError = PDFIgnoreModificationCheckError.IGNORE_NO)
        {
            XS_PDF_ADD_TIMESTAMP_DATA pdfAddTimeStampData = new XS_PDF_ADD_TIMESTAMP_DATA(false, ignoreModificationCheckError);
            long result = XS_PDFAddTimeStamp(mHandle, ref pdfAddTimeStampData);

            ErrorCodeParser.ParseResult(result);
        }

        /// <summary>
        /// Adds a file from disk to the current document as an attachment
        /// </summary>
        /// <param name="attachmentPath">path of the file to be attached</param>
        /// <param name="description">optional, description of the attachment</param>
        public void AddAttachment(String attachmentPath, String description = "")
        {
            if (mDisposed)
                throw new ObjectDisposedException("PdfDocument");

            using (var attachmentPathStr = new XSignString(attachmentPath))
            using (var descriptionStr = new XSignString(description))
            {
                var inputAttachmentData = new XS_IO_DATA(attachmentPathStr);
                var attachmentData = new XS_ADD_PDF_ATTACHMENT_DATA(descriptionStr, inputAttachmentData);
                
                // Both marshalled strings must outlive this call, so it stays inside the using
                // block.
                long result = XS_PDFAddAttachment(mHandle, attachmentData);
                ErrorCodeParser.ParseResult(result);
            }
        }

        /// <summary>
        /// Adds a attached file to the current document as an attachment
        /// </summary>
        /// <param name="fileName">attachment filename</param>
        /// <param name="attachmentData">attachment data</param>
        /// <param name="description">optional, description of the attachment</param>
        public void AddAttachment(String fileName, byte[] attachmentData, String description = "")
        {
            if (mDisposed)
                throw new ObjectDisposedException("PdfDocument");

            // Four wrappers are disposed in reverse order after the call; the buffer goes last
            // because its struct wrapper points into it.
            using (var attachmentBytes = new XS_BUFFER(attachmentData))
            using (var attachmentBytesStruct = new XSignStruct<XS_BUFFER>(attachmentBytes))
            using (var fileNameStr = new XSignString(fileName))
            using (var descriptionStr = new XSignString(description))
            {
                // This overload gives a file name together with in-memory bytes, while the path
                // overload gives only a path.
                var inputAttachmentData = new XS_IO_DATA(fileNameStr, attachmentBytesStruct);
                var attachmentDataStruct = new XS_ADD_PDF_ATTACHMENT_DATA(descriptionStr, inputAttachmentData);

                long result = XS_PDFAddAttachment(mHandle, attachmentDataStruct);
                ErrorCodeParser.ParseResult(result);
            }
        }

        /// <summary>
        /// Adds custom metadata entries to the current document
        /// </summary>
        /// <param name="metadataMap">map of metadata key-value pairs</param>
        public void AddMetadata(Dictionary<string, string> metadataMap)
        {
            if (mDisposed)
                throw new ObjectDisposedException("PdfDocument");

            // The metadata struct owns the marshalled map and releases it when the block ends,
            // after the native call.
            using (var metadataData = new XS_ADD_PDF_METADATA_DATA(metadataMap))
            {
                long result = XS_PDFAddMetadata(mHandle, metadataData);
                ErrorCodeParser.ParseResult(result);
            }
        }

        /// <summary>
        /// Retrieves descriptor structures representing the predefined signature fields inside the document
        /// </summary>
        /// <returns>a list of predefined signature fields</returns>
        public PDFSignatureFormField[] GetSignatureFormFields()
        {
            if (mDisposed)
                throw new ObjectDisposedException("PdfDocument");

            XS_PDF_FORM_FIELDS pFormFields;
            pFormFields = new XS_PDF_FORM_FIELDS();
            long result = XS_GetPDFSignatureFormFields(this.mHandle, out pFormFields);
            ErrorCodeParser.ParseResult(result);

            // When the engine returns no field pointer, this gives null rather than an empty
            // array, so callers must check both.
            if (pFormFields.formFields == IntPtr.Zero)
                return null;

            // The array is sized from the engine's count, and each element is read at base + i *
            // element size; with a 24-byte element, index 2 would be read at offset 48.
            PDFSignatureFormField[] fields = new PDFSignatureFormField[pFormFields.ulCount];
            // The count is compared as a long, so the loop bound is not narrowed to int.
            for (int i = 0; i < (long)pFormFields.ulCount; i++)
            {
                XS_PDF_FORM_FIELD formField =
                    (XS_PDF_FORM_FIELD)
                    Marshal.PtrToStructure(pFormFields.formFields + (i * Marshal.SizeOf(typeof(XS_PDF_FORM_FIELD))),
                                           typeof(XS_PDF_FORM_FIELD));
                // Each field holds its own pointer to its coordinates, so the rectangle is read in
                // a second step from that address.
                XS_PDF_FORM_FIELD_COORDINATES coordinates =
                    (XS_PDF_FORM_FIELD_COORDINATES)
                    Marshal.PtrToStructure(formField.pPosition, typeof(XS_PDF_FORM_FIELD_COORDINATES));
                PDFSignatureFormFieldCoordinates position = new PDFSignatureFormFieldCoordinates(coordinates.lowerLeftX,
                                                                                                 coordinates.lowerLeftY,
                                                                                                 coordinates.upperRightX,
                                                                                                 coordinates.upperRightY);
                // The names are turned into managed strings here, so the returned fields hold no
                // pointers into engine memory.
                fields[i] = new PDFSignatureFormField(formField.page, formField.annotationIndex,
                                                      XSignString.GetString(formField.fieldName),
                                                      XSignString.GetString(formField.alternateName), position);
            }

            return fields;
        }

        /// <summary>
        /// Checks if the document has any modifications otherthan the given signatures.
        /// </summary>
        /// <returns>
        /// <code>true</code> if there are unsigned data in the signatures.
        /// <code>false</code> if all signatures are the last for the document.
        /// </returns>
        public bool HasModification()
        {
            // This returns true at the first signature that has unsigned data. A document with no
            // signatures yields false.
            foreach (var pdfSignature in GetSignatures())
            {
                if (!pdfSignature.UnsignedDataList.IsEmpty())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
