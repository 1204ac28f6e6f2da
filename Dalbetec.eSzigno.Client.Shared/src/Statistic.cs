/*
 * Keeps usage counters for the current user in the registry and posts them, with hardware and
 * program details, once a period has passed. IncrementCounter, directly or through Sign and
 * ValidateSignature, adds one to a DWORD named after a CounterName member. CheckUID must first
 * create the key and a UID, or counting and reporting do nothing. When CanSend finds the last send
 * old enough, Send builds the report through CollectData, which reads and zeroes every counter,
 * then hashes it with an HMAC, posts it and stores the send time. registryLock serialises counter
 * writes with the read-and-reset done during collection.
 */
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.IO;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Dalbetec.eSzigno.Client.Shared
{
	public class Statistic
    {
        /// <summary>
        /// Counters are stored in the registry and reported under their member names, not their
        /// numbers. Adding or reordering members is therefore harmless, while renaming one starts a
        /// fresh counter and leaves the old registry value unreported.
        /// </summary>
        public enum CounterName
        {
            NewFromButton,
            NewFromMenu,
            NewFromHotKey,

            OpenFromButton,
            OpenFromMenu,
            OpenFromHotKey,

            SaveFromButton,
            SaveFromMenu,
            SaveFromHotKey,

            SaveAsFromMenu,

            SettingsFromMenu,
            AboutFromMenu,

            ES3_New,
            ES3_Open,
            ES3_CertificateDetailsFromContextMenu,
            ES3_CertificateDetailsFromMenu,
            ES3_CertificateDetailsFromView,
            ES3_CheckAcknowledgementFromButton,
            ES3_CheckAcknowledgementFromMenu,
            ES3_CreateAcknowledgementFromButton,
            ES3_CreateAcknowledgementFromContextMenu,
            ES3_CreateAcknowledgementFromMenu,
            ES3_DeleteDocumentFromButton,
            ES3_DeleteDocumentFromContextMenu,
            ES3_DeleteDocumentFromMenu,
            ES3_DeleteDocumentFromView,
            ES3_DeleteSignatureFromContextMenu,
            ES3_DeleteSignatureFromMenu,
            ES3_DeleteSignatureFromView,
            ES3_EditDocumentFromContextMenu,
            ES3_EditDocumentFromMenu,
            ES3_EditDocumentFromView,
            ES3_EditDossierMetadataFromContextMenu,
            ES3_EditDocumentMetadataFromContextMenu,
            ES3_EditDossierMetadataFromMenu,
            ES3_EditDocumentMetadataFromMenu,
            ES3_ExportDocumentFromButton,
            ES3_ExportDocumentFromContextMenu,
            ES3_ExportDocumentFromMenu,
            ES3_ExportDocumentFromHotKey,
            ES3_InsertDocumentFromButton,
            ES3_InsertDocumentFromContextMenu,
            ES3_InsertDocumentFromHotKey,
            ES3_InsertDocumentFromMenu,
            ES3_RenameDocumentFromContextMenu,
            ES3_RenameDocumentFromMenu,
            ES3_ScannerFromButton,
            ES3_ScannerFromContextMenu,
            ES3_ScannerFromMenu,
            ES3_SignatureDetailsFromContextMenu,
            ES3_SignatureDetailsFromMenu,
            ES3_SignFromHotKey,
            ES3_SignAllDocumentsFromButton,
            ES3_SignAllDocumentsFromContextMenu,
            ES3_SignAllDocumentsFromMenu,
            ES3_SignDossierFromButton,
            ES3_SignDossierFromContextMenu,
            ES3_SignDossierFromMenu,
            ES3_SignDocumentFromButton,
            ES3_SignDocumentFromContextMenu,
            ES3_SignDocumentFromMenu,
            ES3_CounterSignDossierFromMenu,
            ES3_CounterSignDocumentFromMenu,
            ES3_CounterSignDossierContextMenu,
            ES3_CounterSignDocumentContextMenu,
            ES3_ValidateSignatureFromButton,
            ES3_ValidateSignatureFromContextMenu,
            ES3_ValidateSignatureFromMenu,
            ES3_ValidateSignatureTo_Basic_FromMenu,
            ES3_ValidateSignatureTo_T_FromMenu,
            ES3_ValidateSignatureTo_A_FromMenu,
            ES3_ViewAcknowlegementFromMenu,
            ES3_SendMailFromMenu,
            ES3_SendMailFromContextMenu,
            ES3_SendMailFromButton,
            ES3_SendOnlineFromMenu,
            ES3_SendOnlineFromContextMenu,
            ES3_SendOnlineFromButton,
            ES3_SendToArchiveFromMenu,
            ES3_SendToArchiveFromContextMenu,
            ES3_SendToArchiveFromButton,
            ES3_CompanyDataFromMenu,
            ES3_CompanyDataFromContextMenu,
            ES3_AttributeCertView,
            ES3_DocumentCertEncryptFromMenu,
            ES3_DocumentCertEncryptFromContextMenu,
            ES3_DocumentSymmEncryptFromMenu,
            ES3_DocumentSymmEncryptFromContextMenu,
            ES3_DossierCertEncryptFromMenu,
            ES3_DossierCertEncryptFromContextMenu,
            ES3_DossierSymmEncryptFromMenu,
            ES3_DossierSymmEncryptFromContextMenu,
            ES3_ESignFromMenu,
            ES3_ESignFromButton,
            ES3_ESignFromContextMenu,
            ES3_ExportToNewDossierFromMenu,
            ES3_ExportToNewDossierContextMenu,

            ASiC_AttributeCertView,
            ASiC_New,
            ASiC_Open,
            ASiC_CertificateDetailsFromContextMenu,
            ASiC_CertificateDetailsFromMenu,
            ASiC_CertificateDetailsFromView,
            ASiC_DeleteDocumentFromButton,
            ASiC_DeleteDocumentFromMenu,
            ASiC_DeleteDocumentFromView,
            ASiC_DeleteSignatureFromContextMenu,
            ASiC_DeleteSignatureFromMenu,
            ASiC_DeleteSignatureFromView,
            ASiC_EditDocumentFromMenu,
            ASiC_EditDocumentFromView,
            ASiC_ExportDocumentFromButton,
            ASiC_ExportDocumentFromMenu,
            ASiC_ExportDocumentFromHotKey,
            ASiC_InsertDocumentFromButton,
            ASiC_InsertDocumentFromMenu,
            ASiC_InsertDocumentFromHotKey,
            ASiC_ScannerFromButton,
            ASiC_ScannerFromContextMenu,
            ASiC_ScannerFromHotKey,
            ASiC_ScannerFromMenu,
            ASiC_SignatureDetailsFromContextMenu,
            ASiC_SignatureDetailsFromMenu,
            ASiC_SignFromHotKey,
            ASiC_SignAllDocumentsFromButton,
            ASiC_SignAllDocumentsFromMenu,
            ASiC_SignSelectedDocumentsFromMenu,
            ASiC_SignSelectedDocumentsFromContextMenu,
            ASiC_SignSelectedDocumentsFromButton,
            ASiC_ValidateSignatureFromButton,
            ASiC_ValidateSignatureFromContextMenu,
            ASiC_ValidateSignatureFromMenu,

            ASiC_SendMailFromMenu,
            ASiC_SendMailFromButton,
            ASiC_SendMailFromContextMenu,
            ASiC_SendOnlineFromMenu,
            ASiC_SendOnlineFromButton,
            ASiC_SendOnlineFromContextMenu,
            ASiC_SendToArchiveFromMenu,
            ASiC_SendToArchiveFromButton,
            ASiC_SendToArchiveFromContextMenu,
            ASiC_ESignFromMenu,
            ASiC_ESignFromButton,
            ASiC_ESignFromContextMenu,

            XML_Open,
            XML_CertificateDetailsFromMenu,
            XML_CertificateDetailsFromView,
            XML_CertificateDetailsFromContextMenu,
            XML_EditDocumentFromMenu,
            XML_EditDocumentFromView,
            XML_EditDocumentFromContextMenu,
            XML_ValidateSignatureFromButton,
            XML_ValidateSignatureFromMenu,
            XML_ValidateSignatureFromContextMenu,
            XML_AttributeCertView,

            Sign_NO_REV_CHK,
            Sign_CRL,
            Sign_OCSP,
            Sign_OCSP_CRL,
            Sign_B,
            Sign_T,
            Sign_A,
            ValidateSignature_NO_REV_CHK,
            ValidateSignature_CRL,
            ValidateSignature_OCSP,
            ValidateSignature_OCSP_CRL,

            RootCertDialogFromMenu,
            DebugHelperFromMenu,

            RecentFileFromListView,
            RecentFileFromMenu,

            PdfOpen,
            Pdf_ValidateSignatureFromButton,
            Pdf_ValidateSignatureFromContextMenu,
            Pdf_ValidateSignatureFromMenu,
            Pdf_CertificateDetailsFromContextMenu,
            Pdf_CertificateDetailsFromMenu,
            Pdf_CertificateDetailsFromView,
            Pdf_SignFromHotKey,
            Pdf_SignSelectedDocumentsFromMenu,
            Pdf_SignSelectedDocumentsFromButton,
            Pdf_SendMailFromMenu,
            Pdf_SendMailFromContextMenu,
            Pdf_SendMailFromButton,
            Pdf_SendOnlineFromMenu,
            Pdf_SendOnlineFromContextMenu,
            Pdf_SendOnlineFromButton,
            Pdf_SendToArchiveFromMenu,
            Pdf_SendToArchiveFromContextMenu,
            Pdf_SendToArchiveFromButton,
            Pdf_ESignFromMenu,
            Pdf_ESignFromButton,
            Pdf_ESignFromContextMenu,
            SendToArchiveFromMenu,
            ES3_ScannerFromHotKey,
            DebugHelperFromHotKey,
            ES3_SignFromWindowsContextMenu,
            PDF_SignFromWindowsContextMenu,
            ES3_MobileSignFromWindowsContextMenu,
            PDF_MobileSignFromWindowsContextMenu,

            PDF_AttributeCertView,

            // Actions of the ASiC, PDF and foreign dossier views that had no counter of their own.
            ASiC_CreateAcknowledgementFromButton,
            ASiC_CreateAcknowledgementFromContextMenu,
            ASiC_CreateAcknowledgementFromMenu,
            Pdf_CreateAcknowledgementFromButton,
            Pdf_CreateAcknowledgementFromContextMenu,
            Pdf_CreateAcknowledgementFromMenu,
            XML_CreateAcknowledgementFromButton,
            XML_CreateAcknowledgementFromContextMenu,
            XML_CreateAcknowledgementFromMenu,
            XML_CheckAcknowledgementFromButton,
            XML_CheckAcknowledgementFromMenu,
            XML_SendMailFromButton,
            XML_SendMailFromContextMenu,
            XML_SendMailFromMenu,
            XML_SignatureDetailsFromContextMenu,
            XML_SignatureDetailsFromMenu,
		}

		/// <summary>
		/// Format version of the report, sent as its top-level Version field and separate from the
		/// program version in ProgramInfo.
		/// </summary>
		static readonly string VERSION = "1.0";
		static readonly string REGISTRY_KEY_PATH = @"Software\Dalbetec\eszigno3\Statistic";
		static readonly string REGISTRY_KEY_NAME_UID = "UID";
		static readonly string REGISTRY_KEY_NAME_SENT = "Sent";

		/// <summary>
		/// Minimum number of days between reports; CanSend compares it with the stored Sent time.
		/// </summary>
		static readonly double PERIOD_IN_DAYS = 7;
		static readonly string ADDRESS = "https://reports.example/statistics/report.php";
		/// <summary>
		/// The report address when one is stored under the key, else ADDRESS.
		/// </summary>
		static readonly string REGISTRY_KEY_NAME_ADDRESS = "Address";
		/// <summary>
		/// Mono's registry store is not safe for writes to one key from two threads: the report's
		/// thread and the counting UI thread take turns.
		/// </summary>
		static readonly object registryLock = new object();

		/// <summary>
		/// Pairs a WMI class name with the instance properties to read from it for the SystemInfo
		/// part of the report.
		/// </summary>
		class ManagementData
		{
			string path;
			string[] properties;

			internal ManagementData(string path, string[] properties)
			{
				this.path = path;
				this.properties = properties;
			}

			internal string Path
			{
				get { return path; }
			}

			internal string[] Properties
			{
				get { return properties; }
			}
		}

		/// <summary>
		/// Only static members are used, so no instance is created.
		/// </summary>
		private Statistic() { }

		#region Registry

		/// <summary>
		/// Returns null both when the statistics key does not exist and when the named value is
		/// absent, so callers treat the two cases alike.
		/// </summary>
		private static object GetRegistryValue(string name)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_PATH))
			{
				if (key != null)
				{
					return key.GetValue(name);
				}
			}

			return null;
		}

		/// <summary>
		/// Opens the key writable but never creates it, so when CheckUID has not created the key
		/// the write is silently dropped. The lock keeps this write from interleaving with counter
		/// updates.
		/// </summary>
		private static void SetRegistryValue(string name, object value, RegistryValueKind valueKind)
		{
			lock (registryLock)
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_PATH, true))
			{
				if (key != null)
				{
					key.SetValue(name, value, valueKind);
				}
			}
		}

		#endregion

		#region CollectData, Send

		#region Collect data

		/// <summary>
		/// Serialises every instance of a WMI class as a JSON-style array of objects with all
		/// values quoted. For example, two processors read with Name and AddressWidth give [ {
		/// "Name": "A", "AddressWidth": "64" }, { "Name": "B", "AddressWidth": "64" } ], and a
		/// class with no instances gives "[  ]".
		/// </summary>
		private static string GetManagementDataProperties(ManagementData managementData)
		{
			StringBuilder sb = new StringBuilder();

			using (ManagementClass managementClass = new ManagementClass(managementData.Path))
			{
				sb.Append("[ ");

				int k = 0;
				foreach (ManagementObject managementObject in managementClass.GetInstances())
				{
					// The counters k and j put a separator before every item except the first.
					if (k++ > 0)
					{
						sb.Append(", ");
					}

					sb.Append("{ ");

					int j = 0;
					foreach (string property in managementData.Properties)
					{
						if (j++ > 0)
						{
							sb.Append(", ");
						}
						
						PropertyData p = managementObject.Properties[property];
						sb.AppendFormat("\"{0}\": \"{1}\"", p.Name, p.Value);
					}

					sb.Append(" }");
				}

				sb.Append(" ]");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Writes the members of the SystemInfo object: the OS version first, then one array per
		/// WMI class. Each array is prefixed with a comma because OSVersion always precedes it.
		/// </summary>
		private static void CollectSystemInfo(StringBuilder sb)
		{
			sb.AppendFormat("\"OSVersion\": \"{0}\"", Environment.OSVersion.ToString());

			List<ManagementData> managementData = new List<ManagementData>();

			managementData.Add(new ManagementData("Win32_Processor", new string[] { "Name", "AddressWidth", "Architecture", "ProcessorType" }));
			managementData.Add(new ManagementData("Win32_PhysicalMemory", new string[] { "MemoryType", "Capacity" }));
			managementData.Add(new ManagementData("Win32_LogicalDisk", new string[] { "Name", "MediaType", "Size", "FreeSpace", "FileSystem" }));
			managementData.Add(new ManagementData("Win32_VideoController", new string[] { "Name", "CurrentHorizontalResolution", "CurrentVerticalResolution", "CurrentBitsPerPixel" }));
			managementData.Add(new ManagementData("Win32_PointingDevice", new string[] { "DeviceInterface", "PointingType" }));

			foreach (ManagementData md in managementData)
			{
				string properties;
				try
				{
					// Only NotImplementedException is handled here. Any other failure passes
					// through CollectData to the catch in Send, which then posts nothing but still
					// records the send time.
					properties = GetManagementDataProperties(md);
				}
				catch (NotImplementedException)
				{
					// Mono's System.Management has no WMI behind it: read as a class without instances.
					properties = "[  ]";
				}
				sb.AppendFormat(", \"{0}\": {1}", md.Path, properties);
			}
		}

		/// <summary>
		/// Writes the ProgramInfo members and every counter, zeroing each counter as it is read, so
		/// each report carries only the counts since the previous collection. CollectData calls it
		/// under registryLock so that an increment cannot land between the read and the reset and
		/// be lost.
		/// </summary>
		private static void CollectProgramInfo(StringBuilder sb)
		{
			sb.Append("\"Name\": \"eszigno3\"");
			sb.AppendFormat(", \"Version\": \"{0}\"", FileVersionInfo.GetVersionInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "eszigno3.exe")).FileVersion);
			// Registered and Language are fixed values, not read from any setting.
			sb.AppendFormat(", \"Registered\": \"{0}\"", "false");
			sb.AppendFormat(", \"Language\": \"{0}\"", "hun");

			// Counters
			RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_PATH, true);
			// Enumerates member names rather than registry values, so only current CounterName
			// members are reported, and members never incremented are reported as 0.
			foreach (string counterName in Enum.GetNames(typeof(CounterName)))
			{
				object value;

				if (key != null)
				{
					value = key.GetValue(counterName);
					// The reset happens during collection, before the upload in Send, so counts
					// read here are gone even if the upload later fails.
					key.SetValue(counterName, 0, RegistryValueKind.DWord);
				}
				else
				{
					value = null;
				}

				if (value == null)
				{
					sb.AppendFormat(", \"{0}\": 0", counterName);
				}
				else
				{
					// Counter values are written unquoted, for example , "ES3_Open": 5, unlike the
					// quoted system and program values.
					sb.AppendFormat(", \"{0}\": {1}", counterName, Convert.ToUInt32(value));
				}
			}
			if (key != null)
			{
				key.Close();
			}
		}

		/// <summary>
		/// Builds the whole report as one JSON-style text: Version, UID, a SystemInfo object and a
		/// ProgramInfo object. Returns null when no UID is stored; Send then posts nothing but
		/// still records the send time.
		/// </summary>
		private static string CollectData()
		{
			object uid = GetRegistryValue(REGISTRY_KEY_NAME_UID);
			// The UID is created by CheckUID, so CheckUID must run before a report can be built.
			if (uid == null)
			{
				return null;
			}

			StringBuilder sb = new StringBuilder();

			sb.Append("{ ");
			sb.AppendFormat("\"Version\": \"{0}\"", VERSION);

			sb.AppendFormat(", \"UID\": \"{0}\"", Convert.ToString(uid));

			sb.Append(", \"SystemInfo\": { ");
			CollectSystemInfo(sb);
			sb.Append(" }");

			sb.Append(", \"ProgramInfo\": { ");
			lock (registryLock)
			{
				CollectProgramInfo(sb);
			}
			sb.Append(" }");

			sb.Append(" }");

			return sb.ToString();
		}

		#endregion

		/// <summary>
		/// Creates the statistics key if needed and stores a random GUID as the UID the first time.
		/// An existing UID is kept, so the identifier stays the same across runs. Must precede
		/// IncrementCounter and Send, which do nothing useful without the key.
		/// </summary>
		public static void CheckUID()
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_PATH, true);
			if (key == null)
			{
				key = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY_PATH);
				if (key == null)
				{
					return;
				}
			}
            if (key.GetValue(REGISTRY_KEY_NAME_UID) == null)
            {
                key.SetValue(REGISTRY_KEY_NAME_UID, Guid.NewGuid().ToString(), RegistryValueKind.String);
            }
			key.Close();
		}

		/// <summary>
		/// Returns true when no send time is stored, when the stored time cannot be parsed, or when
		/// more than PERIOD_IN_DAYS have passed. For example, a send stored eight days ago makes
		/// sentTime plus 7 days earlier than now, so true; one stored three days ago gives false.
		/// </summary>
		public static bool CanSend()
		{
			object sent = GetRegistryValue(REGISTRY_KEY_NAME_SENT);
			if (sent == null)
			{
				return true;
			}
			DateTime sentTime;
			// The time is written and parsed with current-culture formatting through
			// Convert.ToString and DateTime.TryParse. A value written under another culture that
			// fails to parse counts as due.
			if (!DateTime.TryParse(Convert.ToString(sent), out sentTime) || sentTime.AddDays(PERIOD_IN_DAYS) < DateTime.Now)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Collects, signs and posts one report, then records the current time as the last send.
		/// Every exception from collection, hashing or upload is swallowed, so a failed report is
		/// neither retried nor reported to the caller before the next period.
		/// </summary>
		public static void Send()
		{
			try
			{
				string data = CollectData();
				if (data == null)
				{
					return;
				}

				string hash;
				// The digest of the UTF-8 report is formatted by BitConverter as hyphen-separated
				// hex byte pairs, such as 0A-FF-3C, and posted as the hash field beside the data
				// field.
				using (HMAC hmac = HMAC.Create())
				{
					hmac.Key = Encoding.UTF8.GetBytes("HMAC_KEY_PLACEHOLDER");
					hash = BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
				}

				NameValueCollection parameters = new NameValueCollection() { { "data", data }, { "hash", hash } };
				using (WebClient webClient = new WebClient())
				{
					// An Address value stored under the statistics key overrides the built-in
					// ADDRESS. The two fields are posted as a form-encoded request.
					webClient.UploadValues(Convert.ToString(GetRegistryValue(REGISTRY_KEY_NAME_ADDRESS) ?? ADDRESS), parameters);
				}
			}
			catch { }

			// This runs outside the try, so the send time is written whether collection and upload
			// succeeded or not, and CanSend then waits a full period.
			SetRegistryValue(REGISTRY_KEY_NAME_SENT, Convert.ToString(DateTime.Now), RegistryValueKind.String);
		}

		#endregion

		#region Incrementing counters

		/// <summary>
		/// Adds one to the DWORD named after the counter, writing 1 when the value does not exist
		/// yet; without the statistics key nothing is counted. The lock spans the read and the
		/// write, so an increment from another thread, or a reset during collection, cannot be lost
		/// between them.
		/// </summary>
		public static void IncrementCounter(CounterName counterName)
		{
			string counterNameString = Enum.GetName(typeof(CounterName), counterName);

			lock (registryLock)
			{
				RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_PATH, true);
				if (key == null)
				{
					return;
				}

				object value = key.GetValue(counterNameString);
				if (value == null)
				{
					key.SetValue(counterNameString, 1, RegistryValueKind.DWord);
				}
				else
				{
					key.SetValue(counterNameString, Convert.ToUInt32(value) + 1, RegistryValueKind.DWord);
				}

				key.Close();
			}
		}

		/// <summary>
		/// Records one signing in two counters. The first is for the revocation checking mode used
		/// for signing, where anything other than CRL, OCSP or both counts as no check. The second
		/// is for the signature level, and levels other than the three matched add nothing to it.
		/// </summary>
		public static void Sign()
		{
			using (RevocationSettings revocationSettings = new RevocationSettings(false))
			{
				switch (revocationSettings.RevocationStatusCheckSign)
				{
					case XSign4Net.RevocationCheckingMode.XS_REV_CHECK_CRL:
						IncrementCounter(CounterName.Sign_CRL);
						break;
					case XSign4Net.RevocationCheckingMode.XS_REV_CHECK_OCSP:
						IncrementCounter(CounterName.Sign_OCSP);
						break;
					case XSign4Net.RevocationCheckingMode.XS_REV_CHECK_OCSP_CRL:
						IncrementCounter(CounterName.Sign_OCSP_CRL);
						break;
					default:
						IncrementCounter(CounterName.Sign_NO_REV_CHK);
						break;
				}
			}

			using (SignatureSettings signatureSettings = new SignatureSettings(false))
			{
				// IsEN100 decides which setting gives the level: the signature level enum when
				// true, the AdES type otherwise. Both map onto the same B, T and A counters.
				if (XSignSessionEx.IsEN100())
				{
					switch (signatureSettings.XSignSignatureLevel)
					{
						case XSign4Net.XSignSignatureLevel.B_B:
							IncrementCounter(CounterName.Sign_B);
							break;
						case XSign4Net.XSignSignatureLevel.B_T:
							IncrementCounter(CounterName.Sign_T);
							break;
						case XSign4Net.XSignSignatureLevel.B_LTA:
							IncrementCounter(CounterName.Sign_A);
							break;
					}
				}
				else
				{
					switch (signatureSettings.XSignAdesType)
					{
						case XSign4Net.XSignAdesType.XS_ADES_BES:
							IncrementCounter(CounterName.Sign_B);
							break;
						case XSign4Net.XSignAdesType.XS_ADES_T:
							IncrementCounter(CounterName.Sign_T);
							break;
						case XSign4Net.XSignAdesType.XS_ADES_A:
							IncrementCounter(CounterName.Sign_A);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Counts one validation under the caller's validation revocation mode, which is a separate
		/// setting from the signing mode read in Sign.
		/// </summary>
		public static void ValidateSignature(RevocationSettings revocationSettings)
		{
			switch (revocationSettings.RevocationStatusCheck)
			{
				case XSign4Net.RevocationCheckingMode.XS_REV_CHECK_CRL:
					IncrementCounter(CounterName.ValidateSignature_CRL);
					break;
				case XSign4Net.RevocationCheckingMode.XS_REV_CHECK_OCSP:
					IncrementCounter(CounterName.ValidateSignature_OCSP);
					break;
				case XSign4Net.RevocationCheckingMode.XS_REV_CHECK_OCSP_CRL:
					IncrementCounter(CounterName.ValidateSignature_OCSP_CRL);
					break;
				default:
					IncrementCounter(CounterName.ValidateSignature_NO_REV_CHK);
					break;
			}
		}

		#endregion
	}
}
