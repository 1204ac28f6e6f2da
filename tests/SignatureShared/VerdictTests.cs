using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.Shared;
using Dalbetec.Windows.Forms;
using Dalbetec.XSign4Net;
using Security.Tests.WindowsForms;
using Xunit;
using LocalizedString = Dalbetec.eSzigno.Client.Shared.LocalizedString;

namespace Security.Tests.SignatureShared
{
    /// <summary>
    /// What the user is told: the verdict of a validation and the error of an operation.
    /// </summary>
    [Collection("WinForms")]
    public class VerdictTests
    {
        /// <summary>
        /// The text of the message box titled caption, shown by show (Mono draws it itself, so it
        /// is read from the box's string fields).
        /// </summary>
        private static string MessageOf(string caption, Action show)
        {
            string text = null;
            DialogTests.WhenShown<Form>(box =>
            {
                text = string.Join("|", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).Where(v => v != null));
            }, caption);
            show();
            return text;
        }

        [Fact]
        public void ValidationVerdictNamesTheSignatureOrAll()
        {
            LocalizedString loc = LocalizedString.Instance;
            Assert.Contains(string.Format(loc.check_sig_ok, "Alice"),
                MessageOf(loc.signature, () => SignatureValidationResultHandler.HandleValidationResult(XSignSignatureValidationResult.OK, true, "Alice")));
            Assert.Contains(loc.check_all_sigs_incomplete,
                MessageOf(loc.signature, () => SignatureValidationResultHandler.HandleValidationResult(XSignSignatureValidationResult.Incomplete, false, "")));
            Assert.Contains(string.Format(loc.check_sig_invalid, "Bob"),
                MessageOf(loc.signature, () => SignatureValidationResultHandler.HandleValidationResult(XSignSignatureValidationResult.Invalid, true, "Bob")));
        }

        [Fact]
        public void ErrorDialogIsTitledByTheOperationAndNamesTheFile()
        {
            LocalizedString loc = LocalizedString.Instance;
            string title = null, message = null;
            DialogTests.WhenShown<ExceptionDialog>(dlg => { title = dlg.Text; message = dlg.Message; });
            ExceptionHandler.HandleException(null, ExceptionHandler.OperationType.Signature, new InvalidOperationException("no card"), "contract.es3");
            Assert.Equal(loc.error_signature, title);
            Assert.Equal("contract.es3" + Environment.NewLine + "no card", message);

            // A cancel by the user is no error: nothing is shown (a dialog would block here).
            ExceptionHandler.HandleException(exception: new ActionCancelledException(), file: "x");
        }

        [Fact]
        public void UnregisteredClientSignsPdfWithTheDefaultImageOnly()
        {
            var settings = new PDFSigSettings.Settings { SigImgSource = PDFSigSettings.SigImgSource.imagefile, ImgFilePath = "own.png" };
            using (var panel = new PDFSigSettings.SignImgSettingsPanel(settings, false))
            {
                Assert.Equal(PDFSigSettings.SigImgSource.DEFAULT, panel.SigImgSource);
            }
            using (var panel = new PDFSigSettings.SignImgSettingsPanel(settings, true))
            {
                Assert.Equal(PDFSigSettings.SigImgSource.imagefile, panel.SigImgSource);
            }
        }

        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void MetadataDialogWritesTheEditedRowsBackAndArchiveFieldsOut()
        {
            var metadata = new System.Collections.Generic.Dictionary<string, MetaDataValue> { { "dc:title", new MetaDataValue { Value = "Old" } } };
            using (var dlg = new DossierMetaDataDialog(Dalbetec.eSzigno.Client.Shared.Schemas.MetaDataEventArgs.OType.dossier))
            {
                dlg.Metadata = metadata;
                DialogTests.WhenShown<DossierMetaDataDialog>(d =>
                {
                    DataGridView grid = Find<DataGridView>(d);
                    grid.Rows[0].Cells[1].Value = "New";
                    grid.Rows.Add("dc:creator", "Alice");
                    d.DialogResult = DialogResult.OK;
                });
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
            }
            Assert.Equal("New", metadata["dc:title"].Value);
            Assert.Equal("Alice", metadata["dc:creator"].Value);

            using (var dlg = new DossierMetaDataDialog(Dalbetec.eSzigno.Client.Shared.Schemas.MetaDataEventArgs.OType.archive))
            {
                DataGridView grid = Find<DataGridView>(dlg);
                Assert.Equal(ArchiveData.MaxLengths.Count, grid.Rows.Count);
                grid.Rows[1].Cells[1].Value = "Alice";
                Assert.Equal(new[] { grid.Rows[1].Cells[0].Value }, dlg.AdditionalData.Keys);
            }
        }
    }
}
