using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Validation;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Xunit;

namespace Security.Tests.SignatureShared
{
    /// <summary>
    /// The shared client library on the signing engine's stand-in, behind its licence check: the
    /// test accepts the registration itself, as no start of the programs can. A process has one
    /// session at a time, so these run in the collection of the engine's own tests (xunit's
    /// default name for that class's collection), never beside them.
    /// </summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class EngineJobTests : IDisposable
    {
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void XSSTUB_AcceptRegistration();

        private readonly string mDir = Path.Combine(Path.GetTempPath(), "shared-tests-" + Guid.NewGuid().ToString("N"));

        public EngineJobTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// One session per process at a time: waits while another test holds it.
        /// </summary>
        private XSignSession Open(out string regFile)
        {
            XSignSession session = null;
            for (int i = 0; session == null; i++)
            {
                try
                {
                    session = new XSignSession();
                }
                catch (InvalidOperationException) when (i < 600)
                {
                    Thread.Sleep(100);
                }
            }
            regFile = Path.Combine(mDir, "server_reg.xml");
            File.WriteAllText(regFile, "<registration/>");
            XSSTUB_AcceptRegistration();
            session.Initialize(mDir, regFile, "");
            return session;
        }

        [Fact]
        public void UnregisteredClientKeepsRegisteredFeaturesClosed()
        {
            string regFile;
            using (XSignSession session = Open(out regFile))
            {
                ClientRegistration.Instance.Initialize(session, regFile);
                Assert.Equal(RunMode.SERVER_MODE, ClientRegistration.Instance.RunMode);
                Assert.False(ClientRegistration.Instance.ClientIsRegistered);
                Assert.Equal(regFile, ClientRegistration.Instance.UsedRegfilePath);
                // Only a registered client gets the registration's mass signing limit.
                Assert.Equal(MassPDFSignerDialog.DEFAULT_SIGNING_LIMIT, MassPDFSignerDialog.SigningLimit);

            }
        }

        [Fact]
        public void ValidationOfADossierReadsIntoResults()
        {
            string regFile;
            using (XSignSession session = Open(out regFile))
            using (ES3Dossier dossier = session.NewDossier())
            {
                string file = Path.Combine(mDir, "contract.txt");
                File.WriteAllText(file, "terms");
                dossier.Title = "Contract";
                dossier.InsertDocument(file, "contract.txt", Transformations.Base64);

                var result = new DossierValidationResult(dossier.Validate(true, true, true, true));
                Assert.Equal("Contract", result.Title);
                DocumentValidationResult document = result.GetDocumentValidationResults().Single();
                Assert.Equal("contract.txt", document.Title);
                Assert.False(document.Signed);
                Assert.Empty(result.GetFrameSignatureValidationResults());
            }
        }
    }
}
