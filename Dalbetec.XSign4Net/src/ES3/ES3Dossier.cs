using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net.ES3.Internal;
using Dalbetec.XSign4Net.Internal;
using Dalbetec.Localization;

namespace Dalbetec.XSign4Net.ES3
{


	/// <summary>
	/// Managed wrapper class for dossier handling (building, signing, verifing...)
	/// </summary>
	public class ES3Dossier : XSignObject, IDisposable
	{
		/// <summary>
		/// Attribute main type that marks an acknowledgement dossier; IsAcknowledgement is the only
		/// place that compares against it.
		/// </summary>
		private static readonly int ATTR_ACK_MAIN_TYPE = 6;
		
		/// <summary>
		/// XML namespace of the dossier format (namespace of the xsd schema describing the dossier format).
		/// </summary>
		public String XmlNameSpace
		{
			get
			{
				return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_NAMESPACE);
			}
		}

		private XSignSession mSession;
		private bool mDisposed;

		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static private extern UInt32 XS_NewDossier(ref XS_NEW_DOSSIER_DATA pData, ref UInt32 pDossierHandle);
		
		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		internal static extern UInt32 XS_FreeDossier(IntPtr pData, ref UInt32 pDossierHandle);

		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static private extern UInt32 XS_SaveDossier(UInt32 dossierHandle, ref XS_IO_DATA pData);

		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static private extern uint XS_InsertDocument(UInt32 dossierHandle, ref XS_INSERT_DOCUMENT_DATA pData, out UInt32 documentHandle);

		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static private extern uint XS_SignFrame(UInt32 dossierHandle, ref XS_SIGN_FRAME_DATA pData, out UInt32 signatureHandle);

		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static private extern uint XS_SignDocuments(ref XS_SIGN_DOCUMENTS_DATA pData);

		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static private extern uint XS_TimeStampFrame(UInt32 dossierHandle, IntPtr pData, out UInt32 signatureHandle);

		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static private extern UInt32 XS_GetFirstDocumentHandle(UInt32 handle, out UInt32 pDocHandle);

		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static private extern UInt32 XS_GetNextDocumentHandle(UInt32 handle, out UInt32 pDocHandle);

		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static private extern UInt32 XS_DossierCreateValidationReport(UInt32 handle, ref XS_IO_DATA pData);

		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static private extern uint XS_ValidateDossier(UInt32 handle, IntPtr pData);
		
		[DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static private extern uint XS_CountersignFrame(UInt32 dossierHandle, ref XS_SIGN_FRAME_DATA pData, out UInt32 signatureHandle);
		
		/// <summary>
		/// Keeps the session so Dispose can check that it is still live before freeing the native
		/// handle. The session is also passed on to the documents and signatures created here.
		/// CanParseMetadata starts as true for dossiers built through this constructor.
		/// </summary>
		internal ES3Dossier(UInt32 dossierHandle, XSignSession session) : base(dossierHandle)
		{
			mSession = session;
			mDisposed = false;
			CanParseMetadata = true;
		}

		/// <summary>
		/// Frees the native dossier at most once. If the session is already disposed or not
		/// initialized, the native free is skipped but the object is still marked disposed, so
		/// every later call throws ObjectDisposedException. The disposing flag is not read, so the
		/// finalizer and Dispose() take the same path.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!mDisposed)
			{
				if (!mSession.Disposed && mSession.Initialized)
				{
					if (mHandle != XSignSession.XS_INVALID_HANDLE)
					{
						// The handle is passed by ref, so any value the engine writes back ends up
						// in mHandle.
						ErrorCodeParser.ParseResult(XS_FreeDossier(IntPtr.Zero, ref mHandle));
					}
				}
				mDisposed = true;
			}
		}

		~ES3Dossier()
		{
			Dispose(false);
		}

		/// <summary>
		/// Frees unmanaged resources. This public method <see cref="Dispose"> method calls 
		/// private Dispose method to free unmanaged resourses
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Dispose(true) has already set mDisposed, so the finalizer would do nothing.
			// Suppressing it only takes the object off the finalization queue.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Determines if metadata information can be parsed from Dossiers created by 
		/// this instance.
		/// </summary>
		public Boolean CanParseMetadata { get; set; }

		/// <summary>
		/// Writes the dossier to a file. The XSignString built from the path is disposed only after
		/// XS_SaveDossier returns, because XS_IO_DATA is built from it.
		/// </summary>
		public void Save(string dossierPath)
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			using (var xsString = new XSignString(dossierPath))
			{
				var ioData = new XS_IO_DATA(xsString);
				ErrorCodeParser.ParseResult(XS_SaveDossier(mHandle, ref ioData));
			}
		}

		/// <summary>
		/// Saves into a buffer filled by the engine and copies the bytes out. Returns null when no
		/// buffer struct can be read back. The copy is made inside the using block, before the
		/// wrapper is freed.
		/// </summary>
		public Byte[] Save()
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			using (var xsBuffer = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
			{
				var ioData = new XS_IO_DATA(xsBuffer);
				ErrorCodeParser.ParseResult(XS_SaveDossier(mHandle, ref ioData));
				// The struct is read back from unmanaged memory after the call. XS_BUFFER.Empty is
				// only the starting state handed in.
				var xsBuf = XSignStruct<XS_BUFFER>.GetStruct(xsBuffer.Pointer);
				return xsBuf != null ? xsBuf.Value.GetBytes() : null;
			}
		}
				
		/// <summary>
		/// Inserts local file into the dossier.
		/// </summary>
		/// <param name="filePath">Path of the local file.</param>
		/// <param name="transformations">Collection of Transformations (Base64, canonization...) associated with the file.</param>
		/// <returns>The inserted <see cref="ES3Document"/></returns>
		/// <remarks>The <see cref="ESDDocument"/> object returned becomes accessible only after the current dossier is saved. </remarks>
		public ES3Document InsertDocument(string filePath, Transformations transformations)
		{
			// Title and mime type are both passed as null.
			return InsertDocument(filePath, null, transformations);
	}

		/// <summary>
		/// Inserts local file into the dossier.
		/// </summary>
		/// <param name="filePath">Path of the local file.</param>
		/// <param name="transformations">Collection of Transformations (Base64, canonization...) associated with the file.</param>
		/// <param name="title">Title of the document (logical name used in XML skeleton instead of file name).</param>
		/// <returns>The inserted <see cref="ES3Document"/></returns>
		/// <remarks>The <see cref="ESDDocument"/> object returned becomes accessible only after the current dossier is saved. </remarks>
		public ES3Document InsertDocument(string filePath, string title, Transformations transformations)
		{
			return InsertDocument(filePath, title, transformations, null);
		}

		/// <summary>
		/// Inserts local file into the dossier.
		/// </summary>
		/// <param name="filePath">Path of the local file.</param>
		/// <param name="transformations">Collection of Transformations (Base64, canonization...) associated with the file.</param>
		/// <param name="mimeType">Mimetype of the document.</param>
		/// <returns>The inserted <see cref="ES3Document"/></returns>
		/// <remarks>The <see cref="ESDDocument"/> object returned becomes accessible only after the current dossier is saved. </remarks>
		public ES3Document InsertDocument(string filePath, Transformations transformations, string mimeType)
		{
			return InsertDocument(filePath, null, transformations, mimeType);
		}

		/// <summary>
		/// Inserts local file into the dossier.
		/// </summary>
		/// <param name="filePath">Path of the local file.</param>
		/// <param name="transformations">Collection of Transformations (Base64, canonization...) associated with the file.</param>
		/// <param name="title">Title of the document (logical name used in XML skeleton instead of file name).</param>
		/// <param name="mimeType">Mimetype of the document.</param>
		/// <returns>The inserted <see cref="ESDDocument"/></returns>
		/// <remarks>The <see cref="ESDDocument"/> object returned becomes accessible only after the current dossier is saved. </remarks>
		public ES3Document InsertDocument(string filePath, string title, Transformations transformations, string mimeType)
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			// The using block keeps InsertDocData, and anything it allocated for InsertedDocData,
			// alive until the native insert has returned.
			using (var data = new XSignInsertDocData(filePath, title, transformations, mimeType))
			{
				return InsertDocument(data.InsertDocData);
			}
		}

		/// <summary>
		/// Inserts binary data into the dossier.
		/// </summary>
		/// <param name="documentData">Content of the document.</param>
		/// <param name="title">Title of the document (logical name used in XML skeleton instead of file name).</param>
		/// <param name="transformations">Collection of BASE64 transformations (Base64, canonization...) associated with the file.</param>
		/// <returns>The inserted <see cref="ES3Document"/></returns>
		/// <remarks>The <see cref="ESDDocument"/> object returned becomes accessible only after the current dossier is saved. </remarks>
		public ES3Document InsertDocument(byte[] documentData, string title, Transformations transformations)
		{
			return InsertDocument(documentData, title, null, transformations, null);
		}

		/// <summary>
		/// Inserts binary data into the dossier.
		/// </summary>
		/// <param name="documentData">Content of the document.</param>
		/// <param name="title">Title of the document (logical name used in XML skeleton instead of file name).</param>
		/// <param name="transformations">Collection of BASE64 transformations (Base64, canonization...) associated with the file.</param>
		/// <param name="mimeType">Typically the value of the Content-Type HTTP header.</param>
		/// <returns>The inserted <see cref="ES3Document"/></returns>
		/// <remarks>The <see cref="ESDDocument"/> object returned becomes accessible only after the current dossier is saved. </remarks>
		public ES3Document InsertDocument(byte[] documentData, string title, Transformations transformations, string mimeType)
		{
			return InsertDocument(documentData, title, null, transformations, mimeType);
		}

		/// <summary>
		/// Inserts binary data into the dossier.
		/// </summary>
		/// <param name="documentData">Content of the document.</param>
		/// <param name="title">Title of the document (logical name used in XML skeleton instead of file name).</param>
		/// <param name="extension">File extension of the file if present.</param>
		/// <param name="transformations">Collection of BASE64 transformations (Base64, canonization...) associated with the file.</param>
		/// <returns>The inserted <see cref="ES3Document"/></returns>
		/// <remarks>The <see cref="ESDDocument"/> object returned becomes accessible only after the current dossier is saved. </remarks>
		public ES3Document InsertDocument(byte[] documentData, string title, string extension, Transformations transformations)
		{
			return InsertDocument(documentData, title, extension, transformations, null);
		}

		/// <summary>
		/// Inserts binary data into the dossier.
		/// </summary>
		/// <param name="documentData">Content of the document.</param>
		/// <param name="title">Title of the document (logical name used in XML skeleton instead of file name).</param>
		/// <param name="extension">File extension of the file if present.</param>
		/// <param name="transformations">Collection of BASE64 transformations (Base64, canonization...) associated with the file.</param>
		/// <param name="mimeType">Mimetype of the document.</param>
		/// <returns>The inserted <see cref="ES3Document"/></returns>
		/// <remarks>The <see cref="ESDDocument"/> object returned becomes accessible only after the current dossier is saved. </remarks>
		public ES3Document InsertDocument(byte[] documentData, string title, string extension,
			Transformations transformations, string mimeType)
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			// InsertDocData takes mimeType before extension, which is the reverse of this method's
			// own parameter order.
			using (var data = new XSignInsertDocData(documentData, title, mimeType, extension, transformations))
			{
				return InsertDocument(data.InsertDocData);
			}
		}

		/// <summary>
		/// Every public insert path ends here. The struct is passed by ref, and the handle is
		/// wrapped only after ParseResult has handled the result code.
		/// </summary>
		private ES3Document InsertDocument(XS_INSERT_DOCUMENT_DATA insertDocData)
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			UInt32 documentHandle;
			ErrorCodeParser.ParseResult(XS_InsertDocument(mHandle, ref insertDocData, out documentHandle));
			return new ES3Document(documentHandle, mSession);
		}
		
		
		/// <summary>
		/// Signs the dossier.
		/// </summary>
		/// <param name="signProperties">Properties (details) of the signature.</param>
		/// <param name="signatureComment">Comment embeded to the signature.</param>
		/// <returns>The <see cref="ES3Signature"/> object created in the signing process.</returns>
		/// <remarks>
		/// The process creates a new signature frame (<&lt;ds:Signature&gt; tag).
		/// The document(s) accessible via GetDocuments() will be linked to the added signature.
		/// The Signature object returned by this method becomes accessible only after the current dossier is saved. (XS_SaveDossier)
		/// </remarks>
		public ES3Signature Sign(SignProperties signProperties, SignatureComment signatureComment)
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			// pSignProperties points at the properties marshaled by XSignProperties, so the native
			// call must finish inside this using block.
			using (var xsSignProperties = new XSignSignProperties(signProperties, signatureComment))
			{
				// structSize is the marshaled size of XS_SIGN_FRAME_DATA and has to be computed
				// the same way if the struct changes.
				var signFrameData = new XS_SIGN_FRAME_DATA
				{
					structSize = Convert.ToUInt32(Marshal.SizeOf(typeof(XS_SIGN_FRAME_DATA))),
					pSignProperties = xsSignProperties.Pointer
				};

				UInt32 signatureHandle;
				ErrorCodeParser.ParseResult(XS_SignFrame(mHandle, ref signFrameData, out signatureHandle));
				return new ES3Signature(signatureHandle, mSession);
			}
		}
		/// <summary>
		/// Signs the documents of the dossier.
		/// </summary>
		/// <param name="docsToSign">Collection of documents to sign.</param>
		/// <param name="signProperties">Properties (details) of the signature</param>
		/// <param name="signatureComment">Comment embeded into the signature.</param>
		/// <remarks>
		/// The process creates a new signature frame (<&lt;ds:Signature&gt; tag).
		/// </remarks>
		public void Sign(IList<ES3Document> docsToSign, SignProperties signProperties, SignatureComment signatureComment)
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			// An empty list returns without calling the engine, so no signature frame is created.
			// A null list throws NullReferenceException here.
			if (docsToSign.Count == 0)
				return;
			
			using (var xsSignProperties = new XSignSignProperties(signProperties, signatureComment))
			{
				var signData = new XS_SIGN_DOCUMENTS_DATA
				{
					structSize = Convert.ToUInt32(Marshal.SizeOf(typeof(XS_SIGN_DOCUMENTS_DATA))),
					pSignProperties = xsSignProperties.Pointer
				};

				var signedDocs = new List<int>();
				
				// A null entry fails the type test and throws InvalidOperationException, so no
				// partial handle list reaches the engine.
				foreach (var doc in docsToSign)
				{
					if (doc is ES3Document) // parameter is actually Document type document..
					{
						var eSDoc = doc as ES3Document;
						// Handles are narrowed to int for XS_HANDLE_ARRAY. In the default
						// unchecked context the cast keeps the bit pattern.
						signedDocs.Add((int)eSDoc.Handle);
					} else
					{
						throw new InvalidOperationException("Unknown EDossierDocument implementation.");
					}
				}
				
				var pDocsHandles = IntPtr.Zero;
				// docsHandle is disposable and is released in the finally block even when signing
				// fails.
				var docsHandle = new XS_HANDLE_ARRAY(signedDocs.ToArray());

				try
				{
					// The handle array is copied into unmanaged memory because
					// XS_SIGN_DOCUMENTS_DATA carries only a pointer to it. fDeleteOld is false
					// because the block is freshly allocated and holds no earlier structure.
					pDocsHandles = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_HANDLE_ARRAY)));
					Marshal.StructureToPtr(docsHandle, pDocsHandles, false);
					signData.pDocsHandles = pDocsHandles;
	
					ErrorCodeParser.ParseResult(XS_SignDocuments(ref signData));
				}
				finally
				{
					// AllocHGlobal throws instead of returning zero, so a zero pointer here means
					// the allocation never ran.
					if (pDocsHandles != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(pDocsHandles);
					}
					// Released after the unmanaged copy is freed. By then the native call has
					// returned and nothing reads the copy.
					docsHandle.Dispose();
				}
			}
		}
				
		/// <summary>
		/// Adds a timestamp to the dossier
		/// </summary>
		/// <returns>The timestamp signature.</returns>
		public ES3TimeStamp AddTimeStamp()
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			UInt32 signatureHandle;
			// IntPtr.Zero goes in as the data argument. Unlike signatures, ES3TimeStamp is built
			// from the handle alone, without the session.
			ErrorCodeParser.ParseResult(XS_TimeStampFrame(mHandle, IntPtr.Zero, out signatureHandle));
			return new ES3TimeStamp(signatureHandle);
		}
		

		/// <summary>
		/// Value of the Category of XSignInfo properties.
		/// </summary>
		public String Category
		{
			get
			{
				if (mDisposed) throw new ObjectDisposedException("EDossier");
				return XS_GetInformation().Category;
			}
		}

		public Int64 Size
		{
			get
			{
				return int.Parse(XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_OBJ_SIZE));
			}
		}

		/// <summary>
		/// Returns collection of Documents contained in the dossier.
		/// </summary>
		/// <returns></returns>
		public IList<ES3Document> GetDocuments()
		{
			// Walks the engine's document cursor; XSR_END_OF_ITERATION ends the loop and any other error
			// is raised. A dossier whose first call already answers XSR_END_OF_ITERATION gives an empty list. Each call
			// builds new ES3Document wrappers; none are cached.
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			var resultDocs = new List<ES3Document>();

			UInt32 docHandle;
			var result = XS_GetFirstDocumentHandle(mHandle, out docHandle);
			while (result != (UInt32)FunctionResults.XSR_END_OF_ITERATION)
			{
				ErrorCodeParser.ParseResult(result);
				resultDocs.Add(new ES3Document(docHandle, mSession));
				result = XS_GetNextDocumentHandle(mHandle, out docHandle);
			}

			return resultDocs;
		}

		/// <summary>
		/// Creates a report of the currect dossier.
		/// </summary>
		/// <param name="reportFilePath"></param>
		public void CreateValidationReport(string reportFilePath)
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			using (var xsString = new XSignString(reportFilePath))
			{
				var ioData = new XS_IO_DATA(xsString);
				ErrorCodeParser.ParseResult(XS_DossierCreateValidationReport(mHandle, ref ioData));
			}
		}
		/// <summary>
		/// Same buffer pattern as Save(): the report bytes are read back after the call, or null is
		/// returned if no buffer struct comes back.
		/// </summary>
		public Byte[] CreateValidationReport()
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			using (var xsBuffer = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
			{
				var ioData = new XS_IO_DATA(xsBuffer);
				ErrorCodeParser.ParseResult(XS_DossierCreateValidationReport(mHandle, ref ioData));
				var xsBuf = XSignStruct<XS_BUFFER>.GetStruct(xsBuffer.Pointer);
				return xsBuf != null ? xsBuf.Value.GetBytes() : null;
			}
		}

		/// <summary>
		/// Creates a report of the currect dossier.
		/// </summary>
		/// <param name="recursive">
		/// Specifies whether to validate recursively. If true the validator also validates all countersignatures otherwise it validates 
		/// only the signatures directly in the dossier. 
		/// </param>
		/// <param name="forceValidateAllSigantures">If true the validator turns off any caching mechanism and validates all signatures even if they were validated before.</param>
		/// <param name="showProperties">If true a detailed output is generated.</param>
		/// <param name="truncateToAdESType">Truncate the dossier to the specified AdES type before the validation. Use XS_NON_ADES for full validation.</param>
		/// <param name="addTimeStamp">
		/// If true the dossier will receive an additional level of timestamp. If true AND either the dossier contains no 
		/// timestamps OR the AdES format can be at least A-LT then no new timestamp is requested.
		/// </param>
		/// <param name="checkDocumentFormat">If true the validator also validates formatwhenever there exists a relevant ExceptionFormat extension.</param>
		/// <returns>The validation report as string</returns>
		public String Validate(Boolean recursive, Boolean forceValidateAllSigantures, Boolean showProperties, XSignAdesType truncateToAdESType, AddTimeStamp addTimeStamp, Boolean checkDocumentFormat)
		{
			// Validates the dossier and returns the report decoded with the session's output
			// encoding. A report that the engine produced is returned even when the native call
			// reports an error. The error code is raised only when no report came back.
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			string resultReport = null;
			using (var xsReport = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
			{
				using (var xsIOData = new XSignStruct<XS_IO_DATA>(new XS_IO_DATA(xsReport)))
				{
					IXS_VALIDATE_DOSSIER_DATA data = null;
					var dataPointer = IntPtr.Zero;

					// Picks the argument struct for the current platform. Win32NT has one type,
					// and Unix and MacOSX share the other.
					switch (Environment.OSVersion.Platform)
					{
						case PlatformID.Win32NT:
							data = new WIN32_XS_VALIDATE_DOSSIER_DATA();
							break;
						case PlatformID.Unix:
						case PlatformID.MacOSX:
							data = new UNIX_XS_VALIDATE_DOSSIER_DATA();
							break;
					}

					try
					{
						data.StructSize = (UInt32)Marshal.SizeOf(data);
						// Each flag is passed as one byte: 1 for true, 0 for false.
						data.Recursive = recursive ? (Byte)1 : (Byte)0;
						data.ForceValidateAllSignatures = forceValidateAllSigantures ? (Byte)1 : (Byte)0;
						data.ShowProperties = showProperties ? (Byte)1 : (Byte)0;
						data.TruncateToXAdESType = (UInt32)truncateToAdESType;
						data.AddTimestamp = (UInt32)addTimeStamp;
						data.CheckDocumentFormat = (Byte)(checkDocumentFormat ? 1 : 0);
						// POut points at the XS_IO_DATA wrapper, which is built from xsReport.
						// Both using blocks must enclose the native call.
						data.POut = xsIOData.Pointer;

						dataPointer = Marshal.AllocHGlobal(Marshal.SizeOf(data));
						Marshal.StructureToPtr(data, dataPointer, true);

						var ret = XS_ValidateDossier(mHandle, dataPointer);
						// The report is read back before the result code is checked, so a report
						// written alongside a failure code is kept.
						var report = XSignStruct<XS_BUFFER>.GetStruct(xsReport.Pointer);
						if (report != null)
						{
							byte[] reportBytes = report.Value.GetBytes();
							if (reportBytes != null)
							{
								resultReport = mSession.OutEncoding.GetString(reportBytes);
							}							
						}
						if (resultReport == null)
						{
							// ParseResult sees the code only when no report was decoded.
							ErrorCodeParser.ParseResult(ret);
						}
						return resultReport;
					} catch (Exception e)
					{
						// With no report or an empty one, the exception is rethrown. Otherwise it
						// is wrapped in ValidationException, which carries the decoded report.
						if (string.IsNullOrEmpty(resultReport))
						{
							throw e;
						}
						else
						{
							throw new ValidationException("Error while validating dossier!", e, resultReport);
						}
					}
					finally
					{
						if (dataPointer != IntPtr.Zero)
						{
							Marshal.FreeHGlobal(dataPointer);
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates a report of the currect dossier.
		/// </summary>
		/// <param name="recursive">
		/// Specifies whether to validate recursively. If true the validator also validates all countersignatures otherwise it validates 
		/// only the signatures directly in the dossier. 
		/// </param>
		/// <param name="forceValidateAllSigantures">If true the validator turns off any caching mechanism and validates all signatures even if they were validated before.</param>
		/// <param name="showProperties">If true a detailed output is generated.</param>
		/// <param name="checkDocumentFormat">If true the validator also validates formatwhenever there exists a relevant ExceptionFormat extension.</param>
		/// <returns>The validation report as string</returns>
		public String Validate(Boolean recursive, Boolean forceValidateAllSigantures, Boolean showProperties, Boolean checkDocumentFormat)
		{
			// Full validation: no AdES truncation and no added timestamp.
			return Validate(recursive, forceValidateAllSigantures, showProperties, XSignAdesType.XS_NON_ADES, Dalbetec.XSign4Net.AddTimeStamp.ADDTS_NONE, checkDocumentFormat);
		}
		/// <summary>
		/// Creates a report of the currect dossier.
		/// </summary>
		/// <param name="recursive">
		/// Specifies whether to validate recursively. If true the validator also validates all countersignatures otherwise it validates 
		/// only the signatures directly in the dossier. 
		/// </param>
		/// <param name="forceValidateAllSigantures">If true the validator turns off any caching mechanism and validates all signatures even if they were validated before.</param>
		/// <param name="showProperties">If true a detailed output is generated.</param>
		/// <param name="truncateToXAdESType">Truncate the dossier to the specified AdES type before the validation. Use XS_NON_ADES for full validation.</param>
		/// <param name="checkDocumentFormat">If true the validator also validates formatwhenever there exists a relevant ExceptionFormat extension.</param>
		/// <returns>The validation report as string</returns>
		public String Validate(Boolean recursive, Boolean forceValidateAllSigantures, Boolean showProperties, XSignAdesType truncateToXAdESType, Boolean checkDocumentFormat)
		{
			// Truncates as requested, without adding a timestamp.
			return Validate(recursive, forceValidateAllSigantures, showProperties, truncateToXAdESType, Dalbetec.XSign4Net.AddTimeStamp.ADDTS_NONE, checkDocumentFormat);
		}
		/// <summary>
		/// Creates a report of the currect dossier.
		/// </summary>
		/// <param name="recursive">
		/// Specifies whether to validate recursively. If true the validator also validates all countersignatures otherwise it validates 
		/// only the signatures directly in the dossier. 
		/// </param>
		/// <param name="forceValidateAllSigantures">If true the validator turns off any caching mechanism and validates all signatures even if they were validated before.</param>
		/// <param name="showProperties">If true a detailed output is generated.</param>
		/// <param name="addTimeStamp">
		/// If true the dossier will receive an additional level of timestamp. If true AND either the dossier contains no 
		/// timestamps OR the AdES format can be at least A-LT then no new timestamp is requested.
		/// </param>
		/// <param name="checkDocumentFormat">If true the validator also validates formatwhenever there exists a relevant ExceptionFormat extension.</param>
		/// <returns>The validation report as string</returns>
		public String Validate(Boolean recursive, Boolean forceValidateAllSigantures, Boolean showProperties, AddTimeStamp addTimeStamp, Boolean checkDocumentFormat)
		{
			// Adds a timestamp as requested, without truncating.
			return Validate(recursive, forceValidateAllSigantures, showProperties, XSignAdesType.XS_NON_ADES, addTimeStamp, checkDocumentFormat);
		}

		/// <summary>
		/// Gets or sets the metadata embeded in the dossier.
		/// <remarks>
		/// Metadata can only be parsed if the dossier has been
		/// created by this instance. If Dossier was loaded from file, 
		/// CanParseMetadata should be set to true in order to parse
		/// metadata information from the file.  
		/// </remarks>
		/// <seealso cref="CanParseMetadata"/>
		/// </summary>
		public IDictionary<string , MetaDataValue> MetaData
		{
			get
			{
				if (mDisposed) throw new ObjectDisposedException("EDossier");
				return Metadata.XS_GetMetaData(mHandle);
			}
			set
			{
				if (mDisposed) throw new ObjectDisposedException("EDossier");
				Metadata.XS_SetMetaData(mHandle, value);
			}
		}

		public IList<ISignatureBase> GetSignatures()
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			// Each handle is wrapped according to its XSI_TYPE string. Only a value equal to the
			// localized timestamp text gives an ES3TimeStamp; every other type becomes an
			// ES3Signature.
			return Signatures.GetSignatures<ISignatureBase>(mHandle, (handle) =>
			                                                        	{
			                                                        		var sigType = XSInformationUtils.XS_GetStringInformation(handle, XS_INFORMATION.XSI_TYPE);
				                                                        	if (LocalizedString.Instance.timestamp.Equals(sigType))
				                                                        	{
																				return new ES3TimeStamp(handle);
				                                                        	}
																			else 
																			{
																				return new ES3Signature(handle, mSession);
																			}
			                                                        	});
		}

		/// <summary>
		/// Encrypt the datasource -> Secure Dossier
		/// </summary>
		public void Encrypt()
		{
			XSignObject.Encrypt(mHandle);
		}

		/// <summary>
		/// True if this dossier is an acknowledgement dossier.
		/// </summary>
		public Boolean IsAcknowledgement
		{
			// The attributes are read from the engine on every access.
			get { return XSInformationUtils.XS_GetAttributes2(mHandle).MainType == ATTR_ACK_MAIN_TYPE; }
		}
		
		/// <summary>
		/// Adds a new Signature frame into the dossier. This frame is counter signature of the root signature of the dossier.
		/// The signature itself does not create any signature cryptogram, the frame will not be counted as a signature 
		/// until a CreateCounterSignature is called on the added signature.
		/// </summary>
		/// <param name="signProperties">Properties (details) of the signature.</param>
		/// <param name="signatureComment">Comment embeded into the signature.</param>
		/// <returns>The Signature object created in the counter signing process.</returns>
		public ES3Signature AddCounterSignature(SignProperties signProperties, SignatureComment signatureComment)
		{
			if (mDisposed) throw new ObjectDisposedException("EDossier");
			using (var xsSignProperties = new XSignSignProperties(signProperties, signatureComment))
			{
				// Built exactly like the frame data in Sign; only the native entry point differs.
				var signFrameData = new XS_SIGN_FRAME_DATA
				{
					structSize = Convert.ToUInt32(Marshal.SizeOf(typeof(XS_SIGN_FRAME_DATA))),
					pSignProperties = xsSignProperties.Pointer
				};

				UInt32 signatureHandle;
				ErrorCodeParser.ParseResult(XS_CountersignFrame(mHandle, ref signFrameData, out signatureHandle));
				return new ES3Signature(signatureHandle, mSession);
			}
		}
	}
}
