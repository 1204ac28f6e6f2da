using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using Dalbetec.XSign4Net.PI;

namespace Dalbetec.XSign4Net.PI.EFile
{
	/// <!--
	/// @defgroup XSignDossierClass XSignDossier class
	/// @ingroup XSignCoreClasses
	/// @{
	/// The XSignDossier class describes the XML Signature like document object.
	/// All dossier operations and all signature operations are defined in this class. 
	//  It inherits from the XSignObject class. 
	/// -->
	public class XSignDossier : XSignObject, IXSignDossier, IDisposable
	{
		/// <summary>
		/// Reference to the current session. Used for error handling.
		/// </summary>
		private XSignSession mSession;
		/// <summary>
		/// Flag controlling outdated dossier status.
		/// </summary>
		private bool mDisposed;

		// --------------------------------------------------------------------------
		/// Direct call to native dll for creating a new dossier from the given filepath.
		[DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 XS_NewDossier(
			 ref XS_NEW_DOSSIER_DATA pData, 
			 ref UInt32 pDossierHandle);
		/// Direct call to native dll for freeing the resources of the current dossier.
		[DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		internal static extern UInt32 XS_FreeDossier(
			 System.IntPtr pData, 
			 ref UInt32 pDossierHandle);
		/// Direct call to native dll for getting the CreateAcknowledgement data.
		[DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 XS_ViewAcknowledgementData(
			 UInt32 ackHandle, 
			 out XS_VIEW_ACKNOWLEDGEMENT_DATA pCreateAcknowledgementData);
		/// Direct call to native dll for saving the dossier.
		[DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 XS_SaveDossier(
			 UInt32 dossierHandle, 
			 ref XS_IO_DATA pData);
		/// Direct call to native dll for inserting a new document into the current dossier.
		[DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 XS_InsertDocument(
			 UInt32 dossierHandle, 
			 ref XS_INSERT_DOCUMENT_DATA pData, 
			 out UInt32 pDocumentHandle);
		/// Direct call to native dll for signing (placing a new XmlSignature in the current dossier.
		[DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 XS_SignFrame(
			 UInt32 dossierHandle, 
			 ref XS_SIGN_FRAME_DATA pData, 
			 out UInt32 signatureHandle);
		/// Direct call to native dll for signing a set of XmlSignatures.
		[DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 XS_SignDocuments(
			 ref XS_SIGN_DOCUMENTS_DATA pData);
		/// Direct call to native dll for timestamping a dossier.
		[DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 XS_TimeStampFrame(
			 UInt32 dossierHandle, 
			 System.IntPtr pData, 
			 out UInt32 signatureHandle);
		/// Direct call to native dll for getting the first document from the current dossier.
		[DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 XS_GetFirstDocumentHandle(
			 UInt32 handle, 
			 out UInt32 pDocHandle);
		/// Direct call to native dll for getting the next document from the current dossier.
		[DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 XS_GetNextDocumentHandle(
			 UInt32 handle, 
			 out UInt32 pDocHandle);
		/// Direct call to native dll for validating a dossier.
		[DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 XS_ValidateDossier(
			 UInt32 handle, 
			 System.IntPtr pData);

		// --------------------------------------------------------------------------

		// --------------------------------------------------------------------------
		/// <!--
		/// @defgroup XSignDossierConstructors XSignDossier class constructors
		/// @ingroup XSignDossierClass
		/// @{
		/// --->
		///
		/// Initializes a new instance of the <A><LINK HREF="javascript:HHCTRL_Click('KEYWORD','XSignDossier class constructors;XSignDossier constructors')">XSignDossier</LINK></A> class.
		/// <PARAM name="dossierHandle">&lt;strong&gt;[in]&lt;/strong&gt; Handle to the dossier.</PARAM>
		/// <PARAM name="session">&lt;strong&gt;[in]&lt;/strong&gt; Reference to the session.</PARAM>
		internal XSignDossier(UInt32 dossierHandle, XSignSession session) 
			: base(dossierHandle)
		{
			// The session is kept so Dispose can check that it is still alive and initialized, and
			// so Validate can read its OutEncoding.
			mSession = session;
			mDisposed = false;
		}

		// --------------------------------------------------------------------------
		private void Dispose(bool disposing)
		{
			// Repeated Dispose calls, and the finalizer after an explicit Dispose, do nothing once
			// mDisposed is set.
			if (!mDisposed)
			{
				// cleanup object
				if (mSession.Disposed == false
					&& mSession.Initialized &&
					mHandle != XSignSession.XS_INVALID_HANDLE)
				{
					// The handle is passed by ref so the native free can update it. The free is
					// skipped when the session is disposed or not initialized, or when the handle
					// is already invalid, and mDisposed is still set in that case. If ParseResult
					// throws, mDisposed stays false and a later Dispose tries again.
					ErrorCodeParser.ParseResult(XS_FreeDossier(System.IntPtr.Zero, ref mHandle));
				}

				mDisposed = true;
			}
		}
		/// <!--
		/// @defgroup XSignDossierDestructor XSignDossier class destructor
		/// @ingroup XSignDossierClass
		/// @{
		/// --->
		/// <summary>
		/// Destructor that releases used unmanaged resources.
		/// </summary>
		~XSignDossier()
		{
			// The finalizer runs the same cleanup as Dispose, since the only resource is the
			// native handle.
			Dispose(false);
		}

		// --------------------------------------------------------------------------
		/// <!--
		/// @defgroup XSignDossierMethods XSignDossier class methods
		/// @ingroup XSignDossierClass
		/// @{
		/// --->
		/// <summary>
		/// Disposes unmanaged resources and also suppresses finalization on the current object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);

			// The native handle is already released, so the finalizer need not run again.
			GC.SuppressFinalize(this);
		}

		// --------------------------------------------------------------------------
		/// <!--
		/// @defgroup XSignDossierProperties XSignDossier class properties
		/// @ingroup XSignDossierClass
		/// @{
		/// --->
		///
		/// Gets namespace declaration string of the Dossier.
		/// <br>
		/// Needed by querying documents.
		#region Public Properties Members
		public string XmlNameSpace
		{
			get
			{
				return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_NAMESPACE);
			}
		}
		#endregion
		// --------------------------------------------------------------------------
		/// <!--
		/// @defgroup XSignDossierMethods XSignDossier class methods
		/// @ingroup XSignDossierClass
		/// @{
		/// --->
		///
		/// Gets the CreateAcknowledgement data and returns it to the caller as an XmlDocument class object.
		public XmlDocument ViewAcknowledgementData()
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignSession");
			}

			XS_VIEW_ACKNOWLEDGEMENT_DATA pAckData = XS_VIEW_ACKNOWLEDGEMENT_DATA.GetInstance();

			UInt32 ackResult = XS_ViewAcknowledgementData(mHandle, out pAckData);
			if (ackResult != 0)
			{
				ErrorCodeParser.ParseResult(ackResult);
			}

			// Acknowledgement bytes are always decoded as UTF-8. The validation log instead uses
			// the session's OutEncoding.
			String ackXml = System.Text.Encoding.UTF8.GetString(pAckData.GetBytes());

			System.Xml.XmlDocument ackDoc = new XmlDocument();
			// With no resolver set, LoadXml fetches no external DTDs or entities while parsing the
			// acknowledgement.
			ackDoc.XmlResolver = null;
			ackDoc.LoadXml(ackXml);
	
			return ackDoc;
		}
		// --------------------------------------------------------------------------
		/// <!--
		/// @defgroup XSignDossierMethods XSignDossier class methods
		/// @ingroup XSignDossierClass
		/// @{
		/// --->
		/// 
		/// Saves the current dossier object to the given filepath.
		/// <A><LINK HREF="javascript:HHCTRL_Click('SPECIFIC','XS_SaveDossier;_SEF_XS_SaveDossierAPI_API?;XS_SaveDossier()?;XS_SaveDossier(*);XS_SaveDossierAPI;API_API_.API_XS_SaveDossier;.API_XS_SaveDossier;ouBEy1Xg_q9aTiNOjutz9A__EQ;PIe6RIbSn08K2dEflaLOlw__EQ')">XS_SaveDossier</LINK></A> XSign API function call.
		/// <PARAM name="dossierPath">&lt;strong&gt;[in]&lt;/strong&gt; The full path to the resulting dossier file.</PARAM>
		public void Save(string dossierPath)
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}

			// The unmanaged path string is disposed right after the call, so it lives only for the
			// duration of XS_SaveDossier.
			using (XSignString xsServerPath = new XSignString(dossierPath))
			{
				XS_IO_DATA pIoData = new XS_IO_DATA(xsServerPath);
				ErrorCodeParser.ParseResult(XS_SaveDossier(mHandle, ref pIoData));
			}
		}
		// --------------------------------------------------------------------------
		/// <summary>
		/// If the dossier has been serialized to a memory buffer, it can access this memory implicitly using this method. 
		/// </summary>
		/// <returns>Bytearray containing the XML document data.</returns>		
		public byte[] Save()
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}
			// The buffer starts empty, and the native save writes the serialized dossier into it
			// through XS_IO_DATA.
			using (XSignStruct<XS_BUFFER> buffer = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
			{
				XS_IO_DATA pIoData = new XS_IO_DATA(buffer);
				ErrorCodeParser.ParseResult(XS_SaveDossier(mHandle, ref pIoData));

				XS_BUFFER? outBuffer = XSignStruct<XS_BUFFER>.GetStruct(buffer.Pointer);
				// The bytes are read out before the using block disposes the unmanaged XS_BUFFER.
				// A null struct gives a null result, not an empty array.
				return outBuffer == null ? null : ((XS_BUFFER)outBuffer).GetBytes();
			}
		}
		// --------------------------------------------------------------------------
		/// <!--
		/// @defgroup XSignDossierMethods XSignDossier class methods
		/// @ingroup XSignDossierClass
		/// @{
		/// --->
		/// 
		/// Inserts the file given by its path as an XmlDocument data to the resulting file.
		/// <PARAM name="insertDocData">&lt;strong&gt;[in]&lt;/strong&gt; Native object containing insert parameters in unmanaged buffer.</PARAM>
		private XSignDocument InsertDocument(XS_INSERT_DOCUMENT_DATA insertDocData)
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}

			UInt32 outDocHandle = 0;

			// The handle is wrapped only after ParseResult has accepted the native result.
			ErrorCodeParser.ParseResult(XS_InsertDocument(mHandle, ref insertDocData, out outDocHandle));

			return new XSignDocument(outDocHandle);
		}
		// --------------------------------------------------------------------------
		/// <summary>
		/// Inserts the file given by its path as an XmlDocument data to the resulting file.
		/// </summary>
		/// <param name="filePath">Full path of file to read.</param>
		/// <param name="transformations">Transformations to use (will be added to the document's element).</param>
		/// <returns>Instance of <see cref="XSignDocument"/> implementing <see cref="IXSignDocument"/>  interface.</returns>		
		public IXSignDocument InsertDocument(string filePath, Transformations transformations)
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}
			// The unmanaged insert parameters are disposed when the call returns. The returned
			// document holds only the native handle.
			using (XSignInsertDocData just = new XSignInsertDocData(filePath, transformations))
			{
				return InsertDocument(just.InsertDocData);
			}
		}

		/// <summary>
		/// Inserts the file given by its path as an XmlDocument data to the resulting file.
		/// </summary>
		/// <param name="filePath">Full path of file to read.</param>
		/// <param name="title">Title of the file (using file name if null).</param>
		/// <param name="transformations">Transformations to use (will be added to the document's element).</param>
		/// <returns>Instance of <see cref="XSignDocument"/> implementing <see cref="IXSignDocument"/>  interface.</returns>
		public IXSignDocument InsertDocument(string filePath, string title, Transformations transformations)
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}
			using (XSignInsertDocData just = new XSignInsertDocData(filePath, title, transformations))
			{
				return InsertDocument(just.InsertDocData);
			}
		}

		/// <summary>
		/// Inserts the file given by its path as an XmlDocument data to the resulting file.
		/// </summary>
		/// <param name="documentData">Binary data of the document.</param>
		/// <param name="title">Title of the file.</param>
		/// <param name="transformations">Transformations to use (will be added to the document's element).</param>
		/// <returns>Instance of <see cref="XSignDocument"/> implementing <see cref="IXSignDocument"/>  interface.</returns>
		public IXSignDocument InsertDocument(
			byte[] documentData, 
			string title, 
			Transformations transformations)
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}
			using (XSignInsertDocData just = new XSignInsertDocData(documentData, title, null, null, transformations))
			{
				return InsertDocument(just.InsertDocData);
			}
		}

		// --------------------------------------------------------------------------
		/// <!--
		/// @defgroup XSignDossierMethods XSignDossier class methods
		/// @ingroup XSignDossierClass
		/// @{
		/// --->
		/// 
		/// Inserts a signature into the actual dossier.
		/// <PARAM name="signProperties">&lt;strong&gt;[in]&lt;/strong&gt; Structure containing all of the signing properties.</PARAM>
		/// <PARAM name="signatureComment">&lt;strong&gt;[in]&lt;/strong&gt; Structure containing the comment to be added to the signature and the signing mode.</PARAM> 
		public IXSignSignature Sign(
			SignProperties signProperties, SignatureComment signatureComment)
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}
			// The unmanaged sign properties must stay alive until XS_SignFrame returns, so the
			// call sits inside this using block.
			using (XSignSignProperties just = new XSignSignProperties(signProperties, signatureComment))
			{
				XS_SIGN_FRAME_DATA signFrameData = new XS_SIGN_FRAME_DATA();
				// The struct carries its own marshalled size. Set it before the call, together
				// with the pointer to the unmanaged sign properties.
				signFrameData.structSize = Convert.ToUInt32(Marshal.SizeOf(typeof(XS_SIGN_FRAME_DATA)));
				signFrameData.pSignProperties = just.Pointer;

				UInt32 signHandle = 0;

				ErrorCodeParser.ParseResult(XS_SignFrame(mHandle, ref signFrameData, out signHandle));

				return new XSignSignature(signHandle);
			}
		}
		// --------------------------------------------------------------------------
		/// <!--
		/// @defgroup XSignDossierMethods XSignDossier class methods
		/// @ingroup XSignDossierClass
		/// @{
		/// --->
		/// 
		/// Inserts a set of signatures into the current dossier.
		/// <PARAM name="docsToSign">&lt;strong&gt;[in]&lt;/strong&gt; A reference containing the docuemnt handles of the documents to be signed.</PARAM>
		/// <PARAM name="signProperties">&lt;strong&gt;[in]&lt;/strong&gt; Structure containing all of the signing properties.</PARAM>
		/// <PARAM name="signatureComment">&lt;strong&gt;[in]&lt;/strong&gt; Structure containing the comment to be added to the signature and the signing mode.</PARAM>
		public void Sign(
			IList<IXSignDocument> docsToSign, 
			SignProperties signProperties, 
			SignatureComment signatureComment)
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}
			// An empty list returns without a native call: nothing is signed and no error is
			// raised. A null list is not checked and fails on Count.
			if (docsToSign.Count == 0)
			{
				return;
			}
			using (XSignSignProperties just = new XSignSignProperties(signProperties, signatureComment))
			{
				XS_SIGN_DOCUMENTS_DATA signDocuments = new XS_SIGN_DOCUMENTS_DATA();
				signDocuments.structSize = Convert.ToUInt32(Marshal.SizeOf(typeof(XS_SIGN_DOCUMENTS_DATA)));
				signDocuments.pSignProperties = just.Pointer;

				List<int> handles = new List<int>();
				XSignDocument just2;
				foreach (IXSignDocument xsDoc in docsToSign)
				{
					// Only XSignDocument carries a native handle. Any other implementation aborts
					// the whole call before XS_SignDocuments runs, so no document in the list is
					// signed.
					just2 = xsDoc as XSignDocument;
					if (just2 == null)
					{
						throw new System.InvalidOperationException("Unknown IXSignDocument implementation.");
					}
					// The native handle is stored as int. In the default unchecked context values
					// above int.MaxValue wrap while keeping their bit pattern, for example
					// 0x80000000 becomes -2147483648.
					handles.Add((int)just2.Handle);
				}

				IntPtr arrayPointer = IntPtr.Zero;
				using (XS_HANDLE_ARRAY sortHandles = new XS_HANDLE_ARRAY(handles.ToArray()))
				{
					try
					{
						// The handle array is copied into a fresh unmanaged block for the native
						// call. fDeleteOld is false because the block holds nothing to release
						// yet.
						arrayPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_HANDLE_ARRAY)));
						Marshal.StructureToPtr(sortHandles, arrayPointer, false);

						signDocuments.pDocsHandles = arrayPointer;

						ErrorCodeParser.ParseResult(
							XS_SignDocuments(ref signDocuments));
					}
					finally
					{
						// The block is freed even when signing fails. sortHandles is disposed only
						// after this, so its contents stay valid for the whole native call.
						if (arrayPointer != IntPtr.Zero)
						{
							Marshal.FreeHGlobal(arrayPointer);
						}
					}
				}
			}
		}

		// --------------------------------------------------------------------------
		/// <!--
		/// @defgroup XSignDossierMethods XSignDossier class methods
		/// @ingroup XSignDossierClass
		/// @{
		/// --->
		/// 
		/// Inserts an Timestamp into the current dossier.
		public IXSignSignature AddTimeStamp()
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}

			UInt32 signHandle = 0;

			// Timestamping takes no parameter struct, so a null pointer is passed.
			ErrorCodeParser.ParseResult(XS_TimeStampFrame(mHandle, System.IntPtr.Zero, out signHandle));

			return new XSignSignature(signHandle);
		}
		// --------------------------------------------------------------------------
		#region Public Properties Members
		///
		/// Returns the category of the dossier.
		/// <Br>
		/// Categories: "default", "acknowledgement", etc.
		public string Category
		{
			get
			{
				if (mDisposed)
				{
					throw new ObjectDisposedException("XSignDossier");
				}
				var info = this.XS_GetInformation();
				return info.Category;
			}
		}
		#endregion
		 /// <summary>
		/// Checks if current dossier is an Acknowledgment.
		/// </summary>
		/// <value>Returns <c>true</c> if this instance is an CreateAcknowledgement; otherwise, <c>false</c>.</value>
		public bool IsAcknowledgement
		{
			get
			{
				if (mDisposed)
				{
					throw new ObjectDisposedException("XSignDossier");
				}

				// A new Acknowledgement wrapper is built over the same native handle on every
				// read.
				Acknowledgement ack = new Acknowledgement(mHandle);
				return ack.IsAcknowledgement;
			}
		}
		// --------------------------------------------------------------------------
		#region Public Properties Members
		///
		/// Gets the size of the current dossier in bytes.
		public long Size
		{
			get
			{
				string informationRes = 
					XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_OBJ_SIZE);
				// The size arrives as a decimal string and is parsed as int before it is widened
				// to long.
				return int.Parse(informationRes);
			}
		}
		#endregion

		/// <summary>
		/// Returns an ArrayList of all the available IXSignDocument references in the current dossier.
		/// </summary>
		/// <returns>referencees</returns>
		public IList<IXSignDocument> GetDocuments()
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}

			IList<IXSignDocument> result = new List<IXSignDocument>();
			
			UInt32 docHandle;
			XSignResultCode res = 
				 (XSignResultCode)XS_GetFirstDocumentHandle(mHandle, out docHandle);
			// XS_NOT_ANY_DOCUMENTS ends the walk normally. The first call's result decides whether
			// the list is empty, any other error is raised, and success adds the handle just returned.
			while (res != XSignResultCode.XS_NOT_ANY_DOCUMENTS)
			{
				ErrorCodeParser.ParseResult((UInt32)res);
				result.Add(new XSignDocument(docHandle));
				res = (XSignResultCode)XS_GetNextDocumentHandle(mHandle, out docHandle);
			}
			return result;
		}

		/// <summary>
		/// Checks the paths of the references and their digest value.
		/// </summary>
		/// <param name="dossierPath">the path of the acknowledgment</param>
		public void CheckAcknowledgement(string dossierPath)
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}

			Acknowledgement acknowledgement = new Acknowledgement(mHandle);

			acknowledgement.CheckAcknowledgement(dossierPath);
		}
		// --------------------------------------------------------------------------
		/// <!--
		/// @defgroup XSignDossierMethods XSignDossier class methods
		/// @ingroup XSignDossierClass
		/// @{
		/// --->
		/// 
		/// Validates the current dossier.
		/// <PARAM name="recursive">&lt;strong&gt;[in]&lt;/strong&gt; Set to <CODE>true</CODE> if recursive subdossier validation should be made, <CODE>false</CODE> otherwise. The default is <CODE>true</CODE>.</PARAM>
		/// <PARAM name="forceValidateAllSigantures">&lt;strong&gt;[in]&lt;/strong&gt; Set to <CODE>true</CODE> if all signatures should be validated, <CODE>false</CODE> otherwise. The default is <CODE>false</CODE>.</PARAM>
		/// <PARAM name="showProperties">&lt;strong&gt;[in]&lt;/strong&gt; Set to <CODE>true</CODE> to preserve property elements in the validated dossier, <CODE>false</CODE> otherwise. The default is <CODE>true</CODE>.</PARAM>
		/// <PARAM name="truncateToXAdESType">&lt;strong&gt;[in]&lt;/strong&gt; if not <CODE>XSignXadesTypes.XADES_NONE</CODE> then it validates the dossier up to the given XAdES type.</PARAM>
		/// <PARAM name="addTimeStamp">&lt;strong&gt;[in]&lt;/strong&gt; Timestamping after validation.
		/// <PARAM name="checkDocumentFormat">&lt;strong&gt;[in]&lt;/strong&gt; Check the format of those documents which do not have a prescribed format. (I.e. allow only XML and HTML docs)</PARAM>
		/// returns a string containing the validation log.
		public string Validate(bool recursive, bool forceValidateAllSigantures, 
			bool showProperties, XSignXadesTypes truncateToXAdESType, AddTimeStamp addTimeStamp,
			bool checkDocumentFormat)
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}
			string validateLog = null;

			using (XSignStruct<XS_BUFFER> structBuffer = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
			using (XSignStruct<XS_IO_DATA> ioBuffer = new XSignStruct<XS_IO_DATA>(new XS_IO_DATA(structBuffer))) 
			{				
				IXS_VALIDATE_DOSSIER_DATA pValidate = null;
				IntPtr buffer = IntPtr.Zero;		
				// The native validate struct has a different layout per platform, so the managed
				// type is chosen from the running OS before any field is set.
				switch (System.Environment.OSVersion.Platform)
				{							
					case PlatformID.Win32NT:
						pValidate = new WIN32_XS_VALIDATE_DOSSIER_DATA();				
					break;								
					case PlatformID.Unix:
					case PlatformID.MacOSX:
						pValidate = new UNIX_XS_VALIDATE_DOSSIER_DATA();					
					break; 
				}
				try
				{
					pValidate.StructSize = (UInt32)Marshal.SizeOf(pValidate);
					// The native flags are single bytes, 1 for true and 0 for false.
					pValidate.Recursive = (byte) (recursive ? 1 : 0);
					pValidate.ForceValidateAllSignatures  = (byte) (forceValidateAllSigantures ? 1 : 0);
					pValidate.ShowProperties = (byte) (showProperties ? 1 : 0);
					pValidate.TruncateToXAdESType = (UInt32) truncateToXAdESType;
					pValidate.AddTimestamp  = (UInt32) addTimeStamp;
					pValidate.CheckDocumentFormat  = (byte) (checkDocumentFormat ? 1 : 0);

					// The native side writes the log through this chain: POut points at the
					// unmanaged XS_IO_DATA, which in turn refers to the XS_BUFFER in structBuffer.
					pValidate.POut = ioBuffer.Pointer;
					
					buffer = Marshal.AllocHGlobal(Marshal.SizeOf(pValidate));
					Marshal.StructureToPtr(pValidate, buffer, true);
					// The native result is held back while the log is read, so a failing
					// validation still yields its log. ParseResult runs only after that, and the
					// catch block wraps the error together with the log.
					UInt32 result = XS_ValidateDossier(mHandle, buffer);
					// Validation log available? 
					XS_BUFFER? valLog = XSignStruct<XS_BUFFER>.GetStruct(structBuffer.Pointer);
					if (valLog != null)
					{
						byte[] b = valLog.Value.GetBytes();
						if (b != null)
						{
							validateLog = this.mSession.OutEncoding.GetString(b);
						}
					}

					ErrorCodeParser.ParseResult(result);
					return validateLog;
				}
				catch (Exception ex)
				{
					// With no log captured the original exception propagates. With a log present
					// it is wrapped in XSignValidationException, which carries the log text to the
					// caller.
					if (string.IsNullOrEmpty(validateLog))
					{
						throw ex;
					}
					throw new XSignValidationException("Error while validating dossier!", ex, validateLog);
				}
				finally
				{
					// Only the copy of the struct in unmanaged memory is freed here. structBuffer
					// and ioBuffer are released afterwards by their using blocks, so the native
					// call never outlives them.
					if (buffer != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(buffer);					
					}
				}				
			}
		}


		/// <summary>
		/// Validates the current dossier.
		///</summary>
		/// <param name="recursive">Set to <c>true</c> if recursive subdossier validation should be made, <c>false</c> otherwise. The default is <c>true</c>.</param>
		/// <param name="forceValidateAllSigantures">Set to <c>true</c> if all signatures should be validated, <c>false</c> otherwise. The default is <c>false</c>.</param>
		/// <param name="showProperties">Set to <c>true</c> to preserve property elements in the validated dossier, <c>false</c> otherwise. The default is <c>true</c>.</param>
		/// <param name="checkDocumentFormat">Check the format of those documents which do not have a prescribed format. (I.e. allow only XML and HTML docs)</param>
		/// <returns>string containing the validation log.</returns>
		public string Validate(bool recursive, bool forceValidateAllSigantures, 
			bool showProperties, bool checkDocumentFormat)
		{
			// The XAdES type defaults to XADES_NONE and timestamping to FALSE.
			return Validate(recursive, 
				forceValidateAllSigantures,
				showProperties,
				XSignXadesTypes.XADES_NONE,
				Dalbetec.XSign4Net.PI.AddTimeStamp.FALSE,
				checkDocumentFormat);
		}

		/// <summary>
		/// Validates the current dossier.
		/// </summary>
		/// <param name="recursive">Set to <c>true</c> if recursive subdossier validation should be made, <c>false</c> otherwise. The default is <c>true</c>.</param>
		/// <param name="forceValidateAllSigantures">Set to <c>true</c> if all signatures should be validated, <c>false</c> otherwise. The default is <c>false</c>.</param>
		/// <param name="showProperties">Set to <c>true</c> to preserve property elements in the validated dossier, <c>false</c> otherwise. The default is <c>true</c>.</param>
		/// <param name="truncateToXAdESType">if not <c>XSignXadesTypes.XADES_NONE</c> then it validates the dossier up to the given XAdES type.</param>
		/// <param name="checkDocumentFormat">Check the format of those documents which do not have a prescribed format. (I.e. allow only XML and HTML docs)</param>
		/// <returns>string containing the validation log.</returns>
		public string Validate(bool recursive, bool forceValidateAllSigantures, 
			bool showProperties, XSignXadesTypes truncateToXAdESType,
			bool checkDocumentFormat)
		{
			return Validate(recursive,
				forceValidateAllSigantures,
				showProperties,
				truncateToXAdESType,
				Dalbetec.XSign4Net.PI.AddTimeStamp.FALSE,
				checkDocumentFormat);
		}
		// --------------------------------------------------------------------------
		/// <summary>
		/// Validates the current dossier.
		///</summary>
		/// <param name="recursive">Set to <c>true</c> if recursive subdossier validation should be made, <c>false</c> otherwise. The default is <c>true</c>.</param>
		/// <param name="forceValidateAllSigantures">Set to <c>true</c> if all signatures should be validated, <c>false</c> otherwise. The default is <c>false</c>.</param>
		/// <param name="showProperties">Set to <c>true</c> to preserve property elements in the validated dossier, <c>false</c> otherwise. The default is <c>true</c>.</param>
		/// <param name="addTimeStamp">Set to <c>AddTimeStamp</c> that marks the timestamping mode.</param>
		/// <param name="checkDocumentFormat">Check the format of those documents which do not have a prescribed format. (I.e. allow only XML and HTML docs)</param>
		/// <returns>string containing the validation log.</returns>
		public string Validate(bool recursive, bool forceValidateAllSigantures, 
			bool showProperties, AddTimeStamp addTimeStamp, bool checkDocumentFormat)
		{
			// The XAdES type defaults to XADES_NONE, so validation is not truncated.
			return Validate(recursive,
				forceValidateAllSigantures,
				showProperties,
				XSignXadesTypes.XADES_NONE,
				addTimeStamp,
				checkDocumentFormat);
		}

		#region Public Members
		/// <summary>
		/// Gets collection of metadata values belongs to the dossier.
		/// </summary>
		public IDictionary<string, XSignMetaDataValue> MetaData
		{
			get
			{
				if (mDisposed)
				{
					throw new ObjectDisposedException("XSignDossier");
				}
				// Metadata is read from and written to the native dossier on every access. Nothing
				// is cached on the managed side.
				return Metadata.XS_GetMetaData(mHandle);
			}
			set 
			{
				if (mDisposed)
				{
					throw new ObjectDisposedException("XSignDossier");
				}
				Metadata.XS_SetMetaData(mHandle, value);
			}
		}
		#endregion
		#region Public Members

		/// <summary>
		/// Gets the signatures of the dossier.
		/// </summary>		
		public IList<IXSignSignature> GetSignatures()
		{
			if (mDisposed)
			{
				throw new ObjectDisposedException("XSignDossier");
			}

			return Signatures.GetSignatures(mHandle);
		}
		#endregion

		#region Public members

		/// <summary>
		/// Encrypts the dossier.
		/// </summary>
		public void Encrypt()
		{
			Encrypt(mHandle);
		}

		#endregion
	}
	/// @} 

}
