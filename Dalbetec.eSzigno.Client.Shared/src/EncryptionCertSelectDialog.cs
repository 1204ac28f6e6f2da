/*
 * Lets the user pick the certificates of encryption recipients. The constructor fills the grid
 * with unexpired certificates, filtered by the decryptor key usage, from the current user's
 * personal store and address book, and puts each certificate in its row's Tag. Typing at least 5
 * characters starts a search on mAsyncSearch unless the client works offline. The completed
 * handler rebuilds the combo suggestions and certDNCollection. Picking a suggestion downloads each
 * certificate for its DNs into the address book and the grid. Ticking rows fills mRecList, which
 * RecipientList exposes. The trash image deletes a certificate from the address book, the grid and
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.EncCertSearch;
using Dalbetec.eSzigno.Client.Shared.Properties;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using X509Store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store;
using Dalbetec.Windows.Forms;
using Dalbetec.Common;
using System.ComponentModel;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Enkripciós tanusítvány keresés.
    /// </summary>
    public class EncryptionCertSelectDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Search result DNs keyed by "name &lt;e-mail&gt;".
        /// </summary>
        private Dictionary<string, List<string>> certDNCollection;

        private LocalizedString mLoc;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.DataGridView dataGridView1;

        /// <summary>
        /// Runs DoSearch with the text given to WorkAsynch and reports the EncCertSearchResponse
        /// through CompletedEvent to AsynchSearch_CompletedEvent.
        /// </summary>
        private AsyncWorker<string, ProgressChangedArgsEx, EncCertSearchResponse> mAsyncSearch;
        /// <summary>
        /// Certificates of the ticked rows. The click handler checks Contains before adding, so a
        /// certificate is listed once.
        /// </summary>
        private List<X509Certificate2> mRecList;
        private System.Windows.Forms.ComboBox cbCertSearchInput;
        private System.Windows.Forms.Label label2;
        private const int MOUSEEVENTF_RIGHTDOWN = 0x08;
        /// <summary>
        /// The right-button release flag that RightClick passes to mouse_event.
        /// </summary>
        private const int MOUSEEVENTF_RIGHTUP = 0x10;

        [DllImport("user32.dll")]
        private static extern void mouse_event(int dwFlags, int dx, int dy, int dwData, int dwExtraInfo);

        /// <summary>
        /// Column order checkBox, certInfo, View, trash matches the value order given to Rows.Add.
        /// </summary>
        private DataGridViewCheckBoxColumn checkBox;
        private DataGridViewTextBoxColumn certInfo;
        private DataGridViewImageColumn View;
        private DataGridViewImageColumn trash;

        /// <summary>
        /// A kiválasztott címzettek tanúsítványai.
        /// </summary>
        public List<X509Certificate2> RecipientList
        {
            // Returns the dialog's own list object, so the caller sees the ticked certificates as
            // they stand when the dialog closes.
            get { return mRecList; }
        }

        /// <summary>
        /// A search dialog constructor.
        /// </summary>
        private bool mEscapePressed;

        /// <summary>
        /// InitializeComponent must run first, because every later step uses the controls it
        /// creates.
        /// </summary>
        public EncryptionCertSelectDialog()
        {
            InitializeComponent();

            Icon = Dalbetec.eSzigno.Client.Shared.Properties.Resources.eszigno3;
            mLoc = LocalizedString.Instance;
            mRecList = new List<X509Certificate2>();
            mAsyncSearch =  new AsyncWorker<String, ProgressChangedArgsEx, EncCertSearchResponse>(DoSearch);
            // The handler is attached here, once, so every later WorkAsynch call reports to it.
            mAsyncSearch.CompletedEvent += new AsyncWorker<string, ProgressChangedArgsEx, EncCertSearchResponse>.CompletedHandler(AsynchSearch_CompletedEvent);

            // Escape closing the drop-down cancels the pick.
            cbCertSearchInput.KeyDown += (s, e) => mEscapePressed = e.KeyCode == Keys.Escape;
            // Opening the list clears the flag, so an Escape pressed earlier does not cancel the
            // next pick.
            cbCertSearchInput.DropDown += (s, e) => mEscapePressed = false;
            // The height fits the two-line cell text of name plus validity.
            dataGridView1.RowTemplate.Height = 45;

            certDNCollection = new Dictionary<string, List<string>>();
           
            // OpenExistingOnly: the stores are not created if they are missing.
            using (IX509Store personalCerts = X509Store.Open(StoreName.My, StoreLocation.CurrentUser,
                                                             OpenFlags.OpenExistingOnly, PasswordProvider.Instance))
            using (IX509Store addressBook = X509Store.Open(StoreName.AddressBook, StoreLocation.CurrentUser,
                                                           OpenFlags.OpenExistingOnly, PasswordProvider.Instance))
            {
                X509Certificate2Collection certs =
                    X509StoreEx.FindAll(personalCerts, X509StoreEx.X509KeyUsageType.X509KeyUsageDecryptor, false);
                
                X509Certificate2Collection found = X509StoreEx.FindAll(addressBook, X509StoreEx.X509KeyUsageType.X509KeyUsageDecryptor, false);
                // Personal certificates come first and address book ones follow. Each one gets its
                // own row if it passes the expiry check.
                certs.AddRange(found);

                ((DataGridViewImageColumn)dataGridView1.Columns["trash"]).DefaultCellStyle.NullValue = null;

                foreach (X509Certificate2 cert in certs)
                {
                    // Expired certificates are never listed.
                    if (cert.NotAfter > DateTime.Now)
                    {
                        // Certificates from the personal store get no trash image, so they cannot
                        // be removed from this dialog.
                        if (personalCerts.Find(cert.IssuerName.RawData, cert.GetSerialNumber()) != null)
                        {
                            // Only three values are given, so the trash cell stays null. The click
                            // handler needs that null to refuse deletion for these rows.
                            dataGridView1.Rows.Add(false, (cert.GetNameInfo(X509NameType.SimpleName, false) + "\n" + this.mLoc.ResourceManager.GetString("validity") + ": " + cert.GetExpirationDateString()), Resources.view);
                        }
                        else
                        {
                            dataGridView1.Rows.Add(false, (cert.GetNameInfo(X509NameType.SimpleName, false) + "\n" + this.mLoc.ResourceManager.GetString("validity") + ": " + cert.GetExpirationDateString()), Resources.view, Resources.trash);
                        }

                        // Every row's Tag holds its X509Certificate2; the click, double-click and
                        // duplicate checks cast it back.
                        dataGridView1.Rows[(dataGridView1.Rows.Count - 1)].Tag = cert;
                    }
                }
            }

            // Sorts by the name text. The Tags move with their rows, so the row index no longer
            // matches the insertion order.
            dataGridView1.Sort(certInfo, System.ComponentModel.ListSortDirection.Ascending);

            if (dataGridView1.Rows.Count > 0)
            {
                // Column 1 is certInfo. The focus goes to the first row after sorting, not to the
                // first certificate loaded.
                dataGridView1.CurrentCell = dataGridView1.Rows[0].Cells[1];
            }
        }

        /// <summary>
        /// Leaves the typed text as the only item, at index 0, and restores the caret that clearing
        /// the items moves. That is why DropDownClosed ignores index 0.
        /// </summary>
        private void ClearSearchBox()
        {
            string currentText = cbCertSearchInput.Text;
            int selectionStart = cbCertSearchInput.SelectionStart;

            cbCertSearchInput.Items.Clear();
            cbCertSearchInput.Items.Add(currentText);
            cbCertSearchInput.Select(selectionStart, 0);
        }

        /// <summary>
        /// Called by mAsyncSearch with the typed text. The returned response reaches
        /// AsynchSearch_CompletedEvent as completedEventArgs.Result.
        /// </summary>
        private EncCertSearchResponse DoSearch(String nameOrEmail, IAsyncOperation<ProgressChangedArgsEx> asyncOperation)
        {
            EncCertDataSearch search = new EncCertDataSearch(nameOrEmail);

            return search.Search();
        }

        private string CreateSearchKey(Result row)
        {
            return row.CommonName + " <" + row.Email + ">";
        }

        /// <summary>
        /// Rebuilds the suggestion list and certDNCollection from scratch for each completed
        /// search.
        /// </summary>
        private void AsynchSearch_CompletedEvent(AsyncWorker<string, ProgressChangedArgsEx, EncCertSearchResponse> sender, AsyncWorkResult<EncCertSearchResponse> completedEventArgs)
        {
            // The caret is read before ClearSearchBox, which moves it, so it can be reapplied at
            // the end.
            int selectionstart = cbCertSearchInput.SelectionStart;
            EncCertSearchResponse results = completedEventArgs.Result;

            ClearSearchBox();
            certDNCollection.Clear();
            // Closed while the items are rebuilt. It reopens below only when a response arrived.
            cbCertSearchInput.DroppedDown = false;

            // A wait cursor shows while the suggestion list is rebuilt.
            Cursor = Cursors.WaitCursor;
            if (results != null)
            {
                // A size or time limit error leaves the list empty and the drop-down closed.
                if (results.Error == "sizelimit_exceeded" || results.Error == "timelimit_exceeded")
                {
                    // Resets the cursor here because the early return skips the reset at the end.
                    Cursor = Cursors.Default;
                    return;
                }
                foreach (Result row in results.Results)
                {
                    string newkey = CreateSearchKey(row);

                    // Results sharing a key appear once in the list but all their DNs are kept.
                    if (!cbCertSearchInput.Items.Contains(newkey))
                    {
                        cbCertSearchInput.Items.Add(newkey);
                    }

                    if (certDNCollection.ContainsKey(newkey))
                    {
                        certDNCollection[newkey].Add(row.DN);
                    }
                    else
                    {
                        certDNCollection.Add(newkey, new List<string> { row.DN});
                    }
                }

                // Opens even when Results is empty. In that case the list shows only the typed
                // text at index 0.
                cbCertSearchInput.DroppedDown = true;
            }
            else
            {
                cbCertSearchInput.DroppedDown = false;
            }

            // Reapplies the caret so typing continues where it was.
            cbCertSearchInput.Select(selectionstart, 0);
            Cursor = Cursors.Default;
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes the modal dialog. btnCancel gets the same effect through
            // its DialogResult property.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// TextUpdate fires for edits made by the user, not for Text changes made in code.
        /// </summary>
        private void cbCertSearchInput_TextUpdate(object sender, EventArgs e)
        {
            // Only reacts to user typing while focused, not to changes made in code.
            if (!cbCertSearchInput.Focused)
                return;
            // Fewer than 5 characters starts no search and drops old suggestions.
            if (cbCertSearchInput.Text.Length < 5)
            {
                ClearSearchBox();
                return;
            }
            
            if (!Helper.OfflineWorking)
            {
                // Each edit that leaves 5 or more characters starts a new search. Typing "abcdef"
                // searches once for "abcde" and once for "abcdef".
                mAsyncSearch.WorkAsynch(cbCertSearchInput.Text);
            }
        }

        private void cbCertSearchInput_DropDownClosed(object sender, EventArgs e)
        {
            // Index 0 is the user's own text and -1 is no choice; Escape cancels the pick.
            if (cbCertSearchInput.SelectedIndex == 0 || cbCertSearchInput.SelectedIndex == -1 || mEscapePressed)
                return;
            
            // Opened for writing so that downloaded certificates can be saved to the address book.
            using (IX509Store store = X509Store.Open(StoreName.AddressBook, StoreLocation.CurrentUser, OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly, PasswordProvider.Instance))
            {
                // The selected string was built by CreateSearchKey, so it matches the
                // certDNCollection key exactly.
                string storeKey = cbCertSearchInput.SelectedItem.ToString();
                if (certDNCollection.ContainsKey(storeKey))
                {
                    foreach (string dn in certDNCollection[storeKey])
                    {
                        // A second lookup, keyed by one DN, fetches the certificate itself.
                        EncCertDataSearch search = new EncCertDataSearch(dn);
                        EncCertResponse certResponse = search.GetCert();
                        if (certResponse == null)
                        {
                            MessageBox.Show(this, mLoc.enc_cert_search_error, mLoc.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Stops at the first failed download. Certificates already added from
                            // earlier DNs stay in the grid and the store.
                            return;
                        }
                        // Parses the PEM text returned by the server. Its Certificate is used for
                        // the duplicate check, the store and the row.
                        PemCert cert = new PemCert(certResponse.Cert);
                       
                        // check id cert is already added to the grid
                        bool add = true;
                        // Walks every row, including the personal-store ones, because they carry a
                        // Tag too.
                        foreach (DataGridViewRow existingCertRow in this.dataGridView1.Rows)
                        {
                            // Compares SHA-1 thumbprints, so a certificate already in the grid is
                            // not added again.
                            if (((X509Certificate2)existingCertRow.Tag).GetCertHashString() == cert.Certificate.GetCertHashString())
                            {
                                add = false;
                                break;
                            }
                        }

                        if (add)
                        {
                            // Saved to the address book so it is listed again next time, with a
                            // trash image.
                            store.Add(cert.Certificate);
                            dataGridView1.Rows.Add(false, (cert.Certificate.GetNameInfo(X509NameType.SimpleName, false) + "\n" + this.mLoc.ResourceManager.GetString("validity") + ": " + cert.Certificate.GetExpirationDateString()), Resources.view, Resources.trash);
                            // Rows.Add appends at the end, so the last row is the new one. This
                            // holds only until the sort below.
                            dataGridView1.Rows[(dataGridView1.Rows.Count - 1)].Tag = cert.Certificate;
                        }
                    }
                }
            }

            // Re-sorts so the new rows take their alphabetical place. The focus then moves to the
            // grid, away from the combo.
            dataGridView1.Sort(certInfo, System.ComponentModel.ListSortDirection.Ascending);
            dataGridView1.Focus();
        }

        private void dataGridView1_SelectionChanged(object sender, System.EventArgs e)
        {
            // Keeps rows unhighlighted so only the checkbox colour marks chosen recipients.
            dataGridView1.ClearSelection();
        }

        /// <summary>
        /// Wired to CellMouseUp, so it runs on every mouse release over a cell.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A negative RowIndex means the header row, which has no Tag.
            if (e.RowIndex < 0)
            {
                return;
            }

            // In a trash cell, null means a personal-store row that has no delete image.
            object value = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            
            // ha addressbookbol való és a kuka megnyomása
            if (e.ColumnIndex == dataGridView1.Columns["trash"].Index && value != null)
            {
                // Removes from the address book even though the row could have been loaded from
                // either store. Only rows with a trash image get this far.
                using (IX509Store store = X509Store.Open(StoreName.AddressBook, StoreLocation.CurrentUser,
                                        OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly, PasswordProvider.Instance))
                {
                     X509Certificate2 cert =
                    (X509Certificate2) dataGridView1.Rows[e.RowIndex].Tag;
                     store.Remove(cert);
                     // The row is removed by index after the store update. The grid then shifts
                     // the later rows up.
                     dataGridView1.Rows.RemoveAt(e.RowIndex);
                     // X509Certificate equality matches issuer and serial number, so the recipient
                     // entry is removed even though it is a different object.
                     mRecList.Remove(cert);
                }
            }
            else if (e.ColumnIndex == dataGridView1.Columns["checkBox"].Index)
            {
                // Cells[0] is the checkBox column, the first column added in InitializeComponent.
                DataGridViewCheckBoxCell checkbox = dataGridView1.Rows[e.RowIndex].Cells[0] as DataGridViewCheckBoxCell;
                if (checkbox.Value == null)
                {
                    return;
                }

                // On mouse-up the toggle is still in edit mode. The editing value holds the new
                // state; Value still holds the old one.
                if (Convert.ToBoolean(checkbox.EditingCellFormattedValue))
                {
                    // LightBlue is the only visible mark of a chosen row, because SelectionChanged
                    // clears the selection.
                    dataGridView1.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightBlue;
                    if (!mRecList.Contains((X509Certificate2)dataGridView1.Rows[e.RowIndex].Tag))
                    {
                        mRecList.Add((X509Certificate2)dataGridView1.Rows[e.RowIndex].Tag);
                    }
                }
                else
                {
                    dataGridView1.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.White;
                    // Removing a certificate that is not in the list just returns false.
                    mRecList.Remove((X509Certificate2)dataGridView1.Rows[e.RowIndex].Tag);
                }
            }
            else if (e.ColumnIndex == dataGridView1.Columns["view"].Index)
            {
                // Shows the Tag certificate with this dialog as the owner.
                Dalbetec.Windows.Forms.X509.X509UI.DisplayCertificate(this, (X509Certificate2)dataGridView1.Rows[e.RowIndex].Tag);
            }
        }

        /// <summary>
        /// Sends only a right-button release at the current cursor position.
        /// </summary>
        public static void RightClick()
        {
            mouse_event(MOUSEEVENTF_RIGHTUP, Control.MousePosition.X, Control.MousePosition.Y, 0, 0);

        }

        private void dataGridView1_CellContentDoubleClick(System.Object sender, DataGridViewCellEventArgs e)
        {
            // The Tag is cast before the null test. Rows built in this dialog always have a
            // certificate in their Tag.
            if (e.RowIndex < 0 || ((X509Certificate2)dataGridView1.Rows[e.RowIndex].Tag) == null)
            {
                return;
            }

            RightClick();
            Dalbetec.Windows.Forms.X509.X509UI.DisplayCertificate(this, (X509Certificate2)dataGridView1.Rows[e.RowIndex].Tag);
        }

        /// <summary>
        /// Disposing the form also disposes its controls through base.Dispose. components is
        /// disposed only when it is not null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates the controls, reads their layout and texts from the form resources, and wires
        /// the events. CellMouseUp goes to dataGridView1_CellContentClick, and TextUpdate and
        /// DropDownClosed go to the combo handlers. The column order set here must match the value
        /// order used by Rows.Add.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncryptionCertSelectDialog));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.checkBox = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.certInfo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.View = new System.Windows.Forms.DataGridViewImageColumn();
            this.trash = new System.Windows.Forms.DataGridViewImageColumn();
            this.cbCertSearchInput = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.checkBox,
            this.certInfo,
            this.View,
            this.trash});
            this.dataGridView1.GridColor = System.Drawing.Color.White;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.ShowCellToolTips = false;
            this.dataGridView1.ShowEditingIcon = false;
            this.dataGridView1.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentDoubleClick);
            this.dataGridView1.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            // 
            // checkBox
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = false;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Transparent;
            this.checkBox.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.checkBox, "checkBox");
            this.checkBox.Name = "checkBox";
            // 
            // certInfo
            // 
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.certInfo.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.certInfo, "certInfo");
            this.certInfo.Name = "certInfo";
            this.certInfo.ReadOnly = true;
            // 
            // View
            // 
            resources.ApplyResources(this.View, "View");
            this.View.Name = "View";
            // 
            // trash
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle3.NullValue = resources.GetObject("dataGridViewCellStyle3.NullValue");
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Transparent;
            this.trash.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.trash, "trash");
            this.trash.Name = "trash";
            // 
            // cbCertSearchInput
            // 
            this.cbCertSearchInput.FormattingEnabled = true;
            resources.ApplyResources(this.cbCertSearchInput, "cbCertSearchInput");
            this.cbCertSearchInput.Name = "cbCertSearchInput";
            this.cbCertSearchInput.TextUpdate += new System.EventHandler(this.cbCertSearchInput_TextUpdate);
            this.cbCertSearchInput.DropDownClosed += new System.EventHandler(this.cbCertSearchInput_DropDownClosed);
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbCertSearchInput);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EncryptionCertSelectDialog";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
