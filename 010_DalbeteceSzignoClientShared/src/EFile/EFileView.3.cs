using Dalbetec.Common.Options;
using Dalbetec.Common.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Common;
using Dalbetec.eSzigno.Client.Shared.EFile.ClaimComments;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.eSzigno.Client.Shared.Signatures;
using Dalbetec.eSzigno.Util;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.XAdES;
using Newtonsoft.Json;
using PDFSigSettings;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using TS.Util;
using log4net;
using System.Reflection;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.XSign4Net.PDFSigAppText;
using Dalbetec.Sdk.Commons;
using Dalbetec.Windows.Forms;
using MobileSign;
using Dalbetec.Common.Collections;
using Dalbetec.eSzigno.Client.Shared.eDossierUserDocuumentAttributes;
using Dalbetec.eSzigno.Client.Shared.eDossierUser;
using Dalbetec.Common.Diagnostics;
using Dalbetec.eSzigno.Client.Shared.CertificateCheckSettings;
using Miscellaneous;
using Dalbetec.eSzigno.Client.Shared.eDossierSettings;
using Dalbetec.XSign4Net.OpenXml;
using Dalbetec.XSign4Net.ES3.Mobile;
using Dalbetec.eSzigno.Client.Shared.ValidNessDialog;
using Dalbetec.XSign4Net.XAdES.Common;
using Dalbetec.XSign4Net.ES3.Mobile.eDossierSigner;
using Dalbetec.eSzigno.Client.Shared.ApplicationLicence;
using System.Runtime.CompilerServices;
using TCNew_eSzigno.EFile.ClaimComments;
using MobileSignature;
using Dalbetec.XSign4Net.Mobile;
using System.Web;
using Dalbetec.XSign4Net.XAdES.EncapsulationStructures;
using Dalbetec.XSign4Net.ES3.Requests;
using MobilityExtension;
using System.ServiceModel;
using Dalbetec.eSzigno.Client.Shared.ApplicationIntegration;
using TSignClientProtocol = Dalbetec.XSign4Net.Mobile.TSignClientProtocol;
using Dalbetec.XSign4Net.ES3.Mobile.AlwaysOn;
using Dalbetec.Licensing.ContextUtils;
using Dalbetec.eSzigno.Client.Shared.CertificateUtils;
using static Dalbetec.eSzigno.Util.Util;
using static Dalbetec.eSzigno.Util.ContextUtils;
using static Dalbetec.eSzigno.Client.Shared.eSzignoConstDef;
using static Dalbetec.eSzigno.Client.Shared.Miscellaneous.AlwaysOnConstDef;
using static Dalbetec.eSzigno.Client.Shared.Signatures.TwoStepSigningProcedure;
using CommunicationKeys = Dalbetec.eSzigno.Client.Shared.Common.CommunicationKeys;
using static Dalbetec.eSzigno.Client.Shared.Common.CommunicationProcessResult;
using Dalbetec.eSzigno.Client.Shared.EFile.EFileDialogs;
using Dalbetec.XSign4Net.Settings;
using static Dalbetec.eSzigno.Client.Shared.Common.MobilityProcessActions;
using static Dalbetec.eSzigno.Client.Shared.Common.MobileSignaturePhaseResult;
using Dalbetec.XSign4Net.Mobile.LowLevel;
using Dalbetec.Localization;
using Dalbetec.eSzigno.Client.Shared.PDFAnnotation;

namespace Dalbetec.eSzigno.Client.Shared.EFile
{
    public partial class EFileView : UserControl
    {
		/// <summary>
		/// Key of the image used for time-stamp nodes in the dossier view.
		/// </summary>
		private static readonly string IMAGE_KEY_TS = "ts";

		/// <summary>
		/// Registry path for don't-ask-again choices. It is a verbatim string, so the backslashes
		/// are literal. Changing it means choices already stored under the old path are no longer
		/// found.
		/// </summary>
		public static readonly string REG_KEY_DONTASKAGAIN = @"SOFTWARE\Dalbetec\e-Szigno\3.0\DontAskAgainSettings";
		/// <summary>
		/// This and the next name are stored under the don't-ask-again settings, so renaming either
		/// one loses what users already chose.
		/// </summary>
		public static readonly string REG_KEY_MOBILE_SIGN = "SignMobileInformation";
		public static readonly string REG_KEY_SET_ENC_CERT = "SetEncryptionCertDialog";
		/// <summary>
		/// The logger is named after the declaring type, found by reflection, so the name stays
		/// correct if this line is moved into another class.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// The values take the implicit numbers 0, 1 and 2 in declaration order. Inserting or
		/// reordering members changes any value stored as an integer.
		/// </summary>
		public enum DocumentEncryptionMode
		{
			EncryptedWithPassword,
			EncryptedWithCertificate,
			None
		}

		/// <summary>
		/// MAX is not a selection kind. It equals the count of the real kinds (2), so it must stay
		/// last.
		/// </summary>
		private enum TreeViewSelType
		{
			BASIC_SELECTION,
			RIGHT_CLICK,
			MAX
		};
	}
}
