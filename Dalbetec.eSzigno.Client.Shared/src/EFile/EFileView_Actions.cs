/*
 * Code behind toolbar and menu actions of the e-file view. "Send to eKapu" checks that the
 * document is saved to disk, asks for sender and recipient addresses and a .kr target path, and
 * then runs an external Java encryptor on the saved file, using EscapeArgument to build its
 * command line. "Export to new dossier" saves the selected document as a new dossier file and
 * opens it. The signature-level menu items each set the button icons, store the chosen level in
 * the signature settings and push it to the session, and only then start the signing action of the
 * toolbar button that owns the clicked item.
 */
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dalbetec.Shared;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.eSzigno.Client.Shared.Settings;

namespace Dalbetec.eSzigno.Client.Shared.EFile
{
    public partial class EFileView : UserControl
    {
        private void tsmiSendToEKapu_Click(object sender, EventArgs e)
        {
            OnFileChange();
            // The Java step encrypts the file on disk, not the document in memory. So the file
            // must have a path and no unsaved changes. The test reads mFileChangedEventArgs after
            // OnFileChange has run.
            if(mFileChangedEventArgs.HasChange
                || mFileChangedEventArgs.FilePath == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.document_must_be_saved, mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (SendToEKapu form = new SendToEKapu())
            {
                if(form.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                {
                    return;
                }

                string filename = "";
                using (SaveFileDialog fileDialog = new SaveFileDialog())
                {
                    string applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    // Two steps up from the roaming application-data folder. For example,
                    // C:\Users\x\AppData\Roaming gives C:\Users\x, and a fixed subfolder under it
                    // becomes the start folder if it exists.
                    string start = Directory.GetParent(Directory.GetParent(applicationData).FullName).FullName;
                    start = Path.Combine(start, "abevjava\\eKuldes\\KR\\kuldendo\\");
                    if (Directory.Exists(start))
                    {
                        fileDialog.InitialDirectory = start;
                    }
                    fileDialog.Filter = "KR Boríték (*.kr)|*.kr";
                    fileDialog.DefaultExt = "kr";
                    fileDialog.AddExtension = true;
                    // The suggested name is the saved file's name without its extension;
                    // AddExtension then appends .kr unless the user typed it.
                    fileDialog.FileName = Path.GetFileNameWithoutExtension(mFileChangedEventArgs.FilePath);
                    if (fileDialog.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                    {
                        return;
                    }
                    filename = fileDialog.FileName;
                }
                // The path of the running executable. Its folder is used
                // to find the krcreator classes, the jar and the recipient certificate.
                string executablePath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;

                string email_from = form.EmailFrom;
                string email_to = form.EmailTo;
                string directory = Path.GetDirectoryName(executablePath);
                // The classpath lists the krcreator folder and jar twice. They are given once
                // under the executable's folder and once relative to the working directory, so the
                // classes are found from either place. Values the user supplies pass through
                // EscapeArgument because each one is wrapped in double quotes.
                string args = "-classpath \"" + directory + "\\krcreator;" + directory + "\\krcreator\\kriptosdk2.jar;" + directory + ";./krcreator;./krcreator/kriptosdk2.jar\" "
                    + "dalbetec.hkp.krcreator encrypt -in \"" + EscapeArgument(mFileChangedEventArgs.FilePath) + "\" -out \"" + EscapeArgument(filename)
                    + "\" -email_from \"" + EscapeArgument(email_from) + "\" -email_to \"" + EscapeArgument(email_to)
                    + "\" -recipient_cert \"" + directory + "\\krcreator\\UKEnc.cer\"";
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                psi.FileName = "java";
                psi.Arguments = args;
                proc.StartInfo = psi;
                try
                {
                    // Start throws Win32Exception when the java executable cannot be launched at
                    // all; that case is reported and the method stops.
                    proc.Start();
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    MessageBox.Show(Application.OpenForms["MainForm"], "Hiba történt a feldolgozás során! Valószínűleg nincs Java telepítve a számítógépre, kérem ellenőrizze!", Application.OpenForms["MainForm"].Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // This blocks the UI thread until the encryptor finishes, so the exit code can be
                // checked before any success message is shown.
                proc.WaitForExit();
                if (proc.ExitCode != 0)
                {
                    MessageBox.Show(Application.OpenForms["MainForm"], "Hiba történt a feldolgozás során! Valószínűleg nincs Java telepítve a számítógépre, kérem ellenőrizze!", Application.OpenForms["MainForm"].Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    MessageBox.Show(Application.OpenForms["MainForm"], "Állomány sikeresen mentve következő helyre: " + filename +
                        "\nAz állomány feltöltéséhez használja az ügyfélkaput!", Application.OpenForms["MainForm"].Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Follows the Windows command-line quoting rules for a value that the caller puts in
        /// double quotes. Backslashes are counted rather than copied. They are written out plainly
        /// before an ordinary character, doubled plus one before a quote so the quote becomes
        /// literal, and doubled at the end so the closing quote is not escaped. Example: a\"b
        /// becomes a\\\"b, and C:\dir\ becomes C:\dir\\, which parses back to C:\dir\. A null value
        /// gives an empty string.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                backslashes = 0;
                sb.Append(c);
            }
            sb.Append('\\', backslashes * 2);
            return sb.ToString();
        }

        private void ExportToNewDossier_Click(object sender, EventArgs e)
        {
            // Only these two senders are counted, each under its own counter; a call from any
            // other sender skips the statistics and still exports.
            if (sender == tsmiExportToNewDossier)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ExportToNewDossierFromMenu);
            }
            else if (sender == ctsmiExportToNewDossier)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ExportToNewDossierContextMenu);
            }
            try
            {
                using (SaveFileDialog fileDialog = new SaveFileDialog())
                {
                    fileDialog.Filter = DocumentType.EFILE.FileFilter;
                    fileDialog.FileName = Path.GetFileNameWithoutExtension(mSelectedDocument.Title);
                    if (fileDialog.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                    {
                        return;
                    }
                    // A null result means nothing is saved or opened, and the dialog simply
                    // closes.
                    ES3Dossier newDossier = mSelectedDocument.ExportToNewDossier();
                    if (newDossier != null)
                    {
                        newDossier.Save(fileDialog.FileName);
                        Dalbetec.OperatingSystem.Shell.Open(fileDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog, the export, the save or the shell open is passed
                // to the shared handler with the document title.
                Dalbetec.Shared.ExceptionHandler.HandleException(this, Dalbetec.Shared.ExceptionHandler.OperationType.Other, ex,
                    mSelectedDocument.Title, string.Empty, string.Empty);
            }
        }

        #region Signature settings handling

        /// <summary>
        /// The new type and level are assigned inside the using block. The session is updated only
        /// after the settings object has been disposed.
        /// </summary>
        private void setAndSaveXadesType(XSignAdesType xSignAdesType, XSignSignatureLevel xSignSignatureLevel)
        {
            using (SignatureSettings signatureSettings = new SignatureSettings(true))
            {
                signatureSettings.XSignAdesType = xSignAdesType;
                signatureSettings.XSignSignatureLevel = xSignSignatureLevel;
            }

            XSignSessionEx.ApplySigningSettings(Session);
        }

        /// <summary>
        /// The name passed in is that of the toolbar button owning the clicked menu item. If it
        /// matches none of the five buttons, nothing is signed.
        /// </summary>
        private void CallSignMethodBySender(object sender, EventArgs e, string senderName)
        {
            if (senderName == tsbtnSign.Name)
            {
                Sign_Click(sender, e);
            }
            else if (senderName == tsbtnMobileSign.Name)
            {
                SignMobile_Click(sender, e);
            }
            else if (senderName == tsbtnSignAll.Name)
            {
                SignAll_Click(sender, e);
            }
            else if (senderName == tsbtnCounterSign.Name)
            {
                CounterSign_Click(sender, e);
            }
            else if (senderName == tsbtnCreateAck.Name)
            {
                CreateAck_Click(sender, e);
            }
        }

        /// <summary>
        /// The level handlers share this order: icons first, then saved settings, then the signing
        /// action. That way signing runs with the level just chosen.
        /// </summary>
        private void tsmiBesSign_Click(object sender, EventArgs e)
        {
            setIcons(XSignSignatureLevel.B_B);
            setAndSaveXadesType(XSignAdesType.XS_ADES_BES, XSignSignatureLevel.B_B);
            // The sender must be a ToolStripMenuItem with an owner item; the owner's name selects
            // which signing action runs.
            CallSignMethodBySender(sender, e, (sender as ToolStripMenuItem).OwnerItem.Name);
        }

        private void tsmiTSign_Click(object sender, EventArgs e)
        {
            setIcons(XSignSignatureLevel.B_T);
            setAndSaveXadesType(XSignAdesType.XS_ADES_T, XSignSignatureLevel.B_T);
            CallSignMethodBySender(sender, e, (sender as ToolStripMenuItem).OwnerItem.Name);
        }

        private void tsmiASign_Click(object sender, EventArgs e)
        {
            setIcons(XSignSignatureLevel.B_LTA);
            setAndSaveXadesType(XSignAdesType.XS_ADES_A, XSignSignatureLevel.B_LTA);
            CallSignMethodBySender(sender, e, (sender as ToolStripMenuItem).OwnerItem.Name);
        }

        /// <summary>
        ///  Paramétereket megvizsgálva (aláírási szint) beállítja a gombokhoz tartozó ikonokat
        /// </summary>
        /// <param name="sigLevel">aláírási szint</param>
        private void setIcons(XSignSignatureLevel sigLevel)
        {
            // Each of the three levels selects one image set for all five buttons; any other level
            // leaves the current images unchanged.
            switch (sigLevel)
            {
                case XSignSignatureLevel.B_B:
                    //gombok ábráinak beállítása
                    tsbtnSign.Image = Properties.Resources.pecset_F;
                    tsbtnMobileSign.Image = Properties.Resources.Phone_F;
                    tsbtnSignAll.Image = Properties.Resources.Multi_f;
                    tsbtnCounterSign.Image = Properties.Resources.Ellenjegyzes_F;
                    tsbtnCreateAck.Image = Properties.Resources.Folder_F;
                    break;
                case XSignSignatureLevel.B_T:
                    //gombok ábráinak beállítása
                    tsbtnSign.Image = Properties.Resources.pecset_K;
                    tsbtnMobileSign.Image = Properties.Resources.Phone_K;
                    tsbtnSignAll.Image = Properties.Resources.Multi_k;
                    tsbtnCounterSign.Image = Properties.Resources.Ellenjegyzes_k;
                    tsbtnCreateAck.Image = Properties.Resources.Folder_k;
                    break;
                case XSignSignatureLevel.B_LTA:
                    //gombok ábráinak beállítása
                    tsbtnSign.Image = Properties.Resources.pecset;
                    tsbtnMobileSign.Image = Properties.Resources.Phone;
                    tsbtnSignAll.Image = Properties.Resources.Multi;
                    tsbtnCounterSign.Image = Properties.Resources.Ellenjegyzes;
                    tsbtnCreateAck.Image = Properties.Resources.Folder1;
                    break;
                default:
                    break;
            }

        }
    #endregion Signature settings handling


    }
}
