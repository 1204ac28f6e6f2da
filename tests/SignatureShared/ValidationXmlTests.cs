using System.Linq;
using Dalbetec.eSzigno.Client.Shared.Validation;
using Xunit;

namespace Security.Tests.SignatureShared
{
    /// <summary>
    /// The validation XML of the signing engine read into dossier, document and signature results.
    /// </summary>
    public class ValidationXmlTests
    {
        private const string XML =
            "<dossier identifier='D1' title='Contract' type='e-dossier' creationTime='2024-05-06T07:08:09Z' esNamespace='http://example/es' dossierExpiryDate='2030-01-01T00:00:00Z'"
            + " Metadata='&lt;meta&gt;&lt;dc:title xmlns:dc=\"http://purl.org/dc/elements/1.1/\"&gt;Lease&lt;/dc:title&gt;&lt;/meta&gt;'>"
            + "<document title='a.pdf' mimeType='application/pdf' fileExtension='.pdf' signed='true' formatChecked='true'>"
            + "<signature signer='Alice' type='signature' typeVerbose='Signature' xadesType='XAdES (T)' validationResult='OK' extensible='true' identifier='S1'/>"
            + "</document>"
            + "<document title='b.txt' mimeType='text/plain' fileExtension='.txt' signed='false' formatChecked='false'/>"
            + "<signature signer='Bob' type='frame' typeVerbose='Frame' xadesType='XAdES (BES)' validationResult='The certificate is revoked' extensible='false' identifier='S2'/>"
            + "</dossier>";

        [Fact]
        public void DossierDocumentsAndSignaturesAreRead()
        {
            var dossier = new DossierValidationResult(XML);
            Assert.Equal("D1", dossier.Identifier);
            Assert.True(dossier.HasMetaData());
            Assert.Equal("Lease", dossier.GetMetadata("dc:title"));
            Assert.Equal("", dossier.GetMetadata("dc:creator"));

            var documents = dossier.GetDocumentValidationResults();
            Assert.Equal(new[] { "a.pdf", "b.txt" }, documents.Select(d => d.Title));
            Assert.True(documents[0].Signed);
            Assert.True(documents[0].FormatOK);
            Assert.False(documents[1].Signed);
            Assert.False(documents[1].FormatOK);

            var docSig = documents[0].GetSignatureValidationResults().Single();
            Assert.Equal("Alice", docSig.Signer);
            Assert.True(docSig.Valid);
            Assert.True(docSig.Extensible);

            var frame = dossier.GetFrameSignatureValidationResults().Single();
            Assert.False(frame.Valid);
            Assert.True(frame.Applicable);
            Assert.Equal("The certificate is revoked", frame.ErrorMessage);
        }

        [Fact]
        public void AnASiCDocumentSignedInTheDossierGivesTheContainersAndItsOwnSignatures()
        {
            var dossier = new DossierValidationResult(
                "<dossier identifier='D2' title='Pack'>"
                + "<document title='c.asice' mimeType='application/vnd.etsi.asic-e+zip' fileExtension='.asice' signed='true' formatChecked='true'>"
                + "<asic title='c.asice'><documents><document title='x.txt' signed='true' formatChecked='true'>"
                + "<signature signer='Alice' validationResult='OK' identifier='A1'/></document></documents>"
                + "<signatures><signature signer='Alice' validationResult='OK' identifier='A1'/></signatures></asic>"
                + "<signature signer='Carol' validationResult='OK' identifier='S3'/>"
                + "</document></dossier>");
            var signatures = dossier.GetDocumentValidationResults().Single().GetSignatureValidationResults();
            Assert.Equal(new[] { "Alice", "Carol" }, signatures.Select(sig => sig.Signer));
        }

        [Fact]
        public void MissingAttributeIsAParseError()
        {
            var dossier = new DossierValidationResult("<dossier title='x'/>");
            Assert.Throws<ValidationXmlParseException>(() => dossier.Identifier);
        }
    }
}
