/*
 * Holds shared constants and nested enums for the EFileView control: a tree image key, registry
 * names for the don't-ask-again settings, a class logger, and the document encryption and tree
 * selection modes.
 */
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.eSzigno.Client.Shared.Signatures;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.XAdES;
using Newtonsoft.Json;
using PDFSigSettings;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using log4net;
using System.Reflection;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.Sdk.Commons;
using Dalbetec.Windows.Forms;
using Dalbetec.Common.Collections;
using System.Runtime.CompilerServices;
using System.Web;
using System.ServiceModel;
using Dalbetec.Localization;

namespace Dalbetec.eSzigno.Client.Shared.EFile
{
    public partial class EFileView : UserControl
    {
		private static readonly string IMAGE_KEY_TS = "ts";

		public static readonly string REG_KEY_DONTASKAGAIN = @"SOFTWARE\Dalbetec\e-Szigno\3.0\DontAskAgainSettings";
		public static readonly string REG_KEY_MOBILE_SIGN = "SignMobileInformation";
		public static readonly string REG_KEY_SET_ENC_CERT = "SetEncryptionCertDialog";
		/// <summary>
		/// The logger is named after EFileView, which it finds through reflection on the current
		/// method's declaring type.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public enum DocumentEncryptionMode
		{
			EncryptedWithPassword,
			EncryptedWithCertificate,
			None
		}

		private enum TreeViewSelType
		{
			BASIC_SELECTION,
			RIGHT_CLICK,
			/// <summary>
			/// MAX comes after the real selection kinds, so its value equals their count: 2.
			/// </summary>
			MAX
		};
	}
}
