/*
 * A disposable session that holds configuration and opens the signing objects. Initialize takes a
 * work directory, a registration file and an SDK password, and Initialized is exposed as a
 * read-only flag. The session creates or opens dossiers, foreign dossiers, ASiC containers and PDF
 * documents. A long run of Set members configures logging, certificates, trust stores, encryption,
 * XAdES variants, networking, time stamps and revocation sources.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.XSign4Net.Pdf;
using Dalbetec.Localization;
using Dalbetec.XSign4Net.ASiC;

namespace Dalbetec.XSign4Net
{
    public interface IXSignSession : IDisposable
    {
        /// <summary>
        /// StatusMessage is the one event this interface declares, and its handlers use the
        /// XSignEventHandler delegate.
        /// </summary>
        event XSignEventHandler StatusMessage;
        bool Initialized { get; }
        void SetLogFilePath(string logFilePath);
        /// <summary>
        /// The log size limit is an int measured in kilobytes, so 1024 caps the log at one
        /// megabyte.
        /// </summary>
        void SetLogFileMaxSize(int maxSizeInKb);
        void CloseLogFilePath();
        void Initialize(string workDir, string regFilePath, string sdkPassword);
        IXSignDossier NewDossier();
        IXSignDossier OpenDossier(string dossierPath);
        IXSignDossier CreateAcknowledgement(string dossierPath);
        IXSignForeignDossier OpenForeignDossier(string dossierPath);
        void SetWorkSilent(XSignWorkMode mode);
        void SetPdfSigningData(IPdfSigningData pdfSigningData);
        void SetJavaHome(string directory);
        void SetJARPath(string directory);
        void SetCURLDebug(bool curl);
        void SetCustomNamespace(string customNamespace, string customSchemaLocation);
        void SetUseWindowsCertStore(bool useIt);
        void SetTrustedCertDirs(IEnumerable<string> dirPaths);
        void SetIntermediateCertDirs(IEnumerable<string> dirPaths);
        void SetCheckTrustedCertValidity(bool check);
        /// <summary>
        /// The password arrives as a SecureString, alongside a path for a PKCS#11 library.
        /// </summary>
        void SetSigningCertificate(X509Certificate2 certificate, SecureString password, string pkcs11LibPath);
        void SetSigningCertificateFile(string filePath);
        void SetPublicEncryptorCertificate(X509Certificate2 certificate);
        void SetPrivateEncryptorKeyPKCS11v2(string path, KeyRefType keyRefType, string keyRefValue, SecureString keyPassword, SecureString userPIN, SecureString contextSpecificPIN);
        /// <summary>
        /// Unlike the SecureString parameters elsewhere, the encrypting password and key are plain
        /// strings, passed with an algorithm name.
        /// </summary>
        void SetEncryptingPassword(string password, string key, string encryptingAlgo);
        void SetOutputEncoding(OutputEncoding encoding);
        void SetLocale(XSignLocale locale);
        /// <summary>
        /// SetXAdESType is overloaded, taking either an XSignXadesTypes or a SignatureType value.
        /// </summary>
        void SetXAdESType(XSignXadesTypes type);
        void SetXAdESType(SignatureType xades);
        void SetAcknowledgementVersion(AcknowledgementVersion acknowledgementVersion);
        void SetXAdESVersion(XAdESVersion xadesVersion);
        void SetMELASZReadyVersion(MELASZReady melaszReadyVersion);
        /// <summary>
        /// The timeout is a UInt32 in milliseconds, so 30000 means 30 seconds.
        /// </summary>
        void SetConnectionTimeout(UInt32 timeout_in_milliseconds);
        void SetProxySettings(ProxySettingsData proxySettingsData);
        void SetBasicAuthList(HostBasicAuthData[] data);
        void SetTimeStampAuthCert(X509Certificate2 certificate);
        void SetTimeStampURLs(IEnumerable<string> urls);
        void SetMainWindow(IntPtr handle);
        void SetRevocationCheckingMode(RevocationCheckingMode revocationCheckingMode);
        void SetWaitForGracePeriod(bool waitForGracePeriod);
        void SetValidateArchiveTimestamp(bool validateArchiveTimestamp);
        void SetCRLUrlList(IEnumerable<string> crlUrls);
        void SetOCSPUrlList(IEnumerable<string> ocspUrls);
        void SetUseAIAForOCSP(bool useAIA);
        void SetEncryptingPasswordCallback(EncryptingPasswordCallback encryptingPasswordCallback);
        /// <summary>
        /// attrCertURLs is a sequence of URLs, delimiter is a single char passed with it, and
        /// enabled switches the authority on or off.
        /// </summary>
        void SetAttributeCertAuthority(IEnumerable<string> attrCertURLs, char delimiter, bool enabled);
        /// <summary>
        /// ResetRoleCertCallbacks below is the paired reset member for these two callbacks.
        /// </summary>
        void SetRoleCertCallbacks(RoleCertCallback roleCertCallback, StoreRoleDescriptionFileCallback storeRoleCallback);
        void ResetRoleCertCallbacks();
        void SendDataOnline(string url, string fileName);
        string XSignXadesTypes2Str(SignatureType xadesType);
        RegistrationInformation GetRegistrationInformation();
        void setRegInfoToNull();
        IASiCContainer NewASiCContainer();
        IASiCContainer OpenASiCContainer(string containerPath);
        EnabledTimestampUrls GetEnabledTimestampUrls();
        IPdfDocument OpenPdfDocument(string pdfDocumentPath);
    }
}
