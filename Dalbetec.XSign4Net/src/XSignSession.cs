#pragma warning disable 216
namespace Dalbetec.XSign4Net
{
    using Dalbetec.Sdk.Commons;
    using Dalbetec.XSign4Net.ASiC;
    using Dalbetec.XSign4Net.ES3;
    using Dalbetec.XSign4Net.ES3.Internal;
    using Dalbetec.XSign4Net.ET3;
    using Dalbetec.XSign4Net.Internal;
    using Dalbetec.XSign4Net.PDF;
    using Dalbetec.XSign4Net.PDF.Internal;
    using Dalbetec.XSign4Net.XML;
    using Dalbetec.XSign4Net.XML.Internal;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;

    /// <summary>
    /// Managed front end to the native signing engine. The constructor allows only one live
    /// instance per process. Initialize must run before options that need the engine, and Dispose
    /// finalizes the engine and frees the slot for a new instance.
    /// </summary>
    public class XSignSession : XSignSessionBase, IDisposable
    {
        public static uint XS_INVALID_HANDLE = 0;

        private volatile bool mInitialized = false;

        private bool mDisposed;

        private RegistrationInformation mRegistrationInformation = null;

        private string mSDKVersion = null;

        /// <summary>
        /// Static fields keep the role certificate delegates reachable while native code holds
        /// their function pointers. If they are collected, a later native callback would jump into
        /// freed code.
        /// </summary>
        private static RoleCertCallback mRCCallbackStore;
        private static StoreRoleDescriptionFileCallback mSRDFCallbackStore;
        private static StoreRoleDescriptionFileCallbackEx mSRDFCallbackStoreEx;
        private static HandleRoleCertErrorCallback mCHRCECallbackStore;
        private static ClearCacheCallback mCCCallbackStore;

        /// <summary>
        /// Holds the certificates most recently handed to the engine, keyed "Timestamp", "Signing"
        /// and "PublicEnc". On Windows only the certificate's Handle crosses to native code, and
        /// this reference keeps the managed object, and so that handle, alive.
        /// </summary>
        private static Dictionary<string, X509Certificate2> mDefaultCertsStore;
        /// <summary>
        /// The pair mLastReset and mCurrent tracks the previously applied and the currently applied
        /// signature type. SetSignatureType and ResetSignatureType both update it.
        /// </summary>
        private SignatureType mLastReset;
        private SignatureType mCurrent;
        private LocalizedString mLoc;

        /// <summary>
        /// Process-wide flag that is set while an instance exists. It is static, so it spans all
        /// instances, and it is not synchronized across threads.
        /// </summary>
        private static bool mAllowInstantiate = false;

        public string LogFilePath { get; set; }

        public string SignedJWTSavePath { get; set; }

        /// <summary>
        /// Option id used by SetPDFCheckForModifications. It is kept here as a raw value rather
        /// than read from XS_OPTION_ID.
        /// </summary>
        private static uint XSO_PDF_CHECK_FOR_MODIFICATIONS = 0x80000001;

        [DllImport("xsign.dll", EntryPoint = "XS_Initialize", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_Initialize(ref XS_INITIALIZE_DATA pData);

        [DllImport("xsign.dll", EntryPoint = "XS_Finalize", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_Finalize(IntPtr pData);

        /// <summary>
        /// The SetXxxOption and SetXxxCallback declarations below all bind the one native entry
        /// point XS_SetOption with different second-argument types. The option id decides how the
        /// engine reads that argument, so a pairing must match what the engine expects for that id.
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetStringOption(uint optionId, IntPtr pValue);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetByteOption(uint optionId, byte value);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetUIntOption(uint optionId, uint value);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetIntPtrOption(uint optionId, IntPtr pValue);

        [DllImport("xsign.dll", EntryPoint = "XS_GetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint GetIntPtrOption(uint optionId, IntPtr pValue);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetStatusCallback(uint optionId, StatusMessageCallback callback);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetDebugCallback(uint optionId, DebugMessageCallback callback);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetEncryptingPasswordCallback(uint optionId, EncryptingPasswordCallback callback);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetRoleCertCallback(uint optionId, RoleCertCallback callback);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetStoreRoleDescriptionFileCallback(uint optionId, StoreRoleDescriptionFileCallback callback);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetStoreRoleDescriptionFileCallbackEx(uint optionId, StoreRoleDescriptionFileCallbackEx callback);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetHandleRoleCertErrorCallback(uint optionId, HandleRoleCertErrorCallback callback);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetHandleRoleCertClearCacheCallback(uint optionId, ClearCacheCallback callback);

        [DllImport("xsign.dll", EntryPoint = "XS_NewDossier", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_NewDossier(ref XS_NEW_DOSSIER_DATA pData, out uint pDossierHandle);

        [DllImport("xsign.dll", EntryPoint = "XS_GetEnabledTSAURLs", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_GetEnabledTSAURLs(ref IntPtr pPointer);

        [DllImport("xsign.dll", EntryPoint = "XS_OpenDossier", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_OpenDossier(ref XS_OPEN_DOSSIER_DATA pData, out uint pDossierHandle);

        [DllImport("xsign.dll", EntryPoint = "XS_CreateAcknowledgement", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_CreateAcknowledgement(ref XS_CREATE_ACKNOWLEDGEMENT_DATA pCreateAcknowledgementData, out uint ackHandle);

        [DllImport("xsign.dll", EntryPoint = "XS_ParseCertificate", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_ParseCertificate(XS_PARSE_CERTIFICATE_INPUT_DATA pInputData, XS_PARSE_CERTIFICATE_OUTPUT_DATA pOutputData);

        [DllImport("xsign.dll", EntryPoint = "XS_ValidateCertificate", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_ValidateCertificate(XS_VALIDATE_CERTIFICATE_DATA pData);

        [DllImport("xsign.dll", EntryPoint = "XS_SendData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_SendData(IntPtr pData);

        [DllImport("xsign.dll", EntryPoint = "XS_SignHash", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_SignHash(IntPtr pUnsignedHash);

        [DllImport("xsign.dll", EntryPoint = "XS_Register", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_Register(IntPtr pData);

        [DllImport("xsign.dll", EntryPoint = "XS_SignFiles", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_SignFiles(IntPtr pData);

        public XSignSession(string logFilePath = null)
        {
            try
            {
                // A second instance is refused while another one is alive or has not yet been
                // disposed or finalized.
                if (mAllowInstantiate)
                {
                    throw new InvalidOperationException("Egyidőben csak egy XSignSession példány létezhet alkalmazásonként!");
                }

                mLoc = LocalizedString.Instance;
                // The flag is claimed before the remaining setup. The catch below releases it
                // again if anything in the constructor throws, so a failed construction does not
                // block later ones.
                mAllowInstantiate = true;
                mInitialized = false;
                // The delegate is stored in a field so it stays reachable for as long as the
                // engine may call it after Initialize registers it.
                mStatusMessageCallback = new StatusMessageCallback(OnStatusMessage);
                mDebugMessageCallback = null;
                LogFilePath = logFilePath;

                // The capacity of 3 matches the three keys the setters use: Timestamp, Signing and
                // PublicEnc.
                mDefaultCertsStore = new Dictionary<string, X509Certificate2>(3);

                // The starting type is AdES type 1. mCurrent and mLastReset both start with it, so
                // ResetSignatureType before any change re-applies that value.
                mLastReset = new SignatureType(1u, TypeOfAdES.ADES_TYPE);
                mCurrent = mLastReset;
            }
            catch
            {
                // Releases the single-instance slot so a constructor that failed does not
                // permanently block new sessions.
                mAllowInstantiate = false;
                throw;
            }
        }

        public event XSignEventHandler StatusMessage;

        /// <summary>
        /// The Disposed property returns the Dispose flag.
        /// </summary>
        public bool Disposed
        {
            get
            {
                return mDisposed;
            }
        }

        /// <summary>
        /// The Initialized property returns the Initialize flag.
        /// </summary>
        public bool Initialized
        {
            get
            {
                // Reading this property on a disposed session throws rather than returning false.
                // Because Initialize reads it first, Initialize on a disposed session throws here
                // before it reaches its own disposed check.
                if (mDisposed)
                {
                    throw new ObjectDisposedException("XSignSession");
                }

                return mInitialized;
            }
        }

        /// <summary>
        /// The Initialize method makes possible for signing a CAdES dossier or else an XML dossier
        /// using the Digital Sign SDK.
        /// </summary>
        /// <param name="workDir"></param>
        /// <param name="regFilePath"></param>
        /// <param name="sdkPassword"></param>
        public void Initialize(string workDir, string regFilePath, string sdkPassword)
        {
            // Repeated calls are no-ops once the engine is up. The registration data, work
            // directory and password of a later call are then ignored.
            if (Initialized)
            {
                return;
            }

            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XSignString workDirPointer = new XSignString(workDir))
            using (XSignString regFilePathPointer = new XSignString(regFilePath))
            using (XSignString sdkPasswordPointer = new XSignString(sdkPassword))
            {
                // The log target is configured before XS_Initialize so that the engine's own
                // start-up is logged at debug level.
                if (LogFilePath != null)
                {
                    SetLogFilePathAndLevel(LogFilePath, XS_DEBUG_LEVEL.MY_DEBUG_LEVEL_DEBUG);
                }

                XS_INITIALIZE_DATA initData = new XS_INITIALIZE_DATA(workDirPointer, regFilePathPointer, sdkPasswordPointer);
                // ParseResult turns a nonzero engine status into an exception. In that case
                // mInitialized stays false and the status callback is never registered.
                ErrorCodeParser.ParseResult((long)XS_Initialize(ref initData));

                // Setting callbacks needed for XS operation.
                ErrorCodeParser.ParseResult((long)SetStatusCallback((int)XS_OPTION_ID.XSO_STATUS_CALLBACK, mStatusMessageCallback));

                // This must be set before SetOutputEncoding, because that method throws
                // InvalidOperationException while mInitialized is false.
                mInitialized = true;

                // UTF-8 is forced as the error-message encoding after every successful
                // initialization.
                SetOutputEncoding(OutputEncoding.XS_ENCODING_UTF8);

            }
        }

        /// <summary>
        /// The Initialize method makes possible for signing a CAdES dossier or else an XML dossier
        /// using the Digital Sign SDK with the registration file given in a buffer.
        /// </summary>
        /// <param name="workDir"></param>
        /// <param name="regFileBuffer"></param>
        /// <param name="sdkPassword"></param>
        public void Initialize(string workDir, byte[] regFileBuffer, string sdkPassword)
        {
            if (Initialized)
            {
                return;
            }

            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XSignString workDirPointer = new XSignString(workDir))
            using (XSignString sdkPasswordPointer = new XSignString(sdkPassword))
            using (XS_BUFFER regFileBufferStruct = new XS_BUFFER(regFileBuffer))
            using (XSignStruct<XS_BUFFER> regFileBufferStructPointer = new XSignStruct<XS_BUFFER>(regFileBufferStruct))
            {
                if (LogFilePath != null)
                {
                    SetLogFilePathAndLevel(LogFilePath, XS_DEBUG_LEVEL.MY_DEBUG_LEVEL_DEBUG);
                }

                XS_INITIALIZE_DATA initData = new XS_INITIALIZE_DATA(workDirPointer, regFileBufferStructPointer, sdkPasswordPointer);
                ErrorCodeParser.ParseResult((long)XS_Initialize(ref initData));

                // Setting callbacks needed for XS operation.
                ErrorCodeParser.ParseResult((long)SetStatusCallback((int)XS_OPTION_ID.XSO_STATUS_CALLBACK, mStatusMessageCallback));

                mInitialized = true;

                SetOutputEncoding(OutputEncoding.XS_ENCODING_UTF8);
            }
        }

        /// <summary>
        /// Shared by Dispose and the finalizer. Both do the same work; only Dispose raises an
        /// engine error, as an exception on the finalizer thread would end the process.
        /// </summary>
        private void DisposePrivate(bool disposing)
        {
            try
            {
                if (!mDisposed)
                {
                    // XS_Finalize runs only if initialization completed. A session that was
                    // constructed but never initialized just marks itself disposed.
                    if (mInitialized)
                    {
                        // If the engine reports an error to Dispose, ParseResult throws before
                        // mDisposed is set. The finally block still frees the instance slot, and a
                        // later call would try XS_Finalize again.
                        uint finalizeResult = XS_Finalize(IntPtr.Zero);
                        if (disposing)
                            ErrorCodeParser.ParseResult((long)finalizeResult);
                        mInitialized = false;
                    }

                    // Note disposing has been done.
                    mDisposed = true;
                }
            }
            finally
            {
                // Runs even when finalization throws, so a new XSignSession can always be created
                // after this one is disposed or finalized.
                mAllowInstantiate = false;
            }
        }

        ~XSignSession()
        {
            this.DisposePrivate(false);
        }

        /// <summary>
        /// The Dispose method releases the resources held by the object.
        /// </summary>
        public void Dispose()
        {
            this.DisposePrivate(true);
            // After an explicit Dispose the finalizer would only repeat a no-op, so it is
            // suppressed.
            GC.SuppressFinalize(this);
        }

        public void SetLogFilePath(string logFilePath)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // A null or empty path becomes a null pointer in SetStringOption. CloseLogFilePath
            // relies on this.
            SetStringOption(XS_OPTION_ID.XSO_LOG_FILE_PATH, logFilePath);
        }

        public void CloseLogFilePath()
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            SetStringOption(XS_OPTION_ID.XSO_LOG_FILE_PATH, null);
        }

        private void SetStringOption(XS_OPTION_ID option, string value)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // Null and empty strings are both passed as a null pointer, so the engine cannot tell
            // them apart. An empty string clears an option just as null does.
            if (!string.IsNullOrEmpty(value))
            {
                // The unmanaged copy lives only for the duration of the native call, so the engine
                // must copy the string if it keeps it.
                using (XSignString valuePointer = new XSignString(value))
                {
                    ErrorCodeParser.ParseResult((long)SetStringOption((uint)option, valuePointer.Pointer));
                }
            }
            else
            {
                ErrorCodeParser.ParseResult((long)SetStringOption((uint)option, IntPtr.Zero));
            }
        }

        /// <summary>
        /// Joins the strings with the delimiter and no trailing delimiter. For example, ["a", "b"]
        /// with ' ' gives "a b". An empty sequence gives "", which SetStringOption sends as a null
        /// pointer. A null entry adds nothing but its delimiter, and an entry that contains the
        /// delimiter cannot be told apart from two entries.
        /// </summary>
        private void SetStringList(XS_OPTION_ID option, IEnumerable<string> strings, char delimiter)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            StringBuilder aggregator = new StringBuilder();
            foreach (string s in strings)
            {
                aggregator.Append(s);
                aggregator.Append(delimiter);
            }

            if (aggregator.Length > 0)
            {
                // Drops the final delimiter appended in the loop. The length check keeps an empty
                // sequence from calling Remove(-1, 1).
                aggregator.Remove(aggregator.Length - 1, 1);
            }
            this.SetStringOption(option, aggregator.ToString());
        }

        /// <summary>
        /// Marshals the struct into unmanaged memory just for the call and frees it afterwards. The
        /// engine must copy anything it needs, including the pointed-to strings, which callers keep
        /// alive only for the same span.
        /// </summary>
        private static void SetStructOption<TStruct>(XS_OPTION_ID option, TStruct theStruct) where TStruct : struct
        {
            using (XSignStruct<TStruct> pStruct = new XSignStruct<TStruct>(theStruct))
            {
                ErrorCodeParser.ParseResult((long)SetIntPtrOption((uint)option, pStruct.Pointer));
            }
        }

        public string AdesType2Str(SignatureType sigType)
        {
            string result = "";

            // Builds a localized label followed by the enum's friendly name in parentheses. Values
            // outside the listed cases return an empty string, without the suffix.
            switch ((XSignAdesType)sigType.adesType)
            {
                // NON_ADES, BES and EPES all share the EPES label. Only the parenthesized friendly
                // name tells them apart.
                case XSignAdesType.XS_NON_ADES:
                case XSignAdesType.XS_ADES_BES:
                case XSignAdesType.XS_ADES_EPES:
                    result = mLoc.xades_epes;
                    break;
                case XSignAdesType.XS_ADES_T:
                    result = mLoc.xades_t;
                    break;
                case XSignAdesType.XS_ADES_C:
                    result = mLoc.xades_c;
                    break;
                case XSignAdesType.XS_ADES_X:
                    result = mLoc.xades_x;
                    break;
                case XSignAdesType.XS_ADES_X_L:
                    result = mLoc.xades_xl;
                    break;
                case XSignAdesType.XS_ADES_A:
                    result = mLoc.xades_a;
                    break;
                default:
                    return string.Empty;
            }

            result += " (" + EnumHelper.ToFriendlyString((XSignAdesType)sigType.adesType) + ")";

            return result;
        }

        /// <summary>
        /// SetSignatureType re-applies the previous type and updates the pair, and the next line
        /// then sets mLastReset to that same type. Afterwards both fields hold the former previous
        /// type, so a second call re-applies it again instead of toggling back.
        /// </summary>
        public void ResetSignatureType()
        {
            SetSignatureType(mLastReset);
            mLastReset = mCurrent;
        }

        public void SetAdESType(XSignAdesType type)
        {
            SetSignatureType(new SignatureType((uint)type, TypeOfAdES.ADES_TYPE));
        }

        public void SetSignatureType(SignatureType signatureType)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // AdES type and signature level are exclusive in the engine. Each branch zeroes the
            // other option before setting its own, so only one is ever nonzero. A typeOf outside
            // these two cases sets nothing but is still recorded below.
            switch (signatureType.typeOf)
            {
                case TypeOfAdES.ADES_TYPE:
                    {
                        ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_SIGNATURE_LEVEL, 0));
                        ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_XADES_TYPE, signatureType.adesType));
                        break;
                    }
                case TypeOfAdES.SIGNATURE_LEVEL:
                    {
                        ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_XADES_TYPE, 0));
                        ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_SIGNATURE_LEVEL, signatureType.adesType));
                        break;
                    }
            }

            // This is recorded even when typeOf matched neither case. mCurrent then reflects a
            // value the engine never received.
            mLastReset = mCurrent;
            mCurrent = signatureType;
        }


        public void SetMELASZReadyVersion(MELASZReady melaszReadyVersion)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_MELASZ_READY_VERSION, (uint)melaszReadyVersion));
        }

        public void SetAcknowledgementVersion(AcknowledgementVersion acknowledgementVersion)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_ACK_VERSION, (uint)acknowledgementVersion));
        }

        public void SetXAdESVersion(XAdESVersion xadesVersion)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_XADES_VERSION, (uint)xadesVersion));
        }

        public void SetRevocationCheckingMode(RevocationCheckingMode revocationCheckingMode)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_REVOCATION_CHECKING_MODE, (uint)revocationCheckingMode));
        }

        public void SetConnectionTimeout(uint timeout_in_milliseconds)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_CONNECTION_TIMEOUT, timeout_in_milliseconds));
        }

        /// <summary>
        /// Sets a retries count for retrying protected HTTP(S) operations with additional GET parameter for the same operation.
        /// </summary>
        /// <param name="retryCount">Default: 0 (i.e. No retry)</param>
        public void setConnectionRetryCount(uint retryCount)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_CONNECTION_RETRY_COUNT, retryCount));
        }

        /// <summary>
        /// Sets amount of seconds to wait before retrying
        /// </summary>
        /// <param name="retryDelay">Default: 300 [0-600]</param>
        public void setConnectionRetryDelay(uint retryDelay)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_CONNECTION_RETRY_DELAY, retryDelay));
        }

        /// <summary>
        /// Sets the proxy settings to be used by the XSign API for HTTP connections.
        /// </summary>
        public static void SetProxySettings(ProxySettingsData proxySettingsData)
        {
            using (XSignString proxyAddress = new XSignString(proxySettingsData.ProxyAddress))
            using (XSignString username = new XSignString(proxySettingsData.Username))
            using (XSignString password = new XSignString(proxySettingsData.Password))
            using (XS_PROXY_EXCEPTIONS proxyExceptions = new XS_PROXY_EXCEPTIONS(proxySettingsData.ProxyExceptions))
            {
                XS_PROXY_SETTINGS_DATA proxySettingsStruct = new XS_PROXY_SETTINGS_DATA(proxyAddress,
                                                                                        proxySettingsData.ProxyPort,
                                                                                        proxySettingsData.BypassForLocal,
                                                                                        username,
                                                                                        password,
                                                                                        proxyExceptions);

                SetStructOption(XS_OPTION_ID.XSO_PROXY_SETTINGS, proxySettingsStruct);
            }
        }

        /// <summary>
        /// Sets the log file path and log level.
        /// </summary>
        public void SetLogFilePathAndLevel(string logFilePath, XS_DEBUG_LEVEL debugLevel, uint maxLogSize = 0)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The log path string is created without a using block. The pointer stays valid
            // through the SetStructOption call below.
            XSignString pLogFilePath = new XSignString(logFilePath);
            // The enum's numeric value goes to the engine as-is.
            uint debugLevelAsUInt32 = System.Convert.ToUInt32(debugLevel);
            XS_LOG_FILE_PATH_LEVEL valueStruct = new XS_LOG_FILE_PATH_LEVEL(pLogFilePath, debugLevelAsUInt32, maxLogSize);

            SetStructOption(XS_OPTION_ID.XSO_LOG_FILE_PATH_EX, valueStruct);
        }

        /// <summary>
        /// Sets the log callback function and callback level.
        /// </summary>
        /// <param name="debugCallback">Function-pointer to the handler function to be called with the debug messages.</param>
        /// <param name="debugLevel">The debug message severity level.</param>
        public void SetLogCallbackAndLevel(DebugMessageCallback debugCallback, XS_DEBUG_LEVEL debugLevel)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The delegate is kept in a field because only its raw function pointer goes to native
            // code. The field keeps it from being collected while the engine may still call it.
            mDebugMessageCallback = debugCallback;
            XS_DEBUG_CALLBACK_EX_DATA valueStruct = new XS_DEBUG_CALLBACK_EX_DATA(
                System.Convert.ToUInt32(debugLevel),
                Marshal.GetFunctionPointerForDelegate(mDebugMessageCallback));

            SetStructOption(XS_OPTION_ID.XSO_DEBUG_CALLBACK_EX, valueStruct);
        }

        /// <summary>
        /// Sets the given Archive settings.
        /// </summary>
        public void SetArchiveSettings(ArchiveSettingsData archiveSettingsData)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The archive URL string is handed to the engine by pointer and stays allocated at
            // least through the SetStructOption call. The auth certificate context is a raw
            // pointer supplied by the caller and passed through unchanged.
            XSignString pArchiveUrl = new XSignString(archiveSettingsData.ArchiveUrl);
            IntPtr pArchiveAuthCert = archiveSettingsData.ArchiveAuthCertContext;
            XS_ARCHIVE_SETTINGS_DATA valueStruct = new XS_ARCHIVE_SETTINGS_DATA(pArchiveUrl, pArchiveAuthCert);

            SetStructOption(XS_OPTION_ID.XSO_ARCHIVE_SETTINGS_DATA, valueStruct);
        }

        /// <summary>
        /// Sets the basic Auth credentials list.
        /// </summary>
        public void SetBasicAuthList(HostBasicAuthData[] data)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The native struct is a count plus a pointer to a contiguous array of per-host
            // entries, each of which points at three strings.
            XS_BASIC_AUTH_DATA_2 valueStruct = new XS_BASIC_AUTH_DATA_2();
            valueStruct.ulCount = (uint)data.Length;
            valueStruct.pHostData = IntPtr.Zero;

            // Every string is kept here until after the native call, because the entries written
            // into the unmanaged array only point at them. The capacity is three strings per host.
            List<XSignString> pins = new List<XSignString>(data.Length * 3);

            try
            {
                // Array size = entry size × host count. For example, 3 hosts with an entry size of
                // S bytes need 3S bytes. An empty array still goes through AllocHGlobal with size
                // 0 and sends ulCount 0.
                valueStruct.pHostData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_HOST_BASIC_AUTH_DATA)) * data.Length);
                // A 64-bit address is used for the running write position so the arithmetic is the
                // same in 32-bit and 64-bit processes.
                long current = valueStruct.pHostData.ToInt64();

                foreach (var h in data)
                {
                    var hostname = new XSignString(h.HostName);
                    pins.Add(hostname);
                    var username = new XSignString(h.UserName);
                    pins.Add(username);
                    var password = new XSignString(h.Password);
                    pins.Add(password);

                    // fDeleteOld is false because the freshly allocated memory holds no earlier
                    // structure to release.
                    Marshal.StructureToPtr(new XS_HOST_BASIC_AUTH_DATA(hostname, username, password), (IntPtr)current, false);
                    // Advances to the next slot. Entries are packed at exactly SizeOf intervals,
                    // which is the layout the count-plus-pointer form implies.
                    current += Marshal.SizeOf(typeof(XS_HOST_BASIC_AUTH_DATA));
                }

                SetStructOption(XS_OPTION_ID.XSO_BASIC_AUTH_LIST, valueStruct);
            }
            finally
            {
                // The host strings and the array are freed right after the call, on both success
                // and failure. The engine must have copied the credentials by then.
                pins.ForEach(pin => pin.Dispose());

                // The pointer can still be zero if AllocHGlobal itself threw, so only a real
                // allocation is freed.
                if (valueStruct.pHostData != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(valueStruct.pHostData);
                }
            }
        }

        /// <summary>
        ///Sets the given X509 certificate as API-wide default TimeStamp authority certificate.
        /// </summary>
        /// <param name="certificate"></param>
        public void SetTimeStampAuthCert(X509Certificate2 certificate)
        {
            // The certificate is stored before the platform dispatch, so the reference is kept
            // even if setting it in the engine throws.
            mDefaultCertsStore["Timestamp"] = certificate;

            // On Unix and macOS certificates are set through the key-reference path. Everywhere
            // else the certificate context Handle goes directly to a Windows-specific option.
            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                case PlatformID.MacOSX:
                    SetCertificateOnUnix(XS_OPTION_ID.XSO_CERT_AUTH_LIST, certificate, null, null);
                    break;
                default:
                    SetCertificateOnWin32(XS_OPTION_ID.XSO_WIN_DEFAULT_TS_AUTH_CERT_CONTEXT, certificate);
                    break;
            }
        }

        /// <summary>
        /// Sets the urls of preferred TimeStamp authorities.
        /// </summary>
        /// <param name="urls"></param>
        public void SetTimeStampURLs(IEnumerable<string> urls)
        {
            // The URLs are joined with single spaces, so a URL that contains a space would split
            // into two entries.
            SetStringList(XS_OPTION_ID.XSO_TIMESTAMP_URL_LIST, urls, ' ');
        }

        /// <summary>
        /// Sets the urls of preferred CRLs.
        /// </summary>
        /// <param name="urls"></param>
        public void SetCRLUrlList(IEnumerable<string> urls)
        {
            SetStringList(XS_OPTION_ID.XSO_CRL_URL_LIST, urls, ' ');
        }

        /// <summary>
        /// Sets the urls of preferred OCSP responders.
        /// </summary>
        /// <param name="urls"></param>
        public void SetOCSPUrlList(IEnumerable<string> urls)
        {
            SetStringList(XS_OPTION_ID.XSO_OCSP_URL_LIST, urls, ' ');
        }

        /// <summary>
        /// If the parameter set to <em>true</em> XSign uses CA provided (Authority Information Access) OCSP URLs in custom certificate validation.
        /// Note that if no or wrong certificate chain provided XSign should provide the OCSP answers for certificate revocation checking.
        /// </summary>
        /// <param name="useAIA"></param>
        public void SetUseAIAForOCSP(bool useAIA)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The engine takes booleans for this option as a single byte, 1 or 0. The status this
            // call returns is not checked.
            SetByteOption((uint)XS_OPTION_ID.XSO_USE_AIA_FOR_OCSP, System.Convert.ToByte(useAIA ? 1 : 0));
        }

        /// <summary>
        /// Sets the Windows handle of the calling application's main window.
        /// </summary>
        /// <param name="handle"></param>
        public void SetMainWindow(IntPtr handle)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetIntPtrOption((uint)XS_OPTION_ID.XSO_MAIN_WINDOW, handle));
        }

        /// <summary>
        /// Sets the working mode between normal and slient.
        /// </summary>
        /// <param name="mode"></param>
        public void SetWorkSilent(WorkMode mode)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The enum value is passed on as a number, and the engine decides what each value
            // means.
            ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_WORK_SILENT, (uint)mode));
        }

        public void SetAttributeCertAuthority(string attrCertURL, bool enabled, AttributeCertVersion acVersion = AttributeCertVersion.v1)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }
            // The string is created inside try so the finally block covers it. If the XSignString
            // constructor throws, the variable stays null, and the empty catch absorbs the
            // resulting exception from Dispose.
            XSignString attrCertURLAnsiStr = null;
            try
            {
                attrCertURLAnsiStr = new XSignString(attrCertURL);
                XS_ATTRIBUTE_AUTHORITY_DATA attrAuthData = new XS_ATTRIBUTE_AUTHORITY_DATA(attrCertURLAnsiStr, enabled, acVersion);
                SetStructOption(XS_OPTION_ID.XSO_ATTRIBUTE_AUTHORITY_LIST, attrAuthData);
            }
            finally
            {
                try
                {
                    attrCertURLAnsiStr.Dispose();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sets PDF signing data.
        /// </summary>
        public void SetPdfSigningData(PdfSigningData pdfSigningData)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The managed settings are converted to the native struct here. That struct's lifetime
            // ends with this method.
            XS_PDF_SIGNING_DATA pdfSigningDataStruct = new XS_PDF_SIGNING_DATA(pdfSigningData);

            SetStructOption(XS_OPTION_ID.XSO_PDF_SIGNING_DATA, pdfSigningDataStruct);
        }        

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DebugMessageCallback(IntPtr pMessage);
        private DebugMessageCallback mDebugMessageCallback;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate uint StatusMessageCallback(IntPtr pMessage);
        private StatusMessageCallback mStatusMessageCallback;

        // Encrypting password calback
        private EncryptingPasswordCallback mEncryptingPasswordCallback;

        /// <summary>
        /// Bridge for engine status messages. It returns 0 to let the operation continue and 9 when
        /// a handler throws ActionCancelledException. Any other exception is swallowed so that it
        /// never unwinds into native code, and the engine then sees 0, meaning continue.
        /// </summary>
        private uint OnStatusMessage(IntPtr pMessage)
        {
            try
            {
                // With no subscriber the message is not decoded at all, and 0 is returned.
                if (StatusMessage != null)
                {
                    StatusMessage(XSignString.GetString(pMessage));
                }

                return 0;
            }
            catch (ActionCancelledException)
            {
                return (uint)FunctionResults.XSR_ACTION_CANCELLED;
            }
            catch
            {
                return 0;
            }
        }

        public void SetEncryptingPasswordCallback(EncryptingPasswordCallback encryptingPasswordCallback)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The delegate is kept in a field so it is not collected while registered. Passing
            // null changes only the field: the engine is not told, so a callback registered
            // earlier stays in effect there.
            mEncryptingPasswordCallback = encryptingPasswordCallback;
            if (mEncryptingPasswordCallback != null)
            {
                ErrorCodeParser.ParseResult((long)SetEncryptingPasswordCallback((int)XS_OPTION_ID.XSO_ENCRYPTING_PASS_CALLBACK, mEncryptingPasswordCallback));
            }
        }

        public void SetRoleCertCallbacks(RoleCertCallback roleCertCallback, StoreRoleDescriptionFileCallback storeRoleCallback)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // Each callback is stored and registered only when it is non-null. A null argument
            // leaves whatever was registered earlier unchanged, and ResetRoleCertCallbacks is the
            // way to clear them.
            if (roleCertCallback != null)
            {
                mRCCallbackStore = roleCertCallback;
                ErrorCodeParser.ParseResult((long)SetRoleCertCallback((int)XS_OPTION_ID.XSO_ROLE_CERT_CALLBACK, roleCertCallback));
            }

            if (storeRoleCallback != null)
            {
                mSRDFCallbackStore = storeRoleCallback;
                ErrorCodeParser.ParseResult((long)SetStoreRoleDescriptionFileCallback((int)XS_OPTION_ID.XSO_ROLE_CERT_FILE_STORE_CALLBACK, storeRoleCallback));
            }
        }

        public void SetRoleCertCallbacksEx(RoleCertCallback roleCertCallback, StoreRoleDescriptionFileCallbackEx storeRoleCallbackEx, HandleRoleCertErrorCallback errorCallback, ClearCacheCallback clearCacheCallback)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            if (roleCertCallback != null)
            {
                mRCCallbackStore = roleCertCallback;
                ErrorCodeParser.ParseResult((long)SetRoleCertCallback((int)XS_OPTION_ID.XSO_ROLE_CERT_CALLBACK, roleCertCallback));
            }

            if (storeRoleCallbackEx != null)
            {
                mSRDFCallbackStoreEx = storeRoleCallbackEx;
                ErrorCodeParser.ParseResult((long)SetStoreRoleDescriptionFileCallbackEx((int)XS_OPTION_ID.XSO_ROLE_CERT_FILE_STORE_CALLBACK_EX, storeRoleCallbackEx));
            }

            if (errorCallback != null)
            {
                mCHRCECallbackStore = errorCallback;
                ErrorCodeParser.ParseResult((long)SetHandleRoleCertErrorCallback((int)XS_OPTION_ID.XSO_ROLE_CERT_HANDLE_ERROR_CALLBACK, errorCallback));
            }

            if (clearCacheCallback != null)
            {
                mCCCallbackStore = clearCacheCallback;
                ErrorCodeParser.ParseResult((long)SetHandleRoleCertClearCacheCallback((int)XS_OPTION_ID.XSO_ROLE_CERT_CLEAR_CACHE_CALLBACK, clearCacheCallback));
            }
        }

        public void ResetRoleCertCallbacks()
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The engine registrations are cleared first and the static references afterwards. The
            // delegates stay reachable until the engine no longer holds their pointers. If a
            // clearing call throws, the remaining registrations and references are left as they
            // were.
            ErrorCodeParser.ParseResult((long)SetRoleCertCallback((int)XS_OPTION_ID.XSO_ROLE_CERT_CALLBACK, null));
            ErrorCodeParser.ParseResult((long)SetStoreRoleDescriptionFileCallback((int)XS_OPTION_ID.XSO_ROLE_CERT_FILE_STORE_CALLBACK, null));
            // The extended store option is cleared through the non-extended delegate signature.
            // This works because a null delegate marshals to a null pointer either way.
            ErrorCodeParser.ParseResult((long)SetStoreRoleDescriptionFileCallback((int)XS_OPTION_ID.XSO_ROLE_CERT_FILE_STORE_CALLBACK_EX, null));
            ErrorCodeParser.ParseResult((long)SetHandleRoleCertErrorCallback((int)XS_OPTION_ID.XSO_ROLE_CERT_HANDLE_ERROR_CALLBACK, null));
            ErrorCodeParser.ParseResult((long)SetHandleRoleCertClearCacheCallback((int)XS_OPTION_ID.XSO_ROLE_CERT_CLEAR_CACHE_CALLBACK, null));

            mRCCallbackStore = null;
            mSRDFCallbackStore = null;
            mSRDFCallbackStoreEx = null;
            mCHRCECallbackStore = null;
            mCCCallbackStore = null;
        }

        /// <summary>
        /// Creates a new dossier object of the valid CAdES type.
        /// </summary>
        /// <returns>The created ES3Dossier object.</returns>
        public ES3Dossier NewDossier()
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // true selects the CAdES-style dossier that ES3Dossier wraps. SignFiles passes false
            // for its foreign dossier.
            XS_NEW_DOSSIER_DATA newDossierDataStruct = new XS_NEW_DOSSIER_DATA(true);
            UInt32 xsDossierHandle;
            // The returned handle belongs to the new ES3Dossier. If the call fails, ParseResult
            // throws and no wrapper is created.
            ErrorCodeParser.ParseResult((long)XS_NewDossier(ref newDossierDataStruct, out xsDossierHandle));

            return new ES3Dossier(xsDossierHandle, this);
        }

        /// <summary>
        /// Gets timestamp URLs from registration file.
        /// </summary>
        /// <returns>EnabledTSAURLs object which contains the information read from the registration file.</returns>
        public EnabledTimestampUrls GetEnabledTimestampUrls()
        {
            if (this.mDisposed)
            {
                throw new System.ObjectDisposedException("XSignSession");
            }

            IntPtr enabledTSAURLsAsPointer = IntPtr.Zero;
            // The engine returns a pointer to its own struct, which is copied into managed memory
            // here. This code does not free the native block.
            ErrorCodeParser.ParseResult((long)XS_GetEnabledTSAURLs(ref enabledTSAURLsAsPointer));
            XS_ENABLED_TS_URLS_DATA xsEnabledTSAURLsDataStruct = (XS_ENABLED_TS_URLS_DATA)Marshal.PtrToStructure(enabledTSAURLsAsPointer, typeof(XS_ENABLED_TS_URLS_DATA));

            return new EnabledTimestampUrls(xsEnabledTSAURLsDataStruct.Enabled, xsEnabledTSAURLsDataStruct.AnyUrl, xsEnabledTSAURLsDataStruct.EnabledTsUrls);
        }

        /// <summary>
        /// passAllXMLs is false for CAdES dossiers and true for foreign (XML) dossiers. The
        /// resulting handle comes back through dossierHandle.
        /// </summary>
        private void OpenDossier(string dossierPath, bool passAllXMLs, ref UInt32 dossierHandle)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XSignString dossierPathToString = new XSignString(dossierPath))
            {
                XS_OPEN_DOSSIER_DATA xsOpenDossierDataStruct = new XS_OPEN_DOSSIER_DATA(dossierPathToString, passAllXMLs);
                ErrorCodeParser.ParseResult((long)XS_OpenDossier(ref xsOpenDossierDataStruct, out dossierHandle));
            }
        }

        private void OpenDossier(byte[] dossierData, bool passAllXMLs, ref UInt32 dossierHandle)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The buffer and its pointer struct stay alive through XS_OpenDossier, because the
            // open-data struct only points at them.
            using (XS_BUFFER buffer = new XS_BUFFER(dossierData))
            using (XSignStruct<XS_BUFFER> bufferPointer = new XSignStruct<XS_BUFFER>(buffer))
            {
                XS_OPEN_DOSSIER_DATA xsOpenDossierDataStruct = new XS_OPEN_DOSSIER_DATA(bufferPointer, passAllXMLs);
                ErrorCodeParser.ParseResult((long)XS_OpenDossier(ref xsOpenDossierDataStruct, out dossierHandle));
            }
        }

        /// <summary>
        /// Opens a CAdES dossier of the valid type.
        /// </summary>
        /// <param name="dossierPath">Path to the dossier that should be opened.</param>
        /// <returns>ES3Dossier object based on the opened dossier.</returns>
        public ES3Dossier OpenDossier(string dossierPath)
        {
            UInt32 xsDossierHandle = 0;
            OpenDossier(dossierPath, false, ref xsDossierHandle);

            return new ES3Dossier(xsDossierHandle, this);
        }

        /// <summary>
        /// Reopens and validates a CAdES dossier of the valid type.
        /// </summary>
        /// <param name="dossierData">Buffer containing the signature to be opened.</param>
        /// <returns>ES3Dossier object consisting the dossier.</returns>
        public ES3Dossier OpenDossier(byte[] dossierData)
        {
            UInt32 xsDossierHandle = 0;
            OpenDossier(dossierData, false, ref xsDossierHandle);

            return new ES3Dossier(xsDossierHandle, this);
        }

        /// <summary>
        /// Opens an XML dossier.
        /// </summary>
        /// <param name="dossierPath">Path to the dossier that should be opened.</param>
        /// <returns>Object of the clas IForeignDossier consisting the dossier.</returns>
        public ForeignDossier OpenForeignDossier(string dossierPath)
        {
            UInt32 xsDossierHandle = 0;
            OpenDossier(dossierPath, true, ref xsDossierHandle);

            // The dossier's base URI is built from the absolute path, so a relative path is
            // resolved against the current directory at the time of the call. The byte-array
            // overload sets no base URI.
            string fullDossierPath = Path.GetFullPath(dossierPath);
            XSInformationUtils.XS_SetStringInformation(xsDossierHandle, XS_INFORMATION.XSI_BASE_URI, StringUtils.GetBaseURIFromPath(fullDossierPath));

            return new ForeignDossier(xsDossierHandle, this);
        }

        /// <summary>
        /// Reopens and validates an XML XAdES dossier.
        /// </summary>
        /// <param name="dossierData">Buffer containing the signature to be opened.</param>
        /// <returns>Object of the class IForeignDossier consisting the dossier.</returns>
        public ForeignDossier OpenForeignDossier(byte[] dossierData)
        {
            UInt32 xsDossierHandle = 0;
            OpenDossier(dossierData, true, ref xsDossierHandle);

            return new ForeignDossier(xsDossierHandle, this);
        }

        /// <summary>
        /// Opens an XML or CAdES acknowledgment.
        /// </summary>
        /// <param name="path">Path to the file containing the acknowledgment.</param>
        /// <returns>Object of the class Acknowledgement.</returns>
        public Acknowledgement OpenAcknowledgement(string path)
        {
            // The CAdES form is tried first. Only a NotADossierException falls back to opening the
            // file as a foreign (XML) dossier. Other failures propagate, and the file is read
            // twice in the fallback case.
            try
            {
                return new Acknowledgement(this.OpenDossier(path));
            }
            catch (NotADossierException)
            {
                return new Acknowledgement(this.OpenForeignDossier(path));
            }
        }

        /// <summary>
        /// Creates an acknowledgment from the given CAdES and XML dossier.
        /// </summary>
        /// <param name="dossierPath">Path to the dossier that should be opened.</param>
        /// <param name="acknowledgementVersion">SDK-wide acknowledgment version.</param>
        /// <returns>Object of the class Acknowledgement.</returns>
        public Acknowledgement CreateAcknowledgement(string dossierPath, AcknowledgementVersion acknowledgementVersion)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // This also changes the acknowledgement version for the whole session, not just for
            // this call.
            this.SetAcknowledgementVersion(acknowledgementVersion);

            using (XSignString dossierPathPointer = new XSignString(dossierPath))
            {
                XS_CREATE_ACKNOWLEDGEMENT_DATA createAcknowledgementDataStruct = new XS_CREATE_ACKNOWLEDGEMENT_DATA(dossierPathPointer);
                uint errorCode;
                uint ackHandle;
                errorCode = XS_CreateAcknowledgement(ref createAcknowledgementDataStruct, out ackHandle);

                // Only a nonzero status is handed to ParseResult. On zero, ackHandle is treated as
                // valid.
                if (errorCode != 0)
                {
                    ErrorCodeParser.ParseResult(errorCode);
                }

                // Version 1 acknowledgements are wrapped as CAdES dossiers, and every other
                // version as foreign (XML) dossiers.
                if (acknowledgementVersion == AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_1)
                {
                    return new Acknowledgement(new ES3Dossier(ackHandle, this));
                }
                else
                {
                    return new Acknowledgement(new ForeignDossier(ackHandle, this));
                }
            }
        }

        /// <summary>
        /// Sets CURL debug level.
        /// </summary>
        /// <param name="curl">true for turning on, false for turning off.</param>
        public void SetCURLDebug(bool curl)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            SetByteOption((uint)XS_OPTION_ID.XSO_ENABLE_CURL_DEBUG, System.Convert.ToByte(curl ? 1 : 0));
        }

        /// <summary>
        /// Sets PSD2 checking.
        /// </summary>
        /// <param name="listInformation">false for not validate PSD2 values, true to validate PSD2 values.</param>
        public void SetListPSD2Information(bool listInformation)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            SetByteOption((uint)XS_OPTION_ID.XSO_LIST_PSD2_INFORMATION, System.Convert.ToByte(listInformation ? 1 : 0));
        }
        /// <summary>
        /// Creates new namespace-ed elements
        /// </summary>
        /// <param name="customNamespace">namespace URI, for expamle: http://namespace.example/es</param>
        /// <param name="customSchemaLocation">schema location URI, for expamle: http://namespace.example/es/Schema/schema.xsd</param>
        public void SetCustomNamespace(string customNamespace, string customSchemaLocation)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // Both strings are created before try. If the second constructor throws, the first is
            // not disposed.
            XSignString customNamespaceString = new XSignString(customNamespace);
            XSignString customSchemaLocationString = new XSignString(customSchemaLocation);

            try
            {
                XS_CUSTOM_NAMESPACE_DATA namespaceStruct = new XS_CUSTOM_NAMESPACE_DATA(customNamespaceString, customSchemaLocationString);
                SetStructOption(XS_OPTION_ID.XSO_CUSTOM_NAMESPACE, namespaceStruct);
            }
            finally
            {
                customNamespaceString.Dispose();
                customSchemaLocationString.Dispose();
            }
        }

        /// <summary>
        /// If the parameter is <code>true</code> XSign uses Windows Certificate Store otherwise not.
        /// </summary>
        /// <param name="useIt">if <code>true</code> XSign checks Windows Certificate Store first.</param>
        public void SetUseWindowsCertStore(bool useIt)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetByteOption((uint)XS_OPTION_ID.XSO_WIN_USE_CERT_STORE, (byte)(useIt ? 1 : 0)));
        }

        /// <summary>
        /// If the parameter is used is a list of valid paths to directories.
        /// </summary>
        /// <param name="dirPaths">List of valid paths of directories</param>
        public void SetTrustedCertDirs(IEnumerable<string> dirPaths)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // Every directory is checked before anything is sent, so one missing entry rejects the
            // whole list and leaves the engine's setting unchanged. The sequence is enumerated
            // twice, here and in SetStringList, so a one-shot enumerable would send an empty list.
            foreach (string dirPath in dirPaths)
            {
                if (!Directory.Exists(dirPath))
                {
                    throw new IOException(string.Format("Directory does not exists: {0}", dirPath));
                }
            }

            // Directory lists use ';' rather than the space used for URL lists, so paths may
            // contain spaces but not ';'.
            this.SetStringList(XS_OPTION_ID.XSO_TRUSTED_CERT_DIR, dirPaths, ';');
        }

        /// <summary>
        /// If the parameter is used is a list of valid paths to directories.
        /// </summary>
        /// <param name="dirPaths">List of valid paths of directories</param>
        public void SetIntermediateCertDirs(IEnumerable<string> dirPaths)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            foreach (string dirPath in dirPaths)
            {
                if (!Directory.Exists(dirPath))
                {
                    throw new IOException(string.Format("Directory does not exists: {0}", dirPath));
                }
            }

            this.SetStringList(XS_OPTION_ID.XSO_INTERMEDIATE_CERT_DIR, dirPaths, ';');
        }

        /// <summary>
        /// If the parameter is true the dates contained in the certificate are checked during certificate validation using trusted certificates.
        /// </summary>
        /// <param name="check">A boolean value for switching the feature in the SDK.</param>
        public void SetCheckTrustedCertValidity(bool check)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetByteOption((uint)XS_OPTION_ID.XSO_CHECK_TRUSTED_CERT_VALIDITY, (byte)(check ? 1 : 0)));
        }

        /// <summary>
        /// If the parameter true during the signing process the signer certificate will be validated by the end of the signing process.
        /// If the parameter is false the certificate will not be validated and the beginning of the validation process will and can be only the creation of time-stamp for an AdES-T signed dossier 
        /// </summary>
        /// <param name="validateSrvCert">A boolean value for setting the custom certificate validation in the SDK.</param>
        public void SetSrvCertValidation(bool validateSrvCert)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetByteOption((uint)XS_OPTION_ID.XSO_SRVCERT_VALIDATION, (byte)(validateSrvCert ? 1 : 0)));
        }

        /// <summary>
        /// The set method is the complete interface for setting a XSignSession signing certificate. This method handles in the one place all the certificate creation options
        /// which are available in the XSign SDK API. The setting method is supporting Microsoft Windows, Mac OsX and Linux x86 64bit operating systems.
        /// </summary>
        /// <param name="certificate">A certificate object.</param>
        /// <param name="password">Password of the certificate (if applicable).</param>
        /// <param name="pkcs11LibPath">Path to the PKCS#11 library (if applicable).</param>
        public void SetSigningCertificate(X509Certificate2 certificate, SecureString password, string pkcs11LibPath)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            mDefaultCertsStore["Signing"] = certificate;

            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                case PlatformID.MacOSX:
                    SetCertificateOnUnix(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, certificate, password, pkcs11LibPath);
                    break;
                default:
                    // On Windows, the certificate context handle is used as is when the
                    // certificate is null, or when it has a private key and neither a password nor
                    // a PKCS#11 library is given. A certificate without a private key is sent as
                    // its raw DER bytes. Everything else goes through the key-reference path
                    // below.
                    if ((null == certificate) || (certificate.HasPrivateKey && null == password && String.IsNullOrEmpty(pkcs11LibPath)))
                    {
                        SetCertificateOnWin32(XS_OPTION_ID.XSO_WIN_DEFAULT_SIGNING_CERT_CONTEXT, certificate);
                    }
                    else if (!certificate.HasPrivateKey)
                    {
                        SetSigningCertificateFromBuffer(certificate.RawData);
                    }
                    else
                    {
                        // PKCS#11 or PFX case.
                        KeyType keyTypeToSet = KeyType.XS_KEYFORM_PKCS11;
                        // With no PKCS#11 library path the key is treated as PFX. In both cases it
                        // is located by the certificate's SHA-1 thumbprint.
                        if (string.IsNullOrEmpty(pkcs11LibPath))
                        {
                            keyTypeToSet = KeyType.XS_KEYFORM_PFX;
                        }

                        // The same password is passed as both the user PIN and the
                        // context-specific PIN, so a token that asks for either one receives it.
                        SetKeyV2(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, pkcs11LibPath, keyTypeToSet,
                                 KeyRefType.CertificateSHA1Fingerprint, certificate.Thumbprint,
                                 null, password, password, null, AuthServiceType.NONE, false);
                    }
                    break;
            }
        }

        public void SetRecipientCertList(List<X509Certificate2> recipientCertList)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            XS_RECIPIENT_CERT_LIST recipientCertListStruct = new XS_RECIPIENT_CERT_LIST();
            recipientCertListStruct.structSize = (UInt32)Marshal.SizeOf(typeof(XS_RECIPIENT_CERT_LIST));
            // The struct carries its own size so the engine can check the layout it receives.
            recipientCertListStruct.ulCount = (UInt32)recipientCertList.Count;
            recipientCertListStruct.pCertList = IntPtr.Zero;
            IntPtr[] unixContexts = new IntPtr[0];

            try
            {
                // The array holds one native pointer per certificate, for example 3 certificates ×
                // 8 bytes = 24 bytes in a 64-bit process.
                recipientCertListStruct.pCertList = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)) * recipientCertList.Count);

                IntPtr[] certHandles = new IntPtr[recipientCertList.Count];
                bool unix = Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX;
                for (int i = 0; i < recipientCertList.Count; i++)
                {
                    // Only the context handles are copied. The X509Certificate2 objects in the
                    // caller's list must stay alive while the engine may use them. On Unix a
                    // handle is no CERT_CONTEXT: one is made of the certificate's DER.
                    certHandles[i] = unix ? NewCertContext(recipientCertList[i].RawData) : recipientCertList[i].Handle;
                }
                if (unix)
                {
                    unixContexts = certHandles;
                }

                Marshal.Copy(certHandles, 0, recipientCertListStruct.pCertList, certHandles.Length);

                SetStructOption(XS_OPTION_ID.XSO_RECIPIENT_CERTIFICATE_LIST, recipientCertListStruct);
            }
            finally
            {
                // Freed after the call whether or not it succeeded. The engine must have copied
                // the handle array by then.
                if (recipientCertListStruct.pCertList != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(recipientCertListStruct.pCertList);
                }
                foreach (IntPtr context in unixContexts)
                {
                    Marshal.FreeHGlobal(context);
                }
            }
        }

        /// <summary>
        /// A CERT_CONTEXT (encoding type, pbCertEncoded, cbCertEncoded, pCertInfo, hCertStore)
        /// with the DER after it, in one block.
        /// </summary>
        private static IntPtr NewCertContext(byte[] der)
        {
            int size = 8 + 4 * IntPtr.Size;
            IntPtr context = Marshal.AllocHGlobal(size + der.Length);
            Marshal.Copy(new byte[size], 0, context, size);
            Marshal.WriteInt32(context, 0, 1);
            Marshal.WriteIntPtr(context, IntPtr.Size, context + size);
            Marshal.WriteInt32(context, 2 * IntPtr.Size, der.Length);
            Marshal.Copy(der, 0, context + size, der.Length);
            return context;
        }

        /// <summary>
        /// The set method is the complete interface for setting a XSignSession encryption certificate. This method handles in the one place all the certificate creation options
        /// which are available in the XSign SDK API.
        /// </summary>
        /// <param name="certificate">A certificate object.</param>
        public void SetPublicEncryptorCertificate(X509Certificate2 certificate)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            mDefaultCertsStore["PublicEnc"] = certificate;

            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                case PlatformID.MacOSX:
                    SetCertificateOnUnix(XS_OPTION_ID.XSO_ENCRYPTING_CERTIFICATE, certificate, null, null);
                    break;
                default:
                    SetCertificateOnWin32(XS_OPTION_ID.XSO_WIN_DEFAULT_DECRYPTING_CERT_CONTEXT, certificate);
                    break;
            }
        }

        public void SetEncryptorPfx(string pathToPfx, SecureString pfxPassword)
        {
            if (this.mDisposed)
            {
                throw new System.ObjectDisposedException("XSignSession");
            }

            using (XSignString pathToPfxPointer = new XSignString(pathToPfx))
            using (XSignSecureString pfxPasswordPointer = new XSignSecureString(pfxPassword))
            using (XS_CERTIFICATE_DATA certData = new XS_CERTIFICATE_DATA(pathToPfxPointer, pfxPasswordPointer))
            {
                SetStructOption(XS_OPTION_ID.XSO_ENCRYPTING_CERTIFICATE, certData);
            }
        }

        /// <summary>
        /// Sets the siging requirement level.
        /// </summary>
        /// <param name="level">One of the required types of the enum SigRequirementsLevel.</param>
        public void SetSigRequirementsLevel(SigRequirementsLevel level)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_SIG_REQUIREMENTS_LEVEL, (uint)level));
        }

        public ParseCertificateResult parseCertificate(byte[] certEncoded)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XS_BUFFER buffer = new XS_BUFFER(certEncoded))
            using (XSignStruct<XS_BUFFER> bufferPointer = new XSignStruct<XS_BUFFER>(buffer))
            {
                var input = new XS_PARSE_CERTIFICATE_INPUT_DATA(bufferPointer);
                var output = new XS_PARSE_CERTIFICATE_OUTPUT_DATA();
                ErrorCodeParser.ParseResult((long)XS_ParseCertificate(input, output));

                return new ParseCertificateResult(output);
            }
        }

        public void validateCertificate(byte[] certEncoded)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XS_BUFFER buffer = new XS_BUFFER(certEncoded))
            using (XSignStruct<XS_BUFFER> bufferPointer = new XSignStruct<XS_BUFFER>(buffer))
            {
                ErrorCodeParser.ParseResult((long)XS_ValidateCertificate(new XS_VALIDATE_CERTIFICATE_DATA(bufferPointer)));
            }
        }

        private void SetCertificateOnWin32(XS_OPTION_ID option, X509Certificate2 certificate)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }
            // A null certificate is sent as a null pointer, which the Windows setters above use to
            // clear the option.
            if (null == certificate)
            {
                ErrorCodeParser.ParseResult((long)SetIntPtrOption((uint)option, IntPtr.Zero));
            }
            else
            {
                ErrorCodeParser.ParseResult((long)SetIntPtrOption((uint)option, certificate.Handle));
            }
        }

        private void SetCertificateOnUnix(XS_OPTION_ID option, X509Certificate2 certificate, SecureString password, string pkcs11LibPath)
        {
            // No certificate (no default chosen) leaves the option unset: there is no key to refer to.
            if (certificate == null)
            {
                return;
            }
            // Determine key ref type.
            KeyType keyTypeToSet = KeyType.XS_KEYFORM_PKCS11;
            // The key form is chosen as on Windows: PKCS#11 when a library path is given,
            // otherwise PFX. The key is located by the certificate's SHA-1 thumbprint, so
            // certificate must not be null here.
            if (string.IsNullOrEmpty(pkcs11LibPath))
            {
                keyTypeToSet = KeyType.XS_KEYFORM_PFX;
            }

            SetKeyV2(option, pkcs11LibPath, keyTypeToSet,
                     KeyRefType.CertificateSHA1Fingerprint, certificate.Thumbprint,
                     null, password, null, null, AuthServiceType.NONE, false);
        }

        private void SetCertificateFile(XS_OPTION_ID option, string filePath)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XSignString certFilePath = new XSignString(filePath))
            using (XS_CERTIFICATE_DATA certData = new XS_CERTIFICATE_DATA(certFilePath))
            {
                SetStructOption(option, certData);
            }
        }
        public void SetSigningCertificateFromBuffer(byte[] certificateData)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XS_BUFFER certBuffer = new XS_BUFFER(certificateData))
            using (XSignStruct<XS_BUFFER> certBufferPointer = new XSignStruct<XS_BUFFER>(certBuffer))
            using (XS_CERTIFICATE_DATA certData = new XS_CERTIFICATE_DATA(certBufferPointer))
            {
                SetStructOption(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, certData);
            }
        }

        public void SetSigningCertificateFromBuffer(byte[] certificateData, SecureString password)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // passwordPointer starts as null so the finally block can run even if the
            // secure-string conversion throws. The empty catch absorbs the resulting exception
            // from Dispose.
            XSignSecureString passwordPointer = null;

            try
            {
                passwordPointer = new XSignSecureString(password);

                using (XS_BUFFER certBuffer = new XS_BUFFER(certificateData))
                using (XSignStruct<XS_BUFFER> certBufferPointer = new XSignStruct<XS_BUFFER>(certBuffer))
                using (XS_CERTIFICATE_DATA certData = new XS_CERTIFICATE_DATA(certBufferPointer, passwordPointer))
                {
                    SetStructOption(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, certData);
                }
            }
            finally
            {
                try
                {
                    passwordPointer.Dispose();
                }
                catch
                {
                }
            }
        }

        public void SetSigningCertificateFile(string filePath)
        {
            SetCertificateFile(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, filePath);
        }

        public void SetSigningCertificateFile(string filePath, SecureString password)
        {
            SetCertificateFile(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, filePath, password);
        }

        private void SetCertificateFile(XS_OPTION_ID option, string filePath, SecureString password)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // Both start as null so the finally block can run when either constructor throws. Each
            // Dispose has its own try so a failure in the first does not skip the second.
            XSignString pFilePath = null;
            XSignSecureString passwordAnsiStr = null;

            try
            {
                pFilePath = new XSignString(filePath);
                passwordAnsiStr = new XSignSecureString(password);

                using (XS_CERTIFICATE_DATA certData = new XS_CERTIFICATE_DATA(pFilePath, passwordAnsiStr))
                {
                    SetStructOption(option, certData);
                }
            }
            finally
            {
                try
                {
                    pFilePath.Dispose();
                }
                catch
                {
                }
                try
                {
                    passwordAnsiStr.Dispose();
                }
                catch
                {
                }
            }
        }

        public void SetSigningCertificateFile(string keyPath, SecureString keyPassword, string certPath)
        {
            SetCertificateFile(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, keyPath, keyPassword, certPath);
        }

        private void SetCertificateFile(XS_OPTION_ID option, string keyPath, SecureString keyPassword, string certPath)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XSignString keyPathString = new XSignString(keyPath))
            using (XSignSecureString keyPasswordString = new XSignSecureString(keyPassword))
            using (XSignString certPathString = new XSignString(certPath))
            using (XS_CERTIFICATE_DATA certData = new XS_CERTIFICATE_DATA(keyPathString, keyPasswordString, certPathString))
            {
                SetStructOption(option, certData);
            }
        }

        public void SetRemoteSigningCertificate(string signerUrl, SecureString signerPIN)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XSignString url = new XSignString(signerUrl))
            using (XSignSecureString pin = new XSignSecureString(signerPIN))
            using (XS_CERTIFICATE_DATA remoteCertData = new XS_CERTIFICATE_DATA(url.Pointer, pin.Pointer))
            {
                SetStructOption(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, remoteCertData);
            }
        }

        private void SetKeyV2(XS_OPTION_ID option,
                              string pkcs11ModulePath,
                              KeyType keyType,
                              KeyRefType keyRefType,
                              string keyRefValue,
                              SecureString keyPassword,
                              SecureString userPIN,
                              SecureString contextSpecificPIN,
                              string certRef,
                              AuthServiceType serviceType, bool loginRequiredForPublicObjects)
        {
            using (XSignString pkcs11ModulePathStr = new XSignString(pkcs11ModulePath))
            using (XSignString keyRefValueStr = new XSignString(keyRefValue))
            {
                XSignSecureString keyPasswordStr = null;
                XSignSecureString userPinStr = null;
                XSignSecureString contextSpecificPinStr = null;
                XSignString certRefStr = null;
                try
                {
                    // Optional secrets and the certificate reference are converted only when they
                    // are provided. A null argument reaches the engine as a null field.
                    if (keyPassword != null)
                    {
                        keyPasswordStr = new XSignSecureString(keyPassword);
                    }
                    if (userPIN != null)
                    {
                        userPinStr = new XSignSecureString(userPIN);
                    }
                    if (contextSpecificPIN != null)
                    {
                        contextSpecificPinStr = new XSignSecureString(contextSpecificPIN);
                    }
                    if (certRef != null)
                    {
                        certRefStr = new XSignString(certRef);
                    }
                    using (XS_CERTIFICATE_DATA certData = new XS_CERTIFICATE_DATA(pkcs11ModulePathStr, keyType, keyRefType, keyRefValueStr, keyPasswordStr, userPinStr, contextSpecificPinStr, certRefStr, serviceType, loginRequiredForPublicObjects))
                    {
                        SetStructOption(option, certData);
                    }
                }
                finally
                {
                    // Each disposal is guarded separately, so one failure still lets the other
                    // secret copies be released.
                    if (keyPasswordStr != null) try { keyPasswordStr.Dispose(); } catch { }
                    if (contextSpecificPinStr != null) try { contextSpecificPinStr.Dispose(); } catch { }
                    if (userPinStr != null) try { userPinStr.Dispose(); } catch { }
                    if (certRefStr != null) try { certRefStr.Dispose(); } catch { }
                }
            }
        }

        /// <summary>
        /// SignatureData parameter of SignFile, SignFiles, SignFileWithAllData, SignFilesWithAllData
        /// functions contains an EncryptingPasswordData element, which contains a SecureString type Password element.
        /// This function is to set this password which is to used during signature generation.
        /// </summary>
        /// <param name="password">Pin code of the encrypting key as a SecureString.</param>
        public void SetEncryptingPassword(SecureString password, SecureString key, string encryptingAlgo)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            XSignSecureString passwordStr = null;
            XSignSecureString keyPasswordStr = null;
            XSignString encryptingAlgorithmStr = null;
            try
            {
                passwordStr = new XSignSecureString(password);
                keyPasswordStr = new XSignSecureString(key);
                encryptingAlgorithmStr = new XSignString(encryptingAlgo);
                XS_ENCRYPTING_PASSWORD_DATA encryptingPasswordDataStruct = new XS_ENCRYPTING_PASSWORD_DATA(passwordStr, keyPasswordStr, encryptingAlgorithmStr);
                SetStructOption(XS_OPTION_ID.XSO_ENCRYPTING_PASSWORD, encryptingPasswordDataStruct);
            }
            finally
            {
                // Each unmanaged secret copy is released in its own guarded block. This covers the
                // cases where a constructor threw and left the variable null.
                try
                {
                    passwordStr.Dispose();
                }
                catch
                {
                }
                try
                {
                    keyPasswordStr.Dispose();
                }
                catch
                {
                }
                try
                {
                    encryptingAlgorithmStr.Dispose();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sets the signing private key with PKCS#11 v2.
        /// </summary>
        /// <param name="pkcs11ModulePath">The PKCS#11 module path.</param>
        /// <param name="keyRefType">Public key type.</param>
        /// <param name="keyRefValue">Public key value.</param>
        /// <param name="userPIN">PIN code of the PKCS#11 user.</param>
        /// <param name="contextSpecificPIN">PIN code of the PKCS#11 context specific.</param>
        public void SetPrivateSignerKeyPKCS11v2(string pkcs11ModulePath, KeyRefType keyRefType, string keyRefValue, SecureString userPIN, SecureString contextSpecificPIN)
        {
            SetKeyV2(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, pkcs11ModulePath, KeyType.XS_KEYFORM_PKCS11,
                     keyRefType, keyRefValue, null, userPIN, contextSpecificPIN, null, AuthServiceType.NONE, false);
        }

        public void SetPrivateSignerKeyPKCS11v2(string pkcs11ModulePath, KeyRefType keyRefType, string keyRefValue, SecureString userPIN, SecureString contextSpecificPIN, string certRef)
        {
            SetKeyV2(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, pkcs11ModulePath, KeyType.XS_KEYFORM_PKCS11,
                     keyRefType, keyRefValue, null, userPIN, contextSpecificPIN, certRef, AuthServiceType.NONE, false);
        }

        public void SetPrivateSignerKeyPKCS11v2(string pkcs11ModulePath, KeyRefType keyRefType, string keyRefValue, SecureString userPIN, SecureString contextSpecificPIN, string certRef, bool loginRequiredForPublicObjects)
        {
            SetKeyV2(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, pkcs11ModulePath, KeyType.XS_KEYFORM_PKCS11,
                     keyRefType, keyRefValue, null, userPIN, contextSpecificPIN, certRef, AuthServiceType.NONE, loginRequiredForPublicObjects);
        }

        /// <summary>
        /// Sets the encrypting private key with PKCS#11 v2.
        /// </summary>
        /// <param name="pkcs11ModulePath">The PKCS#11 module path.</param>
        /// <param name="keyRefType">Public key type.</param>
        /// <param name="keyRefValue">Public key value.</param>
        /// <param name="userPIN">PIN code of the PKCS#11 user.</param>
        /// <param name="contextSpecificPIN">PIN code of the PKCS#11 context specific.</param>
        public void SetPrivateEncryptorKeyPKCS11v2(string pkcs11ModulePath, KeyRefType keyRefType, string keyRefValue, SecureString userPIN, SecureString contextSpecificPIN)
        {
            SetKeyV2(XS_OPTION_ID.XSO_ENCRYPTING_CERTIFICATE, pkcs11ModulePath, KeyType.XS_KEYFORM_PKCS11,
                     keyRefType, keyRefValue, null, userPIN, contextSpecificPIN, null, AuthServiceType.NONE, false);
        }

        public void SetPrivateEncryptorKeyPKCS11v2(string pkcs11ModulePath, KeyRefType keyRefType, string keyRefValue, SecureString userPIN, SecureString contextSpecificPIN, bool loginRequiredForPublicObjects)
        {
            SetKeyV2(XS_OPTION_ID.XSO_ENCRYPTING_CERTIFICATE, pkcs11ModulePath, KeyType.XS_KEYFORM_PKCS11,
                     keyRefType, keyRefValue, null, userPIN, contextSpecificPIN, null, AuthServiceType.NONE, loginRequiredForPublicObjects);
        }

        /// <summary>
        /// Sets the authentication private key with PKCS#11 v2.
        /// </summary>
        /// <param name="pkcs11ModulePath">The PKCS#11 module path.</param>
        /// <param name="keyRefType">Public key type.</param>
        /// <param name="keyRefValue">Public key value.</param>
        /// <param name="userPIN">PIN code of the PKCS#11 user.</param>
        /// <param name="contextSpecificPIN">PIN code of the PKCS#11 context specific.</param>
        /// <param name="serviceType">The concrete authentication service you want to use.</param>
        public void SetPrivateAuthenticationKeyPKCS11v2(string pkcs11ModulePath, KeyRefType keyRefType, string keyRefValue, SecureString userPIN, SecureString contextSpecificPIN, AuthServiceType serviceType)
        {
            SetKeyV2(XS_OPTION_ID.XSO_AUTHENTICATION_CERTIFICATE, pkcs11ModulePath, KeyType.XS_KEYFORM_PKCS11,
                     keyRefType, keyRefValue, null, userPIN, contextSpecificPIN, null, serviceType, false);
        }

        public void SetPrivateAuthenticationKeyPKCS11v2(string pkcs11ModulePath, KeyRefType keyRefType, string keyRefValue, SecureString userPIN, SecureString contextSpecificPIN, AuthServiceType serviceType, bool loginRequiredForPublicObjects)
        {
            SetKeyV2(XS_OPTION_ID.XSO_AUTHENTICATION_CERTIFICATE, pkcs11ModulePath, KeyType.XS_KEYFORM_PKCS11,
                     keyRefType, keyRefValue, null, userPIN, contextSpecificPIN, null, serviceType, loginRequiredForPublicObjects);
        }

        /// <summary>
        /// Sets the output encoding for SDK error messages.
        /// </summary>
        /// <param name="encoding"></param>
        public void SetOutputEncoding(OutputEncoding encoding)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The engine applies the encoding only after XS_Initialize. Calling this earlier
            // throws here rather than being ignored silently.
            if (!mInitialized)
            {
                throw new InvalidOperationException("XSign is not initialized! Changes will not take effect.");
            }

            ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_OUTPUT_ENCODING, (uint)encoding));

            // The cached value changes only after the engine has accepted the setting.
            mOutputEncoding = encoding;
        }

        /// <summary>
        /// Sets the locale (language) for SDK error-messages.
        /// </summary>
        /// <param name="locale"></param>
        public void SetLocale(Locale locale)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XSignString localeString = new XSignString(Locale2String(locale)))
            {
                ErrorCodeParser.ParseResult((long)SetStringOption((uint)XS_OPTION_ID.XSO_LOCALE, localeString.Pointer));
            }

            // The cached locale changes only after the engine has accepted the string.
            mLocale = locale;
        }

        /// <summary>
        /// Sets the option to wait for grace period.
        /// </summary>
        /// <param name="waitForGracePeriod">False if not need to wait for grace period, true if need to wait for grace period.</param>
        public void SetWaitForGracePeriod(bool waitForGracePeriod)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetByteOption((uint)XS_OPTION_ID.XSO_WAIT_FOR_GRACEPERIOD, (byte)(waitForGracePeriod ? 1 : 0)));
        }

        /// <summary>
        /// Sets the option to validate archive timestamp.
        /// </summary>
        /// <param name="validateArchiveTimestamp">False if not need to validate archive timestamp, true if need to validate archive timestamp.</param>
        public void SetValidateArchiveTimestamp(bool validateArchiveTimestamp)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetByteOption((uint)XS_OPTION_ID.XSO_VALIDATE_ARCHIVE_TIMESTAMP, (byte)(validateArchiveTimestamp ? 1 : 0)));
        }

        /// <summary>
        /// Sends the given file to a remote OnlineSign server of unknown type at the given URL and retrieves its response back as a string.
        /// </summary>
        /// <param name="url">Place of the OnlineSign server.</param>
        /// <param name="fileName">Path of the file to be signed. If empty the file is contained within the additionalData with the appropiate keys.</param>
        /// <returns>The server response decoded as UTF-8 text.</returns>
        public string SendDataOnline(string url, string fileName, Dictionary<string, string> additionalData = null)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The method string is fixed to "stdin". nameOnDisk names the input file, and when it
            // is empty the data is expected in additionalData.
            using (XSignString urlString = new XSignString(url))
            using (XSignString method = new XSignString("stdin"))
            using (XSignString nameOnDisk = new XSignString(fileName))
            {
                IntPtr xsSendDataAsPtr = IntPtr.Zero;
                XS_SEND_DATA xsSendDataStruct = null;
                XS_ADDITIONAL_FORM_DATA xsAdditionalFormDataStruct = null;

                try
                {
                    // This holds an empty buffer struct that the engine fills with the response.
                    // It is read back through the same pointer after the call.
                    using (XSignStruct<XS_BUFFER> xsInDataStructPtr = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
                    {
                        XS_IO_DATA IODATA = new XS_IO_DATA(nameOnDisk);
                        XS_IO_DATA OUTDATA = new XS_IO_DATA(xsInDataStructPtr);
                        xsAdditionalFormDataStruct = new XS_ADDITIONAL_FORM_DATA(additionalData);

                        xsSendDataStruct = new XS_SEND_DATA(urlString, method, nameOnDisk, IODATA, OUTDATA, xsAdditionalFormDataStruct);
                        xsSendDataAsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_SEND_DATA)));
                        // The request is copied into unmanaged memory because XS_SendData takes a
                        // raw pointer. fDeleteOld is false because the memory is freshly
                        // allocated.
                        Marshal.StructureToPtr(xsSendDataStruct, xsSendDataAsPtr, false);

                        ErrorCodeParser.ParseResult((long)XS_SendData(xsSendDataAsPtr));

                        XS_BUFFER? bufferResult = XSignStruct<XS_BUFFER>.GetStruct(xsInDataStructPtr.Pointer);
                        if (bufferResult.HasValue)
                        {
                            byte[] resultAsByteArray = bufferResult.Value.GetBytes();
                            // The response bytes are decoded as UTF-8 whatever the content type.
                            // If the engine left no buffer, an empty string is returned.
                            return Encoding.UTF8.GetString(resultAsByteArray);
                        }
                        else
                        {
                            return "";
                        }
                    }
                }
                finally
                {
                    // The unmanaged block and the managed request and form-data structs are
                    // released on every path, including a failure in ParseResult.
                    if (xsSendDataAsPtr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(xsSendDataAsPtr);
                    }
                    if (xsSendDataStruct != null)
                    {
                        xsSendDataStruct.Dispose();
                    }
                    if (xsAdditionalFormDataStruct != null)
                    {
                        xsAdditionalFormDataStruct.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Sign the given (generated) hash with the given (preselected) signing certificate.
        /// The response shall be the whole encoded CMS message.
        /// </summary>
        /// <param name="unsignedHash">Hash to be signed.</param>
        /// <returns>The signature in its binary form.</returns>
        public byte[] SignHash(byte[] unsignedHash)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The output buffer struct starts empty, and the engine fills it with the encoded CMS
            // result.
            using (XSignStruct<XS_BUFFER> outBufferStructPtr = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
            using (XS_BUFFER inBuffer = new XS_BUFFER(unsignedHash))
            using (XSignStruct<XS_BUFFER> inBufferStructPtr = new XSignStruct<XS_BUFFER>(inBuffer))
            {
                XS_IO_DATA INDATA = new XS_IO_DATA(inBufferStructPtr);
                XS_IO_DATA OUTDATA = new XS_IO_DATA(outBufferStructPtr);

                XS_SIGN_HASH_DATA signHashData = new XS_SIGN_HASH_DATA(INDATA, OUTDATA);

                IntPtr signHashDataAsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_SIGN_HASH_DATA)));
                try
                {
                    Marshal.StructureToPtr(signHashData, signHashDataAsPtr, false);

                    ErrorCodeParser.ParseResult((long)XS_SignHash(signHashDataAsPtr));
                }
                finally
                {
                    // The request block is freed as soon as the call returns. Only the output
                    // buffer, which is held separately, is read afterwards.
                    Marshal.FreeHGlobal(signHashDataAsPtr);
                }

                XS_BUFFER? bufferResult = XSignStruct<XS_BUFFER>.GetStruct(outBufferStructPtr.Pointer);
                if (bufferResult.HasValue)
                {
                    XS_BUFFER bytesFromStruct = bufferResult.Value;
                    return bytesFromStruct.GetBytes();
                }
                else
                {
                    // null, rather than an empty array, signals that the engine produced no output
                    // buffer.
                    return null;
                }
            }
        }

        /// <summary>
        /// Sends the given file to a remote OnlineSign server of unknown type at the given URL and retrieves its response back as an XSignDataResponse object.
        /// </summary>
        /// <param name="url">Place of the OnlineSign server. i.e 'https://signserver.example/sign'</param>
        /// <param name="fileName">Path/Uri/Url of the file to be signed. If empty the file is contained within the additionalData with the appropiate keys.</param>
        /// <returns>
        /// The response body returned by the server as a byte array together with its mime type,
        /// or null if the server returned no data.
        /// </returns>
        public XSignDataResponse SendDataOnlineV2(string url, string fileName, Dictionary<string, string> additionalData = null)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XSignString urlString = new XSignString(url))
            using (XSignString method = new XSignString("stdin"))
            using (XSignString nameOnDisk = new XSignString(fileName))
            using (XSignString pMimeType = new XSignString(""))
            {
                IntPtr xsSendDataAsPtr = IntPtr.Zero;
                XS_SEND_DATA xsSendDataStruct = null;
                XS_ADDITIONAL_FORM_DATA xsAdditionalFormDataStruct = null;

                try
                {
                    using (XSignStruct<XS_BUFFER> xsInDataStructPtr = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
                    {
                        XS_IO_DATA IODATA = new XS_IO_DATA(nameOnDisk);
                        XS_IO_DATA OUTDATA = new XS_IO_DATA(xsInDataStructPtr);
                        xsAdditionalFormDataStruct = new XS_ADDITIONAL_FORM_DATA(additionalData);

                        xsSendDataStruct = new XS_SEND_DATA(urlString, method, nameOnDisk, IODATA, OUTDATA, xsAdditionalFormDataStruct, pMimeType);

                        xsSendDataAsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_SEND_DATA)));
                        Marshal.StructureToPtr(xsSendDataStruct, xsSendDataAsPtr, false);

                        ErrorCodeParser.ParseResult((long)XS_SendData(xsSendDataAsPtr));

                        XS_BUFFER? bufferResult = XSignStruct<XS_BUFFER>.GetStruct(xsInDataStructPtr.Pointer);
                        if (bufferResult.HasValue)
                        {
                            XS_BUFFER bytesFromStruct = bufferResult.Value;
                            byte[] resultAsByteArray = bytesFromStruct.GetBytes();

                            // The struct as updated by the engine is copied back from unmanaged
                            // memory so the mime type it reported can be read. The managed
                            // instance alone would still hold the empty input.
                            Marshal.PtrToStructure(xsSendDataAsPtr, xsSendDataStruct);

                            return new XSignDataResponse(resultAsByteArray, XSignString.GetString(xsSendDataStruct.pMimeType));
                        }
                        else
                        {
                            // Here the no-data case returns null, whereas SendDataOnline returns
                            // an empty string.
                            return null;
                        }
                    }
                }
                finally
                {
                    if (xsSendDataAsPtr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(xsSendDataAsPtr);
                    }
                    if (xsSendDataStruct != null)
                    {
                        xsSendDataStruct.Dispose();
                    }
                    if (xsAdditionalFormDataStruct != null)
                    {
                        xsAdditionalFormDataStruct.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the RegistrationInformation of the actual registration file.
        /// </summary>
        /// <returns>RegistrationInformation object which contains the information read from the registration file.</returns>
        public RegistrationInformation GetRegistrationInformation()
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // Cached after the first read and never refreshed. setRegInfoToNull forces the next
            // call to query the engine again, for example after a new registration.
            if (mRegistrationInformation == null)
            {
                // Handle 0 queries session-wide information rather than a dossier.
                XS_REGINFO registrationInfo = XSInformationUtils.XS_GetInformation<XS_REGINFO>(0, (uint)XS_INFORMATION.XSI_REGINFO);
                mRegistrationInformation = new RegistrationInformation(
                    registrationInfo.ExpiryDate,
                    registrationInfo.RestrictionMask,
                    registrationInfo.Version,
                    registrationInfo.SDKPasswordHash,
                    registrationInfo.RunMode,
                    registrationInfo.UserNotice,
                    registrationInfo.SDKIsRegistered,
                    registrationInfo.Interfaces,
                    registrationInfo.ParentServices,
                    registrationInfo.OperatingSystems,
                    registrationInfo.ClientIsRegistered,
                    registrationInfo.MaxNumberOfBulkPdfSignatures,
                    registrationInfo.MinAdESType,
                    registrationInfo.MacAddress,
                    registrationInfo.AnySigningCert,
                    registrationInfo.AnyTSA,
                    registrationInfo.AnyMAC,
                    registrationInfo.PSD2ValidationEnabled,
                    registrationInfo.RemoteSignEnabled,
                    registrationInfo.PSSPaddingEnabled,
                    registrationInfo.AWSKMSEnabled,
                    registrationInfo.Offline,
                    registrationInfo.HSMEnabled,
                    registrationInfo.SigningCerts,
                    registrationInfo.TrustedCerts,
                    registrationInfo.EnabledTSAURLs,
                    registrationInfo.TSAURLEnabled);
            }

            return mRegistrationInformation;
        }

        public string GetUserSignedJWT()
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            return XSInformationUtils.XS_GetStringInformation(0, XS_INFORMATION.XSI_USER_SIGNED_JWT);
        }

        public void setRegInfoToNull()
        {
            mRegistrationInformation = null;
        }

        /// <summary>
        /// Creates a new SignaturePackage object.
        /// </summary>
        /// <returns>The created ASiCContainer object.</returns>
        public ASiCContainer NewASiCContainer()
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            return new ASiCContainer(this);
        }

        /// <summary>
        /// Opens an ASiC container.
        /// </summary>
        /// <param name="containerPath">Path to the container that should be opened.</param>
        /// <returns>ASiCContainer object based on the opened container.</returns>
        public ASiCContainer OpenASiCContainer(string containerPath)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            return new ASiCContainer(this, containerPath);
        }

        /// <summary>
        /// Opens a Pdf Document.
        /// </summary>
        /// <param name="pdfDocumentPath">File path to the Pdf Document that should be opened.</param>
        /// <returns>Pdf Document object based on the opened Pdf document.</returns>
        public PdfDocument OpenPdfDocument(string pdfDocumentPath)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // An empty SecureString stands for "no password" in the PdfDocument constructor.
            SecureString password = new SecureString();
            return new PdfDocument(this, pdfDocumentPath, password);
        }

        /// <summary>
        /// Opens a Pdf Document.
        /// </summary>
        /// <param name="pdfDocumentPath">File path to the Pdf Document that should be opened.</param>
        /// <returns>Pdf Document object based on the opened Pdf document.</returns>
        public PdfDocument OpenPdfDocument(string pdfDocumentPath, SecureString password)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            return new PdfDocument(this, pdfDocumentPath, password);
        }

        /// <summary>
        /// Opens a Pdf Document.
        /// </summary>
        /// <param name="pdfData">Buffer containing the Pdf Document to be opened.</param>
        /// <returns>Pdf Document object based on the opened Pdf document.</returns>
        public PdfDocument OpenPdfDocument(byte[] pdfData)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            SecureString password = new SecureString();
            return new PdfDocument(this, pdfData, password);
        }

        /// <summary>
        /// Opens a Pdf Document.
        /// </summary>
        /// <param name="pdfData">Buffer containing the Pdf Document to be opened.</param>
        /// <returns>Pdf Document object based on the opened Pdf document.</returns>
        public PdfDocument OpenPdfDocument(byte[] pdfData, SecureString password)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            return new PdfDocument(this, pdfData, password);
        }


        /// <summary>
        /// The method sets the trusted service settings, for details see document
        /// chapter 3.40
        /// </summary>
        /// <param name="tslUsage">XS_TSL_USAGE_DISABLED
        /// XS_TSL_USAGE_OFF
        /// XS_TSL_USAGE_CACHE</param>
        /// <param name="cacheDir">the directory to store the TSL's, empty string("") default</param>
        /// <param name="rootURL">the url of the root tsl</param>
        /// <param name="trustedDir">the directory of the root certificate, it is the trust anchor, empty string("") default</param>

        public void SetTSLSettings(uint tslUsage,
                                   string cacheDir,
                                   string rootURL,
                                   string trustedDir)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XSignString pCacheDir = new XSignString(cacheDir))
            using (XSignString pRootURL = new XSignString(rootURL))
            using (XSignString pTrustedDir = new XSignString(trustedDir))
            {
                XS_TSL_SETTINGS tslSettingsStruct = new XS_TSL_SETTINGS(tslUsage,
                                                                        pCacheDir,
                                                                        pRootURL,
                                                                        pTrustedDir);

                SetStructOption(XS_OPTION_ID.XSO_TSL_USAGE, tslSettingsStruct);
            }
        }

        /// <summary>
        /// The method sets the trusted service settings, for details see document
        /// chapter 3.40
        /// </summary>
        /// <param name="tslUsage">XS_TSL_USAGE_DISABLED
        /// XS_TSL_USAGE_OFF
        /// XS_TSL_USAGE_CACHE</param>
        /// <param name="cacheDir">the directory to store the TSL's, empty string("") default</param>
        /// <param name="rootURL">the url of the root tsl</param>
        /// <param name="trustedDir">the directory of the root certificate, it is the trust anchor, empty string("") default</param>
        /// <param name="tslServiceInfoUsage">If true the SDK is using the QTST,Valid,ActiveState and ServiceAnnotation</param>
        /// <param name="tslServiceInfoUrl">he url of the QTST,Valid,ActiveState and ServiceAnnotation info services</param>

        public void SetTSLSettings(uint tslUsage,
                                   string cacheDir,
                                   string rootURL,
                                   string trustedDir,
                                   bool tslServiceInfoUsage,
                                   string tslServiceInfoUrl)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XSignString pCacheDir = new XSignString(cacheDir))
            using (XSignString pRootURL = new XSignString(rootURL))
            using (XSignString pTrustedDir = new XSignString(trustedDir))
            using (XSignString pServiceInfoUrl = new XSignString(tslServiceInfoUrl))
            {
                XS_TSL_SETTINGS tslSettingsStruct = new XS_TSL_SETTINGS(tslUsage,
                                                                        pCacheDir,
                                                                        pRootURL,
                                                                        pTrustedDir,
                                                                        tslServiceInfoUsage,
                                                                        pServiceInfoUrl);

                SetStructOption(XS_OPTION_ID.XSO_TSL_USAGE, tslSettingsStruct);
            }
        }

        /// <summary>
        /// Sets the Algorithm checking settings. For details see document chapter 3.42
        /// </summary>
        /// <param name="useAlgoChecking">Activate (true) or deactivate (false) Algorithm checking</param>
        /// <param name="serviceUrl">URL of the Algorithm checking service</param>
        /// <param name="cacheDir">Path to the cache directory for the algorithm file on the disk (empty string("") if none)</param>
        /// <param name="localData">Path to the local previously downloaded algorithm file</param>
        public void SetAlgorithmChecking(bool useAlgoChecking, string serviceUrl, string cacheDir, string localData)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            using (XSignString pServiceUrl = new XSignString(serviceUrl))
            using (XSignString pCacheDir = new XSignString(cacheDir))
            using (XSignString pLocalData = new XSignString(localData))
            {
                XS_ALGORITHM_CHECKING_SETTINGS algoCheckingSettingsStruct = new XS_ALGORITHM_CHECKING_SETTINGS(useAlgoChecking, pServiceUrl, pCacheDir, pLocalData);

                SetStructOption(XS_OPTION_ID.XSO_ALGORITHM_EXPIRATION_CHECKING, algoCheckingSettingsStruct);
            }
        }

        /// <summary>
        /// Gets the actual instance's handle.
        /// </summary>
        /// <returns>The instance's integer handle.</returns>
        public int GetHandle()
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // A 4-byte buffer is zeroed first, so the value read back is 0 if the engine writes
            // nothing.
            IntPtr handlePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)));

            try
            {
                Marshal.WriteInt32(handlePtr, 0);

                ErrorCodeParser.ParseResult((long)GetIntPtrOption((uint)XS_OPTION_ID.XSO_SESSION_GETHANDLE, handlePtr));

                return Marshal.ReadInt32(handlePtr);
            }
            finally
            {
                Marshal.FreeHGlobal(handlePtr);
            }
        }

        /// <summary>
        /// Forks the instance identified by the given handle.
        /// </summary>
        /// <param name="handle">An handle which will be set.</param>
        public void ForkInstance(int handle)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The handle is passed by reference through a 4-byte unmanaged slot. The slot is freed
            // after the call, so the engine must read the value during it.
            IntPtr parameter = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)));

            try
            {
                Marshal.WriteInt32(parameter, handle);

                ErrorCodeParser.ParseResult((long)SetIntPtrOption((uint)XS_OPTION_ID.XSO_SESSION_FORKINSTANCE, parameter));
            }
            finally
            {
                Marshal.FreeHGlobal(parameter);
            }
        }

        /// <summary>
        /// Releases the instance.
        /// </summary>
        /// <param name="handle">Handle to be released which is not this.GetHandle().</param>
        public void ReleaseInstance(int handle)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // Same pattern as ForkInstance, with the release option instead of the fork option.
            IntPtr parameter = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)));

            try
            {
                Marshal.WriteInt32(parameter, handle);

                ErrorCodeParser.ParseResult((long)SetIntPtrOption((uint)XS_OPTION_ID.XSO_SESSION_RELEASEINSTANCE, parameter));
            }
            finally
            {
                Marshal.FreeHGlobal(parameter);
            }
        }

        /// <summary>
        /// Registers the SDK.
        /// </summary>
        /// <param name="regKey">Registration key.</param>
        /// <param name="regURL">Server URL (format: http|https://host[:port]/path).</param>
        /// <param name="regFileOutput">Path to the PEM file which the server sent as response.</param>
        public void Register(string regKey, string regURL, string regFileOutput)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            IntPtr p = IntPtr.Zero;

            try
            {
                using (XSignString pRegKey = new XSignString(regKey))
                using (XSignString pRegURL = new XSignString(regURL))
                using (XSignString pRegFileOutput = new XSignString(regFileOutput))
                {
                    XS_IO_DATA leVillageData = new XS_IO_DATA(pRegFileOutput);
                    // The register struct and its strings stay alive through XS_Register, because
                    // the unmanaged copy at p only points at them.
                    using (XS_REGISTER_DATA leVillageRegister = new XS_REGISTER_DATA(pRegKey, pRegURL, leVillageData))
                    {
                        p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_REGISTER_DATA)));
                        Marshal.StructureToPtr(leVillageRegister, p, false);

                        ErrorCodeParser.ParseResult((long)XS_Register(p));
                    }
                }
            }
            finally
            {
                // Skipped when the allocation itself failed.
                if (p != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(p);
                }
            }
        }

        public ForeignDossier SignFiles(IList<Uri> FileURIList, IList<string> MimeTypeList, Uri baseURI)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // false selects the foreign (XML) dossier kind, unlike the CAdES dossier from
            // NewDossier.
            XS_NEW_DOSSIER_DATA newDossierDataStruct = new XS_NEW_DOSSIER_DATA(false);
            UInt32 xsDossierHandle;
            ErrorCodeParser.ParseResult((long)XS_NewDossier(ref newDossierDataStruct, out xsDossierHandle));

            // A base URI is set only when one is given. It is escaped the same way the file URIs
            // are for the signing data.
            if (baseURI != null)
            {
                XSInformationUtils.XS_SetStringInformation(xsDossierHandle, XS_INFORMATION.XSI_BASE_URI, XS_SIGN_FILES_DATA.EscapeUri(baseURI));
            }

            // The file URIs and mime types are paired by position. The lists are handed over
            // unchecked, so their counts must match.
            XS_SIGN_FILES_DATA signFilesData = new XS_SIGN_FILES_DATA(FileURIList, MimeTypeList, xsDossierHandle);

            IntPtr xsSignFilesAsPtr = IntPtr.Zero;
            try
            {
                xsSignFilesAsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_SIGN_FILES_DATA)));
                Marshal.StructureToPtr(signFilesData, xsSignFilesAsPtr, false);

                // If signing fails, ParseResult throws, and the dossier handle from XS_NewDossier
                // gets no wrapper.
                ErrorCodeParser.ParseResult((long)XS_SignFiles(xsSignFilesAsPtr));
            }
            finally
            {
                if (xsSignFilesAsPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(xsSignFilesAsPtr);
                }
                signFilesData.Free();
            }

            return new ForeignDossier(xsDossierHandle, this);
        }

        public ForeignDossier SignFiles(IList<Uri> FileURIList, IList<string> MimeTypeList)
        {
            return this.SignFiles(FileURIList, MimeTypeList, null);
        }

        /// <summary>
        /// Returns the version of the SDK.
        /// </summary>
        /// <returns>version.</returns>
        public string GetVersion()
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The version string is read from the engine once and then cached for the session.
            if (null == mSDKVersion)
            {
                mSDKVersion = XSInformationUtils.XS_GetStringInformation(0, XS_INFORMATION.XSI_VERSION_INFO);
            }

            return mSDKVersion;
        }

        /// <summary>
        /// Sets an optional session id reference for the API to be able
        /// to write contextual TransactionId references to PDF documents 
        /// under the added signial fields of signatures created.
        /// </summary>
        /// <param name="massSigningSessionID"></param>
        public void SetMassSigningSessionID(String massSigningSessionID)
        {
            if (this.mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            SetStringOption(XS_OPTION_ID.XSO_MASSSIGNING_SESSION_ID, massSigningSessionID);
        }

        /// <summary>
        /// Sets custom key usage validation.
        /// </summary>
        /// <param name="value">The new setting.</param>
        public void SetIgnoreKeyUsageEx(IgnoreKeyUsageOptions value)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetUIntOption((uint)XS_OPTION_ID.XSO_IGNORE_KEYUSAGE_EX, (uint)value));
        }

        /// <summary>
        /// Sets timestamp ignoring during validation. 
        /// </summary>
        /// <param name="ignore">Whether ignore timestamp or not while validating.</param>
        public void SetIgnoreCustomTimestamp(bool ignore)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetByteOption((uint)XS_OPTION_ID.XSO_IGNORE_CUSTOM_TIMESTAMP, (byte)(ignore ? 1 : 0)));
        }

        /// <summary>
        /// Creates new ESignV2 instance
        /// </summary>
        public ESignV2 CreateNewESignV2(ESignV2.ESignContext context)
        {
            // There is no disposed check here. The ESignV2 object is created even on a disposed
            // session.
            return new ESignV2(this, new ESignV2.XSESignContext(context));
        }

        /// <summary>
        /// Sets the global default hash algorithm for the signature.
        /// For now only these 4 algorithms are supported: 0 (MD5), 1 (SHA1), 2 (SHA256) and 5 (SHA512)
        /// Note: Be careful when setting MD5 after reopening a previously existing Dossier
        /// as PAdES-LTV signing with MD5 is not supported at all.
        /// </summary>
        public void SetDigestAlgorithm(DigestAlgorithm digestAlgorithm)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // The enum value is narrowed to a byte. The documented supported values are 0, 1, 2
            // and 5, and others are passed on unchecked.
            ErrorCodeParser.ParseResult((long)SetByteOption((uint)XS_OPTION_ID.XSO_DIGEST_ALGORITHM, (byte)digestAlgorithm));
        }

        /// <summary>
        /// Sets the DigestAlgorithm for the CertID(s) which the SDK
        /// constructs in OCSP request construction.
        /// </summary>
        public void SetOCSPCertIDDigestAlgorithm(DigestAlgorithm digestAlgorithm)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            ErrorCodeParser.ParseResult((long)SetByteOption((uint)XS_OPTION_ID.XSO_OCSP_CERTID_DIGEST_ALGORITHM, (byte)digestAlgorithm));
        }

        /// <summary>
        /// Sets an option whether to enable PDF document validation for uninterpreted modified content
        /// Default: true. See the XSO_PDF_CHECK_FOR_MODIFICATIONS const.
        /// Setting it to false can be important when validating documents signed by
        /// those proprietary Adobe Extensions which Adobe products use for embedding additional data
        /// into the signature container but the SDK does not support it by default for security
        /// concerns, i.e. Adobe Line Art, Adobe Photo Audit and for Adobe LiveCycle Rights Management.
        /// </summary>
        public void SetPDFCheckForModifications(uint x)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("XSignSession");
            }

            // This uses the private option constant rather than XS_OPTION_ID. x is passed through
            // unchanged, so any value is accepted on this side.
            ErrorCodeParser.ParseResult((long)SetUIntOption(XSO_PDF_CHECK_FOR_MODIFICATIONS, x));
        }

        /// <summary>
        /// Use the given JSON file as whitelist entries of the CertificatePolicyOIDs.
        /// The file must contain a list array obj only >>> [ { ... } , { ...  } ]
        /// Example:
        /// [
        ///     {
        ///         "InputCertificatePolicyOIDString": "1.10.1.2.90", <<< The in case match by its .NET OIDValue (Not by FriendlyName!)
        ///         "Description": "OrangeVaultBox in-road policy",
        ///         "Enabled": true
        ///     },
        ///     {
        ///         "InputCertificatePolicyOIDString": "1.10.1.3.3.3.3.7.7.7.8.7.7.8.8.7.7.8.8.8.8.8.8.8.7.7.8.8.7.8.8.8.8.8.8.7.8.2.1",
        ///         "Description": "OrangeVaultBox current policy",
        ///         "Enabled": true
        ///     },
        ///     {
        ///         "InputCertificatePolicyOIDString": "~~~~~~~2.16.840.1.113733.9",
        ///         "Description": "Foobar ambiguous policy",
        ///         "Enabled": false
        ///     }
        /// ]
        /// The Description attribute is optional, just ignored by the parser.
        /// </summary>
        public void LoadCertificatePolicyOIDWhitelistFile(string sJsonFile)
        {
            // There is no disposed check here. The path string stays allocated only during the
            // call, so the engine must read or copy the file before returning.
            using (XSignString sJsonFileStr = new XSignString(sJsonFile))
            {
                var buff = new XS_IO_DATA(sJsonFileStr);
                SetStructOption(XS_OPTION_ID.XSO_CERTIFICATE_POLICY_OID_WHITELIST, buff);
            }
        }

        /// <summary>
        /// Identic with LoadCertificatePolicyOIDWhitelistFile(), except it reads the JSON from a byte array.
        /// </summary>
        public void LoadCertificatePolicyOIDWhitelist(byte[] sJsonBuff)
        {
            // The buffer and its pointer struct stay alive through the call, and the JSON bytes
            // are passed on as given.
            using (XS_BUFFER jsonBuffStr = new XS_BUFFER(sJsonBuff))
            using (XSignStruct<XS_BUFFER> jsonBuffPtr = new XSignStruct<XS_BUFFER>(jsonBuffStr))
            {
                var buff = new XS_IO_DATA(jsonBuffPtr);
                SetStructOption(XS_OPTION_ID.XSO_CERTIFICATE_POLICY_OID_WHITELIST, buff);
            }
        }
    }
}
