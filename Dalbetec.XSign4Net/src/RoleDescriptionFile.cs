using Dalbetec.Localization;
using Dalbetec.XSign4Net.Internal;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Role information of one single role
	/// </summary>
	public struct XSRoleStorage
	{
#pragma warning disable 1591
		/// <summary>
		/// The pointers refer to native buffers; pResponseLen is a byte count and not a pointer,
		/// despite its prefix.
		/// </summary>
		public IntPtr pURL;
		public IntPtr pResponse;
		public UInt32 pResponseLen;
		public IntPtr pMimeType;
		public IntPtr pDigest;
#pragma warning restore 1591
	}

	/// <summary>
	/// Login information received from a role-application provider.
	/// </summary>
	public struct XSCredentialStorage
	{
		/// <summary>
		/// refresh token if any
		/// </summary>
		public IntPtr pRefreshToken;
		/// <summary>
		/// refresh token expiry
		/// </summary>
		public Int64 refreshTokenExpiry;
		/// <summary>
		/// access token if any
		/// </summary>
		public IntPtr pAccessToken;
		/// <summary>
		/// access token expiry
		/// </summary>
		public Int64 accessTokenExpiry;
	}

	/// <summary>
	/// Selects a token type.
	/// </summary>
	public enum XSSelectTokenType
	{
		/// <summary>
		/// The refresh token should be selected.
		/// </summary>
		XSO_TOKEN_TYPE_REFRESHTOKEN,
		/// <summary>
		/// The unsigned JWT should be selected.
		/// </summary>
		XSO_TOKEN_TYPE_UNSIGNEDJWT,
		/// <summary>
		/// The registration check should be selected.
		/// </summary>
		XSO_TOKEN_TYPE_REGISTRATION_CHECK,
		/// <summary>
		/// The access token should be selected.
		/// </summary>
		XSO_TOKEN_TYPE_ACCESSTOKEN
	}

	/// <summary>
	/// Represents a callback that checks the certificate of a role.
	/// </summary>
	/// <returns>Returns true when the operation succeeds, else false.</returns>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate bool RoleCertCallback(IntPtr hash, 
		IntPtr certB64,
		IntPtr certDN,
		IntPtr userStateFromATP,
		UInt32 justRefreshToken);

	/// <summary>
	/// Represents a callback that stores a role description file together with the credentials.
	/// </summary>
	/// <param name="pCredentialStoragePtr">Pointer to the credential structure.</param>
	/// <param name="pRoleStoragePtr">Pointer to the role storage structure.</param>
	/// <returns>Returns true when the operation succeeds, else false.</returns>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate bool StoreRoleDescriptionFileCallbackEx(
		IntPtr pCredentialStoragePtr,
		IntPtr pRoleStoragePtr
	);

	/// <summary>
	/// Represents a callback that stores a fetched role description file.
	/// </summary>
	/// <param name="pURL">Pointer to a character buffer containing the URL string of the role description file as a NULL terminated string.</param>
	/// <param name="pRespone">Pointer to the buffer holding the response after fetching the role description file.</param>
	/// <param name="pResponseLen">Length of the response buffer.</param>
	/// <param name="pMimeType">Character buffer containing the mimetype of response.</param>
	/// <param name="pDigest">Character buffer containing the digest of response.</param>
	/// <param name="pRefreshToken">Pointer to the refresh token obtained with the login.</param>
	/// <param name="refreshTokenExpiry">Expiry of the refresh token.</param>
	/// <returns>Returns true when the operation succeeds, else false.</returns>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate bool StoreRoleDescriptionFileCallback(
		IntPtr pURL,
		IntPtr pRespone,
		UInt32 pResponseLen,
		IntPtr pMimeType,
		IntPtr pDigest,
		IntPtr pRefreshToken,
		Int64 refreshTokenExpiry
	);
}
