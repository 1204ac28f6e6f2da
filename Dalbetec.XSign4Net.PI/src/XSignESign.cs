using System;
using System.Text;
using System.Runtime.InteropServices;
using Dalbetec.Localization;
using System.Text.RegularExpressions;

namespace Dalbetec.XSign4Net.PI
{
    /// <summary>
    /// This struct defines all the properties that can be used to control
    /// polling.
    /// </summary>
    public struct ESignPollSettings
    {
        /// <summary>
        /// If this is false, the values of the other data members will be ignored. Usually 
        /// there is no need to modify the polling parameters, so this DWORD should be 0. 
        /// This means that all default polling settings are used.
        /// </summary>
        public bool mIsSet;

        /// <summary>
        /// When the eSIGN verification application sends a poll request the Revocation
        /// web service may immediately respond with either OK or REVOKED depending on
        /// whether the certificate is revoked or not at the time of the request. But
        /// it may also respond "not yet available, poll again later" because the signer has not
        /// queried the certificate status yet, or the certificate status is not available
        /// at the moment. The number written here specifies the time in milliseconds the
        /// functions watis between two poll request in such a situation. This number should
        /// be longer than the polling interval of the Revocation application preferably with
        /// a small extra time. Valid values are between 10 and 300.
        /// </summary>
        public long mPollDelay;

        /// <summary>
        /// This value specifies in seconds the amount of time the functions polls the Revocation
        /// application maximally. If polling repsonds "not yet available" this may not mean
        /// a total failure of the whole operation. The user who is waiting on r the given document
        /// may need some more time to finish his task. This means that the process can take up
        /// to about two minutes, because the certificate is cached after polling was succesful
        /// once. In fact the function may even return earlier if the polling eventually
        /// gets the certificate.
        /// <para>
        /// Since there is no way to cancel a slection within the user interface of the
        /// eSIGN application, this value should not be keept too high in favor of the
        /// exeperience of the end user of your application. Valid values are 
        /// between 20 and 500.
        /// </para>
        /// </summary>
        public double mPollTimeout;

        /// <summary>
        /// Creates an XSignESignPollSettings object.
        /// </summary>
        /// <param name="isSet">
        /// If this is false, the values of the other data members will be ignored. Usually 
        /// there is no need to modify the polling parameters, so this value should be false.
        /// This means that all default polling settings are used.
        /// </param>
        /// <param name="pollDelay">
        /// When the eSIGN verification application sends a poll request the Revocation
        /// web service may immediately respond with either OK or REVOKED depending on
        /// whether the certificate is revoked or not at the time of the request. But
        /// it may also respond "not yet available, poll again later" because the signer has not
        /// queried the certificate status yet, or the certificate status is not available
        /// at the moment. The number written here specifies the time in milliseconds the
        /// functions watis between two poll request in such a situation. This number should
        /// be longer than the polling interval of the Revocation application preferably with
        /// a small extra time. Valid values are between 10 and 300.
        /// </param>
        /// <param name="pollTimeout">
        /// This value specifies in seconds the amount of time the functions polls the Revocation
        /// application maximally. If polling repsonds "not yet available" this may not mean
        /// a total failure of the whole operation. The user who is waiting on r the given document
        /// may need some more time to finish his task. This means that the process can take up
        /// to about two minutes, because the certificate is cached after polling was succesful
        /// once. In fact the function may even return earlier if the polling eventually
        /// gets the certificate.
        /// <para>
        /// Since there is no way to cancel a slection within the user interface of the
        /// eSIGN application, this value should not be keept too high in favor of the
        /// exeperience of the end user of your application. Valid values are 
        /// between 20 and 500.
        /// </para>
        /// </param>
        public ESignPollSettings(bool isSet, long pollDelay, double pollTimeout)
        {
            mIsSet = isSet;
            mPollDelay = pollDelay;
            mPollTimeout = pollTimeout;
        }
    }
    /// <summary>
    /// This class encapsulates the functions of ESign API.
    /// </summary>
    public class XSignESign
    {
        /// <summary>
        /// Starts an eSIGN session and generates a QR code to the SessionMessage. The
        /// returned will be included in the QR code generated as well. You can start
        /// an eSIGN session with the result of this call.
        /// </summary>
        /// <param name="pStartUrl">
        /// The URL where the session is initialized.
        /// </param>
        /// <param name="pDocToSign">The document to sign.</param>
        /// <param name="pSessionParameters">
        /// The caller function will use <paramref name="pSessionParameters"/> to perform the rest of the 
        /// eSIGN operations.
        /// </param>
        /// <param name="pSessionQR">
        /// If the function succeeds, it contains the QR representing the result of the call.
        /// If the function fails, it can be a little picture explaining the error.
        /// </param>
        /// <param name="pCESignParams">
        /// Additional customizeable parameters.
        /// </param>
        /// <returns>Returns 0 on success and an error code on failure.</returns>
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern uint XS_ESign_StartSession(IntPtr pStartUrl, IntPtr pDocToSign, out IntPtr pSessionParameters, out XS_QR_BUFFER pSessionQR, ref XS_CUSTOM_ESIGN_PARAMS pCESignParams);

        /// <summary>
        /// Ends an eSIGN session.
        /// </summary>
        /// <param name="pSessionParameters">
        /// Structure containing the parameters cobfigured by the eSIGN session. This value was created by calling <see cref="Dalbetec.XSign4Net.PI.XSignESign.XS_ESign_StartSession"/>
        ///  and should not be modified.
        /// </param>
        /// <returns>Returns 0 on success and an error code on failure.</returns>
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern uint XS_ESign_CancelSession(IntPtr pSessionParameters);

        /// <summary>
        /// Polls the RevocationCheck process to get the certificate.
        /// </summary>
        /// <param name="pSessionParameters">
        /// Structure containing the parameters cobfigured by the eSIGN session. This value was created by calling <see cref="Dalbetec.XSign4Net.PI.XSignESign.XS_ESign_StartSession"/>
        ///  and should not be modified.
        /// </param>
        /// <param name="pOut">
        /// An XS_BUFFER structure. It is allocated by the function, so to avoid memory leaks the caller should not allocate
        /// memory for this structure. If the caller wants to reuse this structure it should free the data member <see cref="Dalbetec.XSign4Net.PI.XS_BUFFER.pBuffer"/> before passing the
        /// structure to the function. If the function wants to allocate memory in a buffer already pointed to by the  <see cref="Dalbetec.XSign4Net.PI.XS_BUFFER.pBuffer"/>
        /// it will first free memory. This means that if the caller wants to deallocate its memory when it is no longer needed, it should free
        /// the data member manually, otherwise a memory leak will result.
        /// </param>
        /// <param name="pollType">
        /// The poll type: 0 polls the certificate, 1 polls the signed hash.
        /// </param>
        /// <param name="pPollData">
        /// The data used for polling.
        /// </param>
        /// <param name="pPollOptions">
        /// You may use default polling.
        /// </param>
        /// <returns>Returns 0 on success and an error code on failure.</returns>
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern uint XS_ESign_Poll(IntPtr pSessionParameters, out XS_BUFFER pOut, uint pollType, ref XS_POLL_CERT pPollData, IntPtr pPollOptions);

        /// <summary>
        /// Polls the RevocationCheck process to get the signed content.
        /// </summary>
        /// <param name="pSessionParameters">
        /// Structure containing the parameters cobfigured by the eSIGN session. This value was created when calling <see cref="Dalbetec.XSign4Net.PI.XSignESign.XS_ESign_StartSession"/>
        /// and should not be modified.
        /// </param>
        /// <param name="pOut">
        /// An XS_BUFFER structure. It is allocated by the function, so to avoid memory leaks the caller should not allocate
        /// memory for this structure. If the caller wants to reuse this structure it should free the data member <see cref="Dalbetec.XSign4Net.PI.XS_BUFFER.pBuffer"/> before passing the
        /// structure to the function. If the function wants to allocate memory in a buffer already pointed to by the  <see cref="Dalbetec.XSign4Net.PI.XS_BUFFER.pBuffer"/>
        /// it will first free memory. This means that if the caller wants to deallocate its memory when it is no longer needed, it should free
        /// the data member manually, otherwise a memory leak will result.
        /// </param>
        /// <param name="pollType">
        /// The poll type: 0 polls the certificate, 1 polls the signed hash.
        /// </param>
        /// <param name="pPollData">
        /// The data used for polling.
        /// </param>
        /// <param name="pPollOptions">
        /// You may use default polling by passing null to this parameter.
        /// </param>
        /// <returns>Returns 0 on success and an error code on failure.</returns>
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern uint XS_ESign_Poll(IntPtr pSessionParameters, out XS_BUFFER pOut, uint pollType, ref XS_POLL_SIGNED pPollData, IntPtr pPollOptions);

        /// <summary>
        /// p is passed by value, so setting it to IntPtr.Zero below has no effect on the caller's
        /// variable. Callers must not reuse the pointer after this call.
        /// </summary>
        private static void FreeIntPtr(IntPtr p)
        {
            if (p != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(p);
                p = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Starts an eSIGN session and generates a QR code to the SessionMessage. The
        /// returned will be included in the QR code generated as well. You can start
        /// an eSIGN session with the result of this call.
        /// </summary>
        /// <param name="sURL">
        /// The URL where the session is initialized.
        /// </param>
        /// <param name="sDoc">The document to sign.</param>
        /// <param name="sessionJSON">
        /// The caller function will use <paramref name="sessionJSON"/> to perform the rest of the 
        /// eSIGN operations.
        /// </param>
        /// <param name="sessionQR">
        /// It contains a QR representing the result of the call.
        /// </param>
        /// <remarks>
        /// If the function fails, it can be a little picture explaining the error.
        /// </remarks>
        public static void XSignStartSession(string sURL, string sDoc, out string sessionJSON, out byte[] sessionQR)
        {
            LocalizedString LStr = LocalizedString.Instance;
            // The custom parameters take the service-provider name and the message text from
            // localized resources.
            XS_CUSTOM_ESIGN_PARAMS cesp = new XS_CUSTOM_ESIGN_PARAMS(new XSignString(LStr.custom_esign_param_spname), new XSignString(LStr.custom_esign_param_message));

            // The URL and the document are passed to native code as ANSI strings. They are freed
            // in the finally block.
            IntPtr pURL = Marshal.StringToHGlobalAnsi(sURL);
            IntPtr pDoc = Marshal.StringToHGlobalAnsi(sDoc);
            IntPtr pParams = IntPtr.Zero;

            try
            {
                // The QR buffer is set up to request BMP output before the call.
                XS_QR_BUFFER qr = new XS_QR_BUFFER(QRType.QR_TYPE_BMP);
                // ParseResult handles a non-zero return code. If it throws, the out values are
                // never read.
                ErrorCodeParser.ParseResult(XS_ESign_StartSession(pURL, pDoc, out pParams, out qr, ref cesp));

                // pParams is allocated by the native call and is read here as an ANSI string. It
                // is not freed in this method.
                sessionJSON = Marshal.PtrToStringAnsi(pParams);

                XS_BUFFER XSQrCode = qr.GetBuffer();
                sessionQR = new byte[XSQrCode.bufferLength];
                // Copies bufferLength bytes from the native QR buffer. The cast to int assumes the
                // length fits in Int32.
                Marshal.Copy(XSQrCode.pBuffer, sessionQR, 0, (int)XSQrCode.bufferLength);
            }
            finally
            {
                FreeIntPtr(pURL);
                FreeIntPtr(pDoc);
            }
        }

        /// <summary>
        /// Ends an eSIGN session created by the 
        /// <see cref="Dalbetec.XSign4Net.PI.XSignESign.XSignStartSession"/> function.
        /// </summary>
        /// <param name="sSessionJSON">String containing the parameters configured by the eSIGN session.</param>
        public static void XSignCancelSession(string sSessionJSON)
        {
            // The session JSON is marshalled to ANSI again for each call. The native side gets a
            // new copy every time, not the pointer that StartSession returned.
            IntPtr pParams = Marshal.StringToHGlobalAnsi(sSessionJSON);

            try
            {
                ErrorCodeParser.ParseResult(XS_ESign_CancelSession(pParams));
            }
            finally
            {
                FreeIntPtr(pParams);
            }
        }

        /// <summary>
        /// Polls the RevocationCheck process to get the certificate (for decryption).
        /// </summary>
        /// <param name="sSessionJSON">String containing the parameters cobfigured by the eSIGN session.</param>
        /// <param name="pollOptions">Polling options.</param>
        /// <param name="sCertURL">URL where the certificate can be read.</param>
        /// <returns>Returns the buffer where certificate has been stored.</returns>
        public static byte[] XSignGetCertificate(string sSessionJSON, ESignPollSettings pollOptions, string sCertURL)
        {
            byte[] buffCert = null;

            IntPtr pParams = Marshal.StringToHGlobalAnsi(sSessionJSON);

            try
            {
                // buffOut starts out empty, so pBuffer holds no earlier allocation when it is
                // passed to the native call.
                XS_BUFFER buffOut = XS_BUFFER.Empty;

                // The URL string has to stay alive for the whole poll, because pollData holds its
                // pointer.
                using (XSignString certURL = new XSignString(sCertURL))
                {
                    XS_POLL_CERT pollData = new XS_POLL_CERT(certURL);

                    // When mIsSet is false, IntPtr.Zero is passed and the native defaults apply.
                    // mPollDelay and mPollTimeout are then ignored.
                    if (pollOptions.mIsSet)
                    {
                        XS_ESIGN_POLL_OPTIONS pollOpts = new XS_ESIGN_POLL_OPTIONS(
                            pollOptions.mPollDelay, pollOptions.mPollTimeout);
                        // The options struct is marshalled to unmanaged memory only for the length
                        // of the poll call.
                        using (XSignStruct<XS_ESIGN_POLL_OPTIONS> pPollOpts = new XSignStruct<XS_ESIGN_POLL_OPTIONS>(pollOpts))
                        {
                            // Poll type 0 polls for the certificate.
                            ErrorCodeParser.ParseResult(XS_ESign_Poll(pParams, out buffOut, 0u, ref pollData, pPollOpts.Pointer));
                        }
                    }
                    else
                    {
                        ErrorCodeParser.ParseResult(XS_ESign_Poll(pParams, out buffOut, 0u, ref pollData, IntPtr.Zero));
                    }
                }

                buffCert = new byte[buffOut.bufferLength];
                // The certificate bytes are copied out of the native buffer. The native pBuffer is
                // not freed in this method.
                Marshal.Copy(buffOut.pBuffer, buffCert, 0, (int)buffOut.bufferLength);
                return buffCert;
            }
            finally
            {
                FreeIntPtr(pParams);
            }
        }

        /// <summary>
        /// Polls the RevocationCheck process to get the signed content.
        /// </summary>
        /// <param name="sSessionJSON">String containing the parameters cobfigured by the eSIGN session.</param>
        /// <param name="pollOptions">Polling options.</param>
        /// <param name="sUnsignedHashURL">The URL where the unsigned message can be found.</param>
        /// <param name="sSignedHashURL">The URL where the signed message can be found.</param>
        /// <param name="sUnsignedHash">The hashvalue of the unsigned message.</param>
        /// <param name="usePKCS7">True if the signed block will contain the whole pkcs7 data, false otherwise.</param>
        /// <returns>Returns the appropriate signatureValue element.</returns>
        public static string XSignGetSignedContent(string sSessionJSON, ESignPollSettings pollOptions, string sUnsignedHashURL, string sSignedHashURL, string sUnsignedHash, bool usePKCS7)
        {
            string signatureValue = null;

            IntPtr pParams = Marshal.StringToHGlobalAnsi(sSessionJSON);

            try
            {
                XS_BUFFER buffOut = XS_BUFFER.Empty;

                // All three strings have to stay alive for the whole poll, because pollData holds
                // their pointers.
                using (XSignString unsignedHashURL = new XSignString(sUnsignedHashURL))
                {
                    using (XSignString signedHashURL = new XSignString(sSignedHashURL))
                    {
                        using (XSignString unsignedHash = new XSignString(sUnsignedHash))
                        {
                            XS_POLL_SIGNED pollData = new XS_POLL_SIGNED(unsignedHashURL, signedHashURL, unsignedHash,
                                usePKCS7);

                            if (pollOptions.mIsSet)
                            {
                                var pollOpts = new XS_ESIGN_POLL_OPTIONS(pollOptions.mPollDelay, pollOptions.mPollTimeout);
                                using (XSignStruct<XS_ESIGN_POLL_OPTIONS> pPollOpts = new XSignStruct<XS_ESIGN_POLL_OPTIONS>(pollOpts))
                                {
                                    // Poll type 1 polls for the signed hash.
                                    ErrorCodeParser.ParseResult(XS_ESign_Poll(pParams, out buffOut, 1u,
                                        ref pollData, pPollOpts.Pointer));
                                }
                            }
                            else
                            {
                                ErrorCodeParser.ParseResult(XS_ESign_Poll(pParams, out buffOut, 1u, ref pollData, IntPtr.Zero));
                            }
                        }
                    }
                }

                byte[] buffSignatureValue = new byte[buffOut.bufferLength];
                Marshal.Copy(buffOut.pBuffer, buffSignatureValue, 0, (int)buffOut.bufferLength);

                // Encoding.Default is the system ANSI code page, so the result depends on the
                // machine's locale settings.
                signatureValue = Encoding.Default.GetString(buffSignatureValue);

                // removing whitespaces
                Regex r = new Regex(@"\s*");
                // Every whitespace character is removed, including line breaks. For example, "AB
                // C\r\nD" becomes "ABCD".
                signatureValue = r.Replace(signatureValue, @"");

                return signatureValue;

            }
            finally
            {
                FreeIntPtr(pParams);
            }
        }
    }
}
