using System.Collections.Generic;
using System.IO;
using Dalbetec.XSign4Net;
using Dalbetec.eSzigno.Client.Shared;
using Xunit;
using LocalizedString = Dalbetec.eSzigno.Client.Shared.LocalizedString;

namespace Security.Tests.SignatureShared
{
    /// <summary>
    /// Fixed rules of the shared client library: which files each document type opens, and how
    /// many PDF files one mass signing run takes.
    /// </summary>
    public class SharedRulesTests
    {
        [Fact]
        public void DocumentTypesRecogniseTheirFiles()
        {
            Assert.True(DocumentType.IsTypeOf(FileTypes.EFile, new FileInfo("a.ES3")));
            Assert.True(DocumentType.IsTypeOf(FileTypes.EFile, new FileInfo("a.dosszie")));
            Assert.False(DocumentType.IsTypeOf(FileTypes.EFile, new FileInfo("a.pdf")));
            Assert.True(DocumentType.IsTypeOf(FileTypes.ASiCContainer, new FileInfo("a.asice")));
            Assert.True(DocumentType.IsTypeOf(FileTypes.PDF, new FileInfo("a.pdf")));
            Assert.True(DocumentType.IsTypeOf(FileTypes.Any, new FileInfo("a.bin")));
            Assert.Contains("*.es3", DocumentType.EFILE.FileFilter);
            Assert.Same(DocumentType.PDF_DOCUMENT, DocumentType.DocumentTypes[FileTypes.PDF]);
            Assert.False(DocumentType.CEGINFORMACIO.Independent);
        }

        [Fact]
        public void MassSigningTakesAtMostTheLimit()
        {
            string dir = Path.GetTempPath();
            // A client whose registration never set it signs at most the default number.
            Assert.Equal(MassPDFSignerDialog.DEFAULT_SIGNING_LIMIT, MassPDFSignerDialog.SigningLimit);
            var files = new System.Collections.Generic.List<string>();
            Assert.NotNull(MassPDFSignerDialog.Check(files, dir));
            for (int i = 0; i < MassPDFSignerDialog.SigningLimit; i++)
            {
                files.Add("f" + i + ".pdf");
            }
            Assert.Null(MassPDFSignerDialog.Check(files, dir));
            files.Add("one-more.pdf");
            Assert.NotNull(MassPDFSignerDialog.Check(files, dir));
            Assert.NotNull(MassPDFSignerDialog.Check(files.GetRange(0, 1), Path.Combine(dir, "no-such-folder-here")));
        }

        [Fact]
        public void AttributeCertificateTitleNamesRoleAndIssuer()
        {
            var attrCert = new AttachedAttributeCert(2, 0, new List<KeyValuePair<string, List<string>>>(),
                mIssuerName: "CN=Role Authority, O=Example", mTitle: "naturalPersonRepresentation");
            Assert.Equal("Role Authority", AttributeCertHelper.getIssuerString(attrCert));
            LocalizedString loc = LocalizedString.Instance;
            Assert.Equal(loc.natural_person_representation + " - " + loc.verification_issued + ": Role Authority",
                AttributeCertHelper.createTitle(attrCert));
            attrCert.Title = "notary";
            Assert.StartsWith("notary - ", AttributeCertHelper.createTitle(attrCert));
        }
    }
}
