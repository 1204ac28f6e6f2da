/*
 * Picks the signing certificate and prepares an XSignSession for signing many documents in a row.
 * GetSignerCertificate uses the configured default certificate or lets the user pick one.
 * PrepareForMassSigning then either binds a PKCS#11 private key to the session, asking for the
 * PINs the library needs, or gives the session a fresh GUID session ID together with the
 * certificate. ResetMassSigningSession restores the default certificate and clears the session ID.
 */
namespace Dalbetec.eSzigno.Client.Shared
{
  using System;
  using System.Windows.Forms;
  using System.Reflection;
  using System.Security;
  using System.Security.Cryptography.X509Certificates;
  using Dalbetec.eSzigno.Client.Shared.Settings;
  using Dalbetec.OperatingSystem.Security.Cryptography.X509;
  using Dalbetec.Shared;
  using Dalbetec.XSign4Net;

  using log4net;

  public class MassSigning
  {
    static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Returns null when the dialog ends with anything other than OK, and callers treat that as a
    /// cancel.
    /// </summary>
    private static SecureString GetPIN(IWin32Window owner, string message)
    {
      using (PINForm pinForm = new PINForm(LocalizedString.Instance.ResourceManager.GetString(message)))
      {
        if (pinForm.ShowDialog(owner) == DialogResult.OK)
        {
          return pinForm.PIN;
        }
      }

      log.Warn("WARNING! User cancelled the PIN code dialog.");

      return null;
    }

    public static void ResetMassSigningSession(XSignSession xsignSession)
    {
      // Every failure is swallowed, so a reset never interrupts the caller, but the session may
      // then keep its earlier state.
      try
      {
        log.Debug("Resetting mass signing session.");

        using (DefaultCertSettings settings = new DefaultCertSettings(false))
        {
          xsignSession.SetSigningCertificate(settings.GetDefaultSigningCert(), null, null);
          xsignSession.SetMassSigningSessionID(null);
        }
      }
      catch (Exception)
      {
      }
    }

    public static X509Certificate2 GetSignerCertificate(IWin32Window owner)
    {
      X509Certificate2 signingCert = null;

      using (DefaultCertSettings settings = new DefaultCertSettings(false))
      {
        signingCert = settings.GetDefaultSigningCert();
      }

      if (signingCert == null)
      {
        log.Debug("Default signer certificate is null, the user should choose one.");

        System.Security.Cryptography.X509Certificates.X509Store store = new System.Security.Cryptography.X509Certificates.X509Store(StoreName.My, StoreLocation.CurrentUser);

        store.Open(OpenFlags.OpenExistingOnly);

        try
        {
          // Null when the user cancels; the finally block closes the store either way.
          signingCert = X509StoreEx.SelectSigningCertificateFromStore(store, owner);
        }
        finally
        {
          store.Close();
        }

        if (signingCert == null)
        {
          log.Warn("WARNING! Signer certificate is null, the user cancelled the dialog.");
        }
      }

      return signingCert;
    }

    public static bool PrepareForMassSigning(IWin32Window owner, XSignSession xsignSession, X509Certificate2 signerCert)
    {
      log.Debug("Preparing for Mass Signing.");
      string pkcs11LibPath = null;
      try
      {
        pkcs11LibPath = X509Certificate2Ex.GetPKCS11LibPathByProviderName(signerCert);
        // No PKCS#11 library was found, so the session gets a new GUID and uses the certificate
        // directly, with no PIN prompt.
        if (pkcs11LibPath == null)
        {
          log.Info("PKCS11 library path is null.");
          xsignSession.SetMassSigningSessionID(Guid.NewGuid().ToString());
          xsignSession.SetSigningCertificate(signerCert, null, null);
          return true;
        }
        else
        {
          log.Info("PKCS11 library path is: " + pkcs11LibPath);
        }

        SecureString pin = null;
        SecureString pin2 = null;

        // Most names must match exactly, but two are matched only by their ending, so full paths
        // also match. A library that matches none of the checks gets no prompt and passes null
        // PINs.
        if (pkcs11LibPath == "OCSCryptoki.dll" || pkcs11LibPath == "gclib.dll" || pkcs11LibPath.EndsWith("IDPrimePKCS11.dll") || pkcs11LibPath.EndsWith("IDPrimePKCS1164.dll"))
        {
          pin = GetPIN(owner, "please_enter_pin");
          if (pin == null)
          {
            return false;
          }
        }

        if (pkcs11LibPath == "bit4ipki_auth.dll" || pkcs11LibPath == "bit4ipki.dll")
        {
          pin = GetPIN(owner, "please_enter_global_pin");
          if (pin == null)
          {
            return false;
          }
        }

        // One library name passes both this check and the one before, so that user is asked twice:
        // the global PIN goes into pin and this one into pin2.
        if (pkcs11LibPath == "bit4ipki_ds.dll" || pkcs11LibPath == "bit4ipki.dll")
        {
          pin2 = GetPIN(owner, "please_enter_ds_pin");
          if (pin2 == null)
          {
            return false;
          }
        }

        try
        {
          log.Debug("Setting the private signer key on xsign session.");
          // The key is looked up by the certificate's SHA-1 thumbprint. The inner catch takes
          // every exception from this call, so the outer fallback never applies here.
          xsignSession.SetPrivateSignerKeyPKCS11v2(pkcs11LibPath, KeyRefType.CertificateSHA1Fingerprint, signerCert.Thumbprint, pin, pin2);
        }
        catch (Exception ex)
        {
          log.Error("ERROR! Error occured while setting the private signer key. Error is: ", ex);
          ExceptionHandler.HandleException(owner, ExceptionHandler.OperationType.Signature, ex, LocalizedString.Instance.ResourceManager.GetString("cert_select_err"), "", "");
          return false;
        }
      }
      catch (System.Security.Cryptography.CryptographicException ex)
      {
        // A CryptographicException from the lookup or the prompts falls back to the
        // GUID-and-certificate setup, and the method still returns true.
        log.Error("ERROR! Cryptographic exception occured during setting up the mass signing process. Error is : ", ex);
        xsignSession.SetMassSigningSessionID(Guid.NewGuid().ToString());
        xsignSession.SetSigningCertificate(signerCert, null, null);
      }

      return true;
    }
  }
}
