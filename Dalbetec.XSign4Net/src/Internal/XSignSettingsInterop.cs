using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
    // Option payloads (XS_SetOption) and the certificate, send and register structs of
    // XSignSession. Natural alignment; strings are UTF-8 char*, flags one byte.

    /// <summary>XSO_PROXY_SETTINGS: {structSize; char* pAddress; uint32 port; uint8 bypassForLocal; char* pUser; char* pPassword; XS_PROXY_EXCEPTIONS* pExceptions}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_PROXY_SETTINGS_DATA
    {
        public uint structSize;
        public IntPtr pProxyAddress;
        public uint proxyPort;
        public byte bypassForLocal;
        public IntPtr pUsername;
        public IntPtr pPassword;
        public IntPtr pExceptions;

        internal XS_PROXY_SETTINGS_DATA(XSignString address, uint port, bool bypassForLocal, XSignString username, XSignString password, XS_PROXY_EXCEPTIONS exceptions)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_PROXY_SETTINGS_DATA));
            pProxyAddress = address.Pointer;
            proxyPort = port;
            this.bypassForLocal = (byte)(bypassForLocal ? 1 : 0);
            pUsername = username.Pointer;
            pPassword = password.Pointer;
            pExceptions = exceptions.Pointer;
        }
    }

    /// <summary>
    /// The proxy exception hosts as {uint32 count; char** ppHosts}, built in HGlobal memory;
    /// Dispose frees the strings and the list.
    /// </summary>
    internal sealed class XS_PROXY_EXCEPTIONS : IDisposable
    {
        private readonly List<XSignString> mHosts = new List<XSignString>();
        private IntPtr mArray;
        private XSignStruct<XS_STRING_LIST> mList;

        internal XS_PROXY_EXCEPTIONS(IList<string> hosts)
        {
            XS_STRING_LIST list = new XS_STRING_LIST();
            if (hosts != null && hosts.Count > 0)
            {
                mArray = Marshal.AllocHGlobal(IntPtr.Size * hosts.Count);
                for (int i = 0; i < hosts.Count; i++)
                {
                    XSignString host = new XSignString(hosts[i]);
                    mHosts.Add(host);
                    Marshal.WriteIntPtr(mArray, i * IntPtr.Size, host.Pointer);
                }
                list.count = (uint)hosts.Count;
                list.ppStrings = mArray;
            }
            mList = new XSignStruct<XS_STRING_LIST>(list);
        }

        internal IntPtr Pointer
        {
            get { return mList.Pointer; }
        }

        public void Dispose()
        {
            mList.Dispose();
            mHosts.ForEach(h => h.Dispose());
            mHosts.Clear();
            if (mArray != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(mArray);
                mArray = IntPtr.Zero;
            }
        }
    }

    /// <summary>XSO_LOG_FILE_PATH_EX: {structSize; char* pLogFilePath; uint32 debugLevel; uint32 maxLogSize}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_LOG_FILE_PATH_LEVEL
    {
        public uint structSize;
        public IntPtr pLogFilePath;
        public uint debugLevel;
        public uint maxLogSize;

        internal XS_LOG_FILE_PATH_LEVEL(XSignString logFilePath, uint debugLevel, uint maxLogSize)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_LOG_FILE_PATH_LEVEL));
            pLogFilePath = logFilePath.Pointer;
            this.debugLevel = debugLevel;
            this.maxLogSize = maxLogSize;
        }
    }

    /// <summary>XSO_DEBUG_CALLBACK_EX: {structSize; uint32 debugLevel; void (*callback)(const char*)}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_DEBUG_CALLBACK_EX_DATA
    {
        public uint structSize;
        public uint debugLevel;
        public IntPtr pCallback;

        internal XS_DEBUG_CALLBACK_EX_DATA(uint debugLevel, IntPtr callback)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_DEBUG_CALLBACK_EX_DATA));
            this.debugLevel = debugLevel;
            pCallback = callback;
        }
    }

    /// <summary>XSO_ARCHIVE_SETTINGS_DATA: {structSize; char* pArchiveUrl; void* pArchiveAuthCertContext}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_ARCHIVE_SETTINGS_DATA
    {
        public uint structSize;
        public IntPtr pArchiveUrl;
        public IntPtr pArchiveAuthCertContext;

        internal XS_ARCHIVE_SETTINGS_DATA(XSignString archiveUrl, IntPtr archiveAuthCertContext)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_ARCHIVE_SETTINGS_DATA));
            pArchiveUrl = archiveUrl.Pointer;
            pArchiveAuthCertContext = archiveAuthCertContext;
        }
    }

    /// <summary>One entry of XSO_BASIC_AUTH_LIST (XS_BASIC_AUTH_DATA_2.pHostData): {char* pHostName; char* pUserName; char* pPassword}.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_HOST_BASIC_AUTH_DATA
    {
        public IntPtr pHostName;
        public IntPtr pUserName;
        public IntPtr pPassword;

        internal XS_HOST_BASIC_AUTH_DATA(XSignString hostName, XSignString userName, XSignString password)
        {
            pHostName = hostName.Pointer;
            pUserName = userName.Pointer;
            pPassword = password.Pointer;
        }
    }

    /// <summary>XSO_ATTRIBUTE_AUTHORITY_LIST: {structSize; char* pUrl; uint8 enabled; uint32 acVersion}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_ATTRIBUTE_AUTHORITY_DATA
    {
        public uint structSize;
        public IntPtr pUrl;
        public byte enabled;
        public uint acVersion;

        internal XS_ATTRIBUTE_AUTHORITY_DATA(XSignString url, bool enabled, AttributeCertVersion acVersion)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_ATTRIBUTE_AUTHORITY_DATA));
            pUrl = url.Pointer;
            this.enabled = (byte)(enabled ? 1 : 0);
            this.acVersion = (uint)acVersion;
        }
    }

    /// <summary>XSO_CUSTOM_NAMESPACE: {structSize; char* pNamespace; char* pSchemaLocation}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_CUSTOM_NAMESPACE_DATA
    {
        public uint structSize;
        public IntPtr pNamespace;
        public IntPtr pSchemaLocation;

        internal XS_CUSTOM_NAMESPACE_DATA(XSignString customNamespace, XSignString schemaLocation)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_CUSTOM_NAMESPACE_DATA));
            pNamespace = customNamespace.Pointer;
            pSchemaLocation = schemaLocation.Pointer;
        }
    }

    /// <summary>XSO_ENCRYPTING_PASSWORD: {structSize; char* pPassword; char* pKeyPassword; char* pAlgorithm}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_ENCRYPTING_PASSWORD_DATA
    {
        public uint structSize;
        public IntPtr pPassword;
        public IntPtr pKeyPassword;
        public IntPtr pEncryptingAlgorithm;

        internal XS_ENCRYPTING_PASSWORD_DATA(XSignSecureString password, XSignSecureString keyPassword, XSignString encryptingAlgorithm)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_ENCRYPTING_PASSWORD_DATA));
            pPassword = password.Pointer;
            pKeyPassword = keyPassword.Pointer;
            pEncryptingAlgorithm = encryptingAlgorithm.Pointer;
        }
    }

    /// <summary>XSO_TSL_USAGE: {structSize; uint32 tslUsage; char* pCacheDir; char* pRootURL; char* pTrustedDir; uint8 serviceInfoUsage; char* pServiceInfoUrl}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_TSL_SETTINGS
    {
        public uint structSize;
        public uint tslUsage;
        public IntPtr pCacheDir;
        public IntPtr pRootURL;
        public IntPtr pTrustedDir;
        public byte serviceInfoUsage;
        public IntPtr pServiceInfoUrl;

        internal XS_TSL_SETTINGS(uint tslUsage, XSignString cacheDir, XSignString rootURL, XSignString trustedDir)
            : this(tslUsage, cacheDir, rootURL, trustedDir, false, null)
        {
        }

        internal XS_TSL_SETTINGS(uint tslUsage, XSignString cacheDir, XSignString rootURL, XSignString trustedDir, bool serviceInfoUsage, XSignString serviceInfoUrl)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_TSL_SETTINGS));
            this.tslUsage = tslUsage;
            pCacheDir = cacheDir.Pointer;
            pRootURL = rootURL.Pointer;
            pTrustedDir = trustedDir.Pointer;
            this.serviceInfoUsage = (byte)(serviceInfoUsage ? 1 : 0);
            pServiceInfoUrl = serviceInfoUrl == null ? IntPtr.Zero : serviceInfoUrl.Pointer;
        }
    }

    /// <summary>XSO_ALGORITHM_EXPIRATION_CHECKING: {structSize; uint8 use; char* pServiceUrl; char* pCacheDir; char* pLocalData}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_ALGORITHM_CHECKING_SETTINGS
    {
        public uint structSize;
        public byte useAlgorithmChecking;
        public IntPtr pServiceUrl;
        public IntPtr pCacheDir;
        public IntPtr pLocalData;

        internal XS_ALGORITHM_CHECKING_SETTINGS(bool useAlgorithmChecking, XSignString serviceUrl, XSignString cacheDir, XSignString localData)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_ALGORITHM_CHECKING_SETTINGS));
            this.useAlgorithmChecking = (byte)(useAlgorithmChecking ? 1 : 0);
            pServiceUrl = serviceUrl.Pointer;
            pCacheDir = cacheDir.Pointer;
            pLocalData = localData.Pointer;
        }
    }

    /// <summary>XS_SELECT_TOKEN_DATA: {structSize; char* atpUrl; char* clientId; char* clientSecret; char* atpName; char* tokenData; uint32 tokenType}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_SELECT_TOKEN_DATA
    {
        public uint structSize;
        public IntPtr pAtpUrl;
        public IntPtr pAtpClientId;
        public IntPtr pAtpClientSecret;
        public IntPtr pAtpName;
        public IntPtr pTokenData;
        public uint tokenType;

        internal XS_SELECT_TOKEN_DATA(XSignString atpUrl, XSignString atpClientId, XSignString atpClientSecret, XSignString atpName, XSignString tokenData, XSSelectTokenType tokenType)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_SELECT_TOKEN_DATA));
            pAtpUrl = atpUrl.Pointer;
            pAtpClientId = atpClientId.Pointer;
            pAtpClientSecret = atpClientSecret.Pointer;
            pAtpName = atpName.Pointer;
            pTokenData = tokenData.Pointer;
            this.tokenType = (uint)tokenType;
        }
    }

    /// <summary>Optional part of XSO_SELECT_ROLE_STRUCT_EX: {structSize; XS_SELECT_TOKEN_DATA* pToken}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_SELECT_ROLE_STRUCT_OPT
    {
        public uint structSize;
        public IntPtr pTokenData;

        internal XS_SELECT_ROLE_STRUCT_OPT(IntPtr tokenData)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_SELECT_ROLE_STRUCT_OPT));
            pTokenData = tokenData;
        }
    }

    /// <summary>XSO_SELECT_ROLE_STRUCT_EX: {char* pURL; char* pRole; char* pRoleNameType; XS_SELECT_ROLE_STRUCT_OPT* pOpt}, the three-pointer XSO_SELECT_ROLE_STRUCT plus the optional part.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_SELECT_ROLE_STRUCT_EX
    {
        public IntPtr pURL;
        public IntPtr pRole;
        public IntPtr pRoleNameType;
        public IntPtr pOptional;

        internal XS_SELECT_ROLE_STRUCT_EX(XSignString url, XSignString role, XSignString roleNameType, IntPtr optional)
        {
            pURL = url.Pointer;
            pRole = role.Pointer;
            pRoleNameType = roleNameType.Pointer;
            pOptional = optional;
        }
    }

    /// <summary>
    /// A key and certificate for the signing, encrypting or authentication certificate options:
    /// {structSize; uint32 keyForm (KeyType); char* pFilePath; XS_BUFFER* pBuffer; char* pPassword;
    /// char* pCertPath; char* pRemoteUrl; char* pRemotePIN; XS_PKCS11_KEY_DATA* pPkcs11}.
    /// The PKCS#11 part is allocated by this struct and freed by Dispose.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_CERTIFICATE_DATA : IDisposable
    {
        public uint structSize;
        public uint keyForm;
        public IntPtr pFilePath;
        public IntPtr pBuffer;
        public IntPtr pPassword;
        public IntPtr pCertPath;
        public IntPtr pRemoteUrl;
        public IntPtr pRemotePIN;
        public IntPtr pPkcs11;

        private XS_CERTIFICATE_DATA(KeyType keyForm)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_CERTIFICATE_DATA));
            this.keyForm = (uint)keyForm;
            pFilePath = IntPtr.Zero;
            pBuffer = IntPtr.Zero;
            pPassword = IntPtr.Zero;
            pCertPath = IntPtr.Zero;
            pRemoteUrl = IntPtr.Zero;
            pRemotePIN = IntPtr.Zero;
            pPkcs11 = IntPtr.Zero;
        }

        /// <summary>A certificate file (DER or PEM) without a key.</summary>
        internal XS_CERTIFICATE_DATA(XSignString certFilePath) : this(KeyType.XS_KEYFORM_CERT)
        {
            pFilePath = certFilePath.Pointer;
        }

        /// <summary>A certificate in a buffer without a key.</summary>
        internal XS_CERTIFICATE_DATA(XSignStruct<XS_BUFFER> certBuffer) : this(KeyType.XS_KEYFORM_CERT)
        {
            pBuffer = certBuffer.Pointer;
        }

        /// <summary>A PFX in a buffer with its password.</summary>
        internal XS_CERTIFICATE_DATA(XSignStruct<XS_BUFFER> pfxBuffer, XSignSecureString password) : this(KeyType.XS_KEYFORM_PFX)
        {
            pBuffer = pfxBuffer.Pointer;
            pPassword = password.Pointer;
        }

        /// <summary>A PFX file with its password.</summary>
        internal XS_CERTIFICATE_DATA(XSignString pfxPath, XSignSecureString password) : this(KeyType.XS_KEYFORM_PFX)
        {
            pFilePath = pfxPath.Pointer;
            pPassword = password.Pointer;
        }

        /// <summary>A PEM key file with its password and the certificate file.</summary>
        internal XS_CERTIFICATE_DATA(XSignString keyPath, XSignSecureString keyPassword, XSignString certPath) : this(KeyType.XS_KEYFORM_PEM)
        {
            pFilePath = keyPath.Pointer;
            pPassword = keyPassword.Pointer;
            pCertPath = certPath.Pointer;
        }

        /// <summary>A remote signer: its URL and PIN.</summary>
        internal XS_CERTIFICATE_DATA(IntPtr remoteUrl, IntPtr remotePIN) : this(KeyType.XS_KEYFORM_REMOTE)
        {
            pRemoteUrl = remoteUrl;
            pRemotePIN = remotePIN;
        }

        /// <summary>A key on a PKCS#11 token, or (with no module) in the PFX store.</summary>
        internal XS_CERTIFICATE_DATA(XSignString pkcs11ModulePath, KeyType keyType, KeyRefType keyRefType, XSignString keyRefValue,
            XSignSecureString keyPassword, XSignSecureString userPIN, XSignSecureString contextSpecificPIN, XSignString certRef,
            AuthServiceType serviceType, bool loginRequiredForPublicObjects) : this(keyType)
        {
            pPassword = keyPassword == null ? IntPtr.Zero : keyPassword.Pointer;
            XS_PKCS11_KEY_DATA keyData = new XS_PKCS11_KEY_DATA
            {
                structSize = (uint)Marshal.SizeOf(typeof(XS_PKCS11_KEY_DATA)),
                pModulePath = pkcs11ModulePath.Pointer,
                keyRefType = (uint)keyRefType,
                pKeyRefValue = keyRefValue.Pointer,
                pUserPIN = userPIN == null ? IntPtr.Zero : userPIN.Pointer,
                pContextSpecificPIN = contextSpecificPIN == null ? IntPtr.Zero : contextSpecificPIN.Pointer,
                pCertRef = certRef == null ? IntPtr.Zero : certRef.Pointer,
                serviceType = (uint)serviceType,
                loginRequiredForPublicObjects = (byte)(loginRequiredForPublicObjects ? 1 : 0)
            };
            pPkcs11 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_PKCS11_KEY_DATA)));
            Marshal.StructureToPtr(keyData, pPkcs11, false);
        }

        public void Dispose()
        {
            if (pPkcs11 != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pPkcs11);
                pPkcs11 = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// The key reference part of XS_CERTIFICATE_DATA: {structSize; char* pModulePath; uint32 keyRefType;
    /// char* pKeyRefValue; char* pUserPIN; char* pContextSpecificPIN; char* pCertRef; uint32 serviceType;
    /// uint8 loginRequiredForPublicObjects}.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_PKCS11_KEY_DATA
    {
        public uint structSize;
        public IntPtr pModulePath;
        public uint keyRefType;
        public IntPtr pKeyRefValue;
        public IntPtr pUserPIN;
        public IntPtr pContextSpecificPIN;
        public IntPtr pCertRef;
        public uint serviceType;
        public byte loginRequiredForPublicObjects;
    }

    /// <summary>XS_ParseCertificate input: {structSize; XS_BUFFER* pCertificate}; passed by pointer.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class XS_PARSE_CERTIFICATE_INPUT_DATA
    {
        public uint structSize;
        public IntPtr pCertificate;

        internal XS_PARSE_CERTIFICATE_INPUT_DATA(XSignStruct<XS_BUFFER> certificate)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_PARSE_CERTIFICATE_INPUT_DATA));
            pCertificate = certificate.Pointer;
        }
    }

    /// <summary>
    /// XS_ParseCertificate output, filled by the engine through the pointer: {structSize; char*
    /// pSubjectCN, pSubjectDN, pIssuerCN, pIssuerDN, pNotBefore, pNotAfter, pSerialNumber,
    /// pFingerprint; XS_QC_RESULT* pQCResult}.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class XS_PARSE_CERTIFICATE_OUTPUT_DATA
    {
        public uint structSize;
        public IntPtr pSubjectCN;
        public IntPtr pSubjectDN;
        public IntPtr pIssuerCN;
        public IntPtr pIssuerDN;
        public IntPtr pNotBefore;
        public IntPtr pNotAfter;
        public IntPtr pSerialNumber;
        public IntPtr pFingerprint;
        public IntPtr pQCResult;

        internal XS_PARSE_CERTIFICATE_OUTPUT_DATA()
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_PARSE_CERTIFICATE_OUTPUT_DATA));
        }
    }

    /// <summary>XS_ValidateCertificate input: {structSize; XS_BUFFER* pCertificate}; passed by pointer.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class XS_VALIDATE_CERTIFICATE_DATA
    {
        public uint structSize;
        public IntPtr pCertificate;

        internal XS_VALIDATE_CERTIFICATE_DATA(XSignStruct<XS_BUFFER> certificate)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_VALIDATE_CERTIFICATE_DATA));
            pCertificate = certificate.Pointer;
        }
    }

    /// <summary>
    /// Extra form fields of XS_SendData as an XS_MAP of key/value strings, built in HGlobal
    /// memory; Dispose frees it.
    /// </summary>
    internal sealed class XS_ADDITIONAL_FORM_DATA : IDisposable
    {
        private readonly List<XSignString> mStrings = new List<XSignString>();
        private IntPtr mArray;
        private XSignStruct<XS_MAP> mMap;

        internal XS_ADDITIONAL_FORM_DATA(IDictionary<string, string> formData)
        {
            XS_MAP map = new XS_MAP();
            if (formData != null && formData.Count > 0)
            {
                int entrySize = Marshal.SizeOf(typeof(XS_KEY_AND_VALUE));
                mArray = Marshal.AllocHGlobal(entrySize * formData.Count);
                int i = 0;
                foreach (KeyValuePair<string, string> pair in formData)
                {
                    XSignString key = new XSignString(pair.Key);
                    XSignString value = new XSignString(pair.Value);
                    mStrings.Add(key);
                    mStrings.Add(value);
                    XS_KEY_AND_VALUE entry = new XS_KEY_AND_VALUE { pKey = key.Pointer, pValue = value.Pointer };
                    Marshal.StructureToPtr(entry, new IntPtr(mArray.ToInt64() + i * entrySize), false);
                    i++;
                }
                map.keyAndValueCount = (uint)formData.Count;
                map.pKeyAndValueArray = mArray;
            }
            mMap = new XSignStruct<XS_MAP>(map);
        }

        internal IntPtr Pointer
        {
            get { return mMap.Pointer; }
        }

        public void Dispose()
        {
            mMap.Dispose();
            mStrings.ForEach(s => s.Dispose());
            mStrings.Clear();
            if (mArray != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(mArray);
                mArray = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// XS_SendData input: {structSize; char* pUrl; char* pMethod; char* pNameOnDisk; XS_IO_DATA in;
    /// XS_IO_DATA out; XS_MAP* pAdditionalFormData; char** ppMimeType}. *ppMimeType holds the request
    /// MIME type on input and is set by the engine to the response MIME type; the slot is
    /// allocated here and freed by Dispose.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal sealed class XS_SEND_DATA : IDisposable
    {
        public uint structSize;
        public IntPtr pUrl;
        public IntPtr pMethod;
        public IntPtr pNameOnDisk;
        public XS_IO_DATA inData;
        public XS_IO_DATA outData;
        public IntPtr pAdditionalFormData;
        public IntPtr ppMimeType;

        internal XS_SEND_DATA(XSignString url, XSignString method, XSignString nameOnDisk, XS_IO_DATA inData, XS_IO_DATA outData, XS_ADDITIONAL_FORM_DATA additionalFormData)
            : this(url, method, nameOnDisk, inData, outData, additionalFormData, null)
        {
        }

        internal XS_SEND_DATA(XSignString url, XSignString method, XSignString nameOnDisk, XS_IO_DATA inData, XS_IO_DATA outData, XS_ADDITIONAL_FORM_DATA additionalFormData, XSignString mimeType)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_SEND_DATA));
            pUrl = url.Pointer;
            pMethod = method.Pointer;
            pNameOnDisk = nameOnDisk.Pointer;
            this.inData = inData;
            this.outData = outData;
            pAdditionalFormData = additionalFormData == null ? IntPtr.Zero : additionalFormData.Pointer;
            ppMimeType = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(ppMimeType, mimeType == null ? IntPtr.Zero : mimeType.Pointer);
        }

        /// <summary>The MIME type in the slot: the response's after the call.</summary>
        internal IntPtr pMimeType
        {
            get { return ppMimeType == IntPtr.Zero ? IntPtr.Zero : Marshal.ReadIntPtr(ppMimeType); }
        }

        public void Dispose()
        {
            if (ppMimeType != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(ppMimeType);
                ppMimeType = IntPtr.Zero;
            }
        }
    }

    /// <summary>XS_SignHash input: {structSize; XS_IO_DATA in (unsigned hash); XS_IO_DATA out (signed hash)}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_SIGN_HASH_DATA
    {
        public uint structSize;
        public XS_IO_DATA inData;
        public XS_IO_DATA outData;

        internal XS_SIGN_HASH_DATA(XS_IO_DATA inData, XS_IO_DATA outData)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_SIGN_HASH_DATA));
            this.inData = inData;
            this.outData = outData;
        }
    }

    /// <summary>
    /// XS_Register input: {structSize; char* pRegKey; char* pRegURL; XS_IO_DATA* pOutput}. The
    /// output block is allocated here and freed by Dispose.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_REGISTER_DATA : IDisposable
    {
        public uint structSize;
        public IntPtr pRegKey;
        public IntPtr pRegURL;
        public IntPtr pOutput;

        internal XS_REGISTER_DATA(XSignString regKey, XSignString regURL, XS_IO_DATA output)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_REGISTER_DATA));
            pRegKey = regKey.Pointer;
            pRegURL = regURL.Pointer;
            pOutput = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_IO_DATA)));
            Marshal.StructureToPtr(output, pOutput, false);
        }

        public void Dispose()
        {
            if (pOutput != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pOutput);
                pOutput = IntPtr.Zero;
            }
        }
    }
}
