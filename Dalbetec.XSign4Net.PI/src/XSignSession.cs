/*
 * Wraps the native signing library in one managed session object. The constructor allows only one
 * live instance per process through a static flag. Initialize starts the library and installs the
 * message callbacks, and Dispose or the finalizer shuts the library down and releases the flag.
 * Most setters check for disposal, turn their managed arguments into native strings or structs,
 * and pass them to one of several typed imports of the same XS_SetOption entry point;
 * ErrorCodeParser turns the returned code into an exception. Dossier, acknowledgement, ASiC and
 * PDF objects are built from native handles or paths and receive this session as their owner.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Dalbetec.Localization;
using Dalbetec.XSign4Net.ASiC;
using Dalbetec.XSign4Net.PI.ASiC;
using Dalbetec.XSign4Net.PI.EFile;
using Dalbetec.XSign4Net.PI.Pdf;
using Dalbetec.XSign4Net.Pdf;


namespace Dalbetec.XSign4Net.PI
{               
    /// <summary>
    /// Only one instance may be live at a time. It must be initialized before any option that
    /// depends on the native library, and it must be disposed both to finalize the library and to
    /// allow a new instance to be constructed.
    /// </summary>
    public class XSignSession : XSignSessionBase, IXSignSession
    {
        /// <summary>
        /// Set only after XS_Initialize and the status callback registration have both succeeded,
        /// and cleared by Dispose. It decides whether XS_Finalize is called and gates
        /// SetOutputEncoding.
        /// </summary>
        volatile bool mInitialized;
        /// <summary>
        /// Once true, most members throw ObjectDisposedException. Dispose(bool) checks it so the
        /// native shutdown runs at most once.
        /// </summary>
        bool mDisposed;
        /// <summary>
        /// Cache filled lazily by GetRegistrationInformation and cleared by setRegInfoToNull, so
        /// the native query runs only when the cache is empty.
        /// </summary>
        RegistrationInformation mRegistrationInformation;
        /// <summary>
        /// Static references to the role certificate delegates handed to native code. They keep
        /// each delegate reachable while the library holds its function pointer;
        /// ResetRoleCertCallbacks clears both after removing the native registrations.
        /// </summary>
        private static RoleCertCallback mRCCallbackStore;
        private static StoreRoleDescriptionFileCallback mSRDFCallbackStore;
        /// <summary>
        /// Source of the localized labels returned by XSignXadesTypes2Str.
        /// </summary>
        private LocalizedString mLoc;

        /// <summary>
        /// Raised from OnStatusMessage with each status text from the library. A handler can throw
        /// XsignActionCancelledException to have the cancellation code returned to the library.
        /// </summary>
        public event XSignEventHandler StatusMessage;

        /// <summary>
        /// A <see cref="StatusMessageCallback"/> delegate, installed as a <see cref="XS_OPTION_ID.XSO_STATUS_MESSAGE_CALLBACK"/>.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate UInt32 StatusMessageCallback(IntPtr pMessage);
        /// <summary>
        /// A <see cref="DebugMessageCallback"/> delegate, installed as a <see cref="XS_OPTION_ID.XSO_DEBUG_MESSAGE_CALLBACK"/>.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void DebugMessageCallback(IntPtr pMessage);

        /// <summary>
        /// Initialize XSignAPI.
        /// </summary>
        /// <param name="pData">Start-up data: working directory, registration file path and SDK password.</param>
        [DllImport("xsign.dll",
            EntryPoint = "XS_Initialize",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_Initialize(ref XS_INITIALIZE_DATA pData);

        /// <summary>
        /// Finalize XSignAPI.
        /// </summary>
        /// <param name="pData">This parameter is for future use. Set it to NULL.</param>
        /// <exception cref="XSignException"/>
        [DllImport("xsign.dll",
            EntryPoint = "XS_Finalize",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_Finalize(IntPtr pData);

        /// <summary>
        /// This function set options on XSign. The parameter is copied, so you can release the memory pointed by pValue after the
        /// function returns. You can reset a option by passing NULL pointer.
        /// </summary>
        /// <param name="optionId">Type of the option.</param>
        /// <param name="pValue">Value of the option.</param>
        /// <exception cref="XSignException"/>
        [DllImport("xsign.dll",
            EntryPoint = "XS_SetOption",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetStringOption(uint optionId, IntPtr pValue);

        /// <summary>
        /// Further imports bind the same XS_SetOption entry point with different value types (byte,
        /// uint, raw pointer or delegate). The option id chooses which native setting is changed,
        /// so the overload must match the type that setting expects.
        /// </summary>
        [DllImport("xsign.dll",
            EntryPoint = "XS_SetOption",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetByteOption(uint optionId, byte value);

        [DllImport("xsign.dll",
            EntryPoint = "XS_SetOption",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetUIntOption(uint optionId, uint value);

        [DllImport("xsign.dll",
            EntryPoint = "XS_SetOption",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetIntPtrOption(uint optionId, IntPtr pValue);

        /// <summary>
        /// For the delegate overloads, marshaling turns the delegate into a native function
        /// pointer. That pointer stays usable only while the managed delegate is reachable, which
        /// is why each installed delegate is also stored in a field.
        /// </summary>
        [DllImport("xsign.dll",
            EntryPoint = "XS_SetOption",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetStatusCallback(uint optionId, StatusMessageCallback callback);

        [DllImport("xsign.dll",
            EntryPoint = "XS_SetOption",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetDebugCallback(uint optionId, DebugMessageCallback callback);

        [DllImport("xsign.dll",
            EntryPoint = "XS_SetOption",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetEncryptingPasswordCallback(uint optionId, EncryptingPasswordCallback callback);

        [DllImport("xsign.dll",
            EntryPoint = "XS_SetOption",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetRoleCertCallback(uint optionId, RoleCertCallback callback);

        [DllImport("xsign.dll",
            EntryPoint = "XS_SetOption",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint SetStoreRoleDescriptionFileCallback(uint optionId, StoreRoleDescriptionFileCallback callback);

        /// <summary>
        /// Create a new dossier.
        /// </summary>
        /// <param name="pData">Start-up data.</param>
        /// <param name="pDossierHandle">[out] The resulting dossier handle is stored in this variable.</param>
        /// <returns><see cref="XS_ERROR_CODE.XSE_SUCCESS"/> on success.</returns>
        [DllImport("xsign.dll",
            EntryPoint = "XS_NewDossier",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_NewDossier(ref XS_NEW_DOSSIER_DATA pData, out uint pDossierHandle);

        /// <summary>
        /// This function gets the enabled URL-s for time-stamping.
        /// </summary>
        /// <param name="pPointer"></param>
        /// <seealso cref="XS_ENABLED_TS_URLS_DATA"/>
        /// <exception cref="XSignException"/>
        [DllImport("xsign.dll",
            EntryPoint = "XS_GetEnabledTSAURLs",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_GetEnabledTSAURLs(ref IntPtr pPointer);

        /// <summary>
        /// Opens an existing dossier.
        /// </summary>
        /// <param name="pData"></param>
        /// <param name="pDossierHandle"></param>
        /// <exception cref="XSignException"/>
        [DllImport("xsign.dll",
            EntryPoint = "XS_OpenDossier",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_OpenDossier(ref XS_OPEN_DOSSIER_DATA pData, out uint pDossierHandle);

        /// <summary>
        /// Creates an acknowledgement dossier for the path carried in the data struct and returns
        /// its handle through ackHandle.
        /// </summary>
        [DllImport("xsign.dll",
            EntryPoint = "XS_CreateAcknowledgement",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_CreateAcknowledgement(ref XS_CREATE_ACKNOWLEDGEMENT_DATA pCreateAcknowledgementData,
                                                                   out uint ackHandle);
        /// <summary>
        /// Receives a pointer to the unmanaged copy of XS_SEND_DATA that SendDataOnline allocates
        /// and fills.
        /// </summary>
        [DllImport("xsign.dll",
            EntryPoint = "XS_SendData",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_SendData(IntPtr pData);

        /// <summary>
        /// Instance fields that keep the installed delegates alive. The status delegate always
        /// points at OnStatusMessage, while the debug delegate stays null unless the constructor
        /// received a method.
        /// </summary>
        private XSignSession.StatusMessageCallback mStatusMessageCallback;
        private XSignSession.DebugMessageCallback mDebugMessageCallback; 
        private EncryptingPasswordCallback mEncryptingPasswordCallback = null;
        /// <summary>
        /// Static guard shared by every instance. It is true from construction until Dispose, and
        /// any constructor call in between throws.
        /// </summary>
        private static bool mAllowInstantiate = false;
        public static uint XS_INVALID_HANDLE = 0;
        /// <summary>
        /// The optional method receives raw native debug message pointers. It is wrapped in a
        /// DebugMessageCallback here, but the library only gets it during Initialize.
        /// </summary>
        public XSignSession(Action<IntPtr> method = null)
        {
            // A live instance still holds the static flag, so a second session is refused with
            // InvalidOperationException until the first one is disposed.
            if (mAllowInstantiate == true)
            {
                throw new InvalidOperationException("Egyidőben csak egy XSignSession példány létezhet alkalmazásonként!");
            }
            mLoc = LocalizedString.Instance;
            mAllowInstantiate = true;
            mInitialized = false;
            mStatusMessageCallback = OnStatusMessage;
            mDebugMessageCallback = null;
            if (method != null)
            {
                mDebugMessageCallback = new DebugMessageCallback(method);
            }
        }

        /// <summary>
        /// Has this instance been disposed? If so, no more usage is allowed on it (but this property still works).
        /// </summary>
        public bool Disposed
        {
            get { return mDisposed; }
        }

        /// <summary>
        /// Is this instance initialized? You should call this class' §<see cref="Initialize"/>() method before using it.  
        /// </summary>
        public bool Initialized
        {
            get
            {
                // Unlike Disposed, this getter throws once the instance is disposed instead of
                // returning a value.
                if (mDisposed)
                    throw new ObjectDisposedException("XSignSession");
                return mInitialized;
            }
        }

        /// <summary>
        /// Initialize this instance of XSign.
        /// </summary>
        /// <param name="workDir"></param>
        /// <param name="regFilePath"></param>
        /// <param name="sdkPassword"></param>
        /// <exception cref="XSignException"/>
        public void Initialize(string workDir, string regFilePath, string sdkPassword)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            // The three native strings are released when the block ends, which is after
            // XS_Initialize and the callback registrations have returned.
            using (XSignString wd = new XSignString(workDir))
            using (XSignString rfp = new XSignString(regFilePath))
            using (XSignString password = new XSignString(sdkPassword))
            {
                // The debug callback is registered before XS_Initialize, while the status callback
                // is registered only after initialization has succeeded.
                if (mDebugMessageCallback != null)
                {
                    ErrorCodeParser.ParseResult(SetDebugCallback((uint)XS_OPTION_ID.XSO_DEBUG_MESSAGE_CALLBACK,
                                                                 mDebugMessageCallback));
                }
                XS_INITIALIZE_DATA d = new XS_INITIALIZE_DATA(wd, rfp, password);
                // If initialization fails, the exception leaves mInitialized false, so a later
                // Dispose does not call XS_Finalize for a library that never started.
                ErrorCodeParser.ParseResult(XS_Initialize(ref d));
                ErrorCodeParser.ParseResult(SetStatusCallback((uint)XS_OPTION_ID.XSO_STATUS_MESSAGE_CALLBACK,
                                                            mStatusMessageCallback));
                // This must be set before SetOutputEncoding is called, because that method throws
                // InvalidOperationException on an uninitialized instance. UTF-8 then becomes the
                // starting encoding.
                mInitialized = true;
                SetOutputEncoding(OutputEncoding.UTF8);
            }
        }

        /// <exception cref="XSignException"/>
        private void Dispose(bool disposing)
        {
            // The check prevents a second shutdown, for example when the finalizer runs after an
            // explicit Dispose that did not reach SuppressFinalize.
            if (!mDisposed)
            {
                if (mInitialized)
                {
                    uint finalizeResult = XS_Finalize(IntPtr.Zero);
                    // The native result is checked only on the explicit Dispose path. From the
                    // finalizer the code is ignored, so no XSignException is raised during
                    // finalization.
                    if (disposing)
                        ErrorCodeParser.ParseResult(finalizeResult);
                    mInitialized = false;
                }
                mDisposed = true;
                // Releases the static guard so that a new session can be constructed, even when
                // this one was never initialized.
                mAllowInstantiate = false;
            }
        }

        /// <exception cref="XSignException"/>
        ~XSignSession()
        {
            Dispose(false);
        }

        /// <exception cref="XSignException"/>
        public void Dispose()
        {
            Dispose(true);
            // Without this call the finalizer would still run later; it would find mDisposed set
            // and do nothing.
            GC.SuppressFinalize(this); // this says to the garbage collector not to finalize this object. We don't need to call its destructor.
        }

        /// <summary>
        /// Sets the logfile.
        /// </summary> 
        /// <param name="logFilePath">Logfile Path. null - to close log file.</param>
        public void SetLogFilePath(string logFilePath)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            // A null or empty path goes through SetStringOption's IntPtr.Zero branch and resets
            // the option, which is the same effect CloseLogFilePath has.
            SetStringOption(XS_OPTION_ID.XSO_LOG_FILE_PATH, logFilePath);
        }

        public void CloseLogFilePath()
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            SetStringOption(XS_OPTION_ID.XSO_LOG_FILE_PATH, null);
        }

        private void SetStringOption(XS_OPTION_ID option, string value)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            // Null and empty both map to IntPtr.Zero, which resets the option rather than passing
            // an empty native string.
            if (String.IsNullOrEmpty(value))
            {
                ErrorCodeParser.ParseResult(SetStringOption((uint)option, IntPtr.Zero));
                return;
            }
            // The native copy of the string lives only for the duration of the XS_SetOption call
            // and is freed as soon as the result has been checked.
            using (XSignString xss = new XSignString(value))
                ErrorCodeParser.ParseResult(SetStringOption((uint) option, xss.Pointer));
        }

        private void SetStringList(XS_OPTION_ID option, IEnumerable<string> strings, char delimiter)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // The entries are joined with the delimiter after each one, and the final delimiter is
            // removed. For example, {"a", "b"} with ' ' builds "a b " and then "a b". An empty
            // sequence yields "", which resets the option.
            StringBuilder sb = new StringBuilder();
            foreach (string s in strings)
            {
                sb.Append(s);
                sb.Append(delimiter);
            }
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }
            SetStringOption(option, sb.ToString());
        }

        /// <summary>
        /// A copy of the struct is marshaled into native memory owned by XSignStruct and its
        /// pointer is passed on. The block is released when the using ends, so any native strings
        /// the struct points to only need to outlive this call.
        /// </summary>
        private void SetStructOption<TStruct>(XS_OPTION_ID option, TStruct theStruct) where TStruct : struct
        {
            using (XSignStruct<TStruct> xs = new XSignStruct<TStruct>(theStruct))
                ErrorCodeParser.ParseResult(SetIntPtrOption((uint) option, xs.Pointer));
        }

        /// <summary>
        /// XADES formátum kiírása karakterláncként (Debug-hoz)
        /// </summary>
        /// <param name="xadesType"></param>
        /// <returns></returns>
        public string XSignXadesTypes2Str(SignatureType xadesType)
        {
            string s = "";

            // The three EPES variants share one label. For each known type the localized label is
            // followed by the enum's friendly name in parentheses, and any other value returns an
            // empty string.
            switch ((XSignXadesTypes)xadesType.mXadesType)
            {
                case XSignXadesTypes.XS_ADES_EPES:
                case XSignXadesTypes.XS_AD_EPES1_3:
                case XSignXadesTypes.XS_AD_EPES1_1:
                    s = mLoc.xades_epes;
                    break;
                case XSignXadesTypes.XS_AD_T:
                    s = mLoc.xades_t;
                    break;
                case XSignXadesTypes.XS_AD_C:
                    s = mLoc.xades_c;
                    break;
                case XSignXadesTypes.XS_AD_X:
                    s = mLoc.xades_x;
                    break;
                case XSignXadesTypes.XS_AD_XL:
                    s = mLoc.xades_xl;
                    break;
                case XSignXadesTypes.XS_AD_A:
                    s = mLoc.xades_a;
                    break;
                default:
                    return string.Empty;
           }

           s = s + " (" + EnumHelper.ToFriendlyString((XSignXadesTypes) xadesType.mXadesType) + ")";

           return s;
        }

        /// <summary>
        /// Sets the default XAdES type.
        /// </summary>
        /// <example>
        ///  The following example demonstrates how to set it for A-CLASS TS:
        /// <para>SignSession.SetXAdESType(new SignatureType((uint)XSignXadesTypes.XS_AD_A, TypeOfXAdES.TYPEOF_ADES));</para>
        /// </example>
        public void SetXAdESType(XSignXadesTypes type)
        {
            // Shorthand that wraps the enum as an ADES-family SignatureType.
            SetXAdESType(new SignatureType((uint)type, TypeOfXAdES.TYPEOF_ADES));
        }

        /// <summary>
        /// Sets the default XAdES type.
        /// </summary>
        /// <example>
        ///  The following example demonstrates how to set it for A-CLASS TS:
        /// <para>SignSession.SetXAdESType(new SignatureType((uint)XSignXadesTypes.XS_AD_A, TypeOfXAdES.TYPEOF_ADES));</para>
        /// </example>
        public void SetXAdESType(SignatureType xades)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // The two families exclude each other: the option of the other family is zeroed before
            // the chosen option gets mXadesType. Any other mTypeOf value leaves both options
            // unchanged.
            switch (xades.mTypeOf)
            {
                case TypeOfXAdES.TYPEOF_ADES:
                    ErrorCodeParser.ParseResult(SetUIntOption((uint)XS_OPTION_ID.XSO_XAK_TYPE, 0));
                    ErrorCodeParser.ParseResult(SetUIntOption((uint)XS_OPTION_ID.XSO_XADES_TYPE, xades.mXadesType));
                    break;
                case TypeOfXAdES.TYPEOF_ACK:
                    ErrorCodeParser.ParseResult(SetUIntOption((uint)XS_OPTION_ID.XSO_XADES_TYPE, 0));
                    ErrorCodeParser.ParseResult(SetUIntOption((uint)XS_OPTION_ID.XSO_XAK_TYPE, xades.mXadesType));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This setter and the ones below cast their enum or number to uint and send it as a plain
        /// uint option; a non-success code throws through ErrorCodeParser.
        /// </summary>
        public void SetMELASZReadyVersion(MELASZReady melaszReadyVersion)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            ErrorCodeParser.ParseResult(SetUIntOption((uint)XS_OPTION_ID.XSO_MELASZ_READY_VERSION, (uint)melaszReadyVersion));
        }

        public void SetAcknowledgementVersion(AcknowledgementVersion acknowledgementVersion)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            ErrorCodeParser.ParseResult(SetUIntOption((uint)XS_OPTION_ID.XSO_XAK_VERSION, (uint)acknowledgementVersion));
        }

        public void SetXAdESVersion(XAdESVersion xadesVersion)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            ErrorCodeParser.ParseResult(SetUIntOption((uint)XS_OPTION_ID.XSO_XADES_VERSION, (uint)xadesVersion));
        }

        public void SetRevocationCheckingMode(RevocationCheckingMode revocationCheckingMode)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            ErrorCodeParser.ParseResult(SetUIntOption((uint)XS_OPTION_ID.XSO_REV_CHECK_MODE, (uint)revocationCheckingMode));
        }

        public void SetConnectionTimeout(uint timeout_in_milliseconds)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            ErrorCodeParser.ParseResult(SetUIntOption((uint)XS_OPTION_ID.XSO_CONNECTION_TIMEOUT, timeout_in_milliseconds));
        }

        public void SetProxySettings(ProxySettingsData proxySettingsData)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // The native strings for address, user name and password are built first, because the
            // proxy struct is constructed from them before it is set as one struct option.
            XSignString proxyAddress = new XSignString(proxySettingsData.ProxyAddress);
            XSignString username = new XSignString(proxySettingsData.Username);
            XSignString password = new XSignString(proxySettingsData.Password);
            XS_PROXY_SETTINGS_DATA d = new XS_PROXY_SETTINGS_DATA(proxyAddress, proxySettingsData.ProxyPort, proxySettingsData.BypassForLocal, username, password);
            SetStructOption(XS_OPTION_ID.XSO_PROXY_SETTINGS, d);
        }

        /// <summary>
        /// Builds a native list of per-host credentials. data must not be null, since its Length is
        /// read before anything is allocated.
        /// </summary>
        public void SetBasicAuthList(HostBasicAuthData[] data)
        {
            // ulCount carries the number of entries, and pHostData points to one contiguous
            // unmanaged array of XS_HOST_BASIC_AUTH_DATA entries.
            XS_BASIC_AUTH_DATA_2 p = new XS_BASIC_AUTH_DATA_2();
            p.ulCount = (uint)data.Length;
            p.pHostData = IntPtr.Zero;
            List<XSignString> xssList =  new  List<XSignString>(data.Length*3); // hostname, username, password for each data (3)
            try {
                // The block holds entry count times struct size. With 2 entries of size S it is 2S
                // bytes, and the second entry is written at base + S.
                p.pHostData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_HOST_BASIC_AUTH_DATA))*data.Length);
                // The offset is kept as a 64-bit integer and turned back into an IntPtr for each
                // write, so the arithmetic works with either pointer size.
                long cPtr = ((IntPtr)p.pHostData).ToInt64();                
                foreach (HostBasicAuthData item in data) {
                    XSignString hostName = new XSignString(item.HostName);
                    xssList.Add(hostName);
                    XSignString username = new XSignString(item.UserName);
                    xssList.Add(username);
                    XSignString password = new XSignString(item.Password);
                    xssList.Add(password);
                    // Each struct refers to the native strings, which are collected in xssList so
                    // they stay allocated until SetStructOption has returned.
                    XS_HOST_BASIC_AUTH_DATA struc = new XS_HOST_BASIC_AUTH_DATA(hostName, username, password);
                    // fDeleteOld is false because the freshly allocated block holds no earlier
                    // structures whose contents would need freeing.
                    Marshal.StructureToPtr(struc, new IntPtr(cPtr), false);
                    cPtr = cPtr + Marshal.SizeOf(typeof (XS_HOST_BASIC_AUTH_DATA));
                }
                SetStructOption(XS_OPTION_ID.XSO_BASIC_AUTH_LIST, p);
            }
            finally {
                // The native strings are released only after the option call, and also when an
                // exception was thrown partway through the loop.
                xssList.ForEach(xss => { xss.Dispose(); });
                // The host list memory must be released!
                if (p.pHostData != IntPtr.Zero)
                    Marshal.FreeHGlobal(p.pHostData);
            }
        }

        public void SetTimeStampAuthCert(X509Certificate2 certificate)
        {
            // On Unix and macOS the certificate goes by thumbprint through SetCertificateOnUnix
            // with no PIN and no PKCS#11 path, which selects the PFX key form. Every other
            // platform passes the certificate handle directly.
            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                case PlatformID.MacOSX:                    
                    SetCertificateOnUnix(XS_OPTION_ID.XSO_CERT_AUTH_LIST, certificate, null, null);
                    return;
                default:
                    SetCertificateOnWin32(XS_OPTION_ID.XSO_WIN_DEFAULT_TS_AUTH_CERT_CONTEXT, certificate);
                    return;
            }
        }

        public void SetTimeStampURLs(IEnumerable<string> urls)
        {
            // The URLs are joined with single spaces by SetStringList; an empty sequence resets
            // the list. The CRL and OCSP setters below work the same way.
            SetStringList(XS_OPTION_ID.XSO_TIMESTAMP_URL_LIST, urls, ' ');
        }

        public void SetCRLUrlList(IEnumerable<string> urls)
        {
            SetStringList(XS_OPTION_ID.XSO_CRL_URL_LIST, urls, ' ');
        }

        public void SetOCSPUrlList(IEnumerable<string> urls)
        {
            SetStringList(XS_OPTION_ID.XSO_OCSP_URL_LIST, urls, ' ');
        }

        public void SetUseAIAForOCSP(Boolean useAIA)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            // The flag is sent as a single byte, either 1 or 0.
            SetByteOption((uint)XS_OPTION_ID.XSO_OCSP_AIA, Convert.ToByte(useAIA ? 1 : 0));
        }

        public void SetMainWindow(IntPtr handle)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            // The window handle is passed through unchanged as a pointer option.
            ErrorCodeParser.ParseResult(SetIntPtrOption((uint)XS_OPTION_ID.XSO_MAIN_WINDOW, handle));
        }

        public void SetWorkSilent(XSignWorkMode mode)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            ErrorCodeParser.ParseResult(SetUIntOption((uint)XS_OPTION_ID.XSO_WORK_SILENT, (uint)mode));
        }

        public void SetAttributeCertAuthority(IEnumerable<string> attrCertURLs, char delimiter, Boolean enabled)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            XSignString xssAttributeCertAutorityURLs = null;
            try
            {
                string attributeCertAutorityURL = "";
                foreach (string s in attrCertURLs)
                {
                    // A delimiter is appended after every URL and the result is then trimmed. Trim
                    // removes only whitespace, so {"a", "b"} with ' ' gives "a b", while with ';'
                    // it gives "a;b;".
                    attributeCertAutorityURL += s + delimiter;
                }
                attributeCertAutorityURL = attributeCertAutorityURL.Trim();
                xssAttributeCertAutorityURLs = new XSignString(attributeCertAutorityURL);
                XS_ATTRIBUTE_AUTHORITY_DATA attributeAuthorityData = new XS_ATTRIBUTE_AUTHORITY_DATA(xssAttributeCertAutorityURLs, enabled);
                SetStructOption(XS_OPTION_ID.XSO_ATTRIBUTE_AUTHORITY_LIST, attributeAuthorityData);
            }
            finally {
                // Errors from disposal are swallowed so they cannot replace an exception thrown by
                // the option call.
                try
                {
                    xssAttributeCertAutorityURLs.Dispose();
                }
                catch { /* Ignored */ }
            }            
        }

        public void SetPdfSigningData(IPdfSigningData pdfSigningData)
        {
            // The managed signing data is converted into its native struct and set as a single
            // struct option.
            XS_PDF_SIGNING_DATA _pdfsData = new XS_PDF_SIGNING_DATA(pdfSigningData);
            SetStructOption(XS_OPTION_ID.XSO_PDF_SIGNING_DATA, _pdfsData);
        }

        /// <summary>
        /// This is the status message callback installed in XSK during initialization.
        /// </summary>
        private UInt32 OnStatusMessage(IntPtr pMessage)
        {           
            // Native code calls this method. Every path returns a status code, so no exception
            // escapes into the native caller.
            try {
                if (StatusMessage != null)
                    StatusMessage(XSignString.GetString(pMessage));
                return (uint) XS_ERROR_CODE.XSE_SUCCESS;
            } catch (XsignActionCancelledException) {
                return (uint) XS_ERROR_CODE.XSE_ACTION_CANCELLED;
            } catch (Exception) {
               return (uint) XS_ERROR_CODE.XSE_SUCCESS;
            }
        }

        public void SetEncryptingPasswordCallback(EncryptingPasswordCallback encryptingPasswordCallback)
        {
            // A null callback is stored but not sent to the library, so a callback registered
            // earlier stays installed natively.
            mEncryptingPasswordCallback = encryptingPasswordCallback;
            if (mEncryptingPasswordCallback != null)
            {
                ErrorCodeParser.ParseResult(SetEncryptingPasswordCallback((uint)XS_OPTION_ID.XSO_ENCRYPTING_PASSWORD_CALLBACK,
                                                                                        mEncryptingPasswordCallback));
            }
        }

        public void SetRoleCertCallbacks(RoleCertCallback roleCertCallback, StoreRoleDescriptionFileCallback storeRoleCallback)
        {
            // Each callback is registered only when it is not null, and its static field keeps the
            // delegate reachable for the native pointer. A null argument leaves the earlier
            // registration of that kind untouched.
            if (roleCertCallback != null)
            {
                mRCCallbackStore = roleCertCallback;
                ErrorCodeParser.ParseResult(SetRoleCertCallback((uint)XS_OPTION_ID.XSO_ROLE_CERT_CALLBACK, roleCertCallback));
            }

            if (storeRoleCallback != null)
            {
                mSRDFCallbackStore = storeRoleCallback;
                ErrorCodeParser.ParseResult(SetStoreRoleDescriptionFileCallback((uint)XS_OPTION_ID.XSO_STORE_ROLE_DESCRIPTION_FILE_CALLBACK, storeRoleCallback));
            }
        }

        public void ResetRoleCertCallbacks()
        {
            // The native registrations are removed first and the static references cleared
            // afterwards, so each delegate stays reachable until the library no longer holds it.
            ErrorCodeParser.ParseResult(SetRoleCertCallback((uint)XS_OPTION_ID.XSO_ROLE_CERT_CALLBACK, null));
            ErrorCodeParser.ParseResult(SetStoreRoleDescriptionFileCallback((uint)XS_OPTION_ID.XSO_STORE_ROLE_DESCRIPTION_FILE_CALLBACK, null));
            mRCCallbackStore = null;
            mSRDFCallbackStore = null;
        }

        public IXSignDossier NewDossier()
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // The handle written by XS_NewDossier is wrapped in an XSignDossier that also
            // references this session.
            XS_NEW_DOSSIER_DATA newDossier = new XS_NEW_DOSSIER_DATA(true);
            uint resultDossierHandle = 0;
            ErrorCodeParser.ParseResult(XS_NewDossier(ref newDossier, out resultDossierHandle));
            return new XSignDossier(resultDossierHandle, this);
        }

        public EnabledTimestampUrls GetEnabledTimestampUrls()
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            IntPtr intPointerTSInfo = IntPtr.Zero;
            // The library writes a pointer to its own XS_ENABLED_TS_URLS_DATA. PtrToStructure
            // copies that into a managed struct, and its fields are read from the copy.
            ErrorCodeParser.ParseResult(XS_GetEnabledTSAURLs(ref intPointerTSInfo));
            XS_ENABLED_TS_URLS_DATA tsInfo = (XS_ENABLED_TS_URLS_DATA)Marshal.PtrToStructure(intPointerTSInfo, typeof(XS_ENABLED_TS_URLS_DATA));

            return new EnabledTimestampUrls(tsInfo.Enabled, tsInfo.AnyUrl, tsInfo.EnabledTsUrls);
        }
        /// <summary>
        /// Path-based worker for the public overloads. passAllXMLs is false for OpenDossier and
        /// true for OpenForeignDossier, and the handle comes back through the ref parameter.
        /// </summary>
        private void OpenDossier(string dossierPath, Boolean passAllXMLs, ref uint dossierHandle)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            using (XSignString xssDossierPath = new XSignString(dossierPath))
            {
                XS_OPEN_DOSSIER_DATA openDossier = new XS_OPEN_DOSSIER_DATA(xssDossierPath, passAllXMLs);
                ErrorCodeParser.ParseResult(XS_OpenDossier(ref openDossier, out dossierHandle));
            }
        }

        /// <summary>
        /// The byte array is wrapped in an XS_BUFFER, and that buffer is marshaled into native
        /// memory. Both are released by the using blocks after XS_OpenDossier returns.
        /// </summary>
        private void OpenDossier(byte[] dossierData, Boolean passAllXMLs, ref uint dossierHandle)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            using (XS_BUFFER xssDossierData = new XS_BUFFER(dossierData))
            using (XSignStruct<XS_BUFFER> xssDossierStruct = new XSignStruct<XS_BUFFER>(xssDossierData))
            {
                XS_OPEN_DOSSIER_DATA openDossier = new XS_OPEN_DOSSIER_DATA(xssDossierStruct, passAllXMLs);
                ErrorCodeParser.ParseResult(XS_OpenDossier(ref openDossier, out dossierHandle));
            }
        }

        public IXSignDossier OpenDossier(string dossierPath)
        {
            uint dossierHandle = 0;
            OpenDossier(dossierPath, false, ref dossierHandle);
            return new XSignDossier(dossierHandle, this);
        }

        public IXSignDossier OpenDossier(byte[] dossierData)
        {
            uint dossierHandle = 0;
            OpenDossier(dossierData, false, ref dossierHandle);
            return new XSignDossier(dossierHandle, this);
        }

        public IXSignForeignDossier OpenForeignDossier(string dossierPath)
        {
            uint dossierHandle = 0;
            OpenDossier(dossierPath, true, ref dossierHandle);
            // Only the path overload sets XSI_BASE_URI, using a value derived from the dossier
            // path by StringUtils. The byte-array overload has no path to derive it from.
            XSInformationUtils.XS_SetStringInformation(dossierHandle, XS_INFORMATION.XSI_BASE_URI, StringUtils.getBaseURIFromPath(dossierPath));
            
            return new XSignForeignDossier(dossierHandle, this);
        }

        public IXSignForeignDossier OpenForeignDossier(byte[] dossierData)
        {
            uint dossierHandle = 0;
            OpenDossier(dossierData, true, ref dossierHandle);
            return new XSignForeignDossier(dossierHandle, this);
        }

        public IXSignDossier CreateAcknowledgement(string dossierPath)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            using (XSignString xssDossierPath = new XSignString(dossierPath))
            {
                XS_CREATE_ACKNOWLEDGEMENT_DATA ackData = new XS_CREATE_ACKNOWLEDGEMENT_DATA(xssDossierPath);
                uint ackHandle = 0;
                // ParseResult is called only for a non-success code; on success the
                // acknowledgement handle is wrapped directly.
                uint result = XS_CreateAcknowledgement(ref ackData, out ackHandle);
                if (result != (uint)XS_ERROR_CODE.XSE_SUCCESS)
                    ErrorCodeParser.ParseResult(result);
                return new XSignDossier(ackHandle, this);
            }
        }

        public void SetCURLDebug(bool curl)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            SetByteOption((uint)XS_OPTION_ID.XSO_CURL_DEBUG, Convert.ToByte(curl ? 1 : 0));
        }

        public void SetCustomNamespace(string customNamespace, string customSchemaLocation)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // Both native strings are created before the try and disposed in finally, which also
            // happens when SetStructOption throws.
            XSignString xssNamespace = new XSignString(customNamespace);
            XSignString xssSchemaLocation = new XSignString(customSchemaLocation);
            try
            {
                XS_CUSTOM_NAMESPACE_DATA data = new XS_CUSTOM_NAMESPACE_DATA(xssNamespace, xssSchemaLocation);
                SetStructOption(XS_OPTION_ID.XSO_CUSTOM_NAMESPACE, data);
            }
            finally
            {
                xssNamespace.Dispose();
                xssSchemaLocation.Dispose();
            }
        }

        public void SetUseWindowsCertStore(Boolean useIt)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            ErrorCodeParser.ParseResult(SetByteOption((uint)XS_OPTION_ID.XSO_USE_WINDOWS_CERTSTORE_OPTION, (byte)(useIt ? 1 : 0)));
        }

        public void SetTrustedCertDirs(IEnumerable<string> dirPaths)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // Every directory is checked before any option is set, so one missing path throws
            // IOException and leaves the setting unchanged. The paths are then joined with ';',
            // for example "c:\a;c:\b".
            foreach (string dirPath in dirPaths)
            {
                if (!Directory.Exists(dirPath))
                    throw new IOException(String.Format("Directory does not exists: {0}", dirPath));
            }
            SetStringList(XS_OPTION_ID.XSO_TRUSTED_CERT_DIR, dirPaths, ';');
        }

        public void SetIntermediateCertDirs(IEnumerable<string> dirPaths)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // The same check-then-join rule applies to intermediate certificate directories.
            foreach (string dirPath in dirPaths)
            {
                if (!Directory.Exists(dirPath))
                    throw new IOException(String.Format("Directory does not exists: {0}", dirPath));
            }
            SetStringList(XS_OPTION_ID.XSO_INTERMEDIATE_CERT_DIR, dirPaths, ';');
        }

        public void SetCheckTrustedCertValidity(bool check)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            ErrorCodeParser.ParseResult(SetByteOption((uint)XS_OPTION_ID.XSO_CHECK_TRUSTED_CERT_VALIDITY, (byte)(check ? 1 : 0)));
        }
        
        /// <param name="pkcs11LibPath">If set, signing certificate will be opened using the PKCS#11 module defined here.</param>
        public void SetSigningCertificate(X509Certificate2 certificate, SecureString password, string pkcs11LibPath)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // On Unix and macOS the certificate always goes through SetCertificateOnUnix with the
            // password as user PIN, and the Windows branches below are skipped.
            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                case PlatformID.MacOSX:
                    SetCertificateOnUnix(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, certificate, password, pkcs11LibPath);
                    return;
            }

            //Ha nincs átadva a certifikátum, vagy nincs szükség jelszóra és tokenre, akkor csak az onWin32-t hívjuk meg
            if (certificate == null || (certificate.PrivateKey != null && password == null && String.IsNullOrEmpty(pkcs11LibPath)))
            {
                // For example, a certificate with an attached private key, no password and no
                // PKCS#11 path is passed only by its handle. A null certificate resets the default
                // signing context.
                SetCertificateOnWin32(XS_OPTION_ID.XSO_WIN_DEFAULT_SIGNING_CERT_CONTEXT, certificate);
                return;
            }

            //Ha van token az útvonallal együtt, vagy nincs minden megadva akkor a kulcsot adjuk át
            KeyType keyForm = KeyType.XS_KEYFORM_PKCS11;

            // The PKCS#11 key form is used when a module path is given, and the PFX form
            // otherwise.
            if (String.IsNullOrEmpty(pkcs11LibPath))
            {
                keyForm = KeyType.XS_KEYFORM_PFX;
            }

            // The key is referenced by the certificate thumbprint. No key password is sent, and
            // the same password is passed as both the user PIN and the context-specific PIN.
            SetKeyV2(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, pkcs11LibPath, keyForm, KeyRefType.XS_KEYREF_THUMBPRINT,
                     certificate.Thumbprint, null, password, password);
        }

        public void SetPublicEncryptorCertificate(X509Certificate2 certificate)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                case PlatformID.MacOSX:
                    SetCertificateOnUnix(XS_OPTION_ID.XSO_ENCRYPTING_CERTIFICATE, certificate, null, null);
                    return;
                default:
                    SetCertificateOnWin32(XS_OPTION_ID.XSO_WIN_DEFAULT_DECRYPTING_CERT_CONTEXT, certificate);
                    return;
            }
        }

        /// <summary>
        /// A null certificate resets the option with IntPtr.Zero. Otherwise
        /// X509Certificate2.Handle, the native certificate context on Windows, is passed as the
        /// value.
        /// </summary>
        private void SetCertificateOnWin32(XS_OPTION_ID option, X509Certificate2 certificate)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            if (certificate == null)
            {
                ErrorCodeParser.ParseResult(SetIntPtrOption((uint) option, IntPtr.Zero));
                return;
            }
            ErrorCodeParser.ParseResult(SetIntPtrOption((uint) option, certificate.Handle));
        }

        /// <summary>
        /// certificate must be non-null, since its Thumbprint is read. The password is passed only
        /// as user PIN, and the context-specific PIN stays null.
        /// </summary>
        private void SetCertificateOnUnix(XS_OPTION_ID option, X509Certificate2 certificate, SecureString password, 
            string pkcs11LibPath)
        {
            KeyType keyForm = KeyType.XS_KEYFORM_PKCS11;

            if (String.IsNullOrEmpty(pkcs11LibPath))
            {
                keyForm = KeyType.XS_KEYFORM_PFX;
            }

            //'password' is the user PIN parameter here
            SetKeyV2(option, pkcs11LibPath, keyForm, KeyRefType.XS_KEYREF_THUMBPRINT,
                     certificate.Thumbprint, null, password, null);
        }

        /// <summary>
        /// Sends only the file path. The overload below also sends a password through
        /// XSignSecureString.
        /// </summary>
        private void SetCertificateFile(XS_OPTION_ID option, string filePath)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            using (XSignString pathToUse = new XSignString(filePath))
            using (XS_CERTIFICATE_DATA certificateData = new XS_CERTIFICATE_DATA(pathToUse))
            {
                SetStructOption(option, certificateData);
            }
        }

        public void SetSigningCertificateFile(string filePath)
        {           
            SetCertificateFile(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, filePath);
        }

        private void SetCertificateFile(XS_OPTION_ID option, string filePath, SecureString password)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // The two wrappers are disposed separately, each inside its own try, so a failure on
            // one does not skip the other.
            XSignString pathToUse = null;
            XSignSecureString passwordToUse = null;
            try
            {
                pathToUse = new XSignString(filePath);
                passwordToUse = new XSignSecureString(password);
                using (XS_CERTIFICATE_DATA certificateData = new XS_CERTIFICATE_DATA(pathToUse, passwordToUse))
                {
                    SetStructOption(option, certificateData);
                }
            }
            finally
            {
                try
                {
                    pathToUse.Dispose();
                }
                catch { /* Ignored */ }
                try
                {
                    passwordToUse.Dispose();
                }
                catch { /* Ignored */ }
            }
        }

        public void SetSigningCertificateFile(string filePath, SecureString password)
        {           
            SetCertificateFile(XS_OPTION_ID.XSO_SIGNING_CERTIFICATE, filePath, password);
        }

        /// <summary>
        /// Builds one XS_CERTIFICATE_DATA that describes where the key lives (module path and key
        /// form), how it is referenced, and which secrets unlock it. That data is then set as a
        /// struct option.
        /// </summary>
        private void SetKeyV2(XS_OPTION_ID option, string pkcs11ModulePath, KeyType keyType, KeyRefType keyRefType,
                            string keyRefValue, SecureString keyPassword, SecureString userPIN,
                            SecureString contextSpecificPIN)
        {
            using (XSignString xssPKCS11ModulePath = new XSignString(pkcs11ModulePath))
            using (XSignString xssKeyRefValue = new XSignString(keyRefValue))
            {
                XSignSecureString xssSecureKeyPassword = null;
                XSignSecureString xssSecureUserPIN = null;
                XSignSecureString xssSecureContextSpecificPIN = null;
                try
                {
                    // A secret wrapper is created only for a non-null secret, so the struct
                    // receives null for any secret that was left out.
                    if (keyPassword != null)
                        xssSecureKeyPassword = new XSignSecureString(keyPassword);
                    if (userPIN != null)
                        xssSecureUserPIN = new XSignSecureString(userPIN);
                    if (contextSpecificPIN != null)
                        xssSecureContextSpecificPIN = new XSignSecureString(contextSpecificPIN);
                    using (XS_CERTIFICATE_DATA dataV1 = new XS_CERTIFICATE_DATA(xssPKCS11ModulePath, keyType,
                                                                                keyRefType, xssKeyRefValue,
                                                                                xssSecureKeyPassword,
                                                                                xssSecureUserPIN,
                                                                                xssSecureContextSpecificPIN))
                        SetStructOption(option, dataV1);
                }
                finally
                {
                    // Each wrapper is disposed in its own try, so one failure does not keep the
                    // remaining secrets from being released.
                    if (xssSecureKeyPassword != null)
                    {
                        try
                        {
                            xssSecureKeyPassword.Dispose();
                        }                       
                        catch {/* Ignored */}
                    }
                    if (xssSecureContextSpecificPIN != null)
                        try
                        {
                            xssSecureContextSpecificPIN.Dispose();
                        }
                        catch { /* Ignored */ }
                    if (xssSecureUserPIN != null)
                        try
                        {
                            xssSecureUserPIN.Dispose();
                        }
                        catch {/* Ignored */}
                }
            }
        }

        /// <summary>
        /// Sets the encrypting password and related data.
        /// </summary>
        /// <param name="password">The password used for encrypting. Cannot be null.</param>
        /// <param name="key">Digest of the key which will be derived from <c>password</c>. 
        /// Can be <c>null</c>, in which case the a default value of SHA256 is assumed.</param>
        /// <param name="encryptingAlgo">The applied encryption algorithm. Can be <c>null</c>, in 
        /// which case <c>"AES-256-CBC"</c> is assumed (as defined in <a href="http://www.w3.org/TR/xmlenc-core1/" 
        /// target="_blank">XML Encryption Syntax and Processing</a>).</param>
        public void SetEncryptingPassword(string password, string key, string encryptingAlgo)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            XSignString passWord = null;
            XSignString key_Digest = null;
            XSignString encryptingAlgoXSS = null;
            // The three native strings are built inside the try so the finally block can release
            // whichever ones were created.
            try
            {
                passWord = new XSignString(password);
                key_Digest = new XSignString(key);
                encryptingAlgoXSS = new XSignString(encryptingAlgo);

                XS_ENCRYPTING_PASSWORD_DATA passwordData = new XS_ENCRYPTING_PASSWORD_DATA(passWord, key_Digest,
                                                                                            encryptingAlgoXSS);
                SetStructOption(XS_OPTION_ID.XSO_ENCRYPTING_PASSWORD, passwordData);
            }
            finally
            {
                // Each wrapper is disposed independently, so a failure on one does not stop the
                // others from being released.
                try
                {
                    passWord.Dispose();
                }
                catch
                {/* Ignored */ }

                try
                {
                    key_Digest.Dispose();
                }
                catch
                {/* Ignored */ }

                try
                {
                    encryptingAlgoXSS.Dispose();
                }
                catch
                {/* Ignored */ }
            }
        }

        public void SetPrivateEncryptorKeyPKCS11v2(string pkcs11ModulePath, KeyRefType keyRefType, string keyRefValue,
            SecureString keyPassword,
            SecureString userPIN,
            SecureString contextSpecificPIN)
        {                        
            // Uses the same key path as the signing certificate, but always with the PKCS#11 form
            // and the encrypting certificate option.
            SetKeyV2(XS_OPTION_ID.XSO_ENCRYPTING_CERTIFICATE, pkcs11ModulePath, KeyType.XS_KEYFORM_PKCS11,
                     keyRefType, keyRefValue, keyPassword, userPIN, contextSpecificPIN);
        }

        /// <summary>
        /// Change the output encoding of XSignAPI SDK text outputs. Default is <c>UTF-8</c>.
        /// </summary>
        public void SetOutputEncoding(OutputEncoding encoding)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            // Initialize depends on this check passing, which is why it sets mInitialized before
            // calling this method.
            if (!mInitialized)
                throw new InvalidOperationException("XSign is not initialized! Changes will not take effect.");

            ErrorCodeParser.ParseResult(SetUIntOption((uint) XS_OPTION_ID.XSO_OUTPUT_ENCODING, (uint) encoding));
            // The encoding is recorded only after the native call succeeds, so a failed change
            // keeps the previous value.
            mOutputEncoding = encoding;
        }


        /// <summary>
        /// Set the locale.
        /// </summary>
        public void SetLocale(XSignLocale locale)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // XSignLocale2String maps the enum to the string sent to the library. The recorded
            // locale is updated only after the call succeeds.
            using (XSignString locale2 = new XSignString(XSignLocale2String(locale)))
                ErrorCodeParser.ParseResult(SetStringOption((uint)XS_OPTION_ID.XSO_LOCALE, locale2.Pointer));
            mLocale = locale;
        }
       
        public void SetWaitForGracePeriod(bool waitForGracePeriod)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            ErrorCodeParser.ParseResult(SetByteOption((uint)XS_OPTION_ID.XSO_CERT_WAIT_FOR_GRACE_PERIOD, (byte)(waitForGracePeriod ? 1 : 0)));
        }

        public void SetValidateArchiveTimestamp(bool validateArchiveTimestamp)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            ErrorCodeParser.ParseResult(SetByteOption((uint)XS_OPTION_ID.XSO_DOSSIER_VALIDATE_A_TIME_STAMP, (byte)(validateArchiveTimestamp ? 1 : 0)));
        }

        public void SendDataOnline(string url, string fileName)
        {
            using (XSignString xssURL = new XSignString(url))
            using (XSignString xssStreamName = new XSignString("stdin"))
            using (XSignString xssFileName = new XSignString(fileName))
            {
                IntPtr sendData = IntPtr.Zero;
                XS_SEND_DATA d = null;
                try
                {
                    XS_IO_DATA io = new XS_IO_DATA(xssFileName);
                    d = new XS_SEND_DATA(xssURL, xssStreamName, xssFileName, io);
                    // XS_SEND_DATA is a class, so it is marshaled into a separately allocated
                    // block and passed by pointer. Both the block and the managed object are
                    // released in finally, even when sending fails.
                    sendData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_SEND_DATA)));
                    Marshal.StructureToPtr(d, sendData, false);

                    ErrorCodeParser.ParseResult(XS_SendData(sendData));
                }
                finally
                {
                    if(sendData != IntPtr.Zero)
                        Marshal.FreeHGlobal(sendData);
                    if(d != null)
                        d.Dispose();
                }
            }
        }

        public RegistrationInformation GetRegistrationInformation()
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // The information is read from the library once, with handle 0, and then cached.
            // setRegInfoToNull forces the next call to read it again.
            if (mRegistrationInformation == null)
            {
                XS_REGINFO xs_reginfo = XSInformationUtils.XS_GetInformation<XS_REGINFO>(0, (UInt32)XS_INFORMATION.XSI_API_REGINFO_DATA);
                mRegistrationInformation = new RegistrationInformation(
                    xs_reginfo.ExpiryDate, 
                    xs_reginfo.RestrictionMask,
                    xs_reginfo.Version,
                    xs_reginfo.SDKPasswordHash,
                    xs_reginfo.RunMode,
                    xs_reginfo.UserNotice);
            }

            return mRegistrationInformation;
        }

        public void setRegInfoToNull()
        {
            mRegistrationInformation = null;
        }

        public IASiCContainer NewASiCContainer()
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            // The new container receives this session. The PDF and existing-container openers
            // below follow the same pattern, with a path.
            return new ASiCContainer(this);
        }

       
        public IASiCContainer OpenASiCContainer(string containerPath)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");
            
            return new ASiCContainer(this, containerPath);
        }

        public IPdfDocument OpenPdfDocument(String pdfDocumentPath)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignSession");

            return new PdfDocument(this, pdfDocumentPath);            
        }
    }   
}
