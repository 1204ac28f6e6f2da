using System;
using System.IO;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3.Internal;
using Dalbetec.XSign4Net.Internal;
using Dalbetec.XSign4Net.Validation;
using Xunit;

namespace Security.Tests.XSign
{
    /// <summary>
    /// Pure managed rules of the XSign4Net wrapper: result codes to exceptions, the validation
    /// report parsers, UTF-8 string and struct marshalling.
    /// </summary>
    public class XSignWrapperTests
    {
        [Theory]
        [InlineData(1, typeof(XSignException), typeof(ArgumentException))]
        [InlineData(4, typeof(XSignException), typeof(IOException))]
        [InlineData(7, typeof(XSignException), typeof(DllNotFoundException))]
        [InlineData(8, typeof(NotInitializedException), null)]
        [InlineData(9, typeof(XsignActionCancelledException), null)]
        [InlineData(10, typeof(InvalidCertificateException), null)]
        [InlineData(11, typeof(ValidationException), null)]
        [InlineData(13, typeof(NotADossierException), null)]
        [InlineData(15, typeof(NotRegisteredException), null)]
        [InlineData(18, typeof(InvalidOperationException), null)]
        [InlineData(23, typeof(WrongFileFormatException), null)]
        [InlineData(24, typeof(CertNotRegisteredException), null)]
        [InlineData(25, typeof(BadUserPassException), null)]
        [InlineData(28, typeof(ConnectionException), null)]
        [InlineData(32, typeof(PDFModificationException), null)]
        [InlineData(20, typeof(XSignException), typeof(FileNotFoundException))]
        [InlineData(31, typeof(Exception), null)]
        public void ResultCodesBecomeTheExceptionsTheProgramsCatch(int code, System.Type expected, System.Type inner)
        {
            Exception e = Assert.ThrowsAny<Exception>(() => ErrorCodeParser.ParseResult(code));
            Assert.Equal(expected, e.GetType());
            if (inner != null)
            {
                Assert.IsType(inner, e.InnerException);
            }
        }

        [Fact]
        public void SuccessPassesAndErrorTextsComeFromTheResources()
        {
            ErrorCodeParser.ParseResult(0L);
            Assert.Equal("A program nincs regisztrálva.", Assert.Throws<NotRegisteredException>(() => ErrorCodeParser.ParseResult(15L)).Message);
            // A cancel from the engine is caught where the programs catch a user's cancel.
            Assert.IsAssignableFrom<ActionCancelledException>(Assert.ThrowsAny<Exception>(() => ErrorCodeParser.ParseResult(9L)));
            // The high bits of the native result are dropped: 0x100000000 + 13 is code 13.
            Assert.Throws<NotADossierException>(() => ErrorCodeParser.ParseResult(0x10000000DL));
        }

        [Fact]
        public void DossierReportIsReadIntoResults()
        {
            DossierValidationResult r = new DossierValidationResult(
                "<dossier identifier='id1' title='Akta' type='e-akta' creationTime='2024-05-31T10:00:00Z' esNamespace='http://example.hu/es' dossierExpiryDate='2030-01-01T00:00:00Z'>" +
                "<document title='a.txt' mimeType='text/plain' fileExtension='txt' signed='true'>" +
                "<signature signer='Teszt Elek' type='aláírás' typeVerbose='XAdES' xadesType='T' validationResult=' ok ' extensible='TRUE'/></document>" +
                "<signature signer='TSA' type='időbélyeg' typeVerbose='TS' xadesType='' validationResult='NotApplicable' extensible='false'/>" +
                "<signature signer='X' type='aláírás' typeVerbose='XAdES' xadesType='BES' validationResult='A tanúsítvány visszavont' extensible='false'/>" +
                "<metadata field='ugyszam' error='Kötelező mező'/></dossier>");

            Assert.Equal("Akta", r.Title);
            Assert.Equal(new DateTime(2024, 5, 31, 10, 0, 0, DateTimeKind.Utc), r.CreationTime);
            Assert.Equal(new Uri("http://example.hu/es"), r.EsNamespace);
            Assert.Equal("Kötelező mező", r.GetMetaDataErrorsMap()["ugyszam"]);

            DocumentValidationResult doc = Assert.Single(r.GetDocumentValidationResults());
            Assert.Equal("txt", doc.FileExtension);
            SignatureValidationResult docSig = Assert.Single(doc.GetSignatureValidationResults());
            Assert.True(docSig.Valid && docSig.Applicable && docSig.Extensible);

            var sigs = r.GetSignatureValidationResults();
            Assert.Equal(2, sigs.Count);
            Assert.False(sigs[0].Valid);
            Assert.False(sigs[0].Applicable);
            Assert.True(sigs[1].Applicable);
            Assert.False(sigs[1].Valid);
            Assert.Equal("A tanúsítvány visszavont", sigs[1].ErrorMessage);

            Assert.Throws<ValidationXmlParseException>(() => new DossierValidationResult("<dossier/>").Title);
        }

        [Fact]
        public void StringsAndStructsCrossAsUtf8AndRawMemory()
        {
            using (XSignString s = new XSignString("árvíztűrő tükörfúrógép"))
            {
                Assert.Equal("árvíztűrő tükörfúrógép", XSignString.GetString(s.Pointer));
                Assert.Equal(0, Marshal.ReadByte(s.Pointer, 31));
            }
            XSignString freed = new XSignString("x");
            freed.Dispose();
            Assert.Throws<ObjectDisposedException>(() => freed.Pointer);
            Assert.Equal(IntPtr.Zero, new XSignString(null).Pointer);

            Assert.Null(XSignStruct<XS_COMMENT_DOC>.GetStruct(IntPtr.Zero));
            using (XSignStruct<XS_COMMENT_DOC> p = new XSignStruct<XS_COMMENT_DOC>(new XS_COMMENT_DOC { documentHandle = 7, fileSize = 42 }))
            {
                XS_COMMENT_DOC back = XSignStruct<XS_COMMENT_DOC>.GetStruct(p.Pointer).Value;
                Assert.Equal(7u, back.documentHandle);
                Assert.Equal(42u, back.fileSize);
            }
            // The Windows validation struct is packed: the signature level follows the pointer.
            Assert.Equal(16 + IntPtr.Size, (int)Marshal.OffsetOf(typeof(WIN32_XS_VALIDATE_DOSSIER_DATA), "mTruncateToSignatureLevel"));
        }
    }
}
