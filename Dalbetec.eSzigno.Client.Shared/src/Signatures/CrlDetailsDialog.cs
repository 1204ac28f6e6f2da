/*
 * Shows a DER-encoded CRL in the Windows crypto UI viewer through P/Invoke. The constructor builds
 * a native CRL context from the bytes, and Show opens the viewer on it. Dispose or the finalizer
 * frees the context. The handle is then zeroed, so a second free is skipped.
 */
using System;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared.Signatures
{
	class CrlDetailsDialog : IDisposable
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct CRL_CONTEXT
		{
			private int dwCertEncodingType;
			private IntPtr pbCrlEncoded;
			private int cbCrlEncoded;
			private IntPtr pCrlInfo;
			private IntPtr hCertStore;
		}

		/*
		 * FOR MORE DEFINITIONS AND DESCRIPTIONS CHECK
		 * SDK for Visual C++: MAYBE -> C:\Program Files\Microsoft SDKs\Windows\v7.0A\Include\WinCrypt.h
		 * */

		private static readonly int CERT_STORE_CRL_CONTEXT = 2;
		private static readonly uint X509_ASN_ENCODING = 0x00000001;
		private static readonly uint PKCS_7_ASN_ENCODING = 0x00010000;
		private static readonly string TITLE = "CRL";

		[DllImport("CRYPT32.DLL", SetLastError = true)]
		private static extern IntPtr CertCreateCRLContext(
		UInt32 dwCertEncodingType,
		byte[] pbCrlEncoded,
		UInt32 cbCrlEncoded);

		//LPCWSTR SDK type is String/String() in C#
		//void* SDK type is IntPtr in C#
		//HWND SDK type is IntPtr in C#

		[DllImport("cryptui.dll", ExactSpelling = true, SetLastError = true)]
		private static extern IntPtr CryptUIDlgViewContext(
		int dwContextType,
		IntPtr pvContext,
		IntPtr hwnd,
		[MarshalAs(UnmanagedType.LPWStr)] String pwszTitle,
		int dwFlags,
		IntPtr pinfo);

		[DllImport("CRYPT32.DLL", SetLastError = true)]
		public static extern bool CertFreeCRLContext(IntPtr pCrlContext);

		public CrlDetailsDialog(AttachedCRL crl)
		{
			// Both encoding flags are ORed together, as Crypt32 accepts. The call yields
			// IntPtr.Zero if the bytes fail to decode.
			mCrlContext = CertCreateCRLContext(X509_ASN_ENCODING | PKCS_7_ASN_ENCODING, crl.CRLInDER, (uint)crl.CRLInDER.Length);
		}

		public void Show(IntPtr parentHwnd)
		{
			// CERT_STORE_CRL_CONTEXT (2) tells the viewer the pointer is a CRL context. Flags are
			// 0 and no extra info is passed.
			CryptUIDlgViewContext(CERT_STORE_CRL_CONTEXT, mCrlContext, parentHwnd, TITLE, 0, IntPtr.Zero);
		}

		private void InnerDispose()
		{
			if (mCrlContext != IntPtr.Zero)
			{
				CertFreeCRLContext(mCrlContext);
				mCrlContext = IntPtr.Zero;
			}
		}

		~CrlDetailsDialog()
		{
			InnerDispose();
		}

		public void Dispose()
		{
			InnerDispose();
			// The context is already freed here, so the finalizer need not run.
			GC.SuppressFinalize(this);
		}

		private IntPtr mCrlContext;

	}
}
