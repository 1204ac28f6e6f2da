/*
 * Drives the e-file schema plug-ins end to end through their Windows Forms dialogs. Forms,
 * controls and private handlers are reached by name through reflection. Modal dialogs are answered
 * by When, whose timer polls Application.OpenForms and runs an action on the matching form. The
 * timer must therefore be armed before the call that shows the dialog and disposed after it. Each
 * instance acquires and initialises an XSignSession and redirects ProgramRun's posting to this
 * thread; Dispose undoes both and deletes the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Dalbetec.Common;
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.SchemaManagement;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.eSzigno.Client.XAdES;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Microsoft.Win32;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Security.Tests.Schemas
{
    /// <summary>
    /// The schema plug-ins as the e-signature client finds them: SchemaLoader loads them from
    /// Folders.SchemaDirectory (where their builds copy them), and only through its interfaces,
    /// so the plug-in types are reached by name. Behind the engine stand-in's licence check, as
    /// the views need a session (one per process: waits while another test holds it); with the
    /// other tests that show forms, as its dialogs are modal.
    /// </summary>
    [Collection("WinForms")]
    public class SchemaPluginTests : IDisposable
    {
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void XSSTUB_AcceptRegistration();

        private readonly string mDir = Path.Combine(Path.GetTempPath(), "schema-tests-" + Guid.NewGuid().ToString("N"));
        private readonly XSignSession mSession;
        private readonly FileIconCache mIcons16 = new FileIconCache { SmallIcons = true };
        private readonly FileIconCache mIcons32 = new FileIconCache { SmallIcons = false };
        // The progress dialogs' workers report to this test's thread, not to a finished program run's.
        private readonly Control mOldInvoker = ESignatureJobs.ProgramRun.PostsToThisThread();

        public SchemaPluginTests()
        {
            Directory.CreateDirectory(mDir);
            // Retries while the XSignSession constructor throws InvalidOperationException. The
            // filter allows 600 retries at 100 ms each, about a minute. On the next failure the
            // filter is false, so the exception escapes and the test fails.
            for (int i = 0; mSession == null; i++)
            {
                try { mSession = new XSignSession(); }
                catch (InvalidOperationException) when (i < 600) { Thread.Sleep(100); }
            }
            // A minimal registration document is written into the temp folder.
            // XSSTUB_AcceptRegistration is called between writing it and Initialize.
            string regFile = Path.Combine(mDir, "server_reg.xml");
            File.WriteAllText(regFile, "<registration/>");
            XSSTUB_AcceptRegistration();
            mSession.Initialize(mDir, regFile, "");
        }

        public void Dispose()
        {
            // The session is disposed before the folder it was initialised with is deleted.
            mSession.Dispose();
            ESignatureJobs.ProgramRun.PostsTo(mOldInvoker);
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// Never reports cancellation and ignores progress, so LoadSchemas always runs to the end
        /// with no UI.
        /// </summary>
        private class Progress : IAsyncOperation<ProgressChangedArgsEx>
        {
            public bool Cancelled { get { return false; } }
            public void PostProgressChanged(ProgressChangedArgsEx e) { }
        }

        private static SchemaLoader LoadPlugins(Progress progress)
        {
            var loader = new SchemaLoader();
            loader.LoadSchemas(Folders.SchemaDirectory, progress);
            return loader;
        }

        private static IEFileSchema Schema(SchemaLoader loader, DocumentType type)
        {
            // Single throws unless exactly one loaded schema serves the type, so a missing or
            // duplicated plug-in fails here.
            return (IEFileSchema)loader.GetSchemas4DocumentType(type).Single();
        }

        /// <summary>
        /// Runs the action on the first visible form whose type name starts with the name, once a
        /// modal loop shows it; the action closes it.
        /// </summary>
        private static Timer When(string typeName, Action<Form> action)
        {
            // A Windows Forms timer ticks on the UI thread inside whatever modal loop is running.
            // That is how it reaches a dialog while the test's own call is blocked showing it.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Visible skips forms that are created but not yet shown. A prefix match also fits
                // generic form types such as DocTitleDialog, whose type names carry a suffix.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.StartsWith(typeName));
                if (form == null) return;
                // Stopped before the action, so the action's own modal work cannot let another
                // tick act on the same form.
                timer.Stop();
                action(form);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Finds public or non-public instance fields by exact, case-sensitive name.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);
        }

        private static void Choose(Form dialog, string listBox, int index)
        {
            Field<ListBox>(dialog, listBox).SelectedIndex = index;
            // Setting DialogResult on a modal form closes it, so choosing an item also confirms
            // the dialog.
            dialog.DialogResult = DialogResult.OK;
        }

        private static void Fill(Form dialog, params string[] fieldsAndTexts)
        {
            // Arguments alternate between field name and text, so their count must be even.
            for (int i = 0; i < fieldsAndTexts.Length; i += 2)
            {
                Field<TextBox>(dialog, fieldsAndTexts[i]).Text = fieldsAndTexts[i + 1];
            }
        }

        private static void InvokeHandler(Control view, string handler, EventArgs e)
        {
            // The handlers are private instance methods with the (sender, EventArgs) signature,
            // and the view itself is passed as the sender.
            view.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { view, e });
        }

        [Fact]
        public void TheFourPluginsLoadFromTheSchemaFolderAndTheNewDocumentDialogOffersThem()
        {
            SchemaLoader loader = LoadPlugins(new Progress());
            Assert.Equal(4, loader.EFileSchemas.Count);

            string[] offered = null;
            // Armed before ShowDialog, which blocks until the action closes the dialog. The items
            // are read inside the action, while the list is still populated.
            When("NewFileDialog", dialog =>
            {
                offered = Field<ListView>(dialog, "listView1").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                dialog.Close();
            });
            using (var dialog = new NewFileDialog { SchemaLoader = loader })
            {
                dialog.ShowDialog();
            }
            // Each of the four document types' schema titles must be among the listed items.
            foreach (DocumentType type in new[] { DocumentType.ECEGELJARAS, DocumentType.CEGINFORMACIO, DocumentType.CEGTORVENYESSEG, DocumentType.KOZJEGYZO })
            {
                Assert.Contains(Schema(loader, type).SchemaInfo.Title, offered);
            }
        }

        /// <summary>
        /// Creates a document of the schema through its dialogs and opens it in the e-dossier
        /// container, as a new document does; gives the new dossier and the schema's view.
        /// </summary>
        private ES3Dossier CreateInContainer(IEFileSchema schema, out Control view, params Tuple<string, Action<Form>>[] dialogs)
        {
            var args = new MetaDataEventArgs(false, false, string.Empty, new Dictionary<string, MetaDataValue>(), MetaDataEventArgs.OType.dossier, "");
            // All timers are armed up front because CreateDocument shows its dialogs one after
            // another before returning. Each timer stops once its own dialog has appeared.
            var timers = dialogs.Select(d => When(d.Item1, d.Item2)).ToList();
            schema.CreateDocument(null, args);
            // Disposed afterwards so a timer whose dialog never appeared cannot fire during a
            // later test.
            timers.ForEach(t => t.Dispose());
            Assert.False(args.Cancel);

            // The container receives the filled metadata arguments. Single requires exactly one
            // child control implementing ISchemaView, and the private mDossier field is what the
            // assertions inspect.
            var container = new EFileSchemaContainer(null, mSession, mIcons16, mIcons32, schema, args);
            view = container.Controls.Cast<Control>().Single(c => c is ISchemaView);
            return Field<ES3Dossier>(container, "mDossier");
        }

        private static Tuple<string, Action<Form>> Dialog(string typeName, Action<Form> action)
        {
            return Tuple.Create(typeName, action);
        }

        [Fact]
        public void EachSchemaCreatesItsDossierWithItsTitleAndDataAndOpensItsView()
        {
            SchemaLoader loader = LoadPlugins(new Progress());
            Control view;

            ES3Dossier info = CreateInContainer(Schema(loader, DocumentType.CEGINFORMACIO), out view,
                Dialog("CeginformacioTitleDialog", d =>
                {
                    // The three boxes are joined with hyphens into the registration number: 01, 09
                    // and 123456 give 01-09-123456.
                    Fill(d, "cjszp1", "01", "cjszp2", "09", "cjszp3", "123456");
                    Field<Button>(d, "btnOk").PerformClick();
                }));
            Assert.Equal("CeginformacioView", view.GetType().Name);
            Assert.Equal("Céginformáció kérés a cégbíróságtól", info.Title);
            Assert.Equal("01-09-123456", info.MetaData["Cégjegyzékszám"].Value);

            // A change of a registered company asks for its data after the filing type.
            ES3Dossier cegeljaras = CreateInContainer(Schema(loader, DocumentType.ECEGELJARAS), out view,
                Dialog("CegeljarasTitleDialog", d => Choose(d, "lbCegeljarasType", 2)),
                Dialog("CegeljarasCegadatokCgtDialog", d =>
                {
                    // This dialog's button field is btnOK, while the others use btnOk. Field
                    // lookup is case-sensitive, so the exact spelling matters.
                    Fill(d, "cjszp1", "13", "cjszp2", "09", "cjszp3", "654321", "tbCegElnevezese", "Minta Kft.", "tbCegSzekhelye", "2000 Szentendre, Fő tér 1.");
                    Field<Button>(d, "btnOK").PerformClick();
                }));
            Assert.Equal("CegeljarasView", view.GetType().Name);
            Assert.Equal("Változás bejegyzési kérelem", cegeljaras.Title);
            Assert.Equal("13-09-654321", cegeljaras.MetaData["Cégjegyzékszám"].Value);
            Assert.Equal("Minta Kft.", cegeljaras.MetaData["Cégnév"].Value);
            Assert.Equal("2000 Szentendre, Fő tér 1.", cegeljaras.MetaData["Cégszékhely"].Value);

            ES3Dossier cegtorv = CreateInContainer(Schema(loader, DocumentType.CEGTORVENYESSEG), out view,
                Dialog("CegtorvenyessegTitleDialog", d =>
                {
                    // A title must be selected in the list before OK.
                    Field<ListBox>(d, "lbDossierTitle").SelectedIndex = 0;
                    // County, year and case number are joined the same way: 01, 19 and 123456 give
                    // 01-19-123456.
                    Fill(d, "megyeSzam", "01", "evSzam", "19", "ugySzam", "123456");
                    Field<Button>(d, "btnOk").PerformClick();
                }));
            Assert.Equal("CegtorvenyessegView", view.GetType().Name);
            Assert.Equal("Kérelem", cegtorv.Title);
            Assert.Equal("01-19-123456", cegtorv.MetaData["Ügyszám"].Value);

            // The notary dossier keeps its type, from which its view offers the document titles.
            ES3Dossier kozjegyzo = CreateInContainer(Schema(loader, DocumentType.KOZJEGYZO), out view,
                Dialog("DocTitleDialog", d => Choose(d, "lbTitle", 0)));
            Assert.Equal("KozjegyzoView", view.GetType().Name);
            Assert.Equal("Nemperes eljárás", kozjegyzo.Title);
            System.Type offered = null;
            var insert = new InsertDocumentEventArgs(Path.Combine(mDir, "okirat.pdf"), "okirat");
            // The handler shows the title dialog modally from inside the call. The captured
            // generic argument tells which form type the dialog was built for, and using disposes
            // the timer once the handler returns.
            using (When("DocTitleDialog", d => { offered = d.GetType().GetGenericArguments()[0]; Choose(d, "lbTitle", 0); }))
            {
                InvokeHandler(view, "eFileView1_InsertingDoc", insert);
            }
            Assert.Equal("NemperesEljarasForm", offered.Name);
            Assert.False(insert.Cancel);
            Assert.Equal("Általános meghatalmazások nyilvántartásának vezetése", insert.Title);
        }

        /// <summary>
        /// Target namespace of the schema written in the test below. The inserted form XML uses it
        /// too, so the documents are validated against that schema.
        /// </summary>
        private const string FORM_NAMESPACE = "urn:test:cegnyomtatvany";

        /// <summary>
        /// Inserts the XML as the application form of a new e-Cégeljárás dossier; tells whether
        /// the schema errors were shown (and answered No).
        /// </summary>
        private bool InsertApplicationForm(Control view, string xml, InsertDocumentEventArgs e)
        {
            // The document has to exist at its path before the insert handler reads it.
            File.WriteAllText(e.DocumentPath, xml);
            bool errorsShown = false;
            // Picks the application-form title by calling the tree's click handler with a
            // synthetic left click on the node found by its text.
            using (When("CegeljarasDocumentTitleDialog", d =>
            {
                TreeNode node = FindNode(Field<TreeView>(d, "tvDocumentTitle").Nodes, "A kérelem formanyomtatványa");
                d.GetType().GetMethod("tvDocumentTitle_NodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(d, new object[] { d, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
            }))
            using (When("SchemaErrorsDialog", d => { errorsShown = true; d.DialogResult = DialogResult.No; }))
            {
                InvokeHandler(view, "eFileView1_InsertingDoc", e);
            }
            return errorsShown;
        }

        private static TreeNode FindNode(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
            {
                // Depth-first: a node's own text is checked before its children, the first match
                // in tree order wins, and null means no match.
                TreeNode found = node.Text == text ? node : FindNode(node.Nodes, text);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void CegeljarasRefusesAnApplicationFormThatFailsTheDownloadedSchemaAndTakesOneThatPasses()
        {
            // The schema updater's folder, with a small schema of this test's own in it.
            string schemaDir = Path.Combine(Folders.WorkDirectory.FullName, "schemas", "cegnyomtatvany");
            // Any existing schema folder is moved aside under a unique name and moved back in
            // finally, so the folder's earlier content survives the test.
            string saved = schemaDir + ".saved-" + Guid.NewGuid().ToString("N");
            if (Directory.Exists(schemaDir)) Directory.Move(schemaDir, saved);
            // Windows registers the XML type in HKCR; Mono's registry store starts empty.
            using (RegistryKey xml = Registry.ClassesRoot.CreateSubKey(".xml"))
            {
                // The value is written only when absent, so an existing content type is kept.
                if (xml.GetValue("Content Type") == null) xml.SetValue("Content Type", "text/xml");
            }
            try
            {
                Directory.CreateDirectory(schemaDir);
                // A list file naming kerelem.xsd, written next to the schema itself.
                File.WriteAllText(Path.Combine(schemaDir, "cegnyomtatvany.txt"), "kerelem.xsd");
                // Cegjegyzekszam must be two, two and six digits joined by hyphens: 01-09-123456
                // passes and 1-9-12 fails.
                File.WriteAllText(Path.Combine(schemaDir, "kerelem.xsd"),
                    "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='" + FORM_NAMESPACE + "' elementFormDefault='qualified'>" +
                    "<xs:element name='Kerelem'><xs:complexType><xs:sequence>" +
                    "<xs:element name='Cegjegyzekszam'><xs:simpleType><xs:restriction base='xs:string'><xs:pattern value='[0-9]{2}-[0-9]{2}-[0-9]{6}'/></xs:restriction></xs:simpleType></xs:element>" +
                    "</xs:sequence></xs:complexType></xs:element></xs:schema>");

                IEFileSchema schema = Schema(LoadPlugins(new Progress()), DocumentType.ECEGELJARAS);
                // The schema's namespace and location are registered with the session before the
                // dossier and view are created.
                mSession.SetCustomNamespace(schema.SchemaInfo.SchemaNamespace, schema.SchemaInfo.SchemaLocation);
                ES3Dossier dossier = mSession.NewDossier();
                dossier.Title = "Változás bejegyzési kérelem";
                Control view = schema.CreateView(mSession, dossier, mIcons16, mIcons32).ThisControl;

                var bad = new InsertDocumentEventArgs(Path.Combine(mDir, "hibas.xml"), "hibas");
                // The invalid form must bring up the errors dialog, and answering No cancels the
                // insert.
                Assert.True(InsertApplicationForm(view, "<Kerelem xmlns='" + FORM_NAMESPACE + "'><Cegjegyzekszam>1-9-12</Cegjegyzekszam></Kerelem>", bad));
                Assert.True(bad.Cancel);

                var good = new InsertDocumentEventArgs(Path.Combine(mDir, "jo.xml"), "jo");
                Assert.False(InsertApplicationForm(view, "<Kerelem xmlns='" + FORM_NAMESPACE + "'><Cegjegyzekszam>01-09-123456</Cegjegyzekszam></Kerelem>", good));
                Assert.False(good.Cancel);
                // The valid form is inserted without the errors dialog and takes the title chosen
                // in the tree.
                Assert.Equal("A kérelem formanyomtatványa", good.Title);
            }
            finally
            {
                if (Directory.Exists(schemaDir)) Directory.Delete(schemaDir, true);
                if (Directory.Exists(saved)) Directory.Move(saved, schemaDir);
            }
        }

        [Fact]
        public void TheCegeljarasViewsCompanyDataLookupFillsTheCompanyFromTheInformationServiceAndSaysWhenItKnowsNone()
        {
            // ProgramRun supplies the host whose data directory holds the lookup file, and
            // disposing it ends the run.
            using (var run = new ESignatureJobs.ProgramRun())
            {
                // Tab-separated lines: registration number, tax number, name and seat, with an
                // optional fifth field. Both lines share one number, but only the second has no
                // fifth field, and its name and seat are the ones expected.
                File.WriteAllText(Path.Combine(run.Host.Options.DataDirectory, "ceginfo.txt"),
                    "01-09-123456\t12345678-2-41\tRégi Név Kft.\t1011 Budapest, Fő utca 1.\tTörölt\n" +
                    "01-09-123456\t12345678-2-41\tMinta Kft.\t1052 Budapest, Váci utca 2.\n");
                IEFileSchema schema = Schema(LoadPlugins(new Progress()), DocumentType.ECEGELJARAS);
                ES3Dossier dossier = mSession.NewDossier();
                Control view = schema.CreateView(mSession, dossier, mIcons16, mIcons32).ThisControl;

                var messages = new List<string>();
                string[] afterUnknown = null;
                // Splits a ten-digit number into 2 + 2 + 6 digits for the three boxes and clicks
                // Query. Any message box text is collected.
                Action<Form, string> query = (d, number) =>
                {
                    Fill(d, "cjszp1", number.Substring(0, 2), "cjszp2", number.Substring(2, 2), "cjszp3", number.Substring(4));
                    using (When("MessageBoxForm", m => { messages.Add(ESignatureJobs.ProgramRun.MessageText(m)); m.Close(); }))
                    {
                        Field<Button>(d, "btnQuery").PerformClick();
                    }
                };
                using (When("CegeljarasCegadatokCgtDialog", d =>
                {
                    // The unknown number must leave name and seat empty and give exactly one
                    // message. The known number then fills them before OK.
                    query(d, "0109999999");
                    afterUnknown = new[] { Field<TextBox>(d, "tbCegElnevezese").Text, Field<TextBox>(d, "tbCegSzekhelye").Text };
                    query(d, "0109123456");
                    Field<Button>(d, "btnOK").PerformClick();
                }))
                {
                    // The menu handler belongs to the inner eFileView1 control, not to the view
                    // itself, and it opens the company dialog modally.
                    InvokeHandler(Field<Control>(view, "eFileView1"), "menuCompany_Click", EventArgs.Empty);
                }
                Assert.Equal(new[] { "", "" }, afterUnknown);
                Assert.Contains("[1] A megadott kulccsal (0109999999) nem található cég", Assert.Single(messages));
                // Confirming the dialog writes the number, name and seat into the dossier's
                // metadata.
                Assert.Equal("01-09-123456", dossier.MetaData["Cégjegyzékszám"].Value);
                Assert.Equal("Minta Kft.", dossier.MetaData["Cégnév"].Value);
                Assert.Equal("1052 Budapest, Váci utca 2.", dossier.MetaData["Cégszékhely"].Value);
            }
        }
    }
}
