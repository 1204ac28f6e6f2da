using System;
using System.Windows.Forms;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// After a signature validation, handles the success or failure.
    /// </summary>
    public class SignatureValidationResultHandler
    {
        /// <summary>
        /// Taken once for the class and shared by all calls.
        /// </summary>
        private static LocalizedString mLoc = LocalizedString.Instance;

        /// <summary>
        /// Show the success or failure in a dialog, depending on how many signatures are being checked.
        /// </summary>
        /// <param name="result">Status of the signature checked.</param>
        /// <param name="oneSig">True in case it is the younger / single signature of the document.</param>
        /// <param name="signatureTitle">Document name.</param>
        public static void HandleValidationResult(XSignSignatureValidationResult result, bool oneSig, string signatureTitle)
        {
            // Defaults are the unknown message with the error icon. Any result other than OK,
            // Incomplete or Invalid keeps them.
            string message = mLoc.check_sig_unknown;
            MessageBoxIcon icon = MessageBoxIcon.Error;

            if (result == XSignSignatureValidationResult.OK)
            {
                icon = System.Windows.Forms.MessageBoxIcon.Information;

                // With oneSig the message is formatted with signatureTitle. Otherwise the
                // all-signatures text is used and the title is ignored.
                if (oneSig)
                {
                    message = String.Format(mLoc.check_sig_ok, signatureTitle);
                }
                else
                {
                    message = mLoc.check_all_sigs_ok;
                }
            }
            else if (result == XSignSignatureValidationResult.Incomplete)
            {
                icon = System.Windows.Forms.MessageBoxIcon.Warning;

                if (oneSig)
                {
                    message = String.Format(mLoc.check_sig_incomplete, signatureTitle);
                }
                else
                {
                    message = mLoc.check_all_sigs_incomplete;
                }
            }
            else if (result == XSignSignatureValidationResult.Invalid)
            {
                icon = System.Windows.Forms.MessageBoxIcon.Error;
                if (oneSig)
                {
                    message = String.Format(mLoc.check_sig_invalid, signatureTitle);
                }
                else
                {
                    message = mLoc.check_all_sigs_invalid;
                }
            }

            // The owner is found by the form name "MainForm". If no open form has that name, the
            // lookup yields null and the box has no owner.
            MessageBox.Show(Application.OpenForms["MainForm"], message, mLoc.signature, MessageBoxButtons.OK, icon);
        }
    }
}
