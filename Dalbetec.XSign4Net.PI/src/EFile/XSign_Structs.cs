using System;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
    // ReSharper disable InconsistentNaming

    #region Structs to native data

    #region Read and Write

    /// <summary>
    /// Document export data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct XS_EXPORT_DOCUMENT_DATA
    {
        /// <summary>
        /// Size of this struct in bytes.
        /// </summary>
        private uint structSize;
        /// <summary>
        /// Path of the file to receive the exported document. If this parameter is <c>NULL</c> the document is saved into the <c>pBuffer</c> field.
        /// </summary>
        private IntPtr pFilePath;

        /// <summary>
        /// Address of a <c>XS_BUFFER</c> struct which receives the exported document. If this address is 0 the document is saved into the file specified by the <c>pFilePath</c> field.
        /// </summary>
        private IntPtr pBuffer;

        /// <summary>
        /// variable doesn't perform any decryption on the document (in case of CB documents only).
        /// </summary>
        private byte dontDecrypt;

        /// <summary>
        /// In this file form pBuffer stays zero, so the document goes to the file. The struct
        /// copies only the raw pointer, so filePath must stay alive until the native call that
        /// reads this struct returns.
        /// </summary>
        internal XS_EXPORT_DOCUMENT_DATA(XSignString filePath, bool dontDecrypt)
        {
            // structSize is the marshalled size of this exact sequential layout. Adding, removing
            // or reordering fields changes both the size and the layout the native side receives.
            structSize = (uint)Marshal.SizeOf(typeof(XS_EXPORT_DOCUMENT_DATA));
            pFilePath = filePath.Pointer;
            pBuffer = IntPtr.Zero;
            // The flag is marshalled as a single byte, 1 for true and 0 for false.
            if (dontDecrypt)
            {
                this.dontDecrypt = 1;
            }
            else
            {
                this.dontDecrypt = 0;
            }
        }

        internal XS_EXPORT_DOCUMENT_DATA(XSignStruct<XS_BUFFER> buffer, bool dontDecrypt)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_EXPORT_DOCUMENT_DATA));
            pFilePath = IntPtr.Zero;
            pBuffer = buffer.Pointer;
            if (dontDecrypt)
            {
                this.dontDecrypt = 1;
            }
            else
            {
                this.dontDecrypt = 0;
            }
        }

        internal bool DontDecrypt
        {
            get
            {
                // Any non-zero byte counts as true.
                return (this.dontDecrypt == 0) ? false : true;
            }
        }
    }

    /// <summary>
    /// Creating new dossier data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct XS_NEW_DOSSIER_DATA
    {
        /// <summary>
        /// Size of this struct in bytes.
        /// </summary>
        private uint structSize;

        /// <summary>
        /// Determine whether to create the XAdES container or not.
        /// </summary>
        private byte dontCreateFrame;

        /// <summary>
        /// The title of the dossier.
        /// </summary>
        private IntPtr pTitle;

        /// <summary>
        /// Every field gets a fixed default. The frame is created because dontCreateFrame is 0, and
        /// no title pointer is passed.
        /// </summary>
        internal XS_NEW_DOSSIER_DATA(bool init)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_NEW_DOSSIER_DATA));
            dontCreateFrame = 0;
            pTitle = IntPtr.Zero;
        }
    }

    /// <summary>
    /// <c>XS_OpenDossier</c> struct contains dossier related data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct XS_OPEN_DOSSIER_DATA
    {
        /// <summary>
        /// size of this struct in bytes
        /// </summary>
        private uint structSize;

        /// <summary>
        /// Path of the dossier to load.
        /// </summary>
        private IntPtr pFilePath;

        /// <summary>
        /// Address of a <c>XS_BUFFER</c> struct which contains the dossier to load. If this member is NULL, the dossier is loaded from the file specified by the <c>pFilePath</c> member.
        /// </summary>
        private IntPtr pBuffer;

        /// <summary>
        /// Determine whether to load all the non-signature and non-ER XMLs or none, except the main XML.
        /// </summary>
        private byte passAllXMLs;

        /// <summary>
        /// In this file form pBuffer stays zero, so the dossier is loaded from pFilePath. Only the
        /// pointer is copied, so the path string must outlive the native call.
        /// </summary>
        internal XS_OPEN_DOSSIER_DATA(XSignString dossierPath, bool passAllXMLs)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_OPEN_DOSSIER_DATA));
            this.passAllXMLs = (byte)(passAllXMLs ? 1 : 0);
            pFilePath = dossierPath.Pointer;
            pBuffer = IntPtr.Zero;
        }

        /// <summary>
        /// In this buffer form pFilePath stays zero, and the dossier is read from the XS_BUFFER at
        /// buffer.Pointer.
        /// </summary>
        internal XS_OPEN_DOSSIER_DATA(XSignStruct<XS_BUFFER> buffer, bool passAllXMLs)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_OPEN_DOSSIER_DATA));
            this.passAllXMLs = (byte)(passAllXMLs ? 1 : 0);
            pFilePath = IntPtr.Zero;
            pBuffer = buffer.Pointer;
        }
    }
    #endregion

    #region Structs from native

    /// <summary>
    /// <c>XS_TRANSFORMATIONS</c> struct contains all transformations of a signature reference.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct XS_TRANSFORMATIONS
    {
        /// <summary>
        /// Number of transformations
        /// </summary>
        private uint mCount;

        /// <summary>
        /// Transformations as <c>XS_STRING</c> array.
        /// </summary>
        private IntPtr mPTransformations;

        internal string[] GetTransformations()
        {
            // An empty set returns a new empty array without reading mPTransformations.
            if (mCount == 0)
                return new string[0];
            IntPtr[] stringList = new IntPtr[mCount];
            // mPTransformations points to an array of mCount string pointers, so a count of 3
            // copies three pointers. Each pointer is converted to a managed string below.
            Marshal.Copy(mPTransformations, stringList, 0, (int)mCount);
            string[] transformations = new string[mCount];
            for (int j = 0; j < mCount; j++)
            {
                transformations[j] = XSignString.GetString(stringList[j]);
            }
            return transformations;
        }
    }

    #endregion

    #endregion
}
