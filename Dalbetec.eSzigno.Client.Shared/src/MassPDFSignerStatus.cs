/*
 * Opens each given PDF in the XSign session, lists them, and signs them on a worker while showing
 * progress, a status icon per document, session messages and errors. The constructor loads every
 * document first, then starts the worker with a signing delegate: a caller-supplied method, the
 * mobile method or the PKCS#11 method. DoWork branches on mIsMobileSignature. The PKCS#11 path
 * calls the delegate once per document with a one-element list. The mobile path calls it once with
 * the whole list and splits signing into a phase that collects hashes and a phase that applies the
 * signed hashes. Cancellation is a shared volatile flag set from the UI; StatusHandler turns it
 * into an ActionCancelledException, and OnCompleted closes the dialog with Cancel when the flag is
 * set.
 */
using Dalbetec.Common;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Sdk.Commons;
using Dalbetec.Windows;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.PDF;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dalbetec.Localization;
using Dalbetec.Shared;

namespace Dalbetec.eSzigno.Client.Shared
{
    public partial class MassPDFSignerStatus : Form, IWorkingWindow<Func<List<PdfDocument>, bool>>
    {
        LocalizedString mLoc = LocalizedString.Instance;
        /// <summary>
        /// Row currently highlighted by a click in either list, so the next click can reset its
        /// background to white.
        /// </summary>
        ListViewItem mLastSelected;
        AsyncWorker<Func<List<PdfDocument>, bool>, ProgressChangedEventArgs, bool> mWorker;
        /// <summary>
        /// Written on the UI thread by CancelWork and read by the worker and by StatusHandler,
        /// hence volatile.
        /// </summary>
        volatile bool mCancelled;
        /// <summary>
        /// A document's position in this list is also its row index in lvPdfs and the Tag of its
        /// PDF and error rows.
        /// </summary>
        List<PdfDocument> mPDFDocumentList;
        Form mMainWindow;
        bool mIsMobileSignature;
        string mDstPath;
        /// <summary>
        /// Count of signed documents. DoWork sets it to the total, and PrintError and the bad-PIN
        /// branch lower it.
        /// </summary>
        int mPDFSigned;
        XSignSession mXSignSession;

        /// <summary>
        /// Builds only the controls, with no session, documents or worker.
        /// </summary>
        public MassPDFSignerStatus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for PDF signing.
        /// </summary>
        /// <param name="control">Parent form.</param>
        /// <param name="session">Open XSign Session.</param>
        /// <param name="SignedPdfList">List of PDF files to sign.</param>
        /// <param name="destinationPath">Destination path for signed PDF documents.</param>
        /// <param name="isMobileSignature">In case of mobile signing true, else false.</param>
        /// <param name="customSignMethod">Custom signing method. When null, the built-in signing method is used.</param>
        public MassPDFSignerStatus(Form control, XSignSession session, List<string> SignedPdfList, string destinationPath, bool isMobileSignature, Func<List<PdfDocument>, bool> customSignMethod = null)
        {
            InitializeComponent();

            mIsMobileSignature = isMobileSignature;

            lbClickError.Text = mLoc.ResourceManager.GetString("click_to_see_error");
            Text = mLoc.signing_all_pdfs;

            lvErrors.Clear();
            lvErrors.Click += new EventHandler(this.lvErrors_Click);

            lvPdfs.Clear();
            lvPdfs.Click += new EventHandler(this.lvPdfs_Click); ;

            // The keys "error", "valid" and "waiting" are the ImageKey values later set by
            // InvokedSetItem.
            ImageList imgList = new ImageList();

            imgList.Images.Add("error", Properties.Resources.delete_1);
            imgList.Images.Add("valid", Properties.Resources.apply_1);
            imgList.Images.Add("waiting", Properties.Resources.wait_1);

            ColumnHeader header1 = new ColumnHeader();
            header1.Text = mLoc.ResourceManager.GetString("pdf_files");
            // Each list has a single column as wide as the list itself.
            header1.Width = lvPdfs.Width;
            lvPdfs.Columns.Add(header1);
            lvPdfs.LargeImageList = imgList;
            lvPdfs.SmallImageList = imgList;

            ColumnHeader header2 = new ColumnHeader();
            header2.Text = mLoc.ResourceManager.GetString("signing_all_pdfs_error");
            header2.Width = lvErrors.Width;
            lvErrors.Columns.Add(header2);


            mDstPath = destinationPath;
            mXSignSession = session;
            // Session status messages go to StatusHandler; Dispose removes this subscription.
            mXSignSession.StatusMessage += new XSignEventHandler(StatusHandler);

            // Set the main window so that the progress bar
            // appears modal. (Now unmanaged components can have parent windows.)
            mXSignSession.SetMainWindow(Handle);
            mMainWindow = control;

            // Id becomes each row's Tag. It equals the document's index in mPDFDocumentList,
            // because a row is added only after its file opened successfully.
            int Id = 0;
            mPDFDocumentList = new List<PdfDocument>(SignedPdfList.Count);
            foreach (string iFile in SignedPdfList)
            {
                string pdfName = null;
                try
                {
                    PdfDocument pdfDocument = mXSignSession.OpenPdfDocument(iFile);
                    pdfDocument.SetPdfSigningData(PdfSigningDataBuilder.Build());
                    pdfName = pdfDocument.Title;
                    mPDFDocumentList.Add(pdfDocument);
                }
                catch (Exception exc)
                {
                    // A file that cannot be opened is reported, and then the
                    // ActionCancelledException leaves the constructor, so the dialog is never
                    // shown and no worker starts.
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Open, exc, iFile, mLoc.signing_all_pdfs, "");
                    throw new ActionCancelledException();
                }

                ListViewItem item = new ListViewItem(pdfName);
                item.Tag = Id;
                lvPdfs.Items.Add(item);
                Id++;
            }

            pbProgress.Style = ProgressBarStyle.Blocks;
            pbProgress.Value = 0;

            // OK stays disabled until OnCompleted runs after a run that was not cancelled; Cancel
            // is usable while the work runs.
            button1.Enabled = false;
            button2.Enabled = true;

            mCancelled = false;

            // The worker is created only after mPDFDocumentList is filled, because DoWork reads
            // it.
            Worker = new AsyncWorker<Func<List<PdfDocument>, bool>, ProgressChangedEventArgs, bool>(DoWork);
            Worker.CompletedEvent += this.OnCompleted;

            // The delegate passed to WorkAsynch becomes DoWork's userMethod. A custom method still
            // runs inside the mobile or PKCS#11 loop chosen by isMobileSignature.
            if (customSignMethod != null)
            {
                Worker.WorkAsynch(customSignMethod);
            }
            else if (isMobileSignature)
            {
                Worker.WorkAsynch(BasicSignMobileMethod);
            }
            else
            {
                Worker.WorkAsynch(BasicSignPKCS11Method);
            }

        }

        public AsyncWorker<Func<List<PdfDocument>, bool>, ProgressChangedEventArgs, bool> Worker
        {
            get { return mWorker; }
            set { mWorker = value; }
        }

        public bool ActionCancelled {
            get { return mCancelled; }
            set { mCancelled = value; }
        }

        /// <summary>
        /// A cancelled run closes the modal dialog with Cancel. Otherwise OK is enabled and Cancel
        /// disabled, so the results stay on screen until the user confirms.
        /// </summary>
        public void OnCompleted(AsyncWorker<
            Func<List<PdfDocument>, bool>, ProgressChangedEventArgs, bool> sender,
            AsyncWorkResult<bool> completedEventArgs)
        {
            if (ActionCancelled)
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                button1.Enabled = true;
                button2.Enabled = false;
            }
        }

        /// <summary>
        /// Delegate shape shared by the list and label updates that are marshalled with Invoke.
        /// </summary>
        public delegate void SetItem(int index, string set);

        /// <summary>
        /// The error row is tagged with the document index, which the click handlers use to pair it
        /// with its PDF row.
        /// </summary>
        void InvokedAddError(int index, string message)
        {
            ListViewItem item = new ListViewItem(message);
            item.Tag = index;
            lvErrors.Items.Add(item);
        }

        void InvokedSetItem(int index, string set)
        {
            lvPdfs.Items[index].ImageKey = set;
        }

        /// <summary>
        /// Shows "[index/total] current_doc: name" with only the file-name part. A name longer than
        /// 40 characters is cut to its first 40 plus "...", so a 50-character name at index 2 of 5
        /// shows "[2/5]" and 43 characters.
        /// </summary>
        void InvokedSetLabel(int index, string set)
        {
            string rep = System.IO.Path.GetFileName(set);

            if (rep.Length > 40)
            {
                rep = rep.Substring(0, 40) + "...";
            }
            lbSignStatus.Text = string.Format("[{0}/{1}] {2}: {3}", index, mPDFDocumentList.Count, mLoc.ResourceManager.GetString("current_doc"), rep);
        }

        /// <summary>
        /// Shows the localized text for resLabel followed by the signed count and the total, for
        /// example 3 signed of 5.
        /// </summary>
        void InvokedSetLabelDone(int index, string resLabel)
        {
            string res = mLoc.ResourceManager.GetString(resLabel);

            lbSignStatus.Text = string.Format("{0} ({1}: {2}, {3}: {4})", res, mLoc.ResourceManager.GetString("count_of_signed"), index, mLoc.ResourceManager.GetString("count_of_all"), mPDFDocumentList.Count);
        }

        public delegate void SetBar(int index);

        void InvokedProgressBar(int value)
        {
            pbProgress.Value = value;
        }

        /// <summary>
        /// Runs on the worker. It shows the 1-based position in the label and writes the title
        /// between separator lines in the status box, all through Invoke.
        /// </summary>
        void PrintPdfTitle(int pdfIndex, PdfDocument pdfDocument)
        {
            lbSignStatus.Invoke(new SetItem(InvokedSetLabel), pdfIndex + 1, pdfDocument.Title);
            tbStatus.Invoke(new StatusMessageHandler(AddMessageToTextBox), "===================================");
            tbStatus.Invoke(new StatusMessageHandler(AddMessageToTextBox), pdfDocument.Title);
            tbStatus.Invoke(new StatusMessageHandler(AddMessageToTextBox), "===================================");
        }

        /// <summary>
        /// Records one document's failure: it adds an error row, sets the red icon and lowers
        /// mPDFSigned by one.
        /// </summary>
        void PrintError(int pdfIndex, Exception exc)
        {
            lvErrors.Invoke(new SetItem(InvokedAddError), pdfIndex, exc.Message);
            lvPdfs.Invoke(new SetItem(InvokedSetItem), pdfIndex, "error");
            mPDFSigned--;
        }

        /// <summary>
        /// Signs and saves only the first document in the list. SignNextPKCS11 calls it with a
        /// one-element list for each document.
        /// </summary>
        bool BasicSignPKCS11Method(List<PdfDocument> pdfDocumentList)
        {
            string title = pdfDocumentList[0].Title;
            pdfDocumentList[0].Sign();

            pdfDocumentList[0].Save(GetOutputPath(title));
            return true;
        }

        string GetOutputPath(string title)
        {
            // Joins the destination folder with the file-name part of the title: "C:\in\a.pdf"
            // with mDstPath "D:\out" gives "D:\out\a.pdf".
            return System.IO.Path.Combine(mDstPath, System.IO.Path.GetFileName(title));
        }

        /// <summary>
        /// Mobile signing in two phases through ESignProtocol.CreateMobileSignature. The first
        /// callback signs every document to get its unsigned hash. The second receives the signed
        /// hashes, applies them in the same order and saves each document.
        /// </summary>
        bool BasicSignMobileMethod(List<PdfDocument> pdfDocumentList)
        {
            List<string> pdfTitleList = new List<string>();
            List<PdfSignature> sigList = new List<PdfSignature>();
            List<string> unsignedHashBase64List = new List<string>();

            foreach (var pdfDocument in pdfDocumentList)
            {
                // The re-encoded title of each document.
                pdfTitleList.Add(Encoding.Default.GetString(Encoding.UTF8.GetBytes(pdfDocument.Title)));
            }

            try
            {
                ESignProtocol.CreateMobileSignature(Application.OpenForms["MainForm"], mXSignSession,
                    pdfTitleList,
                    () =>
                    {
                        // The finally block calls ApplySigningSettings even when a document
                        // throws, after the SignatureType changes made inside the loop.
                        try
                        {
                            int i = 0;
                            foreach (var pdfDocument in pdfDocumentList)
                            {
                                PrintPdfTitle(i, pdfDocument);
                                mXSignSession.SetSignatureType(new SignatureType(1, default(TypeOfAdES)));
                                pdfDocument.SetPdfSigningData(PdfSigningDataBuilder.Build());
                                PdfSignature sig = pdfDocument.Sign();
                                // sigList and unsignedHashBase64List grow in document order, so
                                // entry i of each belongs to document i.
                                sigList.Add(sig);
                                unsignedHashBase64List.Add(sig.GetUnsignedHashBase64());
                                // The waiting icon marks a document whose hash has been collected
                                // but not yet signed.
                                lvPdfs.Invoke(new SetItem(InvokedSetItem), i, "waiting");

                                i++;
                            }
                        }
                        finally
                        {
                            XSignSessionEx.ApplySigningSettings(mXSignSession);
                        }

                        return unsignedHashBase64List;
                    },
                   (List<string> hashList) =>
                   {
                       // Hashes are paired with documents by position, so a count mismatch is
                       // rejected before any signature is set.
                       if (sigList.Count() == hashList.Count())
                       {
                           int i = 0;
                           foreach (var pdfDocument in pdfDocumentList)
                           {
                               PrintPdfTitle(i, pdfDocument);

                               // If setting the signed hash fails, only this document is marked as
                               // an error and left unsaved; the loop goes on with the next one.
                               bool fail = false;
                               try
                               {
                                   sigList[i].SetSignedHashBase64(hashList[i]);
                               }
                               catch (Exception exc)
                               {
                                   fail = true;
                                   PrintError(i, exc);
                               }
                               finally
                               {
                                   if (!fail)
                                   {
                                       lvPdfs.Invoke(new SetItem(InvokedSetItem), i, "valid");

                                       // Progress counts applied signatures: the second of 4
                                       // documents gives 2*100/4 = 50.
                                       pbProgress.Invoke(new SetBar(InvokedProgressBar), (i + 1) * 100 / mPDFDocumentList.Count);

                                       pdfDocument.Save(GetOutputPath(pdfDocument.Title));
                                   }
                               }
                               i++;
                           }
                       }
                       else
                       {
                           throw new Exception(mLoc.ResourceManager.GetString("hash_list_mismatch"));
                       }
                   }
                );

                return true;
            }
            catch (ActionCancelledException)
            {
                // Cancellation goes up unchanged to DoWorkMobile, which sets ActionCancelled.
                throw;
            }
        }

        /// <summary>
        /// Prints the title, then passes this single document to the signing delegate in a new
        /// one-element list.
        /// </summary>
        void SignNextPKCS11(int pdfIndex, Func<List<PdfDocument>, bool> userMethod, PdfDocument pdfDocument)
        {
            PrintPdfTitle(pdfIndex, pdfDocument);
            var pdfDocumentList = new List<PdfDocument>{ pdfDocument };

            userMethod(pdfDocumentList);
        }

        void SignAllMobile(Func<List<PdfDocument>, bool> userMethod,
            List<PdfDocument> pdfDocumentList)
        {
            // The mobile path hands all documents to the delegate in one call.
            userMethod(pdfDocumentList);
        }

        /// <summary>
        /// Signs documents one at a time and updates the icon and progress after each. A failure
        /// marks that document and the loop moves on, except that cancellation and a bad PIN stop
        /// the loop.
        /// </summary>
        void DoWorkPKCS11(Func<List<PdfDocument>, bool> userMethod,
            IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            int pdfIndex = 0;

            foreach (var pdfDocument in mPDFDocumentList)
            {
                lvPdfs.Invoke(new SetItem(InvokedSetItem), pdfIndex, "waiting");
                try
                {
                    SignNextPKCS11(pdfIndex, userMethod, pdfDocument);
                    lvPdfs.Invoke(new SetItem(InvokedSetItem), pdfIndex, "valid");
                }
                catch (ActionCancelledException)
                {
                    ActionCancelled = true;
                    return;
                }
                catch (Exception exc)
                {
                    PrintError(pdfIndex, exc);
                    if (exc is BadPinCodeException)
                    {
                        // The documents after this one are never tried, so they also leave the
                        // signed count: with 5 documents and a bad PIN at index 1, PrintError
                        // leaves 4 and this line subtracts 3, leaving 1.
                        mPDFSigned -= mPDFDocumentList.Count - pdfIndex - 1;
                        return;
                    }
                }
                // The bar also advances for failed documents. With integer division and 3
                // documents it shows 33, 66, then 100.
                pbProgress.Invoke(new SetBar(InvokedProgressBar), (pdfIndex + 1) * 100 / mPDFDocumentList.Count);
                pdfIndex++;
            }
        }

        void DoWorkMobile(Func<List<PdfDocument>, bool> userMethod,
            IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            int pdfIndex = 0;
            try
            {
                SignAllMobile(userMethod, mPDFDocumentList);
            }
            catch (ActionCancelledException)
            {
                // Cancellation only sets the flag; OnCompleted then closes the dialog.
                ActionCancelled = true;
            }
            catch (Exception exc)
            {
                // An exception that escapes the single mobile call is recorded against every
                // document, each through PrintError with the same message.
                for (; pdfIndex < mPDFDocumentList.Count(); ++pdfIndex)
                {
                    PrintError(pdfIndex, exc);
                }
            }
        }

        /// <summary>
        /// Worker entry point. It sets mPDFSigned to the total, runs the chosen path, then shows
        /// the all_done summary with the remaining count. It returns true even when documents
        /// failed.
        /// </summary>
        public bool DoWork(Func<List<PdfDocument>, bool> userMethod, IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            mPDFSigned = mPDFDocumentList.Count;

            if (mIsMobileSignature)
            {
                DoWorkMobile(userMethod, asyncOperation);
            }
            else
            {
                DoWorkPKCS11(userMethod, asyncOperation);
            }

            lbSignStatus.Invoke(new SetItem(InvokedSetLabelDone), mPDFSigned, "all_done");

            return true;
        }

        void AddMessageToTextBox(string message)
        {
            tbStatus.AppendText(string.Format("{0}{1}", message, Environment.NewLine));
        }

        /// <summary>
        /// When the user has cancelled, it throws ActionCancelledException; the DoWork paths treat
        /// that as cancellation when it reaches them. Messages are appended only when they arrive
        /// off the UI thread.
        /// </summary>
        public void StatusHandler(string message)
        {
            if (ActionCancelled)
            {
                throw new ActionCancelledException();
            }

            if (tbStatus.InvokeRequired)
            {
                tbStatus.Invoke(new StatusMessageHandler(AddMessageToTextBox), message);
            }
        }

        public void CancelWork()
        {
            // Disabled at once so cancellation cannot be requested twice.
            button2.Enabled = false;

            // While the worker runs, this only raises the flag and leaves closing to OnCompleted;
            // otherwise the dialog closes at once with Cancel.
            if (Worker.Busy)
            {
                ActionCancelled = true;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Highlights the PDF row whose Tag matches the clicked error row and clears the previous
        /// highlight. Tags are compared as strings.
        /// </summary>
        private void lvErrors_Click(object sender, EventArgs e)
        {
            if (mLastSelected != null)
            {
                mLastSelected.BackColor = System.Drawing.Color.White;
            }

            ListViewItem selectedItem = lvErrors.SelectedItems[0];

            foreach (ListViewItem matchingItem in lvPdfs.Items)
            {
                if (matchingItem.Tag.ToString() == selectedItem.Tag.ToString())
                {
                    mLastSelected = matchingItem;
                    matchingItem.BackColor = System.Drawing.Color.LightBlue;
                }
            }
        }

        /// <summary>
        /// Mirror of lvErrors_Click. If a document has several error rows, all are highlighted, but
        /// only the last match is kept in mLastSelected for the next reset.
        /// </summary>
        private void lvPdfs_Click(object sender, EventArgs e)
        {
            if (mLastSelected != null)
            {
                mLastSelected.BackColor = System.Drawing.Color.White;
            }

            ListViewItem selectedItem = lvPdfs.SelectedItems[0];

            foreach (ListViewItem matchingItem in lvErrors.Items)
            {
                if (matchingItem.Tag.ToString() == selectedItem.Tag.ToString())
                {
                    mLastSelected = matchingItem;
                    matchingItem.BackColor = System.Drawing.Color.LightBlue;
                }
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            CancelWork();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Reachable only after a run that was not cancelled, since OK is enabled only then.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
