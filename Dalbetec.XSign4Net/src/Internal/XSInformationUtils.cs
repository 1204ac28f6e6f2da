/*
 * Reads and writes engine information items for an engine handle. GetPointer is the single route
 * into XS_GetInformation, and every return code passes through ErrorCodeParser.ParseResult. The
 * typed readers then turn the returned pointer into a struct, string or int. A NULL result turns
 * into a zero struct, null or 0. The attached-PKI readers all start from GetAttachedItems, which
 * walks the engine's item list and keeps the items of one type. They then copy each item's struct
 * and any arrays it points to into managed objects, using Str for every string. Nothing returned
 * by the engine is freed here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net.Internal
{
    /// <summary>
    /// Reads and writes the information items of engine objects (XS_GetInformation /
    /// XS_SetInformation) and sets pointer options.
    /// XS_GetInformation(handle, id, &amp;p) sets p to engine-owned data: a UTF-8 string, a struct,
    /// or for integer items a uint32. For items with an index (XSI_TRF_ALGORITHM,
    /// XSI_TRF_XPATH_PARAM) p carries the index in. XS_SetInformation(handle, id, p) takes a UTF-8
    /// string, a struct, or a pointer to an int32.
    /// </summary>
    internal static class XSInformationUtils
    {
        [DllImport("xsign.dll", EntryPoint = "XS_GetInformation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_GetInformation(uint handle, uint informationId, ref IntPtr pOut);

        [DllImport("xsign.dll", EntryPoint = "XS_SetInformation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_SetInformation(uint handle, uint informationId, IntPtr pValue);

        [DllImport("xsign.dll", EntryPoint = "XS_SetOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_SetOption(uint optionId, IntPtr pValue);

        private static IntPtr GetPointer(uint handle, uint informationId, IntPtr input)
        {
            // Callers pass IntPtr.Zero, or an index packed into the pointer value for indexed
            // items.
            IntPtr p = input;
            ErrorCodeParser.ParseResult(XS_GetInformation(handle, informationId, ref p));
            return p;
        }

        internal static T XS_GetInformation<T>(uint handle, uint informationId) where T : struct
        {
            // A NULL result yields new T(), so every field is zero. A count is then 0 and the
            // loops of the list readers run no times.
            IntPtr p = GetPointer(handle, informationId, IntPtr.Zero);
            if (p == IntPtr.Zero)
            {
                return new T();
            }
            // The struct is copied into managed memory, but its pointer fields still point into
            // engine-owned data.
            return (T)Marshal.PtrToStructure(p, typeof(T));
        }

        internal static string XS_GetStringInformation(uint handle, XS_INFORMATION informationId)
        {
            IntPtr p = GetPointer(handle, (uint)informationId, IntPtr.Zero);
            return p == IntPtr.Zero ? null : XSignString.GetString(p);
        }

        internal static string XS_GetStringInformation(uint handle, XS_INFORMATION informationId, uint index)
        {
            // The index travels as the pointer value itself. For example, index 2 is sent as
            // (IntPtr)2, and the engine replaces it with the string pointer.
            IntPtr p = GetPointer(handle, (uint)informationId, new IntPtr(index));
            return p == IntPtr.Zero ? null : XSignString.GetString(p);
        }

        internal static void XS_SetStringInformation(uint handle, XS_INFORMATION informationId, string value)
        {
            // The UTF-8 copy exists only until the using block ends, so the native call must be
            // finished with it before then.
            using (XSignString xsValue = new XSignString(value))
            {
                ErrorCodeParser.ParseResult(XS_SetInformation(handle, (uint)informationId, xsValue.Pointer));
            }
        }

        internal static int XS_GetIntInformation(uint handle, XS_INFORMATION informationId)
        {
            IntPtr p = GetPointer(handle, (uint)informationId, IntPtr.Zero);
            // Integer items arrive as a pointer to a 32-bit value; a NULL pointer reads as 0.
            return p == IntPtr.Zero ? 0 : Marshal.ReadInt32(p);
        }

        internal static void XS_SetIntInformation(uint handle, XS_INFORMATION informationId, int value)
        {
            // The engine takes a pointer to the int, so four unmanaged bytes hold the value for
            // the call. They are freed in finally whatever the call's outcome.
            IntPtr p = Marshal.AllocHGlobal(sizeof(int));
            try
            {
                Marshal.WriteInt32(p, value);
                ErrorCodeParser.ParseResult(XS_SetInformation(handle, (uint)informationId, p));
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        internal static XSI_ATTRIBUTES_2 XS_GetAttributes2(uint handle)
        {
            return XS_GetInformation<XSI_ATTRIBUTES_2>(handle, (uint)XS_INFORMATION.XSI_ATTRIBUTES_2);
        }

        internal static void SetOption(XS_OPTION_ID optionId, IntPtr value)
        {
            // Options are global settings and take no handle, unlike the information items above.
            ErrorCodeParser.ParseResult(XS_SetOption((uint)optionId, value));
        }

        /// <summary>
        /// The signer's certificate chain (XSI_CERTIFICATE_CHAIN), signer first.
        /// </summary>
        internal static IList<X509Certificate2> GetCertificateChain(uint handle)
        {
            List<X509Certificate2> chain = new List<X509Certificate2>();
            XS_CERTIFICATE_CHAIN chainStruct = XS_GetInformation<XS_CERTIFICATE_CHAIN>(handle, (uint)XS_INFORMATION.XSI_CERTIFICATE_CHAIN);
            // mppCertInBase64Array is an array of char* holding mChainSize entries. Entry i is
            // read at offset i × IntPtr.Size, so on 64-bit entry 2 sits at offset 16.
            for (int i = 0; i < chainStruct.mChainSize; i++)
            {
                IntPtr p = Marshal.ReadIntPtr(chainStruct.mppCertInBase64Array, i * IntPtr.Size);
                // Each Base64 string is decoded to DER bytes, from which an X509Certificate2 is
                // built; bad Base64 throws FormatException.
                chain.Add(new X509Certificate2(Convert.FromBase64String(XSignString.GetString(p))));
            }
            return chain;
        }

        internal static IList<AttachedTS> GetAttachedTimestamps(uint handle)
        {
            List<AttachedTS> result = new List<AttachedTS>();
            foreach (IntPtr p in GetAttachedItems(handle, AttachedPKIItemType.XS_APIT_TS))
            {
                // Each pointer from GetAttachedItems is taken to be an XS_ATTACHED_TS because the
                // list was filtered by XS_APIT_TS.
                XS_ATTACHED_TS ts = (XS_ATTACHED_TS)Marshal.PtrToStructure(p, typeof(XS_ATTACHED_TS));
                result.Add(new AttachedTS(Str(ts.pTimeString), Str(ts.pSerialNumber), ts.accuracy_s, ts.accuracy_ms, ts.accuracy_us,
                    ts.version, Str(ts.pHashAlgorithm), Str(ts.pItemName), Str(ts.pStatusText), Str(ts.pNonce), Str(ts.pPolicyIdentifier),
                    Str(ts.pMessageImprint), ts.TSACertificateInDER.GetBytes(), ts.rfc3161Compliant != 0, Str(ts.pSignAlgorithm),
                    Str(ts.pSignKeyDescription), Str(ts.pCertSignAlgorithm), ReadQCResult(ts.pQCResult)));
            }
            return result;
        }

        internal static IList<AttachedCertificate> GetAttachedCertificates(uint handle)
        {
            List<AttachedCertificate> result = new List<AttachedCertificate>();
            foreach (IntPtr p in GetAttachedItems(handle, AttachedPKIItemType.XS_APIT_CERTIFICATE))
            {
                XS_ATTACHED_CERTIFICATE cert = (XS_ATTACHED_CERTIFICATE)Marshal.PtrToStructure(p, typeof(XS_ATTACHED_CERTIFICATE));
                result.Add(new AttachedCertificate(Str(cert.pSubjectDN), Str(cert.pEmailAddress), cert.CertificateInDER.GetBytes()));
            }
            return result;
        }

        internal static IList<AttachedCRL> GetAttachedCRLs(uint handle)
        {
            List<AttachedCRL> result = new List<AttachedCRL>();
            foreach (IntPtr p in GetAttachedItems(handle, AttachedPKIItemType.XS_APIT_CRL))
            {
                XS_ATTACHED_CRL crl = (XS_ATTACHED_CRL)Marshal.PtrToStructure(p, typeof(XS_ATTACHED_CRL));
                result.Add(new AttachedCRL(Str(crl.pIssuerDN), crl.CRLInDer.GetBytes()));
            }
            return result;
        }

        internal static IList<AttachedOCSP> GetAttachedOCSPs(uint handle)
        {
            List<AttachedOCSP> result = new List<AttachedOCSP>();
            foreach (IntPtr p in GetAttachedItems(handle, AttachedPKIItemType.XS_APIT_OCSP))
            {
                XS_ATTACHED_OCSP ocsp = (XS_ATTACHED_OCSP)Marshal.PtrToStructure(p, typeof(XS_ATTACHED_OCSP));
                List<OCSPSingleResponse> singleResponses = new List<OCSPSingleResponse>();
                // The single responses form one contiguous array, stepped by the marshaled struct
                // size. Response i sits at the start address plus i × size, and ToInt64 keeps the
                // sum right on both 32-bit and 64-bit.
                int size = Marshal.SizeOf(typeof(XS_OCSP_SINGLE_RESPONSE));
                for (int i = 0; i < ocsp.SingleResponses.ulCount; i++)
                {
                    XS_OCSP_SINGLE_RESPONSE r = (XS_OCSP_SINGLE_RESPONSE)Marshal.PtrToStructure(
                        new IntPtr(ocsp.SingleResponses.pSingleResponses.ToInt64() + i * size), typeof(XS_OCSP_SINGLE_RESPONSE));
                    singleResponses.Add(new OCSPSingleResponse(r.bNotGood != 0, Str(r.pCertificateStatus), Str(r.pHashAlgorithm),
                        Str(r.pIssuerName), Str(r.pIssuerKey), Str(r.pCurrentUpdate), Str(r.pNextUpdate), Str(r.pSerialNumber),
                        ReadExtensions(r.Extensions), Str(r.pRevocationTime), Str(r.pRevocationReason)));
                }
                result.Add(new AttachedOCSP(ocsp.version, Str(ocsp.pCertificateSubjectCN), Str(ocsp.pProducedAt), Str(ocsp.pResponderIdentifier),
                    Str(ocsp.pResponseStatus), Str(ocsp.pResponseType), Str(ocsp.pSignature), singleResponses,
                    ReadExtensions(ocsp.Extensions), ocsp.CertificateInDER.GetBytes()));
            }
            return result;
        }

        internal static IList<AttachedAttributeCert> GetAttachedAttributeCertificates(uint handle)
        {
            List<AttachedAttributeCert> result = new List<AttachedAttributeCert>();
            foreach (IntPtr p in GetAttachedItems(handle, AttachedPKIItemType.XS_APIT_ATTRIBUTE_CERTIFICATE))
            {
                XS_ATTACHED_ATTRIBUTE_CERTIFICATE ac = (XS_ATTACHED_ATTRIBUTE_CERTIFICATE)Marshal.PtrToStructure(p, typeof(XS_ATTACHED_ATTRIBUTE_CERTIFICATE));
                // Each attribute becomes its role name paired with the list of its role
                // authorities.
                List<KeyValuePair<string, List<string>>> attributes = new List<KeyValuePair<string, List<string>>>();
                int size = Marshal.SizeOf(typeof(XS_ATTACHED_ATTRIBUTE_CERTIFICATE_ATTRIBUTE));
                for (int i = 0; i < ac.pAttributes.ulCount; i++)
                {
                    XS_ATTACHED_ATTRIBUTE_CERTIFICATE_ATTRIBUTE a = (XS_ATTACHED_ATTRIBUTE_CERTIFICATE_ATTRIBUTE)Marshal.PtrToStructure(
                        new IntPtr(ac.pAttributes.pAttributes.ToInt64() + i * size), typeof(XS_ATTACHED_ATTRIBUTE_CERTIFICATE_ATTRIBUTE));
                    List<string> authorities = new List<string>();
                    for (int j = 0; j < a.RoleAuthorityList.ulCount; j++)
                    {
                        // The role authorities are an array of char* pointers, so entry j is read
                        // at offset j × IntPtr.Size.
                        authorities.Add(Str(Marshal.ReadIntPtr(a.RoleAuthorityList.pRoleAuthority, j * IntPtr.Size)));
                    }
                    attributes.Add(new KeyValuePair<string, List<string>>(Str(a.pRoleName), authorities));
                }
                result.Add(new AttachedAttributeCert(ac.version, ac.ulDigestedObjectType, attributes, Str(ac.pDigestAlgorithm),
                    Str(ac.pObjectDigest), Str(ac.pIssuerName), Str(ac.pSignatureAlgorithm), Str(ac.pSignatureValue),
                    Str(ac.pSerialNumber), Str(ac.pNotBefore), Str(ac.pNotAfter), Str(ac.pEntityName), Str(ac.pStatement)));
            }
            return result;
        }

        /// <summary>
        /// The items of one type from XSI_ATTACHED_PKI_ITEM_LIST, which the engine gives as
        /// XS_ATTACHED_PKI_ITEM_LIST {uint32 count; XS_ATTACHED_PKI_ITEM* items}, each item
        /// {uint32 type (AttachedPKIItemType); void* pItem}.
        /// </summary>
        private static List<IntPtr> GetAttachedItems(uint handle, AttachedPKIItemType type)
        {
            // Each call fetches and walks the whole list again, so every Get* reader costs one
            // engine call. Items keep the engine's order.
            List<IntPtr> items = new List<IntPtr>();
            XS_ATTACHED_PKI_ITEM_LIST list = XS_GetInformation<XS_ATTACHED_PKI_ITEM_LIST>(handle, (uint)XS_INFORMATION.XSI_ATTACHED_PKI_ITEM_LIST);
            // XS_ATTACHED_PKI_ITEM is Pack = 1, so its size has no padding: 4 + 8 = 12 bytes on
            // 64-bit and 8 on 32-bit. Item 3 on 64-bit therefore starts 36 bytes after pItems.
            int size = Marshal.SizeOf(typeof(XS_ATTACHED_PKI_ITEM));
            for (int i = 0; i < list.count; i++)
            {
                XS_ATTACHED_PKI_ITEM item = (XS_ATTACHED_PKI_ITEM)Marshal.PtrToStructure(new IntPtr(list.pItems.ToInt64() + i * size), typeof(XS_ATTACHED_PKI_ITEM));
                // Items of another type, and items whose data pointer is NULL, are skipped.
                if (item.type == (uint)type && item.pItem != IntPtr.Zero)
                {
                    items.Add(item.pItem);
                }
            }
            return items;
        }

        private static List<OCSPExtension> ReadExtensions(XS_EXTENSION_LIST list)
        {
            List<OCSPExtension> extensions = new List<OCSPExtension>();
            int size = Marshal.SizeOf(typeof(XS_EXTENSION));
            // The extensions are a contiguous array of XS_EXTENSION, stepped by its marshaled size
            // like the other native arrays here.
            for (int i = 0; i < list.ulCount; i++)
            {
                XS_EXTENSION e = (XS_EXTENSION)Marshal.PtrToStructure(new IntPtr(list.pExtensions.ToInt64() + i * size), typeof(XS_EXTENSION));
                extensions.Add(new OCSPExtension(e.bCriticality != 0, Str(e.pOID), Str(e.pName), Str(e.pValue)));
            }
            return extensions;
        }

        internal static QCResult ReadQCResult(IntPtr pQCResult)
        {
            // A NULL pointer means no QC result, and the method returns null rather than an empty
            // QCResult.
            if (pQCResult == IntPtr.Zero)
            {
                return null;
            }
            return new QCResult((XS_QC_RESULT)Marshal.PtrToStructure(pQCResult, typeof(XS_QC_RESULT)));
        }

        internal static string Str(IntPtr p)
        {
            // Every string in this file goes through this helper, so NULL always becomes null and
            // never an empty string.
            return p == IntPtr.Zero ? null : XSignString.GetString(p);
        }
    }

    /// <summary>
    /// Pack = 1 removes padding: count sits at offset 0 and pItems at 4, so the struct is 12 bytes
    /// on 64-bit. The engine's list must have this same layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_ATTACHED_PKI_ITEM_LIST
    {
        public uint count;
        public IntPtr pItems;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_ATTACHED_PKI_ITEM
    {
        public uint type;
        public IntPtr pItem;
    }

    /// <summary>An attached certificate: {structSize; char* pSubjectDN; char* pEmailAddress; XS_BUFFER CertificateInDER}, Pack = 1 like its siblings.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_ATTACHED_CERTIFICATE
    {
        /// <summary>
        /// With Pack = 1 the fields on 64-bit sit at offsets 0, 4, 12 and 20.
        /// </summary>
        public uint structSize;
        public IntPtr pSubjectDN;
        public IntPtr pEmailAddress;
        public XS_BUFFER CertificateInDER;
    }
}
