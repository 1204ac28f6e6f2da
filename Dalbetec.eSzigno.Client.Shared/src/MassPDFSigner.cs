/*
 * Runs a batch PDF signing. Sign asks MassPDFSignerDialog for the file list, the destination
 * folder and the signing mode, then passes them to either the smart-card (PKCS11Sign) flow or the
 * mobile flow. Both flows run the batch inside a modal MassPDFSignerStatus dialog. The smart-card
 * flow first picks a certificate and prepares the session, then registers role-certificate
 * callbacks, and afterwards resets the callbacks and the session state. The mobile flow first
 * shows an information dialog, unless the user has opted out in the registry.
 */
using Dalbetec.Common;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.PDF;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml.Serialization;

using Dalbetec.Sdk.Commons;
using Dalbetec.Shared;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class MassPDFSigner
    {
        /// <summary>
        /// Per-user key under HKEY_CURRENT_USER; when its value named REG_KEY_MOBILE_SIGN exists,
        /// the mobile information dialog is skipped.
        /// </summary>
        public static readonly string REG_KEY_DONTASKAGAIN = @"SOFTWARE\Dalbetec\e-Szigno\3.0\DontAskAgainSettings";
        public static readonly string REG_KEY_MOBILE_SIGN = @"SignMobileInformation";

        /// <summary>
        /// Returns without signing when no certificate is chosen or preparation fails. That return
        /// comes before the try, so the reset in finally runs only after preparation has succeeded.
        /// </summary>
        static void PKCS11Sign(IWin32Window owner, XSignSession Session, object caller, List<string> pdfFiles, string dstPath)
        {
            X509Certificate2 signerCert = MassSigning.GetSignerCertificate(owner);
            if (signerCert == null || !MassSigning.PrepareForMassSigning(owner, Session, signerCert))
            {
                return;
            }

            try
            {
                // The role-certificate callbacks stay registered only while the status dialog
                // runs; finally removes them.
                RoleCertDefaultCallbacks roleCerts = new RoleCertDefaultCallbacks(owner as Control, Session);
                Session.SetRoleCertCallbacksEx(roleCerts.SelectRoleCallback, roleCerts.StoreUpdatedDataEx, roleCerts.HandleRoleCertError, roleCerts.ClearCache);
                using (MassPDFSignerStatus form = new MassPDFSignerStatus(Application.OpenForms["MainForm"] as Form, Session, pdfFiles, dstPath, false))
                {
                    form.ShowDialog(owner);
                }
            }
            catch (ActionCancelledException)
            {
                // A cancellation ends the operation silently. This includes a file that fails to
                // open in the status dialog's constructor.
                return;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(caller as IWin32Window, ExceptionHandler.OperationType.Other, exc, "", "", "");
            }
            finally
            {
                Session.ResetRoleCertCallbacks();

                // Runs after success, cancellation or an error alike, so the session leaves
                // mass-signing mode in every case that got past preparation.
                MassSigning.ResetMassSigningSession(Session);
            }
        }

        /// <summary>
        /// Shows the information dialog unless the registry key holds the REG_KEY_MOBILE_SIGN
        /// value. Cancelling it returns before any document is opened.
        /// </summary>
        static void MobileSign(IWin32Window owner, XSignSession session, object caller, List<string> pdfFiles, string dstPath)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY_DONTASKAGAIN))
            {
                using (SignMobileInformation form = new SignMobileInformation())
                {
                    if (key == null || key.GetValue(REG_KEY_MOBILE_SIGN) == null)
                    {
                        if (form.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                }
            }

            try
            {
                // The last argument set to true selects the mobile signing path in the status
                // dialog.
                using (MassPDFSignerStatus form = new MassPDFSignerStatus(Application.OpenForms["MainForm"] as Form, session, pdfFiles, dstPath, true))
                {
                    form.ShowDialog(owner);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(caller as IWin32Window, ExceptionHandler.OperationType.Signature, exc, "", "", "");
            }
        }

        public static void Sign(IWin32Window owner, XSignSession Session, object caller)
        {
            // Calls Statistic.Sign before the file dialog, so it runs even if the user then
            // cancels.
            Statistic.Sign();

            List<string> pdfFiles;
            string dstPath;
            bool mobileSignature = false;

            using (MassPDFSignerDialog form = new MassPDFSignerDialog())
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return;
                }

                // The values are copied out before the using block disposes the dialog.
                pdfFiles = form.PdfFiles;

                dstPath = form.DstPath;

                mobileSignature = form.IsMobileSign;
            }


            if (mobileSignature)
            {
                MobileSign(owner, Session, caller, pdfFiles, dstPath);
            }
            else
            {
                PKCS11Sign(owner, Session, caller, pdfFiles, dstPath);

            }
        }
    }
}
