/*
 * Sets role-selection options in the native signing layer and caches attribute-certificate role
 * data and tokens in the current user's registry. The two Create methods marshal managed strings
 * and structs into unmanaged memory and pass them to XSInformationUtils.SetOption.
 * StoreUpdatedData and StoreUpdatedDataEx take native pointers to a response and tokens. They
 * store the response DPAPI-protected under a subkey named from the SHA-1 of the URL, with the
 * value named by the digest. GetAttrCertRoles later reads that same URL and digest pair back and
 * parses it as XML (v1) or JSON (v2) into a UrlRoleMapping. All cache and token state is shared
 * only through the registry key ATTR_CERT_KEY.
 */
using Dalbetec.XSign4Net.Internal;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.Cryptography;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Holds only static members, so every call works on the registry and native options rather
	/// than on instance state.
	/// </summary>
	public class RoleCertHandler
	{
		private const string REFRESH_TOKEN = "RefreshToken";
		private const string REFRESH_TOKEN_EXP = "RefreshTokenExpiry";
		private const string ACCESS_TOKEN = "AccessToken";
		private const string ACCESS_TOKEN_EXP = "AccessTokenExpiry";
		/// <summary>
		/// Root key under HKEY_CURRENT_USER: tokens live directly on it and each cached URL gets
		/// its own subkey named by a hashed URL.
		/// </summary>
		private const string ATTR_CERT_KEY = @"SOFTWARE\Dalbetec\e-Szigno\3.0\AttrCertDesc";
		/// <summary>
		/// Loaded only when content is null; it has no attributeCertificateList, so a lookup
		/// against it finds nothing and returns false.
		/// </summary>
		private const string DEFAULT_XML = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n"
				+ "<attributeAuthority>\n"
				+ "</attributeAuthority>";

		/// <summary>
		/// Builds an array of three native string pointers (URL, role, name type) and hands its
		/// address to the native layer as the XSO_SELECT_ROLE_STRUCT option.
		/// </summary>
		public static void CreateRoleCertStruct(string pURL, string pRole, string pRoleNameType = "v1")
		{
			using (XSignString url = new XSignString(pURL))
			{
				using (XSignString role = new XSignString(pRole))
				{
					using (XSignString roleNameType = new XSignString(pRoleNameType))
					{
						IntPtr optionData = IntPtr.Zero;
						try
						{
							IntPtr[] elements = new[] { url.Pointer, role.Pointer, roleNameType.Pointer };
							// Room for exactly three pointers, e.g. 3 × 8 = 24 bytes in a 64-bit
							// process.
							optionData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)) * 3);
							Marshal.Copy(elements, 0, optionData, elements.Length);
							XSInformationUtils.SetOption(XS_OPTION_ID.XSO_SELECT_ROLE_STRUCT, optionData);
						}
						finally
						{
							// The block is freed as soon as SetOption returns, and the three
							// XSignString wrappers are disposed after it, in reverse order of
							// creation.
							if (optionData != IntPtr.Zero) Marshal.FreeHGlobal(optionData);
						}
					}
				}
			}
		}

		/// <summary>
		/// DeleteValue with false does not throw when the value is absent; the data is then written
		/// as REG_BINARY, encrypted for the current Windows user only.
		/// </summary>
		private static void StoreProtectedDataB(RegistryKey regKey, string name, byte[] data)
		{
			regKey.DeleteValue(name, false);
			regKey.SetValue(name, System.Security.Cryptography.ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser), RegistryValueKind.Binary);
		}
		private static void StoreProtectedDataS(RegistryKey regKey, string name, string data)
		{
			StoreProtectedDataB(regKey, name, Encoding.UTF8.GetBytes(data));
		}
		/// <summary>
		/// Returns null when the value is absent and throws when it is not a byte array. If
		/// decryption fails, it treats the stored bytes as plain data and rewrites them encrypted,
		/// so the next read decrypts normally. It then returns the raw bytes.
		/// </summary>
		private static byte[] HandleAndGetProtectedData(RegistryKey regKey, string name)
		{
			object regValue = regKey.GetValue(name);
			if (regValue == null)
			{
				return null;
			}
			if (!regValue.GetType().Equals(typeof(Byte[])))
			{
				throw new Exception("Registry key" + name + " is of unknown data type: " + regValue.GetType().ToString());
			}
			try
			{
				return System.Security.Cryptography.ProtectedData.Unprotect((byte[])regValue, null, DataProtectionScope.CurrentUser);
			}
			catch (CryptographicException)
			{
				//maybe data is stored without encryption
				StoreProtectedDataB(regKey, name, (byte[])regValue);
				return (byte[])regValue;
			}
		}
		/// <summary>
		/// With null token data this sets the same three-pointer option as CreateRoleCertStruct.
		/// Otherwise it builds three nested structs, token data, then role option pointing to it,
		/// then the extended role struct pointing to that, and passes the outermost one.
		/// </summary>
		public static void CreateRoleCertStructEx(string pURL, string pRole, string pRoleNameType, XSSelectTokenData pTokenData)
		{
			using (XSignString url = new XSignString(pURL))
			{
				using (XSignString role = new XSignString(pRole))
				{
					using (XSignString roleNameType = new XSignString(pRoleNameType))
					{
						if (pTokenData == null)
						{
							IntPtr optionData = IntPtr.Zero;
							try
							{
								IntPtr[] elements = new[] { url.Pointer, role.Pointer, roleNameType.Pointer };
								optionData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)) * 3);
								Marshal.Copy(elements, 0, optionData, elements.Length);
								XSInformationUtils.SetOption(XS_OPTION_ID.XSO_SELECT_ROLE_STRUCT, optionData);
							}
							finally
							{
								if (optionData != IntPtr.Zero) Marshal.FreeHGlobal(optionData);
							}
						}
						else
						{
							using (XSignString atpUrl = new XSignString(pTokenData.atpUrl))
							{
								using (XSignString atpClientId = new XSignString(pTokenData.atpClientId))
								{
									using (XSignString atpClientSecret = new XSignString(pTokenData.atpClientSecret))
									{
										using (XSignString atpName = new XSignString(pTokenData.atpName))
										{
											using (XSignString tokenData = new XSignString(pTokenData.tokenData))
											{
												IntPtr tokenStruct = IntPtr.Zero;
												IntPtr attributeStruct = IntPtr.Zero;
												IntPtr roleStruct = IntPtr.Zero;
												try
												{
													XS_SELECT_TOKEN_DATA roleToken = new XS_SELECT_TOKEN_DATA(
														atpUrl, atpClientId, atpClientSecret, atpName, tokenData, pTokenData.tokenType
													);
													// Each inner struct must be marshalled to unmanaged
													// memory before the next outer struct is built,
													// because the outer constructor takes the inner
													// pointer.
													tokenStruct = Marshal.AllocHGlobal(Marshal.SizeOf(roleToken));
													Marshal.StructureToPtr(roleToken, tokenStruct, false);
													XS_SELECT_ROLE_STRUCT_OPT roleOpt = new XS_SELECT_ROLE_STRUCT_OPT(tokenStruct);
													attributeStruct = Marshal.AllocHGlobal(Marshal.SizeOf(roleOpt));
													Marshal.StructureToPtr(roleOpt, attributeStruct, false);
													XS_SELECT_ROLE_STRUCT_EX role_ex = new XS_SELECT_ROLE_STRUCT_EX(url, role, roleNameType, attributeStruct);
													roleStruct = Marshal.AllocHGlobal(Marshal.SizeOf(role_ex));
													Marshal.StructureToPtr(role_ex, roleStruct, false);

													XSInformationUtils.SetOption(XS_OPTION_ID.XSO_SELECT_ROLE_STRUCT_EX, roleStruct);
												}
												finally
												{
													// All three blocks are freed whatever step failed;
													// the zero checks skip blocks that were never
													// allocated because an earlier allocation or marshal
													// threw.
													if (tokenStruct != IntPtr.Zero) Marshal.FreeHGlobal(tokenStruct);
													if (attributeStruct != IntPtr.Zero) Marshal.FreeHGlobal(attributeStruct);
													if (roleStruct != IntPtr.Zero) Marshal.FreeHGlobal(roleStruct);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false when either the URL subkey or the digest-named value is missing. The key
		/// is opened writable because HandleAndGetProtectedData may rewrite an unencrypted value.
		/// </summary>
		private static bool GetCacheContentAndMimeType(string url, string hash, out string mimeType, out string content)
		{
			mimeType = null;
			content = null;
			using (var sha = SHA1.Create())
			{
				// The 20-byte SHA-1 becomes uppercase hex pairs joined by hyphens, 59 characters,
				// keeping the subkey name short whatever the URL length.
				string byteString = BitConverter.ToString(sha.ComputeHash(Encoding.Default.GetBytes(url)));
				string registryKey = ATTR_CERT_KEY + "\\" + byteString;
				using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(registryKey, true))
				{
					if (regKey == null)
					{
						return false;
					}

					byte[] responseBytes = HandleAndGetProtectedData(regKey, hash);
					if (responseBytes == null)
					{
						return false;
					}
					string data = Encoding.UTF8.GetString(responseBytes);

					// Splits at the first colon: "application/json:{\"a\":1}" gives mimeType
					// "application/json" and content "{\"a\":1}", keeping later colons in the
					// content.
					mimeType = data.Substring(0, data.IndexOf(":"));
					content = data.Substring(data.IndexOf(":") + 1);
				}
			}
			return true;
		}
		/// <summary>
		/// Returns null on a cache miss or an unrecognised MIME type; XML yields a "v1" mapping and
		/// JSON a "v2" mapping.
		/// </summary>
		public static UrlRoleMapping GetAttrCertRoles(string url, string hash)
		{
			string mimeType;
			string content;
			if (!GetCacheContentAndMimeType(url, hash, out mimeType, out content))
			{
				return null;
			}
			if (mimeType == "application/xml")
			{
				return new UrlRoleMapping("v1", url, GetAttrCertRolesFromXML(hash, content));
			}
			if (mimeType == "application/json")
			{

				return GetAttrCertRolesFromJSON(url, content);
			}
			return null;
		}
		/// <summary>
		/// Flattens every attribute of every certificate into one RoleData each. AllMandatory stays
		/// true only if every data item is mandatory, and also when there are no items. The
		/// mapping's Id ends as the last certificate's Id. Returns null when AttributeCertificates
		/// is absent.
		/// </summary>
		private static UrlRoleMapping GetAttrCertRolesFromJSON(string url, string content)
		{
			bool allAttributesMandatory = true;
			UrlRoleMapping urlRoleMapping = new UrlRoleMapping();
			List<RoleData> roles = new List<RoleData>();
			DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(AttributeCertificateRoles));

			using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(content)))
			{
				AttributeCertificateRoles certificateRoles = ser.ReadObject(stream) as AttributeCertificateRoles;
				if (certificateRoles.AttributeCertificates == null)
				{
					return null;
				}
				foreach (AttributeCertificate certificate in certificateRoles.AttributeCertificates)
				{
					foreach (Attribute attribute in certificate.Attributes)
					{
						List<AttributeData> innerAttributes = new List<AttributeData>();
						
						foreach (DataItem dataItem in attribute.Data)
						{
							innerAttributes.Add(new AttributeData(dataItem.Key, dataItem.KeyDisplayName, dataItem.Value, dataItem.KeyOrder));
							allAttributesMandatory &= dataItem.Mandatory;
						}
						RoleData role = new RoleData(attribute.RoleName);
						role.Attributes = innerAttributes;
						role.Id = attribute.Id;
						roles.Add(role);
					}
					urlRoleMapping.Id = certificate.Id;
				}
			}
			urlRoleMapping.Version = "v2";
			urlRoleMapping.Url = url;
			urlRoleMapping.Roles = roles;
			urlRoleMapping.AllMandatory = allAttributesMandatory;
			return urlRoleMapping;
		}

		/// <summary>
		/// For each attributeCertificate in the list whose digest matches, gathers every child
		/// carrying a value attribute from all its attribute elements; keyOrder restarts at 0 for
		/// each attribute element. The role name comes from the first attribute/title value.
		/// </summary>
		private static List<RoleData> GetAttrCertRolesFromXML(string hash, string content)
		{
			List<RoleData> roles = new List<RoleData>();
			XmlNode attributeList;
			if (GetAttributeListFromXml(hash, content, out attributeList))
			{
				foreach (XmlNode attributeCertificate in attributeList.SelectNodes("attributeCertificate"))
				{
					List<AttributeData> attributes = new List<AttributeData>();
					foreach (XmlNode attribute in attributeCertificate.SelectNodes("attribute"))
					{
						XmlNodeList dataItems = attribute.ChildNodes;
						int keyOrder = 0;
						foreach (XmlNode dataItem in dataItems)
						{
							if (dataItem.Attributes != null && dataItem.Attributes["value"] != null)
							{
								attributes.Add(new AttributeData(dataItem.Name, null, dataItem.Attributes["value"].Value, keyOrder++));
							}
						}
					}
					XmlNode xmlTitle = attributeCertificate.SelectSingleNode("attribute/title");
					string titleValue = xmlTitle.Attributes.GetNamedItem("value").Value;
					RoleData role = null;
					// A repeated title gets the current role count appended: with two roles
					// already and "Manager" among them, the new one becomes "Manager (2)".
					if (roles.Exists(rd => rd.RoleName == titleValue))
					{
						int numberOfExistingRoles = roles.Count();
						role = new RoleData(titleValue + " (" + numberOfExistingRoles + ")");
					}
					else
					{
						role = new RoleData(titleValue);
					}
					role.Attributes = attributes;
					roles.Add(role);
				}
			}
			return roles;
		}

		/// <summary>
		/// Searches attributeCertificateList elements anywhere in the document and returns the
		/// first whose digest attribute equals hash. XmlResolver is null so no external resources
		/// are fetched while loading.
		/// </summary>
		private static bool GetAttributeListFromXml(string hash, string content, out XmlNode attributeList)
		{
			attributeList = null;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
			if (content == null)
			{
				doc.LoadXml(DEFAULT_XML);
			}
			else
			{
				doc.LoadXml(content);
				if (doc.DocumentElement == null)
				{
					return false;
				}
			}

			XmlNodeList lists = doc.SelectNodes("//attributeCertificateList");
			foreach (XmlNode list in lists)
			{
				XmlNode digest = list.Attributes.GetNamedItem("digest");
				if (digest.Value == hash)
				{
					attributeList = list;
					return true;
				}
			}
			//no proper attribute certificate list found
			return false;
		}

		/// <summary>
		/// Entry point for native data: each pointer is read as an ANSI string, and a zero pointer
		/// yields null. URL and response are required; XML responses are reduced by ExtractXmlData,
		/// other types are stored unchanged.
		/// </summary>
		public static bool StoreUpdatedData(
			IntPtr pURL, 
			IntPtr pResponse, 
			uint pResponseLen, 
			IntPtr pMimeType, 
			IntPtr pDigest,
			IntPtr pRefreshToken,
			Int64 refreshTokenExpiry,
			IntPtr pAccessToken,
			Int64 accessTokenExpiry)
		{
			string mimeType = Marshal.PtrToStringAnsi(pMimeType);
			string refreshToken = Marshal.PtrToStringAnsi(pRefreshToken);
			string accessToken = Marshal.PtrToStringAnsi(pAccessToken);
			string url = Marshal.PtrToStringAnsi(pURL);
			string response = Marshal.PtrToStringAnsi(pResponse);
			string digest = Marshal.PtrToStringAnsi(pDigest);

			if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(response))
			{
				return false;
			}

			//data part is the same in XML and JSON cases
			string data = response;
			// An XML response without an attributeCertificateList, or one that fails to parse,
			// makes data null and the method returns false.
			if (mimeType == "application/xml")
			{
				data = ExtractXmlData(response);
			}
			if (data == null)
			{
				return false;
			}

			return StoreDataInRegistry(url, digest, data, mimeType, refreshToken, refreshTokenExpiry, accessToken, accessTokenExpiry);
		}


		/*
		 * pCredentialStoragePtr without pRoleStoragePtr: store tokens even if an error occurred
		 * pCredentialStoragePtr and pRoleStoragePtr: store tokens and response cache too (revoke is an exception)
		 * pCredentialStoragePtr is null and pRoleStoragePtr is null: nothing to store
		 */
		public static bool StoreUpdatedDataEx(IntPtr pCredentialStoragePtr, IntPtr pRoleStoragePtr)
		{
			// Neither pointer given means there is nothing to store, which counts as success.
			if (pCredentialStoragePtr == IntPtr.Zero && pRoleStoragePtr == IntPtr.Zero)
			{
				// nothing to store
				return true;
			}

			// Only tokens are stored, and only when a refresh token is present; this branch
			// reports success either way.
			if (pCredentialStoragePtr != IntPtr.Zero && pRoleStoragePtr == IntPtr.Zero)
			{
				// no response cache available to store, only tokens
				XSCredentialStorage credentialStorage = (XSCredentialStorage)Marshal.PtrToStructure(pCredentialStoragePtr, typeof(XSCredentialStorage));
				string refreshToken = Marshal.PtrToStringAnsi(credentialStorage.pRefreshToken);
				string accessToken = Marshal.PtrToStringAnsi(credentialStorage.pAccessToken);
				if (refreshToken != null)
				{
					StoreTokensIfNeeded(refreshToken, credentialStorage.refreshTokenExpiry, accessToken, credentialStorage.accessTokenExpiry);
				}
				return true;
			}

			// store tokens and response cache

			IntPtr refreshTokenPtr = IntPtr.Zero;
			// Without credential storage the zero pointers later become null strings, so
			// StoreDataInRegistry skips token storage.
			Int64 refreshTokenExpiry = 0;
			IntPtr accessTokenPtr = IntPtr.Zero;
			Int64 accessTokenExpiry = 0;
			if (pCredentialStoragePtr != IntPtr.Zero)
			{
				XSCredentialStorage credentialStorage = (XSCredentialStorage)Marshal.PtrToStructure(pCredentialStoragePtr, typeof(XSCredentialStorage));
				refreshTokenPtr = credentialStorage.pRefreshToken;
				refreshTokenExpiry = credentialStorage.refreshTokenExpiry;
				accessTokenPtr = credentialStorage.pAccessToken;
				accessTokenExpiry = credentialStorage.accessTokenExpiry;
			}

			// The role storage fields are forwarded unchanged, together with any token pointers
			// read above.
			XSRoleStorage roleStorage = (XSRoleStorage)Marshal.PtrToStructure(pRoleStoragePtr, typeof(XSRoleStorage));
			return StoreUpdatedData(roleStorage.pURL, roleStorage.pResponse, roleStorage.pResponseLen, roleStorage.pMimeType, roleStorage.pDigest, refreshTokenPtr, refreshTokenExpiry, accessTokenPtr, accessTokenExpiry);
		}

		/// <summary>
		/// Returns the whole document's XML, not just the list element, once one
		/// attributeCertificateList exists; any parse error gives null.
		/// </summary>
		private static string ExtractXmlData(string response)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(response);
				XmlNode list = doc.SelectSingleNode("//attributeCertificateList");
				if (list == null)
				{
					return null;
				}
				return list.OwnerDocument.OuterXml;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Opens the root key, creating it if absent. It rewrites the protected refresh token and
		/// its expiry when the stored value differs, and writes the access token and expiry
		/// whenever the access token is non-empty. Expiries are stored as plain QWords.
		/// </summary>
		private static void StoreTokensIfNeeded(string refreshToken, Int64 refreshTokenExpiry, string accessToken, Int64 accessTokenExpiry)
		{
			RegistryKey tokenRegKey = null;
			try
			{
				tokenRegKey = Registry.CurrentUser.OpenSubKey(ATTR_CERT_KEY, true);
				if (tokenRegKey == null)
				{
					tokenRegKey = Registry.CurrentUser.CreateSubKey(ATTR_CERT_KEY);
				}
				/*
				 * store refresh properties if different from previously stored ones
				 * or there are no previously stored ones
				 */
				string storedRefreshToken = Convert.ToString(tokenRegKey.GetValue(REFRESH_TOKEN));
				if (storedRefreshToken != refreshToken)
				{
					StoreProtectedDataS(tokenRegKey, REFRESH_TOKEN, refreshToken);
					tokenRegKey.SetValue(REFRESH_TOKEN_EXP, refreshTokenExpiry, RegistryValueKind.QWord);
				}

				/*
				 * theoretically an empty access token would be an error but then the sdk wouldn't do anything
				 * as we have a valid refresh token, so possibly it wouldn't come here, still checking for it
				 */
				if (!string.IsNullOrEmpty(accessToken))
				{
					StoreProtectedDataS(tokenRegKey, ACCESS_TOKEN, accessToken);
					tokenRegKey.SetValue(ACCESS_TOKEN_EXP, accessTokenExpiry, RegistryValueKind.QWord);
				}
			}
			finally
			{
				// Closed in finally so the handle is released even if a write throws.
				if (tokenRegKey != null)
				{
					tokenRegKey.Close();
				}
			}
		}

		/// <summary>
		/// Malformed JSON throws from ReadObject; well-formed JSON without AttributeCertificates
		/// gives false.
		/// </summary>
		private static bool CheckJSONObject(string data)
		{
			DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(AttributeCertificateRoles));

			using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(data)))
			{
				AttributeCertificateRoles certificateRoles = ser.ReadObject(stream) as AttributeCertificateRoles;
				if (certificateRoles.AttributeCertificates == null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Validates JSON first, then stores tokens, then the per-URL entry. Any exception on the
		/// way turns into a false return, which can leave the tokens already written.
		/// </summary>
		private static bool StoreDataInRegistry(string url, string signerCertDigest, string data, string mimeType, string refreshToken, Int64 refreshTokenExpiry, string accessToken, Int64 accessTokenExpiry)
		{
			try
			{
				if (mimeType == "application/json")
				{
					// Malformed JSON throws here, so it is turned into a false return before any
					// registry write.
					CheckJSONObject(data);
				}

				if (!string.IsNullOrEmpty(refreshToken))
				{
					StoreTokensIfNeeded(refreshToken, refreshTokenExpiry, accessToken, accessTokenExpiry);
				}

				/*
				 * In registry key name later on this url might occur in UI code
				 * passed between processes and platforms - the key's name size is limited to 255 characters
				 * pretty big URLs might also be created with this revocation handling so we better shorten it
				 */

				using (var sha = SHA1.Create())
				{
					string byteString = BitConverter.ToString(sha.ComputeHash(Encoding.Default.GetBytes(url)));
					string registryKey = ATTR_CERT_KEY + "\\" + byteString;
					RegistryKey regKey = null;
					try
					{
						regKey = Registry.CurrentUser.OpenSubKey(registryKey, true);
						if (regKey == null)
						{
							regKey = Registry.CurrentUser.CreateSubKey(registryKey);
						}
						// The plain URL is kept beside the hashed key name so the entry can be
						// matched back to its URL.
						regKey.SetValue("URL", url);
						// Stored as "mime:data" under the digest's name, so one URL subkey can
						// hold entries for several digests, read back by
						// GetCacheContentAndMimeType.
						StoreProtectedDataB(regKey, signerCertDigest, Encoding.UTF8.GetBytes(mimeType + ":" + data));
					}
					finally
					{
						if (regKey != null)
						{
							regKey.Close();
						}
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
