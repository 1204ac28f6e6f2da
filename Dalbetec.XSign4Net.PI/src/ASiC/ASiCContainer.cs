/*
 * Wraps a native ASiC container handle, created empty or opened from a file, and exposes its
 * settings, documents and signatures through P/Invoke calls into the native library. Every native
 * call returns a status code that is passed to ErrorCodeParser.ParseResult. Strings, buffers and
 * handle arrays are marshalled through disposable wrappers that stay alive until the call returns.
 * Documents and signatures come back as native handles, wrapped in ASiCDocument or ASiCSignature
 * objects that refer back to this container. The native handle is released once, on Dispose or
 * finalization, and only while the owning session is still live and initialized.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net.ASiC
{
    /// <summary>
    /// Managed owner of one native container handle; the handle is the key for every property read
    /// or write and every document or signature operation below.
    /// </summary>
    public class ASiCContainer : Dalbetec.XSign4Net.ASiC.IASiCContainer, System.IDisposable
    {
        /// <summary>
        /// Native container handle filled by the constructors' out parameters; zero is treated as
        /// "no container" when freeing.
        /// </summary>
        uint mHandle;
        /// <summary>
        /// Set once the container has been released; most public members check it and throw
        /// ObjectDisposedException.
        /// </summary>
        bool mDisposed;
        /// <summary>
        /// Session the handle belongs to; its state decides whether freeing the native container is
        /// still allowed.
        /// </summary>
        XSignSession mSession;

        #region DllImports

        /// <summary>
        /// Every import uses Unicode strings and the cdecl convention, and returns a uint status
        /// code rather than throwing; results such as new handles come back through out parameters.
        /// </summary>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint XS_ASiC_NewContainer(out uint pContainerHandle);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint XS_ASiC_OpenContainer(ref XS_OPEN_ASIC_CONTAINER_DATA pData, out uint pDossierHandle);

        /// <summary>
        /// The handle is passed by reference, so the native side receives the field's address
        /// rather than a copy of its value.
        /// </summary>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint XS_ASiC_FreeContainer(ref uint pContainerHandle);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint XS_ASiC_SaveContainer(uint containerHandle, ref XS_IO_DATA pData);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint XS_ASiC_InsertDocument(uint containerHandle, ref XS_ASIC_INSERT_DOCUMENT_DATA pData, out uint pDocumentHandle);

        /// <summary>
        /// The handle array is passed empty and filled by the native side; GetHandles then reads
        /// the handles out as ints.
        /// </summary>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint XS_ASiC_GetDocumentsInContainer(uint containerHandle, ref XS_HANDLE_ARRAY pDocumentHandles);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint XS_ASiC_GetSignaturesInContainer(uint containerHandle, ref XS_HANDLE_ARRAY pSignatureHandles);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint XS_ASiC_GetUnsignedSignatures(uint containerHandle, ref XS_HANDLE_ARRAY pSignatureHandles);

        /// <summary>
        /// No container handle is passed here: the documents to sign are identified only by their
        /// own handles.
        /// </summary>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint XS_ASiC_Sign(ref XS_HANDLE_ARRAY pDocumentHandles, ref XS_ASIC_SIGN_DATA pData, out uint pSignatureHandle);

        #endregion

        #region Constructors

        internal ASiCContainer(XSignSession session)
        {
            mSession = session;

            // The status code is checked right away, so a failed creation is reported through
            // ErrorCodeParser before the object is used.
            ErrorCodeParser.ParseResult(XS_ASiC_NewContainer(out mHandle));
        }

        internal ASiCContainer(XSignSession session, string path)
        {
            mSession = session;

            // The marshalled path must outlive the native open call, which is why the call sits
            // inside the using block.
            using (XSignString pathPtr = new XSignString(path))
            {
                XS_OPEN_ASIC_CONTAINER_DATA param = new XS_OPEN_ASIC_CONTAINER_DATA(pathPtr);
                ErrorCodeParser.ParseResult(XS_ASiC_OpenContainer(ref param, out mHandle));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                // Freeing is skipped when the session is already disposed or not initialized, or
                // when no handle was ever obtained; the object is still marked disposed in those
                // cases.
                if (!mSession.Disposed && mSession.Initialized && mHandle != 0)
                {
                    ErrorCodeParser.ParseResult(XS_ASiC_FreeContainer(ref mHandle));
                }
                // Set outside the inner check so a second Dispose, or the finalizer after an
                // explicit Dispose, never frees the handle again.
                mDisposed = true;
            }
        }

        ~ASiCContainer()
        {
            // The finalizer goes through the same release path; the disposing flag is not used to
            // choose a different path.
            Dispose(false);
        }

        #endregion

        #region Public Properties

        public bool Disposed
        {
            get { return mDisposed; }
        }

        public Dalbetec.XSign4Net.ASiC.ASiCMainType MainType
        {
            get
            {
                if (mDisposed)
                {
                    throw new System.ObjectDisposedException("ASiCContainer");
                }
                // The value is read from the native container each time rather than cached, so
                // changes made on the native side show up here.
                return (Dalbetec.XSign4Net.ASiC.ASiCMainType)XSInformationUtils.XS_GetIntInformation(mHandle, XS_INFORMATION.XSI_ASIC_CONTAINER_MAIN_TYPE);
            }
            set
            {
                if (mDisposed)
                {
                    throw new System.ObjectDisposedException("ASiCContainer");
                }
                XSInformationUtils.XS_SetIntInformation(mHandle, XS_INFORMATION.XSI_ASIC_CONTAINER_MAIN_TYPE, (int)value);
            }
        }

        public XS_SIG_TYPE SubType
        {
            get
            {
                if (mDisposed)
                {
                    throw new System.ObjectDisposedException("ASiCContainer");
                }
                // The stored integer is cast to XS_SIG_TYPE; NewSignature reads this value to
                // choose which signature wrapper to create.
                return (XS_SIG_TYPE)XSInformationUtils.XS_GetIntInformation(mHandle, XS_INFORMATION.XSI_ASIC_CONTAINER_SUB_TYPE);
            }
            set
            {
                if (mDisposed)
                {
                    throw new System.ObjectDisposedException("ASiCContainer");
                }
                XSInformationUtils.XS_SetIntInformation(mHandle, XS_INFORMATION.XSI_ASIC_CONTAINER_SUB_TYPE, (int)value);
            }
        }

        public string MIMEType
        {
            get
            {
                if (mDisposed)
                {
                    throw new System.ObjectDisposedException("ASiCContainer");
                }
                return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_ASIC_CONTAINER_MIME_TYPE);
            }
            set
            {
                if (mDisposed)
                {
                    throw new System.ObjectDisposedException("ASiCContainer");
                }
                XSInformationUtils.XS_SetStringInformation(mHandle, XS_INFORMATION.XSI_ASIC_CONTAINER_MIME_TYPE, value);
            }
        }

        public string ZipHeaderComment
        {
            get
            {
                if (mDisposed)
                {
                    throw new System.ObjectDisposedException("ASiCContainer");
                }
                return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_ASIC_CONTAINER_ZIP_HEADER_COMMENT);
            }
            set
            {
                if (mDisposed)
                {
                    throw new System.ObjectDisposedException("ASiCContainer");
                }
                XSInformationUtils.XS_SetStringInformation(mHandle, XS_INFORMATION.XSI_ASIC_CONTAINER_ZIP_HEADER_COMMENT, value);
            }
        }

        public uint DocSizeLimit
        {
            get
            {
                if (mDisposed)
                {
                    throw new System.ObjectDisposedException("ASiCContainer");
                }
                // Stored natively as an int and cast both ways; a limit above int.MaxValue, e.g.
                // 3,000,000,000, is written as -1,294,967,296 and read back as 3,000,000,000,
                // because the bit pattern is kept.
                return (uint)XSInformationUtils.XS_GetIntInformation(mHandle, XS_INFORMATION.XSI_ASIC_CONTAINER_DOC_SIZE_LIMIT);
            }
            set
            {
                if (mDisposed)
                {
                    throw new System.ObjectDisposedException("ASiCContainer");
                }
                XSInformationUtils.XS_SetIntInformation(mHandle, XS_INFORMATION.XSI_ASIC_CONTAINER_DOC_SIZE_LIMIT, (int)value);
            }
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed only after the native handle has been handled, so the
            // finalizer cannot run a second release.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Saves the container.
        /// </summary>
        public void Save(string path)
        {
            if (mDisposed)
            {
                throw new System.ObjectDisposedException("ASiCContainer");
            }
            // The path pointer is freed at the end of the using block, so the native save has to
            // finish inside it.
            using (XSignString pathPtr = new XSignString(path))
            {
                // save the container
                XS_IO_DATA saveParams = new XS_IO_DATA(pathPtr);
                ErrorCodeParser.ParseResult(XS_ASiC_SaveContainer(mHandle, ref saveParams));
            }
        }

        /// <summary>
        /// Shared by both public overloads; the caller must keep every pointer referenced by
        /// insertDocData alive until this returns.
        /// </summary>
        private Dalbetec.XSign4Net.ASiC.IASiCDocument AddDocument(XS_ASIC_INSERT_DOCUMENT_DATA insertDocData)
        {
            using (XSignStruct<XS_ASIC_INSERT_DOCUMENT_DATA> insertDocDataStructPtr = new XSignStruct<XS_ASIC_INSERT_DOCUMENT_DATA>(insertDocData))
            {
                uint documHandle = 0;
                // The returned document handle is wrapped with this container as its owner, so the
                // document wrapper stays tied to the container that holds it.
                ErrorCodeParser.ParseResult(XS_ASiC_InsertDocument(mHandle, ref insertDocData, out documHandle));
                return new ASiCDocument(documHandle, this);
            }
        }

        /// <summary>
        /// Adds a document to a given container.
        /// </summary>
        /// <param name="documentPath">The path to the document.</param>
        /// <param name="uriInContainer">The place of the data in the zip container.</param>
        /// <returns>The handle of the document put in to the container.</returns>
        public Dalbetec.XSign4Net.ASiC.IASiCDocument AddDocument(string documentPath, string uriInContainer)
        {
            if (mDisposed)
            {
                throw new System.ObjectDisposedException("ASiCContainer");
            }
            // Both strings are marshalled together and freed together once the insert call
            // returns.
            using (XSignString paramDocumentPath = new XSignString(documentPath),
                paramUriInContainer = new XSignString(uriInContainer))
            {
                XS_ASIC_INSERT_DOCUMENT_DATA insertDocData = new XS_ASIC_INSERT_DOCUMENT_DATA(paramDocumentPath, paramUriInContainer);
                return AddDocument(insertDocData);
            }
        }

        /// <summary>
        /// Adds a document to a given container.
        /// </summary>
        /// <param name="documentData">The data to put into the container.</param>
        /// <param name="uriInContainer">The place of the data in the zip container.</param>
        /// <returns>The handle of the document put in to the container.</returns>
        public Dalbetec.XSign4Net.ASiC.IASiCDocument AddDocument(byte[] documentData, string uriInContainer)
        {
            if (mDisposed)
            {
                throw new System.ObjectDisposedException("ASiCContainer");
            }
            // The byte array is copied into an XS_BUFFER, and that buffer struct is marshalled
            // again so the insert data can point to it; the three usings are released in reverse
            // order after the insert.
            using (XSignString paramUriInContainer = new XSignString(uriInContainer))
            using (XS_BUFFER paramDocumentData = new XS_BUFFER(documentData))
            using (XSignStruct<XS_BUFFER> paramDocumentDataPtr = new XSignStruct<XS_BUFFER>(paramDocumentData))
            {
                XS_ASIC_INSERT_DOCUMENT_DATA insertDocData = new XS_ASIC_INSERT_DOCUMENT_DATA(paramDocumentDataPtr, paramUriInContainer);
                return AddDocument(insertDocData);
            }
        }

        /// <summary>
        /// Gets all the documents in the container.
        /// </summary>
        /// <returns>An IList that contains the handles of the documents prepared in the API.</returns>
        public IList<Dalbetec.XSign4Net.ASiC.IASiCDocument> GetAllDocuments()
        {
            // Starts with a null handle array so the native call supplies the list of handles.
            XS_HANDLE_ARRAY param = new XS_HANDLE_ARRAY(null);
            ErrorCodeParser.ParseResult(XS_ASiC_GetDocumentsInContainer(mHandle, ref param));

            // Each call builds new wrapper objects, so two calls return distinct ASiCDocument
            // instances for the same native document.
            return ToASiCDocumentList(param.GetHandles());
        }

        /// <summary>
        /// Gets all the signatures in the container.
        /// </summary>
        /// <returns>An IList that contains the handles of the signatures prepared in the API.</returns>
        public IList<Dalbetec.XSign4Net.ASiC.IASiCSignature> GetAllSignatures()
        {
            XS_HANDLE_ARRAY param = new XS_HANDLE_ARRAY(null);
            ErrorCodeParser.ParseResult(XS_ASiC_GetSignaturesInContainer(mHandle, ref param));

            return ToASiCSignatureList(param.GetHandles());
        }

        /// <summary>
        /// Gets all the unsigned signatures in the container.
        /// </summary>
        /// <returns>An IList that contains the handles of the signatures prepared in the API.</returns>
        public IList<Dalbetec.XSign4Net.ASiC.IASiCSignature> GetUnsignedSignatures()
        {
            XS_HANDLE_ARRAY param = new XS_HANDLE_ARRAY(null);
            ErrorCodeParser.ParseResult(XS_ASiC_GetUnsignedSignatures(mHandle, ref param));

            // Uses the same conversion as GetAllSignatures, so unsigned signatures are wrapped by
            // the same subtype rule.
            return ToASiCSignatureList(param.GetHandles());
        }

        /// <summary>
        /// Signs a given document list according to the defined signature properties
        /// and with the specified signature's name and type.
        /// </summary>
        /// <param name="docsToSign">The signed documents.</param>
        /// <param name="signatureName">The name of the signature.</param>
        /// <param name="signatureType">The signature type.</param>
        /// <param name="signProperties">The signature properties according to we want to sign the document.</param>
        /// <returns>The handle of the signature prepared in the API.</returns>
        public Dalbetec.XSign4Net.ASiC.IASiCSignature Sign(IEnumerable<Dalbetec.XSign4Net.ASiC.IASiCDocument> docsToSign,
            string signatureName, XS_SIG_TYPE signatureType, SignProperties signProperties)
        {
            // Handles are collected as ints because XS_HANDLE_ARRAY is built from an int array; a
            // uint handle is reinterpreted, not range-checked.
            List<int> handles = new List<int>();

            foreach (Dalbetec.XSign4Net.ASiC.IASiCDocument document in docsToSign)
            {
                ASiCDocument asicDocument = document as ASiCDocument;
                // Only this library's ASiCDocument exposes the native handle; any other
                // implementation throws before any native call or allocation is made.
                if (asicDocument == null)
                {
                    throw new System.InvalidOperationException("Unknown IASiCDocument implementation.");
                }
                else
                {
                    handles.Add((int)asicDocument.Handle);
                }
            }

            // Created before the try so the finally block can always release it, whether signing
            // throws or succeeds.
            XS_HANDLE_ARRAY handlesArray = new XS_HANDLE_ARRAY(handles.ToArray());
            try
            {
                using (XSignString signatureNamePtr = new XSignString(signatureName))
                using (XSignSignProperties signPropertiesPtr = new XSignSignProperties(signProperties, null))
                {
                    XS_ASIC_SIGN_DATA signParams = new XS_ASIC_SIGN_DATA(signatureNamePtr, signatureType, signPropertiesPtr.Pointer);
                    uint signHandle = 0;
                    ErrorCodeParser.ParseResult(XS_ASiC_Sign(ref handlesArray, ref signParams, out signHandle));

                    // The new handle is wrapped according to this container's current SubType.
                    return NewSignature(signHandle);
                }
            }
            finally
            {
                // Runs after the return value has been built, so the array's native memory is
                // released on every path out of the method.
                handlesArray.Dispose();
            }
        }

        #endregion

        #region Internal Methods

        internal IList<Dalbetec.XSign4Net.ASiC.IASiCDocument> ToASiCDocumentList(int[] handles)
        {
            // The list is presized to the handle count; an empty array gives an empty list.
            List<Dalbetec.XSign4Net.ASiC.IASiCDocument> documents = new List<Dalbetec.XSign4Net.ASiC.IASiCDocument>(handles.Length);
            foreach (int handle in handles)
            {
                // Each int is cast back to uint, e.g. -1 becomes 4294967295, undoing the
                // reinterpretation made when building handle arrays.
                documents.Add(new ASiC.ASiCDocument((uint)handle, this));
            }
            return documents;
        }

        /// <summary>
        /// This works like ToASiCDocumentList but wraps each handle as an ASiCSignature tied to
        /// this container.
        /// </summary>
        /// <summary>
        /// The wrapper of a signature handle: an ASiCXAdESSignature in a XAdES container.
        /// </summary>
        private ASiCSignature NewSignature(uint handle)
        {
            // SubType is read from the native container on every call; only the XAdES subtype gets
            // the XAdES-specific wrapper, and every other subtype gets the base ASiCSignature.
            return SubType == XS_SIG_TYPE.XS_SIG_TYPE_XADES ? new ASiCXAdESSignature(handle, this) : new ASiCSignature(handle, this);
        }

        internal IList<Dalbetec.XSign4Net.ASiC.IASiCSignature> ToASiCSignatureList(int[] handles)
        {
            // NewSignature queries SubType once per handle, so each element of the list is built
            // with a separate native read.
            List<Dalbetec.XSign4Net.ASiC.IASiCSignature> signatures = new List<Dalbetec.XSign4Net.ASiC.IASiCSignature>(handles.Length);
            foreach (int handle in handles)
            {
                signatures.Add(NewSignature((uint)handle));
            }
            return signatures;
        }

        #endregion
    }
}
