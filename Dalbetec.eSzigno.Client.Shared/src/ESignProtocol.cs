/*
 * Drives a mobile-signing session with a remote provider through five endpoints built from one
 * configured base URL. StartSession gets a QR code image and session text from the provider. The
 * user scans the code, and WaitForUser polls until the provider reports that signing has begun.
 * The device certificate is then fetched, and the local session computes unsigned hashes with that
 * certificate temporarily installed. The provider returns the signed hashes, which go back to the
 * caller. State gates the calls, and the move to FINISHED lets CreateMobileSignature's cleanup
 * cancel only sessions that did not finish.
 */
using Dalbetec.Windows.Forms;
using Dalbetec.XSign4Net;
using Dalbetec.eSzigno.Client.Shared.Settings;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class ESignProtocol
    {
        public static readonly uint NUM_OF_URLS = 4;
        /// <summary>
        /// Keys into mURLList; each maps to an endpoint name appended to the provider base URL.
        /// </summary>
        public static readonly string START_URL = "start";
        public static readonly string CERT_URL = "cert";
        public static readonly string UNSIGNED_URL = "unsigned";
        public static readonly string SIGNED_URL = "signed";
        public static readonly string READY_URL = "ready";
        
        /// <summary>
        /// Poll interval in seconds; WaitForUser casts it to int and multiplies by 1000 for
        /// Task.Delay.
        /// </summary>
        public static readonly long ESIGN_DELAY = 1;
        public static readonly double ESIGN_TIMEOUT = 60;

        /// <summary>
        /// Session text returned by the provider in StartSession and passed unchanged to every
        /// later provider call; HasMobilSigningBegun also extracts the session id from it. It is
        /// null until StartSession succeeds.
        /// </summary>
        private string mSessionParams;
        private Dictionary<string, string> mURLList;
        
        public ESignStates State { get; set; }
        public ESignPollSettings PollOptions { get; set; }
        public bool UsePKCS7 { get; set; }

        public ESignProtocol()
        {
            using (ESignDataSettings settings = new ESignDataSettings(false))
            {
                string url = settings.ProviderAuth;
                // Appends a slash only when the base does not already end with one: ".../api"
                // becomes ".../api/", while ".../api/" stays as it is. An empty base gives
                // LastIndexOf -1, so -1+1 equals the length 0 and nothing is appended.
                url += (url.LastIndexOf('/')+1 == url.Length ? "" : "/");
                mURLList = new Dictionary<string, string>() {
                    { START_URL, url + "newSigningSession" },

                    { CERT_URL, url + "getCertificate" },
                    { UNSIGNED_URL, url + "setUnsignedHashes" },
                    { SIGNED_URL, url + "getSignedHashes" },
                    { READY_URL, url + "checkConfigGot"}
                };

                // The poll timeout comes from settings rather than ESIGN_TIMEOUT, and it is read
                // here, inside the using block, before the settings object is disposed.
                PollOptions = new ESignPollSettings(true, ESIGN_DELAY, settings.PollTimeout);
            }
            State = ESignStates.INITIALIZED;
            UsePKCS7 = false;
        }
         
        /**
         * Start ESIGN session.
         * @returns the QR code utilized for eSign.
         */
        public Bitmap StartSession(List<string> docList)
        {
            Bitmap res = null;

            byte[] qrCode;
            ESign.XSignStartSession(mURLList[START_URL], docList, out mSessionParams, out qrCode);
            // A GDI+ Bitmap built from a stream needs that stream for its whole lifetime, so the
            // image is copied into a new Bitmap that outlives both the stream and the source.
            using (MemoryStream qrStream = new MemoryStream(qrCode))
            {
                using (Bitmap source = new Bitmap(qrStream))
                {
                    res = new Bitmap(source);
                }
            }

            // Reached only if the provider call and the image decoding succeed; on failure the
            // state stays INITIALIZED, so CreateMobileSignature's cleanup does not try to cancel.
            State = ESignStates.STARTED;
            return res;
        }
        
        public void CancelSession()
        {
            // Valid only between StartSession and GetSignedContent; any other state throws.
            if (State != ESignStates.STARTED)
            {
                throw new InvalidOperationException();
            }
            ESign.XSignCancelSession(mSessionParams);
        }
        
        public X509Certificate2 GetCertificate()
        {
            if (State != ESignStates.STARTED)
            {
                throw new InvalidOperationException();
            }
            X509Certificate2 res = new X509Certificate2(ESign.XSignGetCertificate(mSessionParams, PollOptions, mURLList[CERT_URL]));
            if (res == null)
            {
                throw new XSignException("No cert file!");
            }
            return res;
        }
        
        public List<string> GetSignedContent(List<string> unsignedHashList)
        {
            if (State != ESignStates.STARTED)
            {
                throw new InvalidOperationException();
            }
            // Sends the hashes to the unsigned endpoint and uses PollOptions while fetching from
            // the signed endpoint; UsePKCS7 is passed through to select the mode.
            List<string> signedHashList = ESign.XSignGetSignedHashes(mSessionParams, PollOptions, mURLList[UNSIGNED_URL], mURLList[SIGNED_URL],
                unsignedHashList, UsePKCS7);

            // FINISHED tells CreateMobileSignature's finally block not to cancel. If the call
            // above throws, the state stays STARTED.
            State = ESignStates.FINISHED;

            return signedHashList;
        }
        
        public bool HasMobilSigningBegun()
        {
            HttpDownloader downloader = new HttpDownloader();
            Uri url = new Uri(mURLList[READY_URL]);
            if (url == null) return false;
            
            // Takes the session id from the session text: for "sessionID":42, the captured group
            // is 42, which is inserted unquoted as {"sessionId":42}. With no match, indexing [0]
            // throws.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"""sessionID"":(.*),");
            string sessionID = regex.Matches(mSessionParams)[0].Groups[1].Value;
            string p = "{\"sessionId\":" + sessionID + "}";


            using (MemoryStream inStream = downloader.Download(url, p, true, "application/json", false))
            {
                // Only the first four ASCII characters of the response buffer are compared, so any
                // body starting with true counts as begun; a buffer shorter than four bytes makes
                // Substring throw.
                string res = System.Text.Encoding.ASCII.GetString(inStream.GetBuffer()).Substring(0, 4);
                return "true".Equals(res);
            }
        }
        /// <summary>
        /// Executes a signing method (xsign or pkcs7) with the signing certificate temporarily set to 'signCert'.
        /// The signing certificate is set back to the default afterwards.
        /// </summary>
        public static List<string> DoSigningWithTemporaryCert(XSignSession session, X509Certificate2 signCert, ESignSignerMethod signMethod)
        {
            List<string> res = null;

            try
            {
                // A certificate with a private key is installed directly. A public-only one is
                // written as DER bytes to a temporary file and installed by path.
                if (signCert.HasPrivateKey)
                {
                    session.SetSigningCertificate(signCert, null, null);
                    res = signMethod();
                }
                else
                {
                    // The using scope keeps the temporary file available for the whole duration of
                    // signMethod.
                    using (TempFile signCertTempFile = new TempFile())
                    {
                        using (FileStream signStream = File.OpenWrite(signCertTempFile.Path))
                        {
                            signStream.Write(signCert.RawData, 0, signCert.RawData.Length);
                        }
                        session.SetSigningCertificateFile(signCertTempFile.Path);
                        res = signMethod();
                    }
                }
                return res;
            }
            finally
            {
                //Restore default signing cert
                using (DefaultCertSettings defaultCertSettings = new DefaultCertSettings(false))
                {
                    // Mirrors the branch above: the file setting is cleared only when it was used.
                    // The default certificate from settings is then reinstalled, whether
                    // signMethod returned or threw.
                    if (!signCert.HasPrivateKey)
                    {
                        session.SetSigningCertificateFile("");
                    }
                    session.SetSigningCertificate(defaultCertSettings.GetDefaultSigningCert(), null, null);
                }
            }
        }
        /// <summary>
        /// Checks the timeout and the dialog only after each delay. With a 1 s delay and a 60 s
        /// timeout, it returns TIMEOUT at the first check after 60000 ms, after roughly 61 polls.
        /// </summary>
        private static async Task<ESignQRCodeOperation> WaitForUser(ESignProtocol eSign, ImageShowDialog showQR)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            while (!eSign.HasMobilSigningBegun())
            {
                await Task.Delay(((int)eSign.PollOptions.mPollDelay) * 1000);
                if (watch.ElapsedMilliseconds > eSign.PollOptions.mPollTimeout * 1000)
                {

                    return ESignQRCodeOperation.TIMEOUT;
                }
                // Closing the modeless dialog disposes it, which is how a user cancellation is
                // detected.
                if (showQR.IsDisposed)
                {
                    return ESignQRCodeOperation.USER_CANCELED;
                }
            }
            return ESignQRCodeOperation.OK;
        }
        /// <summary>
        /// Blocks the calling thread until the QR wait finishes on the UI thread, so it must run
        /// off the UI thread. halfSign produces the unsigned hashes with the device certificate
        /// installed, and endSign receives the provider's signed hashes.
        /// </summary>
        public static void CreateMobileSignature(Form mainWindow, XSignSession session, List<string> docListToSign, TwoStepSigningStepOne halfSign, TwoStepSigningStepTwo endSign)
        {
            ESignProtocol eSign = new ESignProtocol();

            LocalizedString eLoc = LocalizedString.Instance;
            try
            {
                List<string> unsignedHashList;

                //Request QR
                Bitmap qrCode = eSign.StartSession(docListToSign);

                //Show qr code and wait for the user
                ESignQRCodeOperation qrResult = ESignQRCodeOperation.OK;
                // Invoke returns as soon as the async lambda reaches its first await, so this
                // event is what keeps the caller waiting until the dialog and the polling end.
                AutoResetEvent doneEvent = new AutoResetEvent(false);
                Exception waitError = null;
                mainWindow.Invoke(new MainFormImageShow(async () =>
                {
                    try
                    {
                        using (ImageShowDialog showQR = new ImageShowDialog(qrCode, eLoc.esign_image_box,
                            eLoc.esign_image_box_title, eLoc.esign_pbm_eszigno_lb))
                        {
                            showQR.StartPosition = FormStartPosition.Manual;
                            // Centres the dialog over the main window: a window at X=100 that is
                            // 800 wide, with a 300-wide dialog, gives X=100+250=350.
                            showQR.Location = new Point(
                                mainWindow.Location.X + (mainWindow.Width - showQR.Width) / 2,
                                mainWindow.Location.Y + (mainWindow.Height - showQR.Height) / 2
                                );
                            showQR.Show(LongProcessWithStatus.HWND);
                            qrResult = await WaitForUser(eSign, showQR);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions cannot cross from the async lambda to this thread, so they
                        // are stored and rethrown after the wait.
                        waitError = ex;
                    }
                    finally
                    {
                        doneEvent.Set();
                    }
                }
                ));
                doneEvent.WaitOne();
                if (waitError != null)
                {
                    // Rethrowing through ExceptionDispatchInfo keeps the original stack trace.
                    ExceptionDispatchInfo.Capture(waitError).Throw();
                }

                switch (qrResult)
                {
                    case ESignQRCodeOperation.TIMEOUT:
                        MessageBox.Show(mainWindow, eLoc.esign_timeout, eLoc.signature, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        throw new ActionCancelledException();
                    case ESignQRCodeOperation.USER_CANCELED:
                        throw new ActionCancelledException();
                    default:
                        // Reached only on OK. halfSign runs with the provider's certificate
                        // installed to compute the hashes the provider will sign.
                        X509Certificate2 xsignDeviceCert = eSign.GetCertificate();

                        //SignLater connector n1 => calls xsign config
                        unsignedHashList = DoSigningWithTemporaryCert(
                            session, 
                            xsignDeviceCert, 
                            () =>
                        {
                            return halfSign();
                        }
                        );

                        //Get signed content
                        List<string> hashList;
                        if (eSign.UsePKCS7)
                        {
                            X509Certificate2 pkcs7DeviceCert = null;
                            using (ESignDataSettings eSignSettings = new ESignDataSettings(false))
                            {
                                pkcs7DeviceCert = eSignSettings.GetPKCS7SigningCert();
                                // PKCS7 mode needs a locally configured certificate; without one
                                // the session is still STARTED, so the finally block cancels it.
                                if (pkcs7DeviceCert == null)
                                {
                                    throw new XSignException("No PKCS7 certificate.");
                                }
                            }

                            //SignLater connector n2 => calls xsign config
                            hashList = DoSigningWithTemporaryCert(
                                session,
                                pkcs7DeviceCert,
                                () =>
                                {
                                    return eSign.GetSignedContent(unsignedHashList);
                                }
                                );
                        }
                        else
                        {
                            hashList = eSign.GetSignedContent(unsignedHashList);
                        }

                        //Finalize sigs for files
                        endSign(hashList);

                        break;
                }
            }
            finally
            {
                // Any failure after StartSession and before GetSignedContent completes leaves the
                // state at STARTED, so the provider session is cancelled; a failed StartSession or
                // a finished session is left alone.
                if (eSign.State == ESignStates.STARTED)
                {
                    eSign.CancelSession();
                }
            }
        }
        /// <summary>
        /// Void delegate for Control.Invoke; the async lambda assigned to it runs as async void.
        /// </summary>
        private delegate void MainFormImageShow();
    }
   
}
