/*
 * Wraps a native dossier handle from xsign.dll and exposes its signatures, acknowledgement checks
 * and saving. Each public member first checks the disposed flag, then passes the raw handle to a
 * helper class or a native call. Native status codes go through ErrorCodeParser.ParseResult. On
 * disposal the handle is freed through XSignDossier.XS_FreeDossier, but only while the owning
 * session is still usable.
 */
using Dalbetec.XSign4Net.PI.EFile;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.PI
{
    public class XSignForeignDossier : IXSignForeignDossier, IDisposable
    {
        /// <summary>
        /// \~hungarian Az dosszié kezelésére szolgáló handle 
        /// \~english The handle used to manipulate the data
        /// </summary>
        private uint mHandle;

        /// <summary>
        /// Megjelöli, hogy a dosszié objektum fel van-e szabadítva, már nem használható.
        /// </summary>
        private bool mDisposed;

        /// <summary>
        /// Read only at disposal, to decide whether the native library can still accept the free
        /// call.
        /// </summary>
        private XSignSession mSession;

        /// <summary>
        /// Returns a native status code, which Save hands to ErrorCodeParser.ParseResult.
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_SaveDossier", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern uint XS_SaveDossier(uint dossierHandle, ref XS_IO_DATA pData);

        /// <summary>
        /// Stores the handle as given, without checking it against XSignSession.XS_INVALID_HANDLE.
        /// </summary>
        public XSignForeignDossier(uint handle, XSignSession session)
        {
            mSession = session;
            mHandle = handle;
            mDisposed = false;
        }

        public IList<IXSignSignature> GetSignatures()
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignDossier");
            return Signatures.GetSignatures(mHandle);
        }

        private void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                // If the session is already disposed or not initialized, the native free is
                // skipped but the object is still marked disposed.
                if (!mSession.Disposed && mSession.Initialized)
                    if (mHandle != XSignSession.XS_INVALID_HANDLE)
                        ErrorCodeParser.ParseResult(XSignDossier.XS_FreeDossier(IntPtr.Zero, ref mHandle));
                mDisposed = true;
            }
        }

        ~XSignForeignDossier()
        {
            // Finalizer path, which runs the same freeing logic as an explicit Dispose.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // The handle is already released here, so the finalizer does not need to run again.
            GC.SuppressFinalize(this);
        }

        public bool IsAcknowledgement
        {
            get
            {
                if (mDisposed)
                    throw new ObjectDisposedException("XSignDossier");
                // A new Acknowledgement is built on each read, sharing the same handle.
                Acknowledgement ack = new Acknowledgement(mHandle);
                return ack.IsAcknowledgement;
            }
        }

        public void CheckAcknowledgement(String dossierPath)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignDossier");
            Acknowledgement ack = new Acknowledgement(mHandle);
            ack.CheckAcknowledgement(dossierPath);
        }

        public void Save(String dossierPath)
        {
            if (mDisposed)
                throw new ObjectDisposedException("XSignDossier");
            // The native string is disposed as soon as the native save returns.
            using (XSignString str = new XSignString(dossierPath))
            {
                XS_IO_DATA data = new XS_IO_DATA(str);
                ErrorCodeParser.ParseResult(XS_SaveDossier(mHandle, ref data));
            }
        }

    }
}
