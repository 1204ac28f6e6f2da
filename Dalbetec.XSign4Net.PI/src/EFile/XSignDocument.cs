using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using Dalbetec.XSign4Net.Internal;

using Dalbetec.XSign4Net.ES3.Internal;
using Dalbetec.XSign4Net.ES3;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// EFile-ba csomagolt dokumentum.
    /// </summary>
    public class XSignDocument : XSignObject, IXSignDocument, ISaveableDocument
    {
        #region Native methods
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static uint XS_ExportDocument(uint documentHandle, ref XS_EXPORT_DOCUMENT_DATA pData);

        /// <summary>
        /// Aláírja a dokumentumot.
        /// </summary>
        /// <param name="documentHandle">A szignálandó dokumentum handle-je.</param>
        /// <param name="pData">A dokumentum, ill. az aláírás adatai.</param>
        /// <param name="signatureHandle">A generált aláírás handle-je.</param>
        /// <returns>A visszatérési érték az esetleges hiba kódja. 0 hiba nélküli működést jelent.</returns>
        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static uint XS_SignDocument(uint documentHandle, ref XS_SIGN_DOCUMENT_DATA pData, out uint signatureHandle);

        /// <summary>
        /// A dokumentumhoz timestamp-et ad.
        /// </summary>
        /// <param name="documentHandle">A dukumentum handle-je.</param>
        /// <param name="pData">Aláírásra vonatkozó információk pointere</param>
        /// <param name="signatureHandle">A művelet eredményeképp keletkező aláírás handle-je</param>
        /// <returns>errorcode</returns>
        [DllImportAttribute("xsign.dll", EntryPoint = "XS_TimeStampDocument", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static uint XS_TimeStampDocument(uint documentHandle, IntPtr pData, out uint signatureHandle);       

        #endregion

        private const uint XSI_TRANSFORMATIONS = 19;

        internal const string TRANSFORMATION_ZIP = "zip";

        internal const string TRANSFORMATION_BASE64 = "base64";

        internal const string TRANSFORMATION_ENCRYPT = "encrypt";

        private string mExtension;

        /// <summary>
        /// The session the document's signatures are read with.
        /// </summary>
        protected XSignSession mSession;

        internal XSignDocument(uint hDocument)
            : base(hDocument)
        {
        }

        internal XSignDocument(uint hDocument, XSignSession session)
            : base(hDocument)
        {
            mSession = session;
        }				
        
        /// <summary>
        /// Elmenti a dokumentumot fájlba.
        /// </summary>
        /// <param name="filePath">A fájl neve.</param>
        public void Save(string filePath)
        {
            Save(filePath, false);
        }

        /// <summary>
        /// Elmenti a dokumentumot fájlba.
        /// </summary>
        /// <param name="filePath">A fájl neve.</param>
        /// <param name="dontDecrypt">Meg van-e tiltva a dekódolás</param>
        public void Save(string filePath, bool dontDecrypt)
        {
            using (XSignString xsStr = new XSignString(filePath))
            {
                XS_EXPORT_DOCUMENT_DATA exportData = new XS_EXPORT_DOCUMENT_DATA(xsStr, dontDecrypt);

                ErrorCodeParser.ParseResult(XS_ExportDocument(this.mHandle, ref exportData));
            }
        }

        /// <summary>
        /// Kimenti a dokumentumot bájttömbbe.
        /// </summary>
        /// <returns>A dokumentum bájtokban.</returns>
        public byte[] Save()
        {
            return Save(false);
        }

        /// <summary>
        /// A dokumentum tartalma bájtokban (ISaveableDocument).
        /// </summary>
        public byte[] Content
        {
            get { return Save(); }
        }

        /// <summary>
        /// Kimenti a dokumentumot bájttömbbe.
        /// </summary>
        /// <param name="dontDecrypt">Meg van-e tiltva a dekódolás.</param>
        /// <returns>A dokumentum bájtokban.</returns>
        public byte[] Save(bool dontDecrypt)
        {
            return Save(this.mHandle, dontDecrypt);
        }

        internal static byte[] Save(uint handle, bool dontDecrypt)
        {
            // Starts with an empty buffer that the native export fills; the struct wrapper owns
            // the memory that xsStr.Pointer refers to.
            using (XSignStruct<XS_BUFFER> xsStr = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
            {
                XS_EXPORT_DOCUMENT_DATA exportData = new XS_EXPORT_DOCUMENT_DATA(xsStr, dontDecrypt);

                ErrorCodeParser.ParseResult(XS_ExportDocument(handle, ref exportData));

                XS_BUFFER? buffer = XSignStruct<XS_BUFFER>.GetStruct(xsStr.Pointer);

                // Returns null if the native side left no buffer structure behind.
                return buffer.HasValue ? buffer.Value.GetBytes() : null;
            }
        }

        /// <summary>
        /// Dokumentum aláírása.
        /// </summary>
        /// <param name="signProperties">Sign paraméterek objektum.</param>
        /// <param name="signatureComment">Aláíráshoz csatolni kívánt kommentár.</param>
        /// <returns>Keletkezett aláírás.</returns>
        public ES3Signature Sign(SignProperties signProperties, SignatureComment signatureComment)
        {
            // The signature properties must stay alive until XS_SignDocument returns, because only
            // their pointer is passed.
            using (XSignSignProperties xsSignProperties = new XSignSignProperties(signProperties, signatureComment))
            {
                XS_SIGN_DOCUMENT_DATA signDocumentData = new XS_SIGN_DOCUMENT_DATA();
                signDocumentData.structSize = (uint)Marshal.SizeOf(typeof(XS_SIGN_DOCUMENT_DATA));
                signDocumentData.pSignProperties = xsSignProperties.Pointer;

                uint hSignature = 0;

                // ParseResult throws on a nonzero code, so a wrapper is only built for a handle
                // that was filled in successfully.
                ErrorCodeParser.ParseResult(XS_SignDocument(this.mHandle, ref signDocumentData, out hSignature));

                return new ES3Signature(hSignature, mSession);
            }
        }

        /// <summary>
        /// Időbélyeg ráírása a dokumentumra.
        /// </summary>        
        public ES3TimeStamp AddTimeStamp()
        {
            uint signatureHandle;

            // A null data pointer is passed, so every timestamp option is left to the native
            // library.
            ErrorCodeParser.ParseResult(XS_TimeStampDocument(this.mHandle, IntPtr.Zero, out signatureHandle));

            return new ES3TimeStamp(signatureHandle);
        }

        /// <summary>
        /// A specifikátor, aminekt egyértelműnek kell lennie.
        /// </summary>        
        public string ObjectId
        {
            get
            {
                return XS_GetInformation().Identifier;
            }
        }

        /// <summary>
        /// A dokumentum MIMEType-ja.
        /// </summary>
        public string MIMEType
        {
            get { return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_MIME_TYPE); }
        }

        /// <summary>
        /// A dokumentum kiterjesztése.
        /// </summary>
        public string Extension
        {
            get
            {
                // Cached after the first read with a leading dot added; for example, a native
                // "pdf" becomes ".pdf". The setter only changes this cache, never the document.
                if (mExtension == null)
                {
                    mExtension = String.Format(".{0}", XS_GetInformation().Extension);
                }
                return mExtension;
            }
            set { mExtension = value; }
        }

        /// <summary>
        /// A transzformációk.
        /// </summary>
        public Transformations Transformations
        {
            get
            {
                XS_TRANSFORMATIONS xsTransfromations = XSInformationUtils.XS_GetInformation<XS_TRANSFORMATIONS>(mHandle,
                                                                                                                 XSI_TRANSFORMATIONS);

                // Unknown transformation names are ignored, and no names at all yields 0.
                Transformations transformations = 0;

                foreach (string transStr in xsTransfromations.GetTransformations())
                {
                    switch (transStr)
                    {
                        case TRANSFORMATION_BASE64:
                            transformations |= Transformations.Base64;
                            break;

                        case TRANSFORMATION_ZIP:
                            transformations |= Transformations.Zip;
                            break;

                        case TRANSFORMATION_ENCRYPT:
                            transformations |= Transformations.Encrypt;
                            break;
                    }
                }

                return transformations;
            }
        }
        
        /// <summary>
        /// A titkosított dokumentum címzettjeinek tanúsítványai.
        /// </summary>
        public IList<AttachedCertificate> GetRecipientCertificates()
        {
            // Checks the Transformations property, which makes a native query on each access.
            if ((Transformations & Transformations.Encrypt) != Transformations.Encrypt)
            {
                throw new InvalidOperationException("This document is not encrypted!");
            }

            return XSInformationUtils.GetAttachedCertificates(mHandle);
        }
        
        /// <summary>
        /// A metaadatok kezelése.
        /// </summary>
        public IDictionary<string, MetaDataValue> MetaData
        {
            // Each get returns a fresh copy, so changes to the dictionary only take effect when it
            // is assigned back through the setter.
            get{return Metadata.XS_GetMetaData(this.mHandle);}
            set{Metadata.XS_SetMetaData(this.mHandle, value);}
        }
        
        /// <summary>
        /// Dokumentum méretének lekérdezése bájtokban
        /// </summary>
        public long Size
        {
            // Parsed as int even though the property is long, so sizes above int.MaxValue throw
            // OverflowException.
            get { return int.Parse(XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_OBJ_SIZE)); }            
        }

        /// <summary>
        /// Az dokumentumhoz fűzött aláírások.
        /// </summary>
        /// <returns>a dokumentumhoz fűzött aláírások gyűjteménye.</returns>
        public IList<ISignatureBase> GetSignatures()
        {
            // As for the dossier: a signature whose type is the localized timestamp text is a
            // timestamp, any other a signature.
            return Signatures.GetSignatures<ISignatureBase>(mHandle, (handle) =>
            {
                var sigType = XSInformationUtils.XS_GetStringInformation(handle, XS_INFORMATION.XSI_TYPE);
                if (LocalizedString.Instance.timestamp.Equals(sigType))
                {
                    return new ES3TimeStamp(handle);
                }
                return new ES3Signature(handle, mSession);
            });
        }

        public void Delete()
        {
            Delete(mHandle);
        }

        public void Encrypt()
        {
            Encrypt(mHandle);
        }
    }
}
