using System;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.ES3.Internal
{
	/// <summary>
	/// A structure that represents the metadata of a comment document.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_COMMENT_DOC
	{
		public UInt32 documentHandle;
		public UInt32 fileSize;
		public IntPtr pTitle;
		public IntPtr pExtension;
		public IntPtr pMimeType;
	}

	/// <summary>
	/// A structure that represents the data of a document to be inserted.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_INSERT_DOCUMENT_DATA
	{
		/// <summary>
		/// With Pack = 1 no padding is inserted, so the field order and types must match the native
		/// declaration exactly; structSize lets the engine tell which layout it was given.
		/// </summary>
		public UInt32 structSize;
		public IntPtr pFilePath;
		public IntPtr pBuffer;
		public IntPtr pMIMEType;

		public IntPtr pTitle;
		public IntPtr pExtension;

		/// <summary>
		/// One-byte booleans: zero means false and any other value true, matching the packed native
		/// layout.
		/// </summary>
		public byte dontCompress;
		public byte encryptDocument;
	}

	/// <summary>
	/// A structure that represents the data for signing several documents.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_SIGN_DOCUMENTS_DATA
	{
		public UInt32 structSize;
		public IntPtr pDocsHandles;
		/// <summary>
		/// Points to a native XS_SIGN_PROPERTIES block that has to stay valid for as long as the
		/// native call runs.
		/// </summary>
		public IntPtr pSignProperties;//SIGN_PROPERTIES*
	}

	/// <summary>
	/// A structure that represents the data for signing a document.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_SIGN_DOCUMENT_DATA
	{
		public UInt32 structSize;
		public IntPtr pSignProperties;//SIGN_PROPERTIES*
	}

	/// <summary>
	/// A structure that represents the data for signing a frame.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_SIGN_FRAME_DATA
	{
		public UInt32 structSize;
		public IntPtr pSignProperties;//SIGN_PROPERTIES*
	}

	/// <summary>
	/// A structure that represents the properties of a signature.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_SIGN_PROPERTIES
	{
		public UInt32 structSize;
		public IntPtr pSignaturePolicy;
		public IntPtr pSigPlacePostalCode;
		public IntPtr pSigPlaceSettlement;
		public IntPtr pSigPlaceProvince;
		public IntPtr pSigPlaceCountry;
		public IntPtr pSignerRole;
		public IntPtr pCommitmentType;
		/// <summary>
		/// Holds a numeric comment type that is read together with pCommentDoc.
		/// </summary>
		public UInt32 commentType;
		public IntPtr pCommentDoc;
	}
}
