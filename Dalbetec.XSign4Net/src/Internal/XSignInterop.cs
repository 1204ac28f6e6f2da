using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
    // Layouts of the structs the engine (xsign.dll) reads and writes.
    // Unless Pack = 1 is given, a struct has the C compiler's natural alignment; strings are
    // UTF-8 char* (XSignString), flags are one byte (0/1), counts and enums are uint32.

    /// <summary>
    /// A byte block: {uint8_t* pBuffer; uint32_t bufferLength}. Built from a byte array it owns a
    /// copy in HGlobal memory, which Dispose frees. Blocks the engine writes are never freed here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_BUFFER : IDisposable
    {
        public IntPtr pBuffer;
        public uint bufferLength;

        internal static XS_BUFFER Empty
        {
            get { return new XS_BUFFER(); }
        }

        internal XS_BUFFER(byte[] data)
        {
            pBuffer = IntPtr.Zero;
            bufferLength = 0;
            if (data != null)
            {
                pBuffer = Marshal.AllocHGlobal(data.Length);
                Marshal.Copy(data, 0, pBuffer, data.Length);
                bufferLength = (uint)data.Length;
            }
        }

        internal byte[] GetBytes()
        {
            byte[] result = new byte[bufferLength];
            if (bufferLength > 0)
            {
                Marshal.Copy(pBuffer, result, 0, (int)bufferLength);
            }
            return result;
        }

        public void Dispose()
        {
            if (pBuffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pBuffer);
                pBuffer = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// Input or output of a call: {uint32 structSize; char* pFilePath; XS_BUFFER* pBuffer}. With a
    /// file path the engine reads/writes that file; otherwise it reads the buffer, or on output
    /// stores malloc'ed bytes into *pBuffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_IO_DATA
    {
        public uint structSize;
        public IntPtr pFilePath;
        public IntPtr pBuffer;

        internal XS_IO_DATA(XSignString filePath) : this(filePath, null)
        {
        }

        internal XS_IO_DATA(XSignStruct<XS_BUFFER> buffer) : this(null, buffer)
        {
        }

        internal XS_IO_DATA(XSignString filePath, XSignStruct<XS_BUFFER> buffer)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_IO_DATA));
            pFilePath = filePath == null ? IntPtr.Zero : filePath.Pointer;
            pBuffer = buffer == null ? IntPtr.Zero : buffer.Pointer;
        }
    }

    /// <summary>
    /// A list of handles: {uint32 count; int32_t* pHandles}. Built from an array it owns a copy,
    /// which Dispose frees; filled by the engine it points at engine memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_HANDLE_ARRAY : IDisposable
    {
        public uint count;
        public IntPtr pHandles;

        internal XS_HANDLE_ARRAY(int[] handles)
        {
            count = 0;
            pHandles = IntPtr.Zero;
            if (handles != null && handles.Length > 0)
            {
                pHandles = Marshal.AllocHGlobal(sizeof(int) * handles.Length);
                Marshal.Copy(handles, 0, pHandles, handles.Length);
                count = (uint)handles.Length;
            }
        }

        internal int[] GetHandles()
        {
            int[] handles = new int[count];
            if (count > 0 && pHandles != IntPtr.Zero)
            {
                Marshal.Copy(pHandles, handles, 0, (int)count);
            }
            return handles;
        }

        public void Dispose()
        {
            if (pHandles != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pHandles);
                pHandles = IntPtr.Zero;
                count = 0;
            }
        }
    }

    /// <summary>
    /// A list of strings the engine hands out: {uint32 count; char** ppStrings}.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_STRING_LIST
    {
        public uint count;
        public IntPtr ppStrings;

        internal List<string> ToList()
        {
            List<string> result = new List<string>((int)count);
            for (int i = 0; i < count; i++)
            {
                IntPtr p = Marshal.ReadIntPtr(ppStrings, i * IntPtr.Size);
                if (p != IntPtr.Zero)
                {
                    result.Add(XSignString.GetString(p));
                }
            }
            return result;
        }
    }

    /// <summary>
    /// One metadata entry of an XS_METADATA_MAP {uint32 metadataCount; XS_METADATA* pMetadataArray}:
    /// {char* pKey; char* pDisplayName; char* pValue}.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_METADATA
    {
        public IntPtr pKey;
        public IntPtr pDisplayName;
        public IntPtr pValue;

        internal XS_METADATA(XSignString key, XSignString displayName, XSignString value)
        {
            pKey = key.Pointer;
            pDisplayName = displayName.Pointer;
            pValue = value.Pointer;
        }

        internal string Key { get { return pKey == IntPtr.Zero ? null : XSignString.GetString(pKey); } }
        internal string DisplayName { get { return pDisplayName == IntPtr.Zero ? null : XSignString.GetString(pDisplayName); } }
        internal string Value { get { return pValue == IntPtr.Zero ? null : XSignString.GetString(pValue); } }
    }

    /// <summary>
    /// XS_Initialize input: {structSize; char* pWorkDir; char* pRegFilePath; XS_BUFFER* pRegFile;
    /// char* pSDKPassword}. Exactly one of pRegFilePath and pRegFile is set.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_INITIALIZE_DATA
    {
        public uint structSize;
        public IntPtr pWorkDir;
        public IntPtr pRegFilePath;
        public IntPtr pRegFile;
        public IntPtr pSDKPassword;

        internal XS_INITIALIZE_DATA(XSignString workDir, XSignString regFilePath, XSignString sdkPassword)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_INITIALIZE_DATA));
            pWorkDir = workDir.Pointer;
            pRegFilePath = regFilePath.Pointer;
            pRegFile = IntPtr.Zero;
            pSDKPassword = sdkPassword.Pointer;
        }

        internal XS_INITIALIZE_DATA(XSignString workDir, XSignStruct<XS_BUFFER> regFile, XSignString sdkPassword)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_INITIALIZE_DATA));
            pWorkDir = workDir.Pointer;
            pRegFilePath = IntPtr.Zero;
            pRegFile = regFile.Pointer;
            pSDKPassword = sdkPassword.Pointer;
        }
    }

    /// <summary>
    /// XS_Delete input: {structSize; uint32 handle} (document or signature).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_DELETE_DATA
    {
        public uint structSize;
        public uint handle;

        internal XS_DELETE_DATA(uint handle)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_DELETE_DATA));
            this.handle = handle;
        }
    }

    /// <summary>
    /// Registration information, XS_GetInformation(0, XSI_REGINFO). Dates are "yyyy-MM-dd" text,
    /// NULL when there is none.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_REGINFO
    {
        public uint structSize;
        public IntPtr pExpiryDate;
        public uint restrictionMask;
        public IntPtr pVersion;
        public IntPtr pSDKPasswordHash;
        public uint runMode;
        public IntPtr pUserNotice;
        public byte sdkIsRegistered;
        public XS_STRING_LIST interfaces;
        public XS_STRING_LIST parentServices;
        public XS_STRING_LIST operatingSystems;
        public byte clientIsRegistered;
        public uint maxNumberOfBulkPdfSignatures;
        public uint minAdESType;
        public IntPtr pMacAddress;
        public byte anySigningCert;
        public byte anyTSA;
        public byte anyMAC;
        public byte psd2ValidationEnabled;
        public byte remoteSignEnabled;
        public byte pssPaddingEnabled;
        public byte awsKMSEnabled;
        public byte offline;
        public byte hsmEnabled;
        public XS_STRING_LIST signingCerts;
        public XS_STRING_LIST trustedCerts;
        public XS_STRING_LIST enabledTSAURLs;
        public byte tsaURLEnabled;

        internal DateTime? ExpiryDate { get { return XSignString.GetDateTime(pExpiryDate); } }
        internal uint RestrictionMask { get { return restrictionMask; } }
        internal string Version { get { return GetString(pVersion); } }
        internal string SDKPasswordHash { get { return GetString(pSDKPasswordHash); } }
        internal RunMode RunMode { get { return (RunMode)runMode; } }
        internal string UserNotice { get { return GetString(pUserNotice); } }
        internal bool SDKIsRegistered { get { return sdkIsRegistered != 0; } }
        internal List<string> Interfaces { get { return interfaces.ToList(); } }
        internal List<string> ParentServices { get { return parentServices.ToList(); } }
        internal List<string> OperatingSystems { get { return operatingSystems.ToList(); } }
        internal bool ClientIsRegistered { get { return clientIsRegistered != 0; } }
        internal uint MaxNumberOfBulkPdfSignatures { get { return maxNumberOfBulkPdfSignatures; } }
        internal uint MinAdESType { get { return minAdESType; } }
        internal string MacAddress { get { return GetString(pMacAddress); } }
        internal bool AnySigningCert { get { return anySigningCert != 0; } }
        internal bool AnyTSA { get { return anyTSA != 0; } }
        internal bool AnyMAC { get { return anyMAC != 0; } }
        internal bool PSD2ValidationEnabled { get { return psd2ValidationEnabled != 0; } }
        internal bool RemoteSignEnabled { get { return remoteSignEnabled != 0; } }
        internal bool PSSPaddingEnabled { get { return pssPaddingEnabled != 0; } }
        internal bool AWSKMSEnabled { get { return awsKMSEnabled != 0; } }
        internal bool Offline { get { return offline != 0; } }
        internal bool HSMEnabled { get { return hsmEnabled != 0; } }
        internal List<string> SigningCerts { get { return signingCerts.ToList(); } }
        internal List<string> TrustedCerts { get { return trustedCerts.ToList(); } }
        internal List<string> EnabledTSAURLs { get { return enabledTSAURLs.ToList(); } }
        internal bool TSAURLEnabled { get { return tsaURLEnabled != 0; } }

        private static string GetString(IntPtr p)
        {
            return p == IntPtr.Zero ? null : XSignString.GetString(p);
        }
    }

    /// <summary>
    /// XS_GetEnabledTSAURLs output: {uint8 enabled; uint8 anyUrl; XS_STRING_LIST urls}.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_ENABLED_TS_URLS_DATA
    {
        public byte enabled;
        public byte anyUrl;
        public XS_STRING_LIST urls;

        internal bool Enabled { get { return enabled != 0; } }
        internal bool AnyUrl { get { return anyUrl != 0; } }
        internal string[] EnabledTsUrls { get { return urls.ToList().ToArray(); } }
    }
}
