using System;
using System.Linq;
using System.Runtime.InteropServices;

using Dalbetec.XSign4Net.Internal;
using System.Collections.Generic;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Static wrapper over the native xsign.dll eSign entry points. Every public method turns
	/// managed arguments into unmanaged memory, calls one or more native functions, and sends each
	/// result code through ErrorCodeParser.ParseResult before reading any output.
	/// </summary>
	public class ESign
	{
		#region external methods
		[DllImport("xsign.dll", EntryPoint="XS_ESign_StartSession", CharSet=CharSet.Unicode,
			 CallingConvention=CallingConvention.Cdecl)]
		internal static extern uint XS_ESign_StartSession (IntPtr pStartUrl, ref XS_ESIGN_DOCUMENT_LIST pDocList, out IntPtr pSessionParams, ref XS_CUSTOM_ESIGN_PARAMS pCESignParams);
		
		[DllImport("xsign.dll", EntryPoint="XS_ESign_GetQRCode", CharSet=CharSet.Unicode,
			 CallingConvention=CallingConvention.Cdecl)]
		internal static extern uint XS_ESign_GetQRCode (IntPtr sessionJSON, IntPtr customURIScheme, ref XS_QR_BUFFER eSignQR);
		
		[DllImport("xsign.dll", EntryPoint="XS_ESign_GetSessionURI", CharSet=CharSet.Unicode,
			 CallingConvention=CallingConvention.Cdecl)]
		internal static extern uint XS_ESign_GetSessionURI (IntPtr sessionJSON, IntPtr customURIScheme, out IntPtr eSignURI);
		
		[DllImport("xsign.dll", EntryPoint="XS_ESign_CancelSession", CharSet=CharSet.Unicode,
			 CallingConvention=CallingConvention.Cdecl)]
		internal static extern uint XS_ESign_CancelSession (IntPtr sessionParams);

		[DllImport("xsign.dll", EntryPoint="XS_ESign_Poll_Certificate", CharSet=CharSet.Unicode,
			 CallingConvention=CallingConvention.Cdecl)]
		internal static extern uint XS_ESign_Poll_Certificate (IntPtr sessionParams, 
		                                                       out XS_BUFFER pOut, 
		                                                       ref XS_POLL_CERT pPollData,
		                                                       IntPtr pPollOptions);

		[DllImport("xsign.dll", EntryPoint="XS_ESign_Poll_SignedHashes", CharSet=CharSet.Unicode,
			 CallingConvention=CallingConvention.Cdecl)]
		internal static extern uint XS_ESign_Poll_SignedHashes (IntPtr sessionParams, 
		                                                        out XS_ESIGN_HASH_LIST pOut,
		                                                        ref XS_POLL_SIGNED pPollData,
		                                                        IntPtr pPollOptions);

		[DllImport("xsign.dll", EntryPoint="XS_ESign_Poll_SignedHashesForTransactional", CharSet=CharSet.Unicode,
		           CallingConvention=CallingConvention.Cdecl)]
		internal static extern uint XS_ESign_Poll_SignedHashesForTransactional(IntPtr sessionParams,
		                                                                       out XS_ESIGN_HASH_LIST pOut,
		                                                                       ref XS_POLL_SIGNED pPollData,
		                                                                       IntPtr pPollOptions,
		                                                                       XS_IO_DATA pCertData);
		
		[DllImport("xsign.dll", EntryPoint="XS_ESign_SetDocumentState", CharSet=CharSet.Unicode,
			 CallingConvention=CallingConvention.Cdecl)]
		internal static extern uint XS_ESign_SetDocumentState(IntPtr sessionParams, IntPtr setDocumentStateURL, ref XS_ESIGN_DOCUMENT_STATE_LIST pDocumentStateList);

		#endregion
		
		#region methods
		/// <summary>
		/// Skips IntPtr.Zero, so finally blocks can call it on pointers whose allocation never ran,
		/// such as list pointers set to Zero before their try block.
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
		/// Start eSigning session in given URL
		/// </summary>
		/// <param name="sURL">URL of the CMC service provider.</param>
		/// <param name="sDocList">Document list</param>
		/// <param name="sessionJSON">Session JSON</param>
		/// <param name="sessionQR">Session QR Code</param>
		public static void XSignStartSession (string sURL, List<string> sDocList, out string sessionJSON, out byte[] sessionQR)
		{
            LocalizedString loc = LocalizedString.Instance;
			// The service-provider name and message shown to the signer come from the localized
			// string table, not from the caller.
			XS_CUSTOM_ESIGN_PARAMS cParams = new XS_CUSTOM_ESIGN_PARAMS (new XSignString(loc.custom_esign_param_spname), new XSignString(loc.custom_esign_param_message));
			string tmp;
			// The URI comes back from the shared path as well, but this overload drops it.
			XSignStartSessionInternal(sURL, sDocList, ref cParams, out sessionJSON, out sessionQR, out tmp);
		}
		
		/// <summary>
		/// Start eSigning session in given URL
		/// </summary>
		/// <param name="sURL">URL of the CMC service provider.</param>
		/// <param name="sDocList">Document list</param>
		/// <param name="tokenForPassByMENotification">Token to be appended to the end of notification url (to be passed to the notification server by MarySign Server</param>
		/// <param name="sessionJSON">Session JSON</param>
		/// <param name="sessionQR">Session QR Code</param>
		public static void XSignStartSession (string sURL, List<string> sDocList, string tokenForPassByMENotification, out string sessionJSON, out byte[] sessionQR)
		{
            LocalizedString loc = LocalizedString.Instance;
			XS_CUSTOM_ESIGN_PARAMS cParams = new XS_CUSTOM_ESIGN_PARAMS (new XSignString(loc.custom_esign_param_spname), new XSignString(loc.custom_esign_param_message), new XSignString(tokenForPassByMENotification));
			string tmp;
			XSignStartSessionInternal(sURL, sDocList, ref cParams, out sessionJSON, out sessionQR, out tmp);
		}
		
		/// <summary>
		/// Start eSigning session in given URL
		/// </summary>
		/// <param name="sURL">URL of the CMC service provider.</param>
		/// <param name="sDocList">Document list</param>
		/// <param name="sessionJSON">Session JSON</param>
		/// <param name="sessionURI">Session URI</param>
		public static void XSignStartSession (string sURL, List<string> sDocList, out string sessionJSON, out string sessionURI)
		{
            LocalizedString loc = LocalizedString.Instance;
			XS_CUSTOM_ESIGN_PARAMS cParams = new XS_CUSTOM_ESIGN_PARAMS (new XSignString(loc.custom_esign_param_spname), new XSignString(loc.custom_esign_param_message));
			byte[] tmp;
			XSignStartSessionInternal(sURL, sDocList, ref cParams, out sessionJSON, out tmp, out sessionURI);
		}
		
		/// <summary>
		/// Start eSigning session in given URL
		/// </summary>
		/// <param name="sURL">URL of the CMC service provider.</param>
		/// <param name="sDocList">Document list</param>
		/// <param name="tokenForPassByMENotification">Token to be appended to the end of notification url (to be passed to the notification server by MarySign Server</param>
		/// <param name="sessionJSON">Session JSON</param>
		/// <param name="sessionURI">Session URI</param>
		public static void XSignStartSession (string sURL, List<string> sDocList, string tokenForPassByMENotification, out string sessionJSON, out string sessionURI)
		{
            LocalizedString loc = LocalizedString.Instance;
			XS_CUSTOM_ESIGN_PARAMS cParams = new XS_CUSTOM_ESIGN_PARAMS (new XSignString(loc.custom_esign_param_spname), new XSignString(loc.custom_esign_param_message), new XSignString(tokenForPassByMENotification));
			byte[] tmp;
			XSignStartSessionInternal(sURL, sDocList, ref cParams, out sessionJSON, out tmp, out sessionURI);
		}

		/// <summary>
		/// Start eSigning session in given URL
		/// </summary>
		/// <param name="sURL">URL of the CMC service provider.</param>
		/// <param name="sDocList">Document list</param>
		/// <param name="sessionJSON">Session JSON</param>
		/// <param name="sessionQR">Session QR Code</param>
		/// <param name="sessionURI">Session URI</param>
		public static void XSignStartSession (string sURL, List<string> sDocList, out string sessionJSON, out byte[] sessionQR, out string sessionURI)
		{
            LocalizedString loc = LocalizedString.Instance;
			XS_CUSTOM_ESIGN_PARAMS cParams = new XS_CUSTOM_ESIGN_PARAMS (new XSignString(loc.custom_esign_param_spname), new XSignString(loc.custom_esign_param_message));
			XSignStartSessionInternal(sURL, sDocList, ref cParams, out sessionJSON, out sessionQR, out sessionURI);
		}
		
		/// <summary>
		/// Start eSigning session in given URL
		/// </summary>
		/// <param name="sURL">URL of the CMC service provider.</param>
		/// <param name="sDocList">Document list</param>
		/// <param name="tokenForPassByMENotification">Token to be appended to the end of notification url (to be passed to the notification server by MarySign Server</param>
		/// <param name="sessionJSON">Session JSON</param>
		/// <param name="sessionQR">Session QR Code</param>
		/// <param name="sessionURI">Session URI</param>
		public static void XSignStartSession (string sURL, List<string> sDocList, string tokenForPassByMENotification, out string sessionJSON, 
		                                      out byte[] sessionQR, out string sessionURI)
		{
            LocalizedString loc = LocalizedString.Instance;
			XS_CUSTOM_ESIGN_PARAMS cParams = new XS_CUSTOM_ESIGN_PARAMS (new XSignString(loc.custom_esign_param_spname), new XSignString(loc.custom_esign_param_message), new XSignString(tokenForPassByMENotification));
			XSignStartSessionInternal(sURL, sDocList, ref cParams, out sessionJSON, out sessionQR, out sessionURI);
		}

		/// <summary>
		/// Start eSigning session in given URL
		/// </summary>
		/// <param name="sURL">URL of the CMC service provider.</param>
		/// <param name="sDocList">Document list</param>
		/// <param name="documentStateProvided">Tell Xsign server that a set document state request will be sent.</param>
		/// <param name="sessionJSON">Session JSON</param>
		/// <param name="sessionQR">Session QR Code</param>
		/// <param name="sessionURI">Session URI</param>
		public static void XSignStartSession (string sURL, List<string> sDocList, bool documentStateProvided, out string sessionJSON, 
		                                      out byte[] sessionQR, out string sessionURI)
		{
            LocalizedString loc = LocalizedString.Instance;
			XS_CUSTOM_ESIGN_PARAMS cParams = new XS_CUSTOM_ESIGN_PARAMS (new XSignString(loc.custom_esign_param_spname), new XSignString(loc.custom_esign_param_message), documentStateProvided);
			XSignStartSessionInternal(sURL, sDocList, ref cParams, out sessionJSON, out sessionQR, out sessionURI);
		}
		
		/// <summary>
		/// Start eSigning session in given URL
		/// </summary>
		/// <param name="sURL">URL of the CMC service provider.</param>
		/// <param name="sDocList">Document list</param>
		/// <param name="tokenForPassByMENotification">Token to be appended to the end of notification url (to be passed to the notification server by MarySign Server</param>
		/// <param name="documentStateProvided">Tell Xsign server that a set document state request will be sent.</param>
		/// <param name="sessionJSON">Session JSON</param>
		/// <param name="sessionQR">Session QR Code</param>
		/// <param name="sessionURI">Session URI</param>
		public static void XSignStartSession (string sURL, List<string> sDocList, string tokenForPassByMENotification, bool documentStateProvided, out string sessionJSON, 
		                                      out byte[] sessionQR, out string sessionURI)
		{
            LocalizedString loc = LocalizedString.Instance;
			XS_CUSTOM_ESIGN_PARAMS cParams = new XS_CUSTOM_ESIGN_PARAMS (new XSignString(loc.custom_esign_param_spname), new XSignString(loc.custom_esign_param_message), new XSignString(tokenForPassByMENotification), documentStateProvided);
			XSignStartSessionInternal(sURL, sDocList, ref cParams, out sessionJSON, out sessionQR, out sessionURI);
		}

		/// <summary>
		/// All public XSignStartSession overloads end up here. This method always asks for both the
		/// QR code and the session URI, and each overload keeps only the outputs it exposes. The
		/// session JSON the native side returns is the handle for every later call: poll, cancel
		/// and set-state.
		/// </summary>
		private static void XSignStartSessionInternal (string sURL, List<string> sDocList, ref XS_CUSTOM_ESIGN_PARAMS cESignParams, out string sessionJSON,
		                                               out byte[] sessionQR, out string sessionURI)
		{
			// The string parameters are declared as IntPtr, so CharSet.Unicode on the imports does
			// not apply to them. Each string is converted here explicitly, as ANSI.
			IntPtr pURL = Marshal.StringToHGlobalAnsi (sURL);
			IntPtr pSessParams = IntPtr.Zero;
			
			XS_ESIGN_DOCUMENT_LIST xList = new XS_ESIGN_DOCUMENT_LIST ();
			// sDocList must not be null, because Count is read before any try block. An empty list
			// gives a count of 0 and a zero-length element block.
			xList.mDocumentCount = (uint)sDocList.Count;
			xList.mStructSize = (uint)Marshal.SizeOf(typeof(XS_ESIGN_DOCUMENT_LIST));
			// Builds one contiguous native array of XS_ESIGN_DOCUMENT elements. Its size is count
			// times element size; for example, 3 documents of S bytes each take 3*S bytes.
			// mDocumentCount and this block must describe the same number of elements.
			xList.mDocumentElements = Marshal.AllocHGlobal((int)xList.mDocumentCount * Marshal.SizeOf(typeof(XS_ESIGN_DOCUMENT)));
			try 
			{
				IntPtr pStart = xList.mDocumentElements;
				foreach (string doc in sDocList)
				{
					// fDeleteOld is false because the block comes fresh from AllocHGlobal and
					// holds no earlier structure. Passing true would make the marshaler free
					// whatever garbage pointers the block happens to contain.
					Marshal.StructureToPtr(new XS_ESIGN_DOCUMENT (new XSignString(doc), new XSignString(""), new XSignString("")) , pStart, false);
					// Moves forward one element size so the next document is written right after
					// this one, matching the layout in the allocation above.
					pStart += Marshal.SizeOf(typeof(XS_ESIGN_DOCUMENT));
				}
				
				// The uint result is widened to long. ParseResult gets the same value either way.
				long res = ESign.XS_ESign_StartSession (pURL, ref xList, out pSessParams, ref cESignParams);
				ErrorCodeParser.ParseResult (res);
				
				// Read the JSON before the next calls. pSessParams is also passed as input to
				// GetQRCode and GetSessionURI.
				sessionJSON = Marshal.PtrToStringAnsi(pSessParams);
				IntPtr pResURI = IntPtr.Zero;
				
				XS_QR_BUFFER qrBuffer = new XS_QR_BUFFER (QRType.QR_TYPE_BMP);
				// Zero is passed as customURIScheme to both the QR and URI calls, so no custom
				// scheme is requested.
				IntPtr tmp = IntPtr.Zero;
				res = ESign.XS_ESign_GetQRCode (pSessParams, tmp, ref qrBuffer);
				ErrorCodeParser.ParseResult (res);
				
				// The QR bytes are copied into a managed array, so the caller gets data that does
				// not depend on the native buffer. A bufferLength of 0 gives an empty array.
				sessionQR = new byte[qrBuffer.GetBuffer().bufferLength];
				Marshal.Copy(qrBuffer.GetBuffer().pBuffer, sessionQR, 0, (int)qrBuffer.GetBuffer().bufferLength);
				
				res = ESign.XS_ESign_GetSessionURI (pSessParams, tmp, out pResURI);
				ErrorCodeParser.ParseResult (res);
				sessionURI = Marshal.PtrToStringAnsi(pResURI);
			}
			finally
			{
				// Frees the blocks this method allocated with AllocHGlobal, also when a native
				// call fails and ParseResult throws.
				FreeIntPtr (pURL);
				FreeIntPtr (xList.mDocumentElements);
			}
		}

        /// <summary>
        /// Cancel multi eSign session.
        /// </summary>
        /// <param name="sSessionJSON">Session JSON</param>
        public static void XSignCancelSession (string sSessionJSON)
		{
			// The session JSON is passed as an ANSI copy, which is freed after the call whether or
			// not it succeeds.
			IntPtr pSessJSON = Marshal.StringToHGlobalAnsi(sSessionJSON);
			try 
			{
				uint res = ESign.XS_ESign_CancelSession(pSessJSON);
				ErrorCodeParser.ParseResult (res);
			}
			finally 
			{
				FreeIntPtr (pSessJSON);
			}
		}

		/// <summary>
		/// Get Certificate from the signature server after XSignStartSession
		/// </summary>
		/// <param name="sSessionJSON">Session JSON</param>
		/// <param name="pollOptions">Poll options(delay time in sec and timeout in msec(default 60000))</param>
		/// <param name="sCertURL">The url from which the user's certificate can be obtained (empty to omit)</param>
		/// <returns>Array of bytes containing the user's certificate</returns>
		public static byte[] XSignGetCertificate (string sSessionJSON, ESignPollSettings pollOptions, string sCertURL)
		{
			byte[] resultCert = null;
			IntPtr pSessJSON = Marshal.StringToHGlobalAnsi(sSessionJSON);
            
			try 
			{
                XS_BUFFER pCertData = XS_BUFFER.Empty;
				using (XSignString certURL = new XSignString(sCertURL))
				{
					XS_POLL_CERT pollData = new XS_POLL_CERT (certURL);
					// When the options are not set, a null pointer is passed, and the native side
					// uses its own delay and timeout.
					if (pollOptions.mIsSet)
					{
						// The options are copied to unmanaged memory only for the length of the
						// call. The using releases them once the poll returns or throws.
						using (XSignStruct<XS_ESIGN_POLL_OPTIONS> structPollOptions = new XSignStruct<XS_ESIGN_POLL_OPTIONS>(new XS_ESIGN_POLL_OPTIONS (pollOptions.mPollDelay, pollOptions.mPollTimeout)))
						{
							ErrorCodeParser.ParseResult(XS_ESign_Poll_Certificate(pSessJSON, out pCertData, ref pollData, structPollOptions.Pointer));
						}
					}
					else
					{
						ErrorCodeParser.ParseResult(XS_ESign_Poll_Certificate(pSessJSON, out pCertData, ref pollData, IntPtr.Zero));
					}
				}
				
				#region Return Value Conversion
				// The certificate is copied out of the native buffer into a managed array whose
				// length equals bufferLength.
				resultCert = new byte[pCertData.bufferLength];
				Marshal.Copy(pCertData.pBuffer, resultCert, 0, (int)pCertData.bufferLength);
				#endregion
				
				return resultCert;
			}
			finally 
			{
				FreeIntPtr (pSessJSON);
			}
		}

		/// <summary>
		/// Get Signed Hashes by transactional user certificate based on custom method.
		/// </summary>
		/// <param name="sSessionJSON">Session JSON</param>
		/// <param name="pollOptions">Poll options(pool delay time in sec and timeout in msec(default 60000))</param>
		/// <param name="sUnsignedHashURL">The url where Xsign server can read the unsigned document hash.</param>
		/// <param name="sSignedHashURL">The url where Xsign server can read the signed document hash.</param>
		/// <param name="sCertPath">The certificate path of the user or certificate</param>
		/// <param name="unsignedHashes">Unsigned hash list</param>
		/// <param name="usePKCS7">If true then the final signature returned is PKCS#7 else is CMS.</param>
		/// <returns>Signed document hash list</returns>
		public static List<string> XSignGetSignedHashesForTransactional (string sSessionJSON, ESignPollSettings pollOptions, string sUnsignedHashURL, string sSignedHashURL, string sCertPath, List<string> unsignedHashes, bool usePKCS7)
		{
			// The path string has to stay alive until the native poll returns, so the call and its
			// return are inside the using.
			using (XSignString path = new XSignString(sCertPath))
			{
				XS_IO_DATA cert = new XS_IO_DATA (path);
				return XSignGetSignedHashesImpl(sSessionJSON, pollOptions, sUnsignedHashURL, sSignedHashURL, cert, unsignedHashes, usePKCS7);
			}
		}
		
		/// <summary>
		/// Get Signed Hashes by transactional user certificate based on custom method.
		/// </summary>
		/// <param name="sSessionJSON">Session JSON</param>
		/// <param name="pollOptions">Poll options(pool delay time in sec and timeout in msec(default 60000))</param>
		/// <param name="sUnsignedHashURL">The url where Xsign server can read the unsigned document hash.</param>
		/// <param name="sSignedHashURL">The url where Xsign server can read the signed document hash.</param>
		/// <param name="certData">The certificate of the user</param>
		/// <param name="unsignedHashes">Unsigned hash list</param>
		/// <param name="usePKCS7">If true then the final signature returned is PKCS#7 else is CMS.</param>
		/// <returns>Signed document hash list</returns>
		public static List<string> XSignGetSignedHashesForTransactional (string sSessionJSON, ESignPollSettings pollOptions, string sUnsignedHashURL, string sSignedHashURL, byte[] certData, List<string> unsignedHashes, bool usePKCS7)
		{
            // Nested lifetimes: buffer must outlive structCert, and structCert must outlive the
            // native call that XS_IO_DATA points into. For that reason the return sits inside both
            // using blocks.
            using (XS_BUFFER buffer = new XS_BUFFER(certData))
			{
                using (XSignStruct<XS_BUFFER> structCert = new XSignStruct<XS_BUFFER>(buffer))
                {
                    XS_IO_DATA cert = new XS_IO_DATA(structCert);
                    return XSignGetSignedHashesImpl(sSessionJSON, pollOptions, sUnsignedHashURL, sSignedHashURL, cert, unsignedHashes, usePKCS7);
                }
			}
		}

		/// <summary>
		/// Get Signed Hashes.
		/// </summary>
		/// <param name="sSessionJSON">Session JSON</param>
		/// <param name="pollOptions">Poll options(pool delay time in sec and timeout in msec(default 60000))</param>
		/// <param name="sUnsignedHashURL">The url where Xsign server can read the unsigned document hash.</param>
		/// <param name="sSignedHashURL">The url where Xsign server can read the signed document hash.</param>
		/// <param name="unsignedHashes">Unsigned hash list</param>
		/// <param name="usePKCS7">If true then the final signature returned is PKCS#7 else is CMS.</param>
		/// <returns>Signed document hash list</returns>
		public static List<string> XSignGetSignedHashes (string sSessionJSON, ESignPollSettings pollOptions, string sUnsignedHashURL, string sSignedHashURL, List<string> unsignedHashes, bool usePKCS7)
		{
			// A null cert makes the shared path call the plain signed-hash poll instead of the
			// transactional one.
			return XSignGetSignedHashesImpl(sSessionJSON, pollOptions, sUnsignedHashURL, sSignedHashURL, null, unsignedHashes, usePKCS7);
		}

		/// <summary>
		/// Shared path for plain and transactional polling. The presence of cert picks the native
		/// entry point, and pollOptions.mIsSet decides whether an options pointer or null is
		/// passed, which gives four call forms.
		/// </summary>
		private static List<string> XSignGetSignedHashesImpl (string sSessionJSON, ESignPollSettings pollOptions, string sUnsignedHashURL, 
		                                                      string sSignedHashURL, XS_IO_DATA? cert, List<string> unsignedHashes, bool usePKCS7)
		{
			List<string> resultHashList = new List<string>();
			
			IntPtr pSessJSON = Marshal.StringToHGlobalAnsi(sSessionJSON);
			try
			{
                XS_ESIGN_HASH_LIST outHashList = new XS_ESIGN_HASH_LIST();
                
				XS_ESIGN_HASH_LIST inHashList = new XS_ESIGN_HASH_LIST ();
				inHashList.mStructSize = (uint)Marshal.SizeOf(typeof(XS_ESIGN_HASH_LIST));
				// The count and the element block below must agree. An empty list gives 0 and a
				// zero-length allocation.
				inHashList.mDocumentHashCount = (uint)unsignedHashes.Count();
				inHashList.mDocumentHashes = IntPtr.Zero;
				try
				{
					inHashList.mDocumentHashes = Marshal.AllocHGlobal(unsignedHashes.Count() * Marshal.SizeOf(typeof(XS_ESIGN_HASH)));
					IntPtr inHashListPtr = inHashList.mDocumentHashes;
					foreach (string hash in unsignedHashes)
					{
						// The hashes go in the same order as unsignedHashes. The results read
						// below are in whatever order the native list returns them.
						Marshal.StructureToPtr(new XS_ESIGN_HASH(new XSignString(hash)), inHashListPtr, false);
						inHashListPtr += Marshal.SizeOf(typeof(XS_ESIGN_HASH));
					}
                    
                    // The hash list is copied to unmanaged memory, and pollData refers to that
                    // copy. The poll must finish inside this using.
                    using(XSignStruct<XS_ESIGN_HASH_LIST> structInHashList = new XSignStruct<XS_ESIGN_HASH_LIST>(inHashList))
					{
                        using (XSignString unsignedHashURL = new XSignString(sUnsignedHashURL))
                        using (XSignString signedHashURL = new XSignString(sSignedHashURL))
                        {
                            XS_POLL_SIGNED pollData = new XS_POLL_SIGNED(unsignedHashURL, signedHashURL, structInHashList, usePKCS7);
                            if (pollOptions.mIsSet)
                            {
                                using (XSignStruct<XS_ESIGN_POLL_OPTIONS> structPollOptions = new XSignStruct<XS_ESIGN_POLL_OPTIONS>(
                            new XS_ESIGN_POLL_OPTIONS(pollOptions.mPollDelay, pollOptions.mPollTimeout)))
                                {
                                    if (cert == null)
                                    {
                                        ErrorCodeParser.ParseResult(XS_ESign_Poll_SignedHashes(pSessJSON, out outHashList, ref pollData, structPollOptions.Pointer));
                                    }
                                    else
                                    {
                                        ErrorCodeParser.ParseResult(XS_ESign_Poll_SignedHashesForTransactional(pSessJSON, out outHashList, ref pollData, structPollOptions.Pointer, (XS_IO_DATA)cert));
                                    }
                                }
                            }
                            else
                            {
                                if (cert == null)
                                {
                                    ErrorCodeParser.ParseResult(XS_ESign_Poll_SignedHashes(pSessJSON, out outHashList, ref pollData, IntPtr.Zero));
                                }
                                else
                                {
                                    ErrorCodeParser.ParseResult(XS_ESign_Poll_SignedHashesForTransactional(pSessJSON, out outHashList, ref pollData, IntPtr.Zero, (XS_IO_DATA)cert));
                                }
                            }
						}
					}
					
					// mDocumentHashCount and mDocumentHashes come from the native side. Each step
					// reads one XS_ESIGN_HASH and moves forward by its size.
					for (int i = 0; i < outHashList.mDocumentHashCount; i++)
					{
						XS_ESIGN_HASH hash = new XS_ESIGN_HASH (new XSignString(""));
						Marshal.PtrToStructure(outHashList.mDocumentHashes, hash);
						// Every hash string is copied into a managed string, so the returned list
						// does not depend on native memory.
						resultHashList.Add (Marshal.PtrToStringAnsi(hash.mHash));
						outHashList.mDocumentHashes += Marshal.SizeOf(typeof(XS_ESIGN_HASH));
					}
					return resultHashList;
				}
				finally
				{
					FreeIntPtr (inHashList.mDocumentHashes);
				}
			}
			finally 
			{
				FreeIntPtr (pSessJSON);
			}
		}

		public static void XSignSetDocumentState(string sSessionJSON, string sSetDocumentStateURL, List<string> sDocumentStateList, List<string> sDocumentStateCommentList)
		{
			// The two lists are paired by index: entry i of the states goes with comment i. Null
			// lists or unequal counts are rejected before anything is allocated. Two empty lists
			// pass this check.
			if ((sDocumentStateList == null) || (sDocumentStateCommentList == null) || (sDocumentStateList.Count != sDocumentStateCommentList.Count))
			{
				throw new Exception("Bad parameters.");
			}
			IntPtr pSessJSON = Marshal.StringToHGlobalAnsi(sSessionJSON);
			using (XSignString setDocumentStateURL = new XSignString(sSetDocumentStateURL))
			{
				XS_ESIGN_DOCUMENT_STATE_LIST list = new XS_ESIGN_DOCUMENT_STATE_LIST ();
				list.mStructSize = (uint)Marshal.SizeOf(typeof(XS_ESIGN_DOCUMENT_STATE_LIST));
				list.mDocumentCount = (uint)sDocumentStateList.Count;
				list.mDocumentElements = IntPtr.Zero;
				try
				{
					// Same layout as the document list: count times element size in one block,
					// with mDocumentCount set to match.
					list.mDocumentElements = Marshal.AllocHGlobal(sDocumentStateList.Count * Marshal.SizeOf(typeof(XS_ESIGN_DOCUMENT_STATE)));
					IntPtr inDocListPtr = list.mDocumentElements;
					for (int i = 0; i < sDocumentStateList.Count; ++i)
					{						
						// Each element is built from the state at i and the comment at i through
						// the two-string constructor.
						Marshal.StructureToPtr(new XS_ESIGN_DOCUMENT_STATE (new XSignString(sDocumentStateList[i]), new XSignString(sDocumentStateCommentList[i])), inDocListPtr, false);
						inDocListPtr += Marshal.SizeOf(typeof(XS_ESIGN_DOCUMENT_STATE));
					}
			
					using(XSignStruct<XS_ESIGN_DOCUMENT_STATE_LIST> structDocList = new XSignStruct<XS_ESIGN_DOCUMENT_STATE_LIST>(list))
					{
                        long res = ESign.XS_ESign_SetDocumentState(pSessJSON, setDocumentStateURL.Pointer, ref list);
						ErrorCodeParser.ParseResult(res);
					}
		
					return;

				}
				finally
				{
					FreeIntPtr (list.mDocumentElements);
					// The session string is freed in this inner finally, together with the element
					// block.
					FreeIntPtr (pSessJSON);
				}
			}
			
		}

        /// <summary>
        /// Sets document state array (accepted/refused) in order to signal the state (accepted or refused) to the CMC service provider
        /// </summary>
        /// <param name="sSessionJSON">Session to be set</param>
        /// <param name="sSetDocumentStateURL">Url where the refused documents should be sent (may be empty)</param>
        /// <param name="documentStateList">Document states (true = refused, false = signed)</param>
        public static void XSignSetDocumentState(string sSessionJSON, string sSetDocumentStateURL, List<ESignDocumentState> documentStateList)
        {
            // This overload rejects an empty list as well as a null one, unlike the paired-list
            // overload.
            if ((documentStateList == null) || (documentStateList.Count == 0))
            {
                throw new Exception("Bad parameters.");
            }
            IntPtr pSessJSON = Marshal.StringToHGlobalAnsi(sSessionJSON);
            using (XSignString setDocumentStateURL = new XSignString(sSetDocumentStateURL))
            {
                XS_ESIGN_DOCUMENT_STATE_LIST list = new XS_ESIGN_DOCUMENT_STATE_LIST();
                list.mStructSize = (uint)Marshal.SizeOf(typeof(XS_ESIGN_DOCUMENT_STATE_LIST));
                list.mDocumentCount = (uint)documentStateList.Count;
                list.mDocumentElements = IntPtr.Zero;
                try
                {
                    list.mDocumentElements = Marshal.AllocHGlobal(documentStateList.Count * Marshal.SizeOf(typeof(XS_ESIGN_DOCUMENT_STATE)));
                    IntPtr inDocListPtr = list.mDocumentElements;
                    for (int i = 0; i < documentStateList.Count; ++i)
                    {
                        // Each element carries the document id, its state and its comment, through
                        // the three-string constructor.
                        Marshal.StructureToPtr(new XS_ESIGN_DOCUMENT_STATE(new XSignString(documentStateList[i].documentId), new XSignString(documentStateList[i].documentState), new XSignString(documentStateList[i].documentStateComment)), inDocListPtr, false);
                        inDocListPtr += Marshal.SizeOf(typeof(XS_ESIGN_DOCUMENT_STATE));
                    }

                    using (XSignStruct<XS_ESIGN_DOCUMENT_STATE_LIST> structDocList = new XSignStruct<XS_ESIGN_DOCUMENT_STATE_LIST>(list))
                    {
                        long res = ESign.XS_ESign_SetDocumentState(pSessJSON, setDocumentStateURL.Pointer, ref list);
                        ErrorCodeParser.ParseResult(res);
                    }

                    return;

                }
                finally
                {
                    FreeIntPtr(list.mDocumentElements);
                    // Both unmanaged blocks are freed even when ParseResult throws.
                    FreeIntPtr(pSessJSON);
                }
            }

        }
		
		#endregion
	}
}
