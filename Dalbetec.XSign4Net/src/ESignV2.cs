/*
 * Wraps the eSign V2 functions of the native xsign.dll in one disposable object that holds at most
 * one native session handle at a time. Each public start method builds an XS_CUSTOM_ESIGN_PARAMS
 * from localized strings and caller options. The matching internal method copies the document list
 * into unmanaged memory and passes it, with endpoint URL pointers from XSESignContext, to the
 * native start call. That call writes the handle into mHandle, and createSessionResult then reads
 * the QR bitmap and session URI for it. The later getters and setters all pass that same handle,
 * and the certificate and signed-hash getters turn the ESIGN_NO_DATA code into null results.
 * Dispose frees the native session only while the owning XSignSession is initialized and not yet
 * disposed. ESignContext resolves the endpoint URLs from one base URL, and XSESignContext keeps
 * them as native strings so they can be reused across calls.
 */
using Dalbetec.XSign4Net.Internal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Aláírási folyamat menedzselése
    /// </summary>
    public class ESignV2 : IDisposable
    {

        #region DLLImport declarations

        #region eSign

        /// <summary>
        /// eSign session indítása
        /// </summary>
        /// <param name="pContext"> _XS_ESIGN_CONTEXT </param>
        /// <param name="pDocList"> _XS_ESIGN_DOCUMENT_LIST </param>
        /// <param name="pCESignParams"> _XS_CUSTOM_ESIGN_PARAMS </param>
        /// <param name="eSignHandle"></param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_StartSessionV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_StartSessionV2(ref XS_ESIGN_CONTEXT pContext,
            ref Internal.XS_ESIGN_DOCUMENT_LIST pDocList, ref Internal.XS_CUSTOM_ESIGN_PARAMS pCESignParams, out uint eSignHandle);

        /// <summary>
        /// eSign session indítása tanúsítvány kiválasztásához
        /// </summary>
        /// <param name="pContext"> _XS_ESIGN_CONTEXT </param>
        /// <param name="pCESignParams"> _XS_CUSTOM_ESIGN_PARAMS </param>
        /// <param name="eSignHandle"> out </param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_StartSelectCertificateSessionV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_StartSelectCertificateSessionV2(ref XS_ESIGN_CONTEXT pContext, ref Internal.XS_CUSTOM_ESIGN_PARAMS pCESignParams, out uint eSignHandle);

        /// <summary>
        /// Aláíró eSign session indítása
        /// </summary>
        /// <param name="pContext"> _XS_ESIGN_CONTEXT </param>
        /// <param name="pDocList"> _XS_ESIGN_DOCUMENT_WITH_HASH_LIST </param>
        /// <param name="pCESignParams"> _XS_CUSTOM_ESIGN_PARAMS </param>
        /// <param name="pCertData"> _XS_IO_DATA </param>
        /// <param name="usePKCS7"> Ha true akkor a <c>pCertData</c> pkcs7 formátumú. </param>
        /// <param name="eSignHandle"> _out_ </param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_StartSignSessionV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_StartSignSessionV2(ref XS_ESIGN_CONTEXT pContext,
            ref Internal.XS_ESIGN_DOCUMENT_WITH_HASH_LIST pDocList, ref Internal.XS_CUSTOM_ESIGN_PARAMS pCESignParams, XS_IO_DATA pCertData, [MarshalAs(UnmanagedType.Bool)] Boolean usePKCS7, out uint eSignHandle);

        /// <summary>
        /// QR code lekérdezése
        /// </summary>
        /// <param name="eSignHandle">A (megnyitott) eSign session azonosítója.</param>
        /// <param name="customURIScheme">Az eSign.Sign URI scheme módosítására szolgál (pl. ecp sms-ben történő scannelés esetén). <br /> Amennyiben üresen hagyjuk, a 'xsign' lesz alapból.</param>
        /// <param name="eSignQR">A begyűjtött QR adatok. Ez a pointer kívülről bekerül, és feltöltődik.</param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_GetQRCodeV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_GetQRCodeV2(uint eSignHandle, IntPtr customURIScheme, ref XS_QR_BUFFER eSignQR);

        /// <summary>
        /// Nyitott eSign session lekérdezése.<br />Az adatokat a QR kód és a session URI tartalmazza.
        /// </summary>
        /// <param name="eSignHandle">A (megnyitott) eSign session azonosítója.</param>
        /// <param name="customURIScheme">Az eSign.Sign URI scheme módosítására szolgál (pl. ecp sms-ben történő scannelés esetén). <br /> Amennyiben üresen hagyjuk, a 'xsign' lesz alapból.</param>
        /// <param name="eSignURI">A begyűjtött URI. Az IntPtr feltöltődik, vagyis 'out' a paraméter.</param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_GetSessionURIV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_GetSessionURIV2(uint eSignHandle, IntPtr customURIScheme, out IntPtr eSignURI);

        /// <summary>
        /// Nyitott eSign session visszavonása.
        /// </summary>
        /// <param name="eSignHandle">A (megnyitott) eSign session azonosítója.</param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_CancelSessionV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_CancelSessionV2(uint eSignHandle);

        /// <summary>
        /// Kártyán aláíró tanúsítvány visszaadása.
        /// </summary>
        /// <param name="eSignHandle">ESign session azonosítója</param>
        /// <param name="pOut">Tanúsítvány bufferének adattartalma. </param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_GetCertificateV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_GetCertificateV2(uint eSignHandle, out XS_BUFFER pOut);

        /// <summary>
        /// Kártyán aláíró tanúsítvány és attribútum visszaadása.
        /// </summary>
        /// <param name="eSignHandle">ESign session azonosítója</param>
        /// <param name="pOut">Tanúsítvány bufferének adattartalma.</param>
        /// <param name="pOutAttr">Attribútum bufferének adattartalma.</param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_GetCertificateAndAttributeCertificateV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_GetCertificateAndAttributeCertificateV2(uint eSignHandle, out XS_BUFFER pOut, out XS_BUFFER pOutAttr);

        /// <summary>
        /// Kártyán aláíró kriptográfiai hashek visszaadása.
        /// </summary>
        /// <param name="eSignHandle">ESign session azonosítója</param>
        /// <param name="pOut">Kriptográfiai hashek listája a hozzájuk tartozó aláírócsere URI-kkal együtt.</param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_GetSignedHashesV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_GetSignedHashesV2(uint eSignHandle, out Internal.XS_ESIGN_HASH_LIST pOut);

        /// <summary>
        /// Aláíratlan kártyán aláíró dokumentum hash-jeinek és a PKCS7-ready certificate-nek aláíratása
        /// </summary>
        /// <param name="eSignHandle">ESign session azonosítója</param>
        /// <param name="usePKCS7"></param>
        /// <param name="pHashes"></param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_SetUnsignedHashesV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_SetUnsignedHashesV2(uint eSignHandle, [MarshalAs(UnmanagedType.Bool)] Boolean usePKCS7, Internal.XS_ESIGN_HASH_LIST pHashes);

        /// <summary>
        /// Dokumentum(ok) aláírási státuszának (és ahol értelmezhető, a státusz indoklásának) beállítása a szerveren.
        /// </summary>
        /// <param name="eSignHandle">ESign session azonosítója</param>
        /// <param name="pDocumentStateList"></param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_SetDocumentStateV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_SetDocumentStateV2(uint eSignHandle, ref Internal.XS_ESIGN_DOCUMENT_STATE_LIST pDocumentStateList);

        /// <summary>
        /// eSign sessionhöz tartozó generált structure-ök lefoglalt memórieájének felszabadítása
        /// </summary>
        /// <param name="eSignHandle">ESign session azonosítója</param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_FreeSessionV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_FreeSessionV2(uint eSignHandle);

        #endregion eSign

        #region types with marshalling

        /// <summary>
        /// Takes a pointer to a native URL string and fills a context whose six URL pointers the
        /// ESignContext constructor copies into managed strings.
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_CreateContextV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_CreateContextV2(IntPtr pUrl, out Internal.XS_ESIGN_CONTEXT pContext);

        /// <summary>
        /// Kártyán aláíró attribútum certificate visszaadása.
        /// </summary>
        /// <param name="eSignHandle">ESign session azonosítója</param>
        /// <param name="pOut">Attribútum certificate bufferének adattartalma.</param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_GetAttributeCertificateV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_GetAttributeCertificateV2(uint eSignHandle, out Internal.XS_BUFFER pOut);

        /// <summary>
        /// Aláírási folyamatban résztvevő dokumentumok azonosítójának lekérdezése
        /// </summary>
        /// <param name="eSignHandle">ESign session azonosítója</param>
        /// <param name="pOut"></param>
        /// <returns></returns>
        [DllImport("xsign.dll", EntryPoint = "XS_ESign_GetDocumentIdListV2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint XS_ESign_GetDocumentIdListV2(uint eSignHandle, out Internal.XS_ESIGN_DOCUMENT_ID_LIST pOut);

        #endregion types with marshalling

        #endregion DLLImport declarations

        /// <summary>
        /// Native result code that GetCertificate, GetCertificateAndAttributeCertificate,
        /// GetAttributeCertificate and GetSignedHashes check before ErrorCodeParser.ParseResult,
        /// returning null results instead of passing the code on.
        /// </summary>
        private const uint ESIGN_NO_DATA = 31;

        /// <summary>
        /// Native eSign session handle, where zero means no session. It is written through the out
        /// parameter of a native start call and set back to zero only in Dispose, so every start
        /// method refuses to run again on this instance once it is non-zero.
        /// </summary>
        uint mHandle;
        /// <summary>
        /// Owning session object, read only in Dispose to decide whether the native free call may
        /// be made.
        /// </summary>
        private XSignSession mSession;
        /// <summary>
        /// Supplies the endpoint URL pointers for every start call through CreateInternal. This
        /// class never disposes it, so it must stay alive for as long as this object starts
        /// sessions.
        /// </summary>
        private XSESignContext mContext;

        /// <summary>
        /// Releases a block obtained from Marshal.AllocHGlobal, and is called from the finally
        /// blocks that own the marshalled arrays.
        /// </summary>
        private static void FreeIntPtr(IntPtr p)
        {
            // A zero pointer is skipped, so the finally blocks stay harmless when AllocHGlobal
            // threw before the field was assigned.
            if (p != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(p);
                p = IntPtr.Zero;
            }
        }

        /// <summary>
        /// No native call happens here. The handle starts at zero, so exactly one start method must
        /// run before the handle-based methods have a session to work on.
        /// </summary>
        internal ESignV2(XSignSession session, XSESignContext context)
        {
            this.mSession = session;
            this.mHandle = 0;
            this.mContext = context;
        }

        /// <summary>
        /// Shared tail of every start method. It must run only after the native start call has put
        /// a valid handle into mHandle, and it returns the QR bitmap bytes and the session URI for
        /// that handle.
        /// </summary>
        private StartSessionResult createSessionResult()
        {
            // Passed by ref so the native call can fill the bitmap buffer inside this struct.
            // IntPtr.Zero as the scheme leaves the native default scheme in effect.
            var eSignQR = new XS_QR_BUFFER(QRType.QR_TYPE_BMP);
            ErrorCodeParser.ParseResult(XS_ESign_GetQRCodeV2(this.mHandle, IntPtr.Zero, ref eSignQR));
            // Copies bufferLength bytes from the native buffer into a managed array, so the
            // returned QR bytes do not depend on native memory afterwards.
            var data = new byte[eSignQR.GetBuffer().bufferLength];
            Marshal.Copy(eSignQR.GetBuffer().pBuffer, data, 0, (int)eSignQR.GetBuffer().bufferLength);

            // Again IntPtr.Zero for the scheme, which gives the same default that the QR call
            // used.
            var eSignSURI = IntPtr.Zero;
            ErrorCodeParser.ParseResult(XS_ESign_GetSessionURIV2(this.mHandle, IntPtr.Zero, out eSignSURI));
            // Read as an ANSI string, even though the imports declare CharSet.Unicode.
            // Marshal.PtrToStringAnsi returns null for a zero pointer.
            var eSignURI = Marshal.PtrToStringAnsi(eSignSURI);

            return new StartSessionResult(data, eSignURI);
        }


        /// <summary>
        /// eSign session indítása. <smart type="h2"> Pozitív eredményként a QR kód és a session URI kerül visszatérési értékként. A hívó fél feladata kitölti az Identity Client URI formátumot (ec-AL URL scheme).<br />Ez utóbbi Identity Client esetén nem szükséges, mert továbbítja a referencia URL-re, az azt kezelő alkalmazás számára.</smart>
        /// </summary>
        public void StartSession(List<String> sDocList, Boolean documentStateProvided, out ESignV2.StartSessionResult session)
        {
            // Plain document session. The sender name and message come from LocalizedString, and
            // the two trailing null strings fill the slots that the encryption-certificate
            // overload sets.
            LocalizedString lString = LocalizedString.Instance;
            XS_CUSTOM_ESIGN_PARAMS cESignParams = new XS_CUSTOM_ESIGN_PARAMS(
                new XSignString(lString.custom_esign_param_spname),
                new XSignString(lString.custom_esign_param_message),
                documentStateProvided,
                new XSignString(null),
                new XSignString(null));

            StartSessionInternal(sDocList, ref cESignParams, out session);
        }

        /// <summary>
        /// Olyan mobil QTSP session indítása, amikor nem csak a tanúsítványt akarjuk megkapni, hanem rögtön az attribútum tanúsítványt is, titkosítva.
        /// </summary>
        /// <param name="sDocList"></param>
        /// <param name="documentStateProvided"></param>
        /// <param name="encryptionCertificateB64"></param>
        /// <param name="attributeCertificateServiceId"></param>
        /// <param name="session"></param>
        public void StartSession(List<String> sDocList, Boolean documentStateProvided, byte[] encryptionCertificateB64, String attributeCertificateServiceId, out ESignV2.StartSessionResult session)
        {
            // Same as the plain session, but it also passes an encryption certificate and an
            // attribute-certificate service id so the attribute certificate is requested in the
            // same session.
            LocalizedString lString = LocalizedString.Instance;
            // The bytes are decoded as ASCII, so encryptionCertificateB64 must already hold Base64
            // text, not raw DER. Both using blocks keep these native strings alive until
            // StartSessionInternal has returned from the native call.
            using (XSignString b64String = new XSignString(System.Text.Encoding.ASCII.GetString(encryptionCertificateB64)))
            using (XSignString ascServiceId = new XSignString(attributeCertificateServiceId))
            {
                // Unlike the other overloads, the last two slots carry the certificate text and
                // the service id here instead of null strings.
                XS_CUSTOM_ESIGN_PARAMS cESignParams = new XS_CUSTOM_ESIGN_PARAMS(
                    new XSignString(lString.custom_esign_param_spname),
                    new XSignString(lString.custom_esign_param_message),
                    documentStateProvided,
                    b64String,
                    ascServiceId);

                StartSessionInternal(sDocList, ref cESignParams, out session);
            }
        }

        /// <summary>
        /// Variant that adds a notification token, placed third in the params constructor ahead of
        /// documentStateProvided.
        /// </summary>
        public void StartSession(List<String> sDocList, String tokenForPassByMENotification, Boolean documentStateProvided, out ESignV2.StartSessionResult session)
        {
            LocalizedString lString = LocalizedString.Instance;
            XS_CUSTOM_ESIGN_PARAMS cESignParams = new XS_CUSTOM_ESIGN_PARAMS(
                new XSignString(lString.custom_esign_param_spname),
                new XSignString(lString.custom_esign_param_message),
                new XSignString(tokenForPassByMENotification),
                documentStateProvided,
                new XSignString(null),
                new XSignString(null));

            StartSessionInternal(sDocList, ref cESignParams, out session);
        }

        /// <summary>
        /// Shared body of the StartSession overloads: check that no session exists, marshal the
        /// names, start natively, then fetch the QR and URI.
        /// </summary>
        private void StartSessionInternal(List<String> sDocList, ref XS_CUSTOM_ESIGN_PARAMS cESignParams, out StartSessionResult session)
        {
            // A non-zero handle means a session was already started on this instance.
            // CancelSession leaves the handle as it is, so a new start needs a new ESignV2 object.
            if (this.mHandle != 0)
            {
                throw new XSignException(LocalizedString.Instance.esign_session_already_started);
            }

            // Builds a contiguous unmanaged array of XS_ESIGN_DOCUMENT structs. mStructSize tells
            // the native side which layout of the list header it was given.
            Internal.XS_ESIGN_DOCUMENT_LIST documentList = new Internal.XS_ESIGN_DOCUMENT_LIST();
            documentList.mDocumentCount = (UInt32)sDocList.Count();
            documentList.mStructSize = (UInt32)Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT_LIST));
            // The block is count times the element size. For example, three names with an element
            // size of s take 3*s bytes. The allocation happens before the try, so if it throws
            // there is nothing to free.
            documentList.mDocumentElements = Marshal.AllocHGlobal((int)documentList.mDocumentCount * Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT)));
            try
            {
                // Separate cursor, so that mDocumentElements keeps the base address that the
                // finally block frees.
                IntPtr pDocuments = documentList.mDocumentElements;

                foreach (var item in sDocList)
                {
                    // fDeleteOld is false because the block is freshly allocated and holds no
                    // earlier structure. Each name goes in with two empty strings for the other
                    // two fields.
                    Marshal.StructureToPtr(new Internal.XS_ESIGN_DOCUMENT(new XSignString(item), new XSignString(""), new XSignString("")), pDocuments, false);
                    // Moves the cursor by one element, so with three names the structs land at
                    // offsets 0, s and 2*s.
                    pDocuments += Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT));
                }

                // A new XS_ESIGN_CONTEXT is built for each call, holding pointers owned by
                // mContext.
                var context = mContext.CreateInternal();
                // The native call writes the new handle straight into mHandle. The result code
                // goes to ErrorCodeParser.ParseResult before any QR or URI is requested.
                ErrorCodeParser.ParseResult(XS_ESign_StartSessionV2(ref context, ref documentList, ref cESignParams, out mHandle));

                // Must follow the start call, because both queries use the handle it produced.
                session = createSessionResult();
            }
            finally
            {
                // Runs whether the start succeeded or not, so the document array lives only for
                // the duration of the native call.
                FreeIntPtr(documentList.mDocumentElements);
            }
        }


        /// <summary>
        /// Certificate-selection session with no document list. documentStateProvided is fixed to
        /// false, and the localized certificate filter string is passed along.
        /// </summary>
        public void StartSelectCertificateSession(out ESignV2.StartSessionResult session)
        {
            LocalizedString lString = LocalizedString.Instance;
            // Seven-argument params form. The third slot is the notification token, null here, and
            // the fifth is the filter string.
            XS_CUSTOM_ESIGN_PARAMS cESignParams = new XS_CUSTOM_ESIGN_PARAMS(
                new XSignString(lString.custom_esign_param_spname),
                new XSignString(lString.custom_esign_param_message),
                new XSignString(null),
                false,
                new XSignString(lString.custom_esign_filters),
                new XSignString(null),
                new XSignString(null));

            StartSelectCertificateSessionInternal(ref cESignParams, out session);
        }

        /// <summary>
        /// Same as the overload above, but the caller's notification token goes into the third
        /// slot.
        /// </summary>
        public void StartSelectCertificateSession(String tokenForPassByMENotification, out ESignV2.StartSessionResult session)
        {
            LocalizedString lString = LocalizedString.Instance;
            XS_CUSTOM_ESIGN_PARAMS cESignParams = new XS_CUSTOM_ESIGN_PARAMS(
                new XSignString(lString.custom_esign_param_spname),
                new XSignString(lString.custom_esign_param_message),
                new XSignString(tokenForPassByMENotification),
                false,
                new XSignString(lString.custom_esign_filters),
                new XSignString(null),
                new XSignString(null));

            StartSelectCertificateSessionInternal(ref cESignParams, out session);
        }

        /// <summary>
        /// Shared body of both certificate-selection overloads. It has the same already-started
        /// check and QR/URI tail as the document sessions, but nothing is allocated.
        /// </summary>
        private void StartSelectCertificateSessionInternal(ref XS_CUSTOM_ESIGN_PARAMS cESignParams, out StartSessionResult session)
        {
            if (mHandle != 0)
            {
                throw new XSignException(LocalizedString.Instance.esign_session_already_started);
            }

            // No document array is built, so this path has no finally block.
            var context = mContext.CreateInternal();
            ErrorCodeParser.ParseResult(XS_ESign_StartSelectCertificateSessionV2(ref context, ref cESignParams, out mHandle));

            session = createSessionResult();
        }

        /// <summary>
        /// Aláíró session indítása. 
        /// <note type="note">A 'documentStateProvided' paraméter értéke nem lehet hamis amennyiben az 'usePKCS7' paraméter értéke igaz.<br />A 'documentStateProvided' paraméter értéke csak akkor lehet hamis amennyiben a dokumentum állapotjelelzővel el lett látva az aláírási folyamatot megelőzően.</note>
        /// </summary>
        /// <param name="sCertPath">Tanúsítvány útvonala</param>
        /// <param name="sDocList">Dokumentumok listája</param>
        /// <param name="usePKCS7">Pkcs7 formátuma</param>
        /// <param name="documentStateProvided">Dokumentum státusz megadása</param>
        /// <param name="session">Session</param>
        public void StartSignSession(string sCertPath, List<ESignDocument> sDocList, bool usePKCS7, Boolean documentStateProvided, out StartSessionResult session)
        {
            // Signing session where the certificate is named by a path string. The three-argument
            // params form carries only the sender name, the message and the document-state flag.
            LocalizedString lString = LocalizedString.Instance;
            XS_CUSTOM_ESIGN_PARAMS cESignParams = new XS_CUSTOM_ESIGN_PARAMS(
                new XSignString(lString.custom_esign_param_spname),
                new XSignString(lString.custom_esign_param_message),
                documentStateProvided);

            // The path string must stay allocated until StartSignSessionInternal returns, because
            // XS_IO_DATA only refers to it.
            using (XSignString xSignString = new XSignString(sCertPath))
            {
                XS_IO_DATA cert = new XS_IO_DATA(xSignString);
                StartSignSessionInternal(ref cert, sDocList, usePKCS7, ref cESignParams, out session);
            }
        }

        /// <summary>
        /// Path-based signing session with a notification token added as the third params argument.
        /// </summary>
        public void StartSignSession(string sCertPath, List<ESignDocument> sDocList, bool usePKCS7, Boolean documentStateProvided, string tokenForPassByMENotification, out ESignV2.StartSessionResult session)
        {
            LocalizedString lString = LocalizedString.Instance;
            XS_CUSTOM_ESIGN_PARAMS cESignParams = new XS_CUSTOM_ESIGN_PARAMS(
                new XSignString(lString.custom_esign_param_spname),
                new XSignString(lString.custom_esign_param_message),
                new XSignString(tokenForPassByMENotification),
                documentStateProvided);

            using (XSignString xSignString = new XSignString(sCertPath))
            {
                XS_IO_DATA cert = new XS_IO_DATA(xSignString);
                StartSignSessionInternal(ref cert, sDocList, usePKCS7, ref cESignParams, out session);
            }
        }

        /// <summary>
        /// Signing session where the certificate is passed as raw bytes instead of a path.
        /// </summary>
        public void StartSignSession(byte[] certData, List<ESignDocument> sDocList, bool usePKCS7, Boolean documentStateProvided, out StartSessionResult session)
        {
            LocalizedString lString = LocalizedString.Instance;
            XS_CUSTOM_ESIGN_PARAMS cESignParams = new XS_CUSTOM_ESIGN_PARAMS(
                new XSignString(lString.custom_esign_param_spname),
                new XSignString(lString.custom_esign_param_message),
                documentStateProvided);
            // XS_BUFFER holds the bytes and XSignStruct marshals that buffer so XS_IO_DATA can
            // refer to it. Both are disposed only after the native start call has returned.
            using (XS_BUFFER xcert = new XS_BUFFER(certData))
            using (var certStruct = new XSignStruct<XS_BUFFER>(xcert))
            {
                XS_IO_DATA cert = new XS_IO_DATA(certStruct);
                StartSignSessionInternal(ref cert, sDocList, usePKCS7, ref cESignParams, out session);
            }
        }

        /// <summary>
        /// Byte-based signing session with a notification token.
        /// </summary>
        public void StartSignSession(byte[] certData, List<ESignDocument> sDocList, bool usePKCS7, Boolean documentStateProvided, string tokenForPassByMENotification, out ESignV2.StartSessionResult session)
        {
            LocalizedString lString = LocalizedString.Instance;
            XS_CUSTOM_ESIGN_PARAMS cESignParams = new XS_CUSTOM_ESIGN_PARAMS(
                new XSignString(lString.custom_esign_param_spname),
                new XSignString(lString.custom_esign_param_message),
                new XSignString(tokenForPassByMENotification),
                documentStateProvided);
            using (XS_BUFFER xcert = new XS_BUFFER(certData))
            using (var certStruct = new XSignStruct<XS_BUFFER>(xcert))
            {
                XS_IO_DATA cert = new XS_IO_DATA(certStruct);
                StartSignSessionInternal(ref cert, sDocList, usePKCS7, ref cESignParams, out session);
            }
        }

        /// <summary>
        /// Shared body of all StartSignSession overloads. It takes documents with their hashes and
        /// the certificate data, and otherwise follows the same check, marshal, start, QR/URI and
        /// free sequence as StartSessionInternal.
        /// </summary>
        private void StartSignSessionInternal(ref XS_IO_DATA certData, List<ESignDocument> sDocList, bool usePKCS7, ref Internal.XS_CUSTOM_ESIGN_PARAMS cESignParams, out StartSessionResult session)
        {
            // The same single-session rule as in StartSessionInternal.
            if (this.mHandle != 0)
            {
                throw new XSignException(LocalizedString.Instance.esign_session_already_started);
            }


            // Same layout approach as the plain list, but with XS_ESIGN_DOCUMENT_WITH_HASH
            // elements, so both the element size and the cursor step use that struct.
            Internal.XS_ESIGN_DOCUMENT_WITH_HASH_LIST documentList = new Internal.XS_ESIGN_DOCUMENT_WITH_HASH_LIST();
            documentList.mDocumentCount = (UInt32)sDocList.Count();
            documentList.mStructSize = (UInt32)Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT_WITH_HASH_LIST));
            documentList.mDocumentElements = Marshal.AllocHGlobal((int)documentList.mDocumentCount * Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT_WITH_HASH)));
            try
            {
                IntPtr pDocuments = documentList.mDocumentElements;

                foreach (var item in sDocList)
                {
                    // Each ESignDocument contributes its name, URL, download-URL expiry and hash,
                    // in that order.
                    Marshal.StructureToPtr(new Internal.XS_ESIGN_DOCUMENT_WITH_HASH(new XSignString(item.mDocumentName), new XSignString(item.mDocumentUrl), new XSignString(item.mDownloadUrlExpiry), new XSignString(item.mHash)), pDocuments, false);
                    pDocuments += Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT_WITH_HASH));
                }

                var context = mContext.CreateInternal();
                // certData is passed by value to the native function, while the document list and
                // params go by reference. usePKCS7 is marshalled as a 4-byte Win32 BOOL.
                ErrorCodeParser.ParseResult(XS_ESign_StartSignSessionV2(ref context, ref documentList, ref cESignParams, certData, usePKCS7, out mHandle));

                session = createSessionResult();
            }
            finally
            {
                // Frees the hash-document array on both success and failure.
                FreeIntPtr(documentList.mDocumentElements);
            }
        }

        /// <summary>
        /// Nyitott session visszavonása
        /// </summary>
        public void CancelSession()
        {
            // Sends whatever mHandle holds, including zero when no session was started, and leaves
            // mHandle unchanged afterwards.
            ErrorCodeParser.ParseResult(XS_ESign_CancelSessionV2(mHandle));
        }

        /// <summary>
        /// Az aláíró tanúsítvánnyal tér vissza
        /// </summary>
        /// <returns>a tanúsítvány, vagy null ha nincs adat</returns>
        public byte[] GetCertificate()
        {
            // Starts from XS_BUFFER.Empty, and the out call overwrites it with a pointer to native
            // data and its length.
            XS_BUFFER buf = XS_BUFFER.Empty;
            var res = XS_ESign_GetCertificateV2(mHandle, out buf);
            // ESIGN_NO_DATA returns null before ErrorCodeParser sees the code. Any other code goes
            // to ParseResult before the buffer is read.
            if (res == ESIGN_NO_DATA)
            { return null; }
            ErrorCodeParser.ParseResult(res);
            // Copies bufferLength bytes into a managed array, so the caller never holds the native
            // pointer.
            byte[] data = new byte[buf.bufferLength];
            Marshal.Copy(buf.pBuffer, data, 0, (int)buf.bufferLength);
            return data;
        }

        /// <summary>
        /// Result pair for GetCertificateAndAttributeCertificate. On ESIGN_NO_DATA both fields are
        /// null.
        /// </summary>
        public struct GetCertificateResult
        {
            public byte[] cert;
            public byte[] certAttribute;

            public GetCertificateResult(byte[] cert, byte[] certAttribute)
            {
                this.cert = cert;
                this.certAttribute = certAttribute;
            }
        }

        /// <summary>
        /// Az aláíró tanúsítvánnyal és az attribútum tanúsítvánnyal tér vissza
        /// </summary>
        /// <returns>a tanúsítványok, vagy null értékek ha nincs adat</returns>
        public GetCertificateResult GetCertificateAndAttributeCertificate()
        {
            // Both buffers are filled by one native call, so either both are returned or, on
            // ESIGN_NO_DATA, neither.
            XS_BUFFER cert = XS_BUFFER.Empty;
            XS_BUFFER certAttr = XS_BUFFER.Empty;
            var res = XS_ESign_GetCertificateAndAttributeCertificateV2(mHandle, out cert, out certAttr);
            // On this code the result holds two nulls, never one filled field and one null.
            if (res == ESIGN_NO_DATA)
            { return new GetCertificateResult(null, null); }
            ErrorCodeParser.ParseResult(res);

            // Each buffer is copied separately. A buffer with zero length gives an empty array,
            // not null.
            byte[] data1 = new byte[cert.bufferLength];
            Marshal.Copy(cert.pBuffer, data1, 0, (int)cert.bufferLength);

            byte[] data2 = new byte[certAttr.bufferLength];
            Marshal.Copy(certAttr.pBuffer, data2, 0, (int)certAttr.bufferLength);
            return new GetCertificateResult(data1, data2);
        }

        /// <summary>
        /// Az attribútum tanúsítvánnyal tér vissza
        /// </summary>
        /// <returns>az attribútum tanúsítvány, vagy null ha nincs adat</returns>
        public byte[] GetAttributeCertificate()
        {
            // Same pattern as GetCertificate, but it asks only for the attribute certificate.
            XS_BUFFER buf = XS_BUFFER.Empty;
            var res = XS_ESign_GetAttributeCertificateV2(mHandle, out buf);
            if (res == ESIGN_NO_DATA)
            { return null; }
            ErrorCodeParser.ParseResult(res);
            byte[] data = new byte[buf.bufferLength];
            Marshal.Copy(buf.pBuffer, data, 0, (int)buf.bufferLength);
            return data;
        }

        /// <summary>
        /// Az aláírócsere URI-kkal ellátott kriptográfiai hashekkel tér vissza
        /// </summary>
        /// <returns>aláírt hashek, melyekkel az API visszatér</returns>
        public List<string> GetSignedHashes()
        {
            // Returns null on ESIGN_NO_DATA, and otherwise a list with one string per entry
            // reported by the native list, which can be empty.
            List<string> ret = new List<string>();
            Internal.XS_ESIGN_HASH_LIST hashes = new Internal.XS_ESIGN_HASH_LIST();
            var res = XS_ESign_GetSignedHashesV2(mHandle, out hashes);
            if (res == ESIGN_NO_DATA)
            { return null; }
            ErrorCodeParser.ParseResult(res);
            // mDocumentHashCount is unsigned, so it is widened to long for the comparison with the
            // int counter.
            for (int i = 0; i < (long)hashes.mDocumentHashCount; i++)
            {
                // A holder instance that PtrToStructure fills in place for each element.
                Internal.XS_ESIGN_HASH hash = new Internal.XS_ESIGN_HASH(new XSignString(""));
                // Reads the element at the current address into hash, and its mHash pointer is
                // then read as an ANSI string.
                Marshal.PtrToStructure(hashes.mDocumentHashes, hash);
                ret.Add(Marshal.PtrToStringAnsi(hash.mHash));
                // Steps the list's own pointer field by one element. For example, with a count of
                // 2 the second element is read at one XS_ESIGN_HASH size past the start.
                hashes.mDocumentHashes += Marshal.SizeOf(typeof(Internal.XS_ESIGN_HASH));
            }

            return ret;
        }

        /// <summary>
        /// Kártyán aláírt, nem PKCS7-formátumban beadott dokumentum hash-jeinek és a PKCS7-ready certificate beküldése.
        /// </summary>
        /// <param name="unsignedHashes"></param>
        /// <param name="usePKCS7"></param>
        public void SetUnsignedHashes(List<string> unsignedHashes, bool usePKCS7)
        {
            // Null input is rejected. An empty list is allowed and sends a count of zero.
            if (unsignedHashes == null)
            {
                throw new Exception("Bad parameters.");
            }

            // Builds a native hash list the same way the document lists are built: header size,
            // element count, then a contiguous array of XS_ESIGN_HASH.
            Internal.XS_ESIGN_HASH_LIST hashes = new Internal.XS_ESIGN_HASH_LIST();
            hashes.mStructSize = (uint)Marshal.SizeOf(typeof(Internal.XS_ESIGN_HASH_LIST));
            hashes.mDocumentHashCount = (uint)unsignedHashes.Count();
            // Zeroed before the try, so the finally block sees zero if AllocHGlobal throws.
            hashes.mDocumentHashes = IntPtr.Zero;
            try
            {
                // One XS_ESIGN_HASH per string, laid out back to back.
                hashes.mDocumentHashes = Marshal.AllocHGlobal(unsignedHashes.Count() * Marshal.SizeOf(typeof(Internal.XS_ESIGN_HASH)));
                IntPtr pHashes = hashes.mDocumentHashes;

                foreach (var item in unsignedHashes)
                {
                    // Each hash string is wrapped as a native string inside its element.
                    Marshal.StructureToPtr(new Internal.XS_ESIGN_HASH(new XSignString(item)), pHashes, false);
                    pHashes += Marshal.SizeOf(typeof(Internal.XS_ESIGN_HASH));
                }

                // The list is passed by value with usePKCS7 as a Win32 BOOL, and the array it
                // points to stays allocated until the finally block runs.
                ErrorCodeParser.ParseResult(XS_ESign_SetUnsignedHashesV2(mHandle, usePKCS7, hashes));
            }
            finally
            {
                // Frees the element array whether or not the native call succeeded.
                FreeIntPtr(hashes.mDocumentHashes);
            }
        }

        /// <summary>
        /// Dokumentum(ok) aláírási státuszának (és ahol értelmezhető, a státusz indoklásának) beállítása a szerveren.
        /// </summary>
        /// <param name="sDocumentStateList">Dokumentum státusz (szabványos, internal kategóriával). Ha null, akkor a setDocumentState hívás kötelezően elmarad.</param>
        /// <param name="sDocumentStateCommentList">Dokumentum státusz indoklása (pl. a hiba okának szöveges indoklása). Ha null, akkor a setDocumentState hívás kötelezően elmarad.</param>
        public void SetDocumentState(List<string> sDocumentStateList, List<string> sDocumentStateCommentList)
        {
            // The two lists are parallel, with element i of each describing the same document, so
            // their counts must match. Two empty lists pass this check and send a count of zero.
            if ((sDocumentStateList == null) ||
                (sDocumentStateCommentList == null) ||
                (sDocumentStateList.Count != sDocumentStateCommentList.Count))
            {
                throw new Exception("Bad parameters.");
            }

            // Header for the native state list, with mStructSize giving the layout size and
            // mDocumentCount the number of elements.
            Internal.XS_ESIGN_DOCUMENT_STATE_LIST documentList = new Internal.XS_ESIGN_DOCUMENT_STATE_LIST();
            documentList.mStructSize = (uint)Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT_STATE_LIST));
            documentList.mDocumentCount = (uint)sDocumentStateList.Count;
            // Zeroed before the try so the finally block can run safely even if the allocation
            // fails.
            documentList.mDocumentElements = IntPtr.Zero;
            try
            {
                documentList.mDocumentElements = Marshal.AllocHGlobal(sDocumentStateList.Count * Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT_STATE)));
                IntPtr pDocumentStatus = documentList.mDocumentElements;

                // Pairs state i with comment i through the two-argument XS_ESIGN_DOCUMENT_STATE
                // constructor, which takes no document id.
                for (int i = 0; i < sDocumentStateList.Count; i++)
                {
                    Marshal.StructureToPtr(
                        new Internal.XS_ESIGN_DOCUMENT_STATE(
                            new Internal.XSignString(sDocumentStateList[i]),
                            new Internal.XSignString(sDocumentStateCommentList[i])
                            ), pDocumentStatus, false);
                    pDocumentStatus += Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT_STATE));
                }
                var documentList_struct = new XSignStruct<Internal.XS_ESIGN_DOCUMENT_STATE_LIST>(documentList);

                // The header goes by reference and points at the filled array, which is freed in
                // the finally block after the call.
                ErrorCodeParser.ParseResult(XS_ESign_SetDocumentStateV2(mHandle, ref documentList));
            }
            finally
            {
                FreeIntPtr(documentList.mDocumentElements);
            }
        }

        /// <summary>
        /// Variant that carries a document id with each state. Unlike the parallel-list form, it
        /// rejects an empty list.
        /// </summary>
        public void SetDocumentState(List<ESignDocumentState> documentStateList)
        {
            // Null or empty input is refused before any unmanaged memory is allocated.
            if (documentStateList == null || documentStateList.Count == 0)
            {
                throw new Exception("Bad parameters.");
            }

            Internal.XS_ESIGN_DOCUMENT_STATE_LIST documentList = new Internal.XS_ESIGN_DOCUMENT_STATE_LIST();
            documentList.mStructSize = (uint)Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT_STATE_LIST));
            documentList.mDocumentCount = (uint)documentStateList.Count;
            documentList.mDocumentElements = IntPtr.Zero;
            try
            {
                // One XS_ESIGN_DOCUMENT_STATE per entry, written contiguously starting at the base
                // that the finally block frees.
                documentList.mDocumentElements = Marshal.AllocHGlobal(documentStateList.Count * Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT_STATE)));
                IntPtr pDocumentStatus = documentList.mDocumentElements;

                for (int i = 0; i < documentStateList.Count; i++)
                {
                    // Uses the three-argument constructor, taking document id, state and comment
                    // in that order.
                    Marshal.StructureToPtr(
                        new Internal.XS_ESIGN_DOCUMENT_STATE(
                            new Internal.XSignString(documentStateList[i].documentId),
                            new Internal.XSignString(documentStateList[i].documentState),
                            new Internal.XSignString(documentStateList[i].documentStateComment)
                            ), pDocumentStatus, false);
                    pDocumentStatus += Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT_STATE));
                }
                var documentList_struct = new XSignStruct<Internal.XS_ESIGN_DOCUMENT_STATE_LIST>(documentList);

                // Same native call as the other overload, and it has the same lifetime rule for
                // the element array.
                ErrorCodeParser.ParseResult(XS_ESign_SetDocumentStateV2(mHandle, ref documentList));
            }
            finally
            {
                FreeIntPtr(documentList.mDocumentElements);
            }
        }

        /// <summary>
        /// Dokumentumok azonosítójának lekérdezése
        /// </summary>
        /// <returns></returns>
        public List<String> GetDocumentIdList()
        {
            // The header is prefilled, but the out parameter lets the native call replace all of
            // its fields.
            Internal.XS_ESIGN_DOCUMENT_ID_LIST sign_docs = new Internal.XS_ESIGN_DOCUMENT_ID_LIST();
            sign_docs.mStructSize = (UInt32)Marshal.SizeOf(typeof(Internal.XS_ESIGN_DOCUMENT_ID_LIST));
            sign_docs.mCount = 0;
            sign_docs.mDocumentIds = IntPtr.Zero;
            // Unlike the certificate getters, there is no ESIGN_NO_DATA check here, so every
            // result code goes to ErrorCodeParser.ParseResult.
            ErrorCodeParser.ParseResult(XS_ESign_GetDocumentIdListV2(mHandle, out sign_docs));
            List<String> sign_docnames = new List<String>();
            // A count of zero returns an empty list, never null.
            if (sign_docs.mCount != 0)
            {
                IntPtr nextElement = sign_docs.mDocumentIds;
                // The unsigned count is widened to long for the comparison, as in GetSignedHashes.
                for (int i = 0; i < (long)sign_docs.mCount; i++)
                {
                    // Copies one element out of native memory per pass, and nextElement then moves
                    // on by one element size.
                    XS_ESIGN_DOCUMENT_ID doc_name = (XS_ESIGN_DOCUMENT_ID)Marshal.PtrToStructure(nextElement, typeof(XS_ESIGN_DOCUMENT_ID));
                    // The id is converted to a managed string through XSignString.GetString.
                    sign_docnames.Add(XSignString.GetString(doc_name.mDocumentId));
                    nextElement += Marshal.SizeOf(typeof(XS_ESIGN_DOCUMENT_ID));
                }
            }

            return sign_docnames;
        }

        #region IDisposable Support
        /// <summary>
        /// Makes Dispose run its body once. Later calls do nothing.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// ESign session lezárása
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag does not change what happens, so the finalizer path makes the
            // same native free call when the conditions below hold.
            if (!disposedValue)
            {
                // The native session is freed only when the owning XSignSession is initialized and
                // not disposed, and a session handle exists. Otherwise the handle is left as it
                // is.
                if (!mSession.Disposed && mSession.Initialized && mHandle != 0)
                {
                    // The result code of the free call is not checked.
                    XS_ESign_FreeSessionV2(mHandle);
                    mHandle = 0;

                }

                // Set even when no native call was made, so a later Dispose does not try again.
                disposedValue = true;
            }
        }

        /// <summary>
        /// Finalizer path, which runs only if Dispose() was not called.
        /// </summary>
        ~ESignV2()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        /// <summary>
        /// ESign session lezárása
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Support

        /// <summary>
        /// Managed copy of the six endpoint URLs. A caller can fill it from one base URL through
        /// the constructor, or set each property directly.
        /// </summary>
        public struct ESignContext
        {
            public string StartUrl { get; set; }
            public string CertUrl { get; set; }
            public string AttrCertUrl { get; set; }
            public string UnsignedHashUrl { get; set; }
            public string SignedHashUrl { get; set; }
            public string SetDocumentStateUrl { get; set; }

            /// <summary>
            /// The chained this() call initializes all the auto-properties so the struct
            /// constructor may assign them.
            /// </summary>
            public ESignContext(string url) : this()
            {
                Internal.XS_ESIGN_CONTEXT context;
                // The native URL string is disposed as soon as XS_ESign_CreateContextV2 returns.
                using (XSignString tmp = new XSignString(url))
                {
                    // The native function derives all six endpoint pointers from the single URL,
                    // and ParseResult checks its result code.
                    ErrorCodeParser.ParseResult(ESignV2.XS_ESign_CreateContextV2(tmp.Pointer, out context));
                }
                // Each pointer is read as an ANSI string. A zero pointer gives a null property.
                this.StartUrl = Marshal.PtrToStringAnsi(context.pStartUrl);
                this.CertUrl = Marshal.PtrToStringAnsi(context.pCertUrl);
                this.AttrCertUrl = Marshal.PtrToStringAnsi(context.pAttrCertUrl);
                this.UnsignedHashUrl = Marshal.PtrToStringAnsi(context.pUnsignedHashUrl);
                this.SignedHashUrl = Marshal.PtrToStringAnsi(context.pSignedHashUrl);
                this.SetDocumentStateUrl = Marshal.PtrToStringAnsi(context.pSetDocumentStateUrl);
            }
        }

        /// <summary>
        /// Keeps native copies of the six endpoint URLs alive so CreateInternal can hand out their
        /// raw pointers for many native calls.
        /// </summary>
        internal class XSESignContext : IDisposable
        {
            /// <summary>
            /// Each field is assigned by the constructor and disposed in Dispose.
            /// </summary>
            XSignString mStartUrl = null;
            XSignString mCertUrl = null;
            XSignString mAttrCertUrl = null;
            XSignString mUnsignedHashUrl = null;
            XSignString mSignedHashUrl = null;
            XSignString mSetDocumentStateUrl = null;

            /// <summary>
            /// Copies each ESignContext property into its own native string, one per endpoint.
            /// </summary>
            internal XSESignContext(ESignContext ctx)
            {
                mStartUrl = new XSignString(ctx.StartUrl);
                mCertUrl = new XSignString(ctx.CertUrl);
                mAttrCertUrl = new XSignString(ctx.AttrCertUrl);
                mUnsignedHashUrl = new XSignString(ctx.UnsignedHashUrl);
                mSignedHashUrl = new XSignString(ctx.SignedHashUrl);
                mSetDocumentStateUrl = new XSignString(ctx.SetDocumentStateUrl);
            }

            /// <summary>
            /// Builds a fresh XS_ESIGN_CONTEXT that holds only pointers into this object's strings.
            /// The result is valid only until this object is disposed.
            /// </summary>
            internal Internal.XS_ESIGN_CONTEXT CreateInternal()
            {
                var context = new Internal.XS_ESIGN_CONTEXT();
                // Copies the pointer only, so no new native memory is allocated per call.
                context.pStartUrl = mStartUrl.Pointer;
                context.pCertUrl = mCertUrl.Pointer;
                context.pAttrCertUrl = mAttrCertUrl.Pointer;
                context.pUnsignedHashUrl = mUnsignedHashUrl.Pointer;
                context.pSignedHashUrl = mSignedHashUrl.Pointer;
                context.pSetDocumentStateUrl = mSetDocumentStateUrl.Pointer;
                return context;
            }
        
        #region IDisposable Support
        /// <summary>
        /// Lets Dispose release the six strings only once.
        /// </summary>
        private bool disposedValue = false;

            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {

                    // All six native strings are released whether Dispose was called directly or
                    // from the finalizer. After this, any context built by CreateInternal points
                    // at freed memory.
                    mStartUrl.Dispose();
                    mCertUrl.Dispose();
                    mAttrCertUrl.Dispose();
                    mUnsignedHashUrl.Dispose();
                    mSignedHashUrl.Dispose();
                    mSetDocumentStateUrl.Dispose();

                    disposedValue = true;
                }
            }

            /// <summary>
            /// Finalizer path that releases the six strings if Dispose() was never called.
            /// </summary>
            ~XSESignContext()
            {
                // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
                Dispose(false);
            }

            // This code added to correctly implement the disposable pattern.
            public void Dispose()
            {
                // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
                Dispose(true);
                // The strings are already released at this point, so finalization is suppressed.
                GC.SuppressFinalize(this);
            }
            #endregion IDisposable Support
        }

        /// <summary>
        /// StartSession()
        /// </summary>
        public struct StartSessionResult
        {
            /// <summary>
            /// The session QR code for Identity client. Set it if any.
            /// </summary>
            public Byte[] sessionQR;

            /// <summary>
            /// The session reference URI. An example for mobile identity client: "aleo://d41c2999af...."
            /// </summary>
            public string sessionURI;

            /// <summary>
            /// Filled only by createSessionResult, with the copied QR bitmap bytes and the URI read
            /// through PtrToStringAnsi.
            /// </summary>
            public StartSessionResult(Byte[] sessionQR, string sessionURI)
            {
                this.sessionQR = sessionQR;
                this.sessionURI = sessionURI;
            }
        }
    }
}
