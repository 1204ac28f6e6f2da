/*
 * Builds the native document-insertion struct and owns every native string and buffer its pointers
 * refer to. A document comes either from a file path, where the MIME type is looked up from the
 * path's extension unless given, or from a byte array with caller-supplied type and extension. All
 * constructors then share SetSomeData, which sets or zeroes the optional text pointers and applies
 * the transformation flags. The struct handed out by InsertDocData is only usable until Dispose
 * releases the backing memory.
 */
using System;
using System.Runtime.InteropServices;

using Dalbetec.XSign4Net.ES3.Internal;
using Dalbetec.Sdk.Commons;

namespace Dalbetec.XSign4Net.Internal
{
	internal class XSignInsertDocData : IDisposable
	{
		private XS_INSERT_DOCUMENT_DATA		mInsertDocData;   
		
		private XSignString 		mFilePath;
		private XSignBuffer 		mBuffer;
		private XSignStruct<XS_BUFFER>		mpBuffer;
		private XSignString[]		mTransformationStrs;
        private XSignString         mTitle;
        private XSignString         mMimeType;
        private XSignString         mExtension;        
		
        /// <summary>
        /// A null or empty title, MIME type or extension leaves the matching pointer at IntPtr.Zero
        /// and its field null, which Dispose then skips.
        /// </summary>
        private void SetSomeData(string title, Transformations transformations, string mimeType, string extension)
        {
            #region set title

            if (string.IsNullOrEmpty(title))
            {
                mTitle = null;
                mInsertDocData.pTitle = IntPtr.Zero;
            }
            else
            {
                mTitle = new XSignString(title);
                mInsertDocData.pTitle = mTitle.Pointer;
            }

            #endregion

            #region set extension
            
            if (string.IsNullOrEmpty(mimeType))
            {
                mMimeType = null;
                mInsertDocData.pMIMEType = IntPtr.Zero;
            }
            else
            {
                mMimeType = new XSignString(mimeType);
                mInsertDocData.pMIMEType = mMimeType.Pointer;
            }

            if (string.IsNullOrEmpty(extension))
            {
                mExtension = null;
                mInsertDocData.pExtension = IntPtr.Zero;
            }
            else
            {
                mExtension = new XSignString(extension);
                mInsertDocData.pExtension = mExtension.Pointer;
            }

            #endregion           

            SetTransformations(transformations);
        }
				
		internal XSignInsertDocData(String filePath, Transformations transformations)
		{
            // The extension is taken from the path first, used to look up the MIME type, and only
            // then passed through CalculateExtension again with false before it is stored.
            string extension = FileUtils.CalculateExtension(filePath);
            string mimeType = FileUtils.GetMimeTypeFromExtension(extension);
            extension = FileUtils.CalculateExtension(extension, false);
			
            mInsertDocData = new XS_INSERT_DOCUMENT_DATA();
			mInsertDocData.structSize = Convert.ToUInt32(Marshal.SizeOf(typeof(XS_INSERT_DOCUMENT_DATA)));	
						
			mFilePath = new XSignString(filePath);
			mInsertDocData.pFilePath = mFilePath.Pointer;
						
            // This form never sets a title.
            SetSomeData(null, transformations, mimeType, extension);
		}
        
        /// <summary>
        /// Passing a null MIME type makes the four-argument form derive it from the extension.
        /// </summary>
        internal XSignInsertDocData(String filePath, string title, Transformations transformations)
            : this(filePath, title, transformations, null)
        {
        }

        /// <summary>
        /// Like the three-argument form; a mimeType given overrides the one the extension implies.
        /// </summary>
        internal XSignInsertDocData(String filePath, string title, Transformations transformations, string mimeType)
        {
            string extension = FileUtils.CalculateExtension(filePath);
            if (string.IsNullOrEmpty(mimeType))
            {
                mimeType = FileUtils.GetMimeTypeFromExtension(extension);
            }
            extension = FileUtils.CalculateExtension(extension, false);
            
            mInsertDocData = new XS_INSERT_DOCUMENT_DATA();
            mInsertDocData.structSize = Convert.ToUInt32(Marshal.SizeOf(typeof(XS_INSERT_DOCUMENT_DATA)));

            mFilePath = new XSignString(filePath);
            mInsertDocData.pFilePath = mFilePath.Pointer;

            SetSomeData(title, transformations, mimeType, extension);
        }

        internal XSignInsertDocData(byte[] documentBytes, string title, string mimeType, string extension, Transformations transformations)
        {
            // pFilePath stays zero in the new struct below, so the native side gets the document
            // only through pBuffer.
            mFilePath = null;

            mInsertDocData = new XS_INSERT_DOCUMENT_DATA();
            mInsertDocData.structSize = Convert.ToUInt32(Marshal.SizeOf(typeof(XS_INSERT_DOCUMENT_DATA)));

            mBuffer = new XSignBuffer(documentBytes);
            // mpBuffer places the XS_BUFFER descriptor of mBuffer behind a pointer, which goes
            // into pBuffer; both wrappers stay alive until Dispose.
            mpBuffer = new XSignStruct<XS_BUFFER>(mBuffer.Buffer);

            mInsertDocData.pBuffer = mpBuffer.Pointer;

            SetSomeData(title, transformations, mimeType, extension);
        }
				
		private void SetTransformations(Transformations transformations)
		{
            // Base64 is required; Zip and Encrypt are optional.
            if ((transformations & Transformations.Base64) != Transformations.Base64)
            {
                // Base64 is checked first, so Zip or Encrypt without Base64 fails before any flag
                // is written.
                throw new ArgumentException("Base64 transform is required!");
            }
			
			mInsertDocData.encryptDocument = (transformations & Transformations.Encrypt) == Transformations.Encrypt ? (byte)1 : (byte)0;
			
			// The flag is inverted: Base64|Zip gives dontCompress 0, Base64 alone gives 1; Encrypt
			// only affects encryptDocument.
			mInsertDocData.dontCompress =  (transformations & Transformations.Zip) == Transformations.Zip ? (byte)0 : (byte)1;			
		}
		
						
		/// <summary>
		/// Returns a copy of the struct, so later changes to the copy do not reach this object, but
		/// its pointers are valid only until Dispose.
		/// </summary>
		internal XS_INSERT_DOCUMENT_DATA InsertDocData
		{
			get{return mInsertDocData;}
		}	
		
		/// <summary>
		/// Each field is null-checked because the constructors leave different ones unset: the
		/// byte-array form has no file path, the path forms have no buffers, and empty text fields
		/// have no string.
		/// </summary>
		public void Dispose()
		{
			if (mFilePath != null)
			{
				mFilePath.Dispose();
			}
			
			if (mBuffer != null)
			{
				mBuffer.Dispose();
			}
			
			if (mpBuffer != null)
			{
				mpBuffer.Dispose();
			}
						
			if (mTransformationStrs != null)
			{
				foreach(XSignString xs in mTransformationStrs)
				{
					xs.Dispose();
				}
			}

            if (mTitle != null)
            {
                mTitle.Dispose();
            }

            if (mMimeType != null)
            {
                mMimeType.Dispose();
            }

            if (mExtension != null)
            {
                mExtension.Dispose();
            }
        }
	}
}
