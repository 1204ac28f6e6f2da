using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.Shared;
using Xunit;

namespace Security.Tests.ESignatureDossier
{
    /// <summary>
    /// The e-dossier view (EFileSchemaContainer, DefaultEFileView, EFileView) and the foreign
    /// dossier view as the started program shows them in its document container, each job through
    /// the menus and tool buttons and the dialogs they open. One signing session per process: with
    /// the engine's tests.
    /// </summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class DossierViewTests : IDisposable
    {
        private readonly string mDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dossier-view-" + Guid.NewGuid().ToString("N"));
        private readonly StoreCertificate mSigner;
        private const string SIGNER = "Teszt Elek";
        private const string B_XML = "<?xml-stylesheet type=\"text/xsl\" href=\"view.xsl\"?><b>second document</b>";

        public DossierViewTests()
        {
            Directory.CreateDirectory(mDir);
            System.IO.File.WriteAllText(Path(("a.txt")), "first document");
            System.IO.File.WriteAllText(Path("b.xml"), B_XML);
            mSigner = StoreCertificate.Signer("CN=" + SIGNER + ", O=Teszt");
            ProgramScript.CleanStart();
        }

        public void Dispose()
        {
            mSigner.Dispose();
            Directory.Delete(mDir, true);
        }

        private string Path(string name) => System.IO.Path.Combine(mDir, name);

        private static IView View(MainForm main) => main.DocumentViewContainer.SelectedView;

        private static TreeView Tree(MainForm main) =>
            (TreeView)ProgramScript.Field(ProgramScript.Field(((Control)View(main)).Controls[0], "eFileView1"), "treeView1");

        private static string TreeText(TreeNode node) =>
            node.Text + (node.Nodes.Count > 0 ? "(" + string.Join(",", node.Nodes.Cast<TreeNode>().Select(TreeText)) + ")" : "");

        /// <summary>Selects the tree node as a click does.</summary>
        private static void Select(MainForm main, Func<TreeNode, bool> which)
        {
            TreeView tree = Tree(main);
            TreeNode node = All(tree.Nodes).First(which);
            tree.GetType().GetMethod("OnNodeMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        /// <summary>The signature nodes of the tree.</summary>
        private static int Signatures(MainForm main) => All(Tree(main).Nodes).Count(n => n.Tag is Dalbetec.XSign4Net.ISignatureBase);

        /// <summary>New e-dossier from the new-document dialog the start offers.</summary>
        private ProgramScript NewDossier() => new ProgramScript().Dialog("NewFileDialog", form =>
        {
            var list = (ListView)ProgramScript.Field(form, "listView1");
            list.Items.Cast<ListViewItem>().First(i => i.Text == DocumentType.EFILE.Title).Selected = true;
            form.DialogResult = DialogResult.OK;
        });

        [Fact]
        public void NewDossierGetsTwoDocumentsIsSignedValidatesAndReopensWithItsSignature()
        {
            string saved = Path("signed.es3");
            System.Security.Cryptography.X509Certificates.X509Certificate2 chosen = null;
            string tree = null, verdict = null, reopened = null, reverdict = null, title = null;
            NewDossier()
                .Click("tsbtnInsertDoc").File(Path("a.txt"))
                .Click("tsmiInsertDoc").File(Path("b.xml"))
                .ChooseSigningCertificate(SIGNER)
                .Do(main => { using (var settings = new Dalbetec.eSzigno.Client.Shared.Settings.DefaultCertSettings(false)) chosen = settings.GetDefaultSigningCert(); })
                .Sign("tsmiSign")
                .Click("tsbtnValidateSignature").Message(text => verdict = text)
                .Do(main => tree = TreeText(Tree(main).Nodes[0]))
                .Click("tsbtnSave").File(saved)
                .Do(main => title = main.Text)
                .Run();
            Assert.Equal(mSigner.Certificate.Thumbprint, chosen?.Thumbprint);
            Assert.Equal("e-dossier(a.txt,b.xml," + SIGNER + ")", tree);
            Assert.Equal(Dalbetec.eSzigno.Client.Shared.LocalizedString.Instance.check_all_sigs_ok, verdict);
            Assert.True(System.IO.File.Exists(saved));
            Assert.StartsWith("signed.es3 - ", title);

            // A copy whose first document was changed on disk.
            string changed = Path("changed.es3");
            byte[] bytes = System.IO.File.ReadAllBytes(saved);
            string dossierText = Encoding.ASCII.GetString(bytes);
            int at = dossierText.IndexOf("first document", StringComparison.Ordinal);
            Encoding.ASCII.GetBytes("FIRST").CopyTo(bytes, at);
            System.IO.File.WriteAllBytes(changed, bytes);

            // Both opened from the command line: the copy does not validate, the original still
            // does, with its signature.
            string changedVerdict = null;
            new ProgramScript()
                .Do(main => main.DocumentViewContainer.OpenFile(new FileInfo(changed)))
                .Click("tsmiValidateSignature").Message(text => changedVerdict = text)
                .Do(main => main.DocumentViewContainer.OpenFile(new FileInfo(saved)))
                .Do(main => reopened = TreeText(Tree(main).Nodes[0]))
                .Click("tsmiValidateSignature").Message(text => reverdict = text)
                .Run(saved, changed);
            Assert.Equal(Dalbetec.eSzigno.Client.Shared.LocalizedString.Instance.check_all_sigs_invalid, changedVerdict);
            Assert.Equal(tree, reopened);
            Assert.Equal(verdict, reverdict);
        }
    
        [Fact]
        public void AnAcknowledgementOfTheSavedDossierIsCreatedCheckedAndViewed()
        {
            string saved = Path("acked.es3");
            string ready = null, check = null, source = null, ackTitle = null;
            NewDossier()
                .Click("tsbtnInsertDoc").File(Path("a.txt"))
                .Click("tsbtnSave").File(saved)
                .ChooseSigningCertificate(SIGNER)
                .Click("tsmiCreateAck").Message(text => ready = text)
                .Do(main => ackTitle = View(main).Info.Title)
                .Click("tsmiCheckAck").Message(text => check = text)
                .Click("tsmiAcknowledgementView").Dialog("ViewAcknowledgementData", form =>
                {
                    source = ((TextBox)ProgramScript.Field(form, "textBoxSourceLocation")).Text;
                    form.Close();
                })
                .Run();
            string ack = System.IO.Path.ChangeExtension(saved, DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION);
            Assert.True(System.IO.File.Exists(ack));
            Assert.Contains(ack, ready);
            Assert.Equal(System.IO.Path.GetFileName(ack), ackTitle);
            Assert.Equal(Dalbetec.eSzigno.Client.Shared.LocalizedString.Instance.check_ack_ok, check);
            Assert.Equal("acked.es3", source);
        }

        [Fact]
        public void DocumentsAreRenamedGivenMetadataExportedAndDeleted()
        {
            string exported = Path("exported.xml");
            string tree = null, title = null, preview = null;
            System.IO.File.WriteAllText(System.IO.Path.Combine(new Dalbetec.eSzigno.Client.Shared.Settings.XsltSettings().WorkDir, "view.xsl"),
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'><html><body><h1><xsl:value-of select='/b'/></h1></body></html></xsl:template></xsl:stylesheet>");
            NewDossier()
                .Click("tsbtnInsertDoc").File(Path("a.txt"))
                .Click("tsbtnInsertDoc").File(Path("b.xml"))
                .Do(main => Select(main, n => n.Text == "a.txt"))
                .Click("tsmiRenameDoc").Dialog("RenameDocumentDialog", form =>
                {
                    ((TextBox)ProgramScript.Field(form, "tbTitle")).Text = "renamed.txt";
                    ProgramScript.Buttons(form).First(b => b.DialogResult == DialogResult.OK).PerformClick();
                })
                .Do(main => Select(main, n => n.Text == "b.xml"))
                .Do(main =>
                {
                    // Its preview: the HTML its style sheet makes of it.
                    var view = (DocumentView)ProgramScript.Field(ProgramScript.Field(((Control)View(main)).Controls[0], "eFileView1"), "mDocumentView");
                    using (var reader = new StreamReader(view.DocumentWrapperStream.CreateStream()))
                        preview = reader.ReadToEnd();
                })
                .Click("tsmiExportDoc").File(exported)
                .Click("tsmiDocMetadata").Dialog("DossierMetaDataDialog", form =>
                {
                    ((DossierMetaDataDialog)form).Title = "second.xml";
                    ProgramScript.Press(form, "OK");
                })
                .Do(main => Select(main, n => n.Text == "renamed.txt"))
                .Click("tsbtnDeleteDoc").Answer("YesNoDialog", DialogResult.Yes)
                .Click("tsmiMetadata").Dialog("DossierMetaDataDialog", form =>
                {
                    ((DossierMetaDataDialog)form).Title = "Contract";
                    ProgramScript.Press(form, "OK");
                })
                .Do(main => { tree = TreeText(Tree(main).Nodes[0]); title = main.Text; })
                .Run();
            Assert.Equal("Contract(second.xml)", tree);
            Assert.Equal(B_XML, System.IO.File.ReadAllText(exported));
            Assert.Contains("<h1>second document</h1>", preview);
        }

        /// <summary>
        /// Runs the script with the test's own desktop opener first on PATH: an editor that does the
        /// shell commands with the file it is handed ($1).
        /// </summary>
        private void RunWithEditor(string commands, ProgramScript script)
        {
            string bin = Path("bin"), editor = System.IO.Path.Combine(bin, "xdg-open");
            Directory.CreateDirectory(bin);
            System.IO.File.WriteAllText(editor, "#!/bin/sh\n" + commands + "\n");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "+x \"" + editor + "\"") { UseShellExecute = false }).WaitForExit();
            string oldPath = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + oldPath);
            try
            {
                script.Run();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", oldPath);
            }
        }

        [Fact]
        public void ADocumentEditedOutsideIsTakenBackWhenTheWindowIsActiveAgain()
        {
            string done = Path("edited.done"), exported = Path("edited.txt");
            // The editor adds a line to the file.
            RunWithEditor("sleep 1\necho edited >> \"$1\"\ntouch \"" + done + "\"", NewDossier()
                .Click("tsbtnInsertDoc").File(Path("a.txt"))
                .Do(main => Select(main, n => n.Text == "a.txt"))
                .Click("tsmiEditDocument")
                .When(main => System.IO.File.Exists(done))
                // Back in the window: with no window manager on Xvfb, its activation is raised here.
                .Post(main => typeof(Form).GetMethod("OnActivated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(main, new object[] { EventArgs.Empty }))
                .Answer("YesNoDialog", DialogResult.Yes)
                .Do(main => Select(main, n => n.Text == "a.txt"))
                .Click("tsmiExportDoc").File(exported)
                .When(main => System.IO.File.Exists(exported)));
            Assert.Equal("first documentedited\n", System.IO.File.ReadAllText(exported));
        }

        [Fact]
        public void ADocumentEncryptedWithAPasswordOpensInTheEditorWithItAndIsTakenBackEncrypted()
        {
            string seen = Path("seen.txt"), seenAgain = Path("seen-again.txt");
            Action<Form, string> password = (form, text) =>
            {
                Func<Control, System.Collections.Generic.IEnumerable<TextBox>> boxes = null;
                boxes = c => c.Controls.OfType<TextBox>().Concat(c.Controls.Cast<Control>().SelectMany(boxes));
                foreach (TextBox box in boxes(form)) box.Text = text;
                ProgramScript.Press(form, "OK");
            };
            Func<MainForm, bool> encrypted = main =>
            {
                TreeNode node = All(Tree(main).Nodes).First(n => n.Text == "a.txt");
                if ((((Dalbetec.XSign4Net.ES3.ES3Document)node.Tag).Transformations & Dalbetec.XSign4Net.Transformations.Encrypt) == 0) return false;
                Select(main, n => n == node);
                return true;
            };
            // The editor keeps a copy of the file it is handed and adds a line to it; the second
            // time it only keeps a copy.
            RunWithEditor("if [ -e \"" + seen + "\" ]; then cp \"$1\" \"" + seenAgain + "\"; exit; fi\ncp \"$1\" \"" + seen + ".part\"\nsleep 1\necho edited >> \"$1\"\nmv \"" + seen + ".part\" \"" + seen + "\"", NewDossier()
                .Click("tsbtnInsertDoc").File(Path("a.txt"))
                .Do(main => Select(main, n => n.Text == "a.txt"))
                .Click("tsmiDocumentSymmEncrypt").Dialog("EncryptingPassDialog", form => password(form, "titok"))
                .When(encrypted)
                .Click("tsmiEditDocument").Dialog("DecryptingPassDialog", form => password(form, "titok"))
                .When(main => System.IO.File.Exists(seen))
                // Back in the window (its activation raised here, as with no window manager on
                // Xvfb): the edit is taken back, encrypted with the same password again.
                .Post(main => typeof(Form).GetMethod("OnActivated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(main, new object[] { EventArgs.Empty }))
                .Answer("YesNoDialog", DialogResult.Yes)
                .When(encrypted)
                .Click("tsmiEditDocument").Dialog("DecryptingPassDialog", form => password(form, "titok"))
                .When(main => System.IO.File.Exists(seenAgain)));
            Assert.Equal("first document", System.IO.File.ReadAllText(seen));
            Assert.Equal("first documentedited\n", System.IO.File.ReadAllText(seenAgain));
        }

        [Fact]
        public void AnAutosavedDossierIsOfferedAtTheNextStartAndSavedUnderANewName()
        {
            string backup = System.IO.Path.Combine(Folders.BackupDirectory.FullName, "autosaved.es3");
            string saved = Path("recovered.es3");
            string question = null, tree = null;
            bool inRecentFiles = false;
            // An earlier run's autosave: a dossier with one document.
            using (var general = new Dalbetec.eSzigno.Client.Shared.Settings.GeneralSettings(true))
            {
                general.AutoSaveInterval = 1;
            }
            try
            {
                NewDossier()
                    .Click("tsbtnInsertDoc").File(Path("a.txt"))
                    .Add((main, dialog) => Folders.BackupDirectory.GetFiles().Length > 0)
                    .Do(main => System.IO.File.Copy(Folders.BackupDirectory.GetFiles()[0].FullName, Path("autosaved.es3")))
                    .Run();
            }
            finally
            {
                using (var general = new Dalbetec.eSzigno.Client.Shared.Settings.GeneralSettings(true))
                {
                    general.AutoSaveInterval = 0;
                }
            }
            System.IO.File.Move(Path("autosaved.es3"), backup);

            new ProgramScript()
                .Add((main, dialog) =>
                {
                    // The question, answered until the autosaved dossier is open.
                    if (dialog != null && dialog.GetType().Name == "MessageBoxForm")
                    {
                        question = (string)ProgramScript.Field(dialog, "msgbox_text");
                        dialog.BeginInvoke((Action)(() => ProgramScript.Press(dialog, "Yes")));
                        return false;
                    }
                    return dialog == null && main.DocumentViewContainer.Tabs.Count > 0;
                })
                .Do(main => tree = TreeText(Tree(main).Nodes[0]))
                .Click("tsmiSave").File(saved)
                .Do(main => inRecentFiles = ((ToolStripMenuItem)ProgramScript.Find(main.MainMenuStrip.Items, "tsmiRecentFiles"))
                    .DropDownItems.Cast<ToolStripItem>().Any(i => i.Text == saved))
                .Run();
            Assert.Equal(Dalbetec.eSzigno.Client.LocalizedString.Instance.restore_notice, question);
            Assert.Equal("e-dossier(a.txt)", tree);
            Assert.True(System.IO.File.Exists(saved));
            Assert.False(System.IO.File.Exists(backup));
            Assert.True(inRecentFiles);
        }

        [Fact]
        public void AFileTheEngineDidNotWriteOpensAsAForeignDossier()
        {
            Type viewType = null;
            string title = null, verdict = null, details = null, certificate = null;
            new ProgramScript()
                .Dialog("NewFileDialog", form => form.DialogResult = DialogResult.Cancel)
                .Click("tsmiOpen").File(Path("b.xml"))
                .Do(main => { viewType = View(main).GetType(); title = View(main).Info.Title; })
                // A signed one, as signing files makes it, in a view of its own: its signature
                // validates and shows its details and certificate.
                .ChooseSigningCertificate(SIGNER)
                .Do(main =>
                {
                    var session = (Dalbetec.XSign4Net.XSignSession)ProgramScript.Field(main, "mXSignSession");
                    main.DocumentViewContainer.OpenForeignDossier(session.SignFiles(new[] { new Uri(Path("a.txt")) }, new[] { "text/plain" }, new Uri(mDir + "/")));
                })
                .Do(main =>
                {
                    var tree = (TreeView)ProgramScript.Field(View(main), "treeView1");
                    TreeNode node = tree.Nodes[0].Nodes[0];
                    tree.SelectedNode = node;
                    tree.GetType().GetMethod("OnNodeMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
                })
                .Click("tsmiValidateSignature").Message(text => verdict = text)
                .Click("tsmiSignatureDetails").Dialog("SignatureDetailsDialog", form => { details = form.Text; form.Close(); })
                .Click("tsmiCertificateDetails").Dialog("CertificateDialog", form => { certificate = form.Text; form.Close(); })
                .Run();
            Assert.Equal(typeof(Dalbetec.eSzigno.Client.FDoss.ForeignDossierView), viewType);
            // (The script itself waits for the verdict and both dialogs.)
            Assert.Equal("b.xml", title);
        }

        [Fact]
        public void SignaturesAreAddedCounterSignedShownAndDeleted()
        {
            string details = null, certificate = null;
            string[] timeStamp = null;
            int signedAll = 0, counterSigned = 0, afterDelete = 0;
            NewDossier()
                .Click("tsbtnInsertDoc").File(Path("a.txt"))
                .Click("tsbtnInsertDoc").File(Path("b.xml"))
                .ChooseSigningCertificate(SIGNER)
                .Sign("tsmiSignAll")
                .Do(main => signedAll = Signatures(main))
                .Sign("tsmiCounterSign")
                .Do(main => counterSigned = Signatures(main))
                // Raised to AdES-T: the signature's time stamp shows its own details.
                .Click("tsmiValidateWithXAdESTypeChangeToT").Message(text => { })
                .Do(main => Select(main, n => n.Parent != null && n.Parent.Text == "a.txt"))
                .Click("tsmiSignatureDetails").Dialog("SignatureDetailsDialog", form =>
                {
                    details = form.Text;
                    ((ListView)ProgramScript.Field(form, "lvSigDetails")).Items.Cast<ListViewItem>().First(i => i.Tag is Dalbetec.XSign4Net.AttachedTS).Selected = true;
                    ProgramScript.Press(form, "Details");
                })
                .Dialog("PKIElementDialog", form =>
                {
                    timeStamp = ((ListView)ProgramScript.Field(form, "lvElements")).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                    form.Close();
                })
                .Dialog("SignatureDetailsDialog", form => form.Close())
                .Click("tsmiCertificateDetails").Dialog("CertificateDialog", form => { certificate = form.Text; form.Close(); })
                .Click("tsmiDeleteSignature").Answer("YesNoDialog", DialogResult.Yes)
                .Do(main => afterDelete = Signatures(main))
                .Run();
            // Each document signed, then one more signature, then one less.
            Assert.Equal(2, signedAll);
            Assert.True(counterSigned > signedAll, "no countersignature");
            Assert.True(afterDelete < counterSigned, "no signature deleted");
            Assert.NotNull(details);
            Assert.Contains("SHA-256", timeStamp);
            Assert.NotNull(certificate);
        }
    }
}
