using System;
using System.Runtime.InteropServices;

using Dalbetec.XSign4Net.Internal;
using Dalbetec.Sdk.Commons;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.XML;

namespace Dalbetec.XSign4Net.ET3
{
	/// <summary>
	/// Represents an acknowledgement object. Built on an open dossier (version 1: e-dossier,
	/// version 2: signed XML) it owns that dossier: Save writes it and Dispose frees it.
	/// </summary>
	public class Acknowledgement : IDisposable
	{
		private readonly ES3Dossier mES3Dossier;
		private readonly ForeignDossier mForeignDossier;

		/// <summary>
		/// Native handle of the object; every call in this class passes it to the engine and never
		/// replaces it.
		/// </summary>
		private uint mHandle;

		/// <summary>
		/// ACK main type (=AS_AcknowledgementType.XSACK_ATTR_TYPE)
		/// </summary>
		public static readonly int ATTR_ACK_MAIN_TYPE = 6;

        /// <summary>
        /// XS_CheckAcknowledgement C interface function
        /// Checks an external acknowledgement and assigns it to a given xsTmp instance of XSignature
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_CheckAcknowledgement", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern UInt32 XS_CheckAcknowledgement(UInt32 handle, ref XS_IO_DATA dossierIOData);

        /// <summary>
        /// Initializes a new instance of the <see cref="Acknowledgement"/> class.
        /// </summary>
        /// <param name="handle">The handle object instance.</param>
        public Acknowledgement(UInt32 handle)
        {
            mHandle = handle;
        }	

        public Acknowledgement(ES3Dossier dossier) : this(dossier.Handle)
        {
            mES3Dossier = dossier;
        }

        public Acknowledgement(ForeignDossier dossier) : this(dossier.Handle)
        {
            mForeignDossier = dossier;
        }

        /// <summary>
        /// Writes the acknowledgement to the given file.
        /// </summary>
        public void Save(String path)
        {
            if (mES3Dossier != null)
            {
                mES3Dossier.Save(path);
            }
            else if (mForeignDossier != null)
            {
                mForeignDossier.Save(path);
            }
            else
            {
                throw new InvalidOperationException("The acknowledgement has no dossier to save.");
            }
        }

        /// <summary>
        /// Frees the dossier the acknowledgement was built on.
        /// </summary>
        public void Dispose()
        {
            if (mES3Dossier != null)
            {
                mES3Dossier.Dispose();
            }
            if (mForeignDossier != null)
            {
                mForeignDossier.Dispose();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is acknowledgement.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is acknowledgement; otherwise, <c>false</c>.
        ///</value>
        public Boolean IsAcknowledgement
		{
			get {
				// Reads the attribute block for the handle on each access, so the result follows
				// the current state of the native object.
				XSI_ATTRIBUTES_2 attrs = XSInformationUtils.XS_GetAttributes2(mHandle);

				// Only main type 6 counts as an acknowledgement; any other main type returns
				// false.
				return attrs.MainType == Acknowledgement.ATTR_ACK_MAIN_TYPE;
			}
		}

        /// <summary>
        /// Checks the dossier acknowledgement.
        /// </summary>
        /// <param name="dossierPath">The dossier path.</param>
        public void CheckAcknowledgement(String dossierPath)
        {
            // The native path string is released when this block ends, so the engine must be done
            // with it before the block exits.
            using (XSignString xsDossierPath = new XSignString(dossierPath))
            {
                // The IO data holds the pointer of xsDossierPath, so it is valid only inside the
                // using block.
                XS_IO_DATA dossierIOData = new XS_IO_DATA(xsDossierPath);

                // The base URI is set from the dossier path before the check runs, so the engine
                // sees it during the check.
                XSInformationUtils.XS_SetStringInformation(mHandle, XS_INFORMATION.XSI_BASE_URI, StringUtils.GetBaseURIFromPath(dossierPath));

                // The native status is widened to Int64 before ErrorCodeParser turns it into an
                // exception or lets it pass.
                Int64 result = XS_CheckAcknowledgement(mHandle, ref dossierIOData);
                ErrorCodeParser.ParseResult(result);
            }
        }
	}
}
