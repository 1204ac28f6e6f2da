using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.Internal;
using Dalbetec.XSign4Net.XAdES;
using Dalbetec.XSign4Net.XML.Internal;

namespace Dalbetec.XSign4Net.XML
{
    /**
     * This object holds a dossier that includes a foreign (third-party) XML signature. 
     * Can be used to validate and import foreign XML signature into the current document. It is also possible
     * to get timestamps to third-party XML signatures.
     */
    public class ForeignDossier : IDisposable
    {
        /// <summary>
        /// Compared with the MainType of the dossier attributes to decide IsAcknowledgement.
        /// </summary>
        private static readonly int ATTR_ACK_MAIN_TYPE = 6;

        [DllImport("xsign.dll", SetLastError = false, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_SaveDossier(uint dossierHandle, ref XS_IO_DATA pData);

        private uint mHandle;
        internal uint Handle
        {
            get { return mHandle; }
        }

        private bool mDisposed;
        private XSignSession mSession;

        /// <summary>
        /// Takes ownership of the native handle; it is freed in Dispose or by the finalizer.
        /// </summary>
        public ForeignDossier(uint handle, XSignSession session)
        {
            mSession = session;
            mHandle = handle;
            mDisposed = false;
        }

        /**
         * Returns the list of signatures included in the Dossier.
         * @return List holding the signatures.
         */
        public IList<ForeignSignature> GetSignatures()
        {
            if (mDisposed)
            {                
                throw new ObjectDisposedException("ForeignDossier");
            }
            return Signatures.GetSignatures<ForeignSignature>(mHandle, msig => new ForeignSignature(msig, mSession));
        }

        private void Dispose(bool disposing)
        {
            // Both Dispose and the finalizer run the same release, and the disposing flag is never
            // consulted.
            if (!mDisposed)
            {            
                // The native free is skipped when the session is gone or uninitialized, or the
                // handle is invalid; the object is still marked disposed.
                if (!mSession.Disposed && mSession.Initialized && mHandle != XSignSession.XS_INVALID_HANDLE)
                {
                    // The handle is passed by reference, so the native call can update mHandle. If
                    // ParseResult throws, mDisposed stays false.
                    ErrorCodeParser.ParseResult(ES3Dossier.XS_FreeDossier(IntPtr.Zero, ref mHandle));
                }
                mDisposed = true;
            }
        }

        ~ForeignDossier()
        {
            Dispose(false);
        }

        /**
        * Releases resources used by the native object. <i>Should</i> be called when the object is no longer used.
        */
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /**
         * Saves the foreign XML signature to the given destination as a standalone document.
         * @param dossierPath Destination path
         */
        public void Save(string dossierPath)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("ForeignDossier");
            }
            // The native string wrapper is disposed right after the call, so its pointer is only
            // valid during XS_SaveDossier.
            using (XSignString strXSignFileName = new XSignString(dossierPath))
            {
                XS_IO_DATA data = new XS_IO_DATA(strXSignFileName);
                ErrorCodeParser.ParseResult(XS_SaveDossier(mHandle, ref data));
            }
        }

        /**
         * Indicated whether the foreign XML signature is an aknowledgement or not.
         */
        public bool IsAcknowledgement
        {
            // Queries the native attributes on every read; nothing is cached.
            get { return XSInformationUtils.XS_GetAttributes2(mHandle).MainType == ATTR_ACK_MAIN_TYPE; }
        }
    }
}
