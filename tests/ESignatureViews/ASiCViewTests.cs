/*
 * Drives the ASiC container view end to end inside a running main window. Each test writes its
 * input files with run.File and hands run.Run a list of steps, each of which gets the window and
 * acts on it in order: create a container, insert documents, sign, validate, save and reopen.
 * Private handlers and control fields are reached by reflection under their exact names, so
 * renaming one in the view breaks these tests. Values read inside a step go into locals and are
 * checked after Run returns, together with the dialog entries the run recorded.
 */
using System.IO;
using System.Reflection;
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.ASiC;
using Dalbetec.eSzigno.Client.Shared;
using Xunit;

namespace Security.Tests.ESignatureViews
{
    /// <summary>
    /// The ASiC view in the main window: a new container as the new-document dialog's choice
    /// makes it, filled, signed and validated through the view's own handlers, saved and reopened.
    /// </summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class ASiCViewTests
    {
        /// <summary>
        /// These are the view's tree control field and the name of its node-click handler. Select
        /// takes both plus an index path from the root, so both must match the view's members
        /// exactly.
        /// </summary>
        const string TREE = "highlightableTree", CLICK = "highlightableTree_NodeMouseClick";

        [Fact]
        public void ANewContainerIsFilledSignedValidatedSavedAndReopenedWithItsSignature()
        {
            // The run is disposed at the end of the block. Files made with run.File are placed in
            // run.Dir, which is where the saved container goes as well.
            using (var run = new ViewRun())
            {
                string first = run.File("level.txt", "első"), second = run.File("melleklet.txt", "második");
                string saved = Path.Combine(run.Dir, "csomag.asice");
                // These stay null until the matching step runs and are asserted only after Run has
                // finished every step.
                string signed = null, reopened = null;
                // The empty array opens no file at start, so the first step creates the container
                // through NewFile with the container type.
                run.Run(new string[0],
                    m => m.DocumentViewContainer.NewFile(DocumentType.ASIC_CONTAINER, null),
                    m =>
                    {
                        // NewFile must have made an ASiC view the current one, because every later
                        // step calls that view's private members by name.
                        Assert.IsType<ASiCView>(ViewRun.View(m));
                        // What the insert dialog and a drop on the tree hand over.
                        ViewRun.View(m).GetType().GetMethod("InsertDoc", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(ViewRun.View(m), new object[] { new[] { first, second }, new string[0] });
                    },
                    m => { ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "Sign_Click", "tsbtnSign"); },
                    m => { signed = ViewRun.Tree(m, TREE); ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "ValidateSignature_Click", "tsbtnValidateSignature"); },
                    m => typeof(DocumentViewContainer).GetMethod("SaveFile", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(IView), typeof(FileInfo) }, null)
                        .Invoke(m.DocumentViewContainer, new object[] { ViewRun.View(m), new FileInfo(saved) }),
                    m => m.DocumentViewContainer.OpenFile(new FileInfo(saved)),
                    m => reopened = ViewRun.Tree(m, TREE));

                // This is the simple name of the signing certificate, without the issuer's name,
                // which is the text the tree shows for a signature node.
                string signer = run.Signer.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false);
                // The entries are joined into one string so this is a substring check: a
                // sign-properties entry counts whatever caption or text follows its type name.
                Assert.Contains("SignPropertiesDialog", string.Join(",", run.Dialogs));
                // The tree text is the node texts joined by "| " in order: the unsaved root, the
                // two documents in insertion order, then the signature with the signer's name.
                Assert.Equal("container| level.txt| melleklet.txt| " + signer, signed);
                // Validation must have shown exactly this message box entry, with its caption and
                // text.
                Assert.Contains("MessageBoxForm:Signature:All signatures are valid.", run.Dialogs);
                // After saving and reopening, the root takes the saved file's name, so container
                // becomes csomag.asice, while both documents and the signature survive.
                Assert.Equal("csomag.asice| level.txt| melleklet.txt| " + signer, reopened);
            }
        }
    
        [Fact]
        public void DroppedFilesAreInsertedAndTheSignatureShownDeletedAndADocumentDeleted()
        {
            using (var run = new ViewRun())
            {
                // One text file and one XML file are dropped together, so a single drop inserts
                // two documents of different kinds.
                string first = run.File("a.txt", "a"), second = run.File("b.xml", "<b/>");
                string afterSigning = null, afterDeletes = null;
                run.Run(new string[0],
                    m => m.DocumentViewContainer.NewFile(DocumentType.ASIC_CONTAINER, null),
                    m =>
                    {
                        // Files dropped on the tree.
                        var tree = ViewRun.Member<System.Windows.Forms.TreeView>(ViewRun.View(m), TREE);
                        // This is a FileDrop data object holding both paths. The handler is called
                        // directly with the tree as sender and with Copy as both the allowed and
                        // the chosen effect.
                        var data = new System.Windows.Forms.DataObject(System.Windows.Forms.DataFormats.FileDrop, new[] { first, second });
                        ViewRun.View(m).GetType().GetMethod("highlightableTree_DragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ViewRun.View(m),
                            new object[] { tree, new System.Windows.Forms.DragEventArgs(data, 0, 0, 0, System.Windows.Forms.DragDropEffects.Copy, System.Windows.Forms.DragDropEffects.Copy) });
                    },
                    m => { ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "Sign_Click", "tsmiSign"); },
                    m =>
                    {
                        // The signature node is read here, before the later steps delete it.
                        afterSigning = ViewRun.Tree(m, TREE);
                        // Path 0, 2 is the third child of the root, which after two documents is
                        // the signature node. The details, certificate and delete handlers then
                        // act on that selection.
                        ViewRun.Select(m, TREE, CLICK, 0, 2);
                        ViewRun.Click(m, "SignatureDetails_Click", "tsmiSignatureDetails");
                    },
                    m => ViewRun.Click(m, "CertificateDetails_Click", "tsmiCertificateDetails"),
                    m => ViewRun.Click(m, "DeleteSignature_Click", "tsmiDeleteSignature"),
                    m => { ViewRun.Select(m, TREE, CLICK, 0, 0); ViewRun.Click(m, "DeleteDoc_Click", "tsmiDeleteDoc"); },
                    m => afterDeletes = ViewRun.Tree(m, TREE));

                string signer = run.Signer.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false);
                // The dropped files appear in drop order, followed by the signature from the menu
                // item.
                Assert.Equal("container| a.txt| b.xml| " + signer, afterSigning);
                Assert.Contains(run.Dialogs, d => d.StartsWith("SignatureDetailsDialog"));
                Assert.Contains(run.Dialogs, d => d.StartsWith("CertificateDialog"));
                // Deleting a signature first asks in a yes/no dialog. The signer is gone from the
                // final tree, so the deletion went through.
                Assert.Contains(run.Dialogs, d => d.StartsWith("YesNoDialog:Delete signature"));
                // Path 0, 0 chose a.txt, the first document, so only b.xml remains and no
                // signature is left.
                Assert.Equal("container| b.xml", afterDeletes);
            }
        }
    
        [Fact]
        public void ASavedContainerPreviewsItsXmlThroughItsStylesheetAndIsAcknowledged()
        {
            using (var run = new ViewRun())
            {
                // A fresh name on each run keeps this stylesheet apart from any other file already
                // in the shared work directory.
                string xsl = "nezet-" + System.Guid.NewGuid().ToString("N") + ".xsl";
                // The stylesheet goes into the XSLT work directory taken from the settings, where
                // the XML's file-name-only href has to find it. The directory is created first in
                // case it is missing.
                string xslPath = Path.Combine(new Dalbetec.eSzigno.Client.Shared.Settings.XsltSettings().WorkDir, xsl);
                Directory.CreateDirectory(Path.GetDirectoryName(xslPath));
                // The template writes a fixed label followed by the value of /urlap/nev, so a
                // transformed preview holds the label and the name from the XML.
                File.WriteAllText(xslPath, "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">"
                    + "<xsl:template match=\"/\"><html><body>Urlap: <xsl:value-of select=\"/urlap/nev\"/></body></html></xsl:template></xsl:stylesheet>");
                // The xml-stylesheet processing instruction names the stylesheet by file name
                // only, with no directory.
                string xml = run.File("urlap.xml", "<?xml version=\"1.0\"?><?xml-stylesheet type=\"text/xsl\" href=\"" + xsl + "\"?><urlap><nev>Teszt Elek</nev></urlap>");
                string saved = Path.Combine(run.Dir, "urlap.asice");
                string html = null;
                int tabs = 0;
                // The finally block removes the stylesheet from the shared directory even when a
                // step or Run throws.
                try
                {
                    run.Run(new string[0],
                        m => m.DocumentViewContainer.NewFile(DocumentType.ASIC_CONTAINER, null),
                        m => ViewRun.View(m).GetType().GetMethod("InsertDoc", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(ViewRun.View(m), new object[] { new[] { xml }, new string[0] }),
                        m => typeof(DocumentViewContainer).GetMethod("SaveFile", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(IView), typeof(FileInfo) }, null)
                            .Invoke(m.DocumentViewContainer, new object[] { ViewRun.View(m), new FileInfo(saved) }),
                        m =>
                        {
                            // Selecting the first document fills the view's mXmlWrapperFile, whose
                            // HtmlPath property is read by reflection to load the rendered
                            // preview.
                            ViewRun.Select(m, TREE, CLICK, 0, 0);
                            html = File.ReadAllText(ViewRun.Member<object>(ViewRun.View(m), "mXmlWrapperFile").GetType().GetProperty("HtmlPath")
                                .GetValue(ViewRun.Member<object>(ViewRun.View(m), "mXmlWrapperFile")) as string);
                        },
                        m => { ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "tsmiCreateAck_Click", "tsmiCreateAck"); },
                        m => tabs = m.DocumentViewContainer.Tabs.Count);
                }
                finally
                {
                    File.Delete(xslPath);
                }

                // With nev set to Teszt Elek, the template's output contains exactly this text.
                Assert.Contains("Urlap: Teszt Elek", html);
                // The acknowledgement is expected beside the saved container, with the same base
                // name and the .et3 extension. The recorded dialogs serve as the failure message.
                Assert.True(File.Exists(Path.Combine(run.Dir, "urlap.et3")), string.Join(", ", run.Dialogs));
                // Two tabs are expected: the container and the acknowledgement opened after it was
                // created.
                Assert.Equal(2, tabs);
            }
        }
    
        [Fact]
        public void SigningEachDocumentSeparatelyStaysClosedToAnUnregisteredClient()
        {
            using (var run = new ViewRun())
            {
                // A single document is enough, because signing each document separately is
                // expected to do nothing here.
                string doc = run.File("egy.txt", "egy");
                string tree = null;
                run.Run(new string[0],
                    m => m.DocumentViewContainer.NewFile(DocumentType.ASIC_CONTAINER, null),
                    m => ViewRun.View(m).GetType().GetMethod("InsertDoc", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(ViewRun.View(m), new object[] { new[] { doc }, new string[0] }),
                    m => { ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "SignAll_Click", "tsmiSignAll"); },
                    m => tree = ViewRun.Tree(m, TREE));

                // Exactly one message box is expected and no sign-properties dialog, so the action
                // stops before any signing dialog opens.
                Assert.Single(run.Dialogs, d => d.StartsWith("MessageBoxForm"));
                Assert.DoesNotContain(run.Dialogs, d => d.StartsWith("SignPropertiesDialog"));
                // The tree is unchanged, with no signature node added under egy.txt.
                Assert.Equal("container| egy.txt", tree);
            }
        }
    }
}
