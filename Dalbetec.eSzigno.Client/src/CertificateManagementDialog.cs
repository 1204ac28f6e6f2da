/*
 * Lists and manages the current user's certificates across six tabs, reusing one DataGridView that
 * setTabPage moves onto whichever tab is selected. mCurrentTab carries the shared state: the
 * active page, its store and its key-usage filter. Every refresh goes through setTabPage, which
 * maps the page name to a store and filter and then refills the grid. Each row keeps the
 * certificate's hash string, which Delete and View pass back to CertificateManagement to find the
 * certificate in the store. Import loads a .pfx with a password for the personal store or a .cer
 * elsewhere, checks its key usage, installs it and refreshes.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Properties;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.X509;

namespace Dalbetec.eSzigno.Client
{
	/// <summary>
	/// Summary description for CertificateManagementDialog.
	/// </summary>
	public class CertificateManagementDialog : System.Windows.Forms.Form
	{
		# region Private fields

		// Current page type 
		private CurrentTab mCurrentTab;
	
		private LocalizedString mLoc;

		#endregion
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPagePersonalSign;
		private System.Windows.Forms.TabPage tabPagePersonalAuth;
		private System.Windows.Forms.Panel pButtons;
		private System.Windows.Forms.TabPage tabPagePersonalEnc;
		private System.Windows.Forms.TabPage tabPageAddressBookEnc;
		private System.Windows.Forms.TabPage tabPageIntermediate;
		private System.Windows.Forms.TabPage tabPageCa;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnView;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.DataGridViewTextBoxColumn name;
		private System.Windows.Forms.DataGridViewTextBoxColumn issuer;
		private System.Windows.Forms.DataGridViewTextBoxColumn fromDate;
		private System.Windows.Forms.DataGridViewTextBoxColumn toDate;
		private System.Windows.Forms.DataGridViewTextBoxColumn hash;

		/// <summary>
		/// Constructor.
		/// </summary>
		public CertificateManagementDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			mLoc = LocalizedString.Instance;

			//initialize first tab page 
			mCurrentTab = new CurrentTab(this.tabPagePersonalSign, StoreName.My, X509StoreEx.X509KeyUsageType.X509KeyUsageSigner);

			// mCurrentTab must exist before this call, because setTabPage first detaches the grid
			// from mCurrentTab.TabPage; here that is the sign page, where the designer placed the
			// grid.
			setTabPage();
			
			//set form icon
			this.Icon = Resources.eszigno3;
		}

		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Each tab switch rebuilds the grid for the new page's store and filter.
			setTabPage();
		}

		/// <summary>
		/// Feltölti a DataGridView-ot a megfelelő tanúsítványokkal
		/// </summary>
		/// <param name="storeName"></param>
		private void fillGrid(StoreName storeName)
		{
			// Opens the existing current-user store without creating it and lists every
			// certificate in it, unfiltered; the using block closes the store once the rows are
			// added.
			using (IX509Store store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store.Open(storeName, StoreLocation.CurrentUser, OpenFlags.OpenExistingOnly, Dalbetec.Windows.Forms.PasswordProvider.Instance))
			{
				foreach (X509Certificate2 cert in store.Certificates)
				{
					dataGridView.Rows.Add(getRow(cert));
				}
			}
		}

		/// <summary>
		/// Feltölti a DataGridView-ot a megfelelő tanúsítványokkal
		/// </summary>
		private void fillGrid()
		{
            // A tab whose usage compares equal to X509KeyUsageFlags.None goes to the unfiltered
            // overload. Otherwise X509StoreEx.FindAll selects by the tab's usage and is passed
            // PrivateKeyOnly, which is true only for the personal store.
            if (X509KeyUsageFlags.None.Equals(mCurrentTab.X509KeyUsageFlags))
			{	
				fillGrid(mCurrentTab.StoreName);

				return;
			}

            using (IX509Store store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store.Open(mCurrentTab.StoreName, StoreLocation.CurrentUser, OpenFlags.OpenExistingOnly, Dalbetec.Windows.Forms.PasswordProvider.Instance))
			{
				foreach (X509Certificate2 cert in X509StoreEx.FindAll(store, mCurrentTab.X509KeyUsageFlags, mCurrentTab.PrivateKeyOnly))
				{
					dataGridView.Rows.Add(getRow(cert));
				}
			}
		}

		/// <summary>
		/// Készít egy tábla sort a megfelelő oszlopokkal
		/// </summary>
		/// <param name="cert"></param>
		/// <returns></returns>
		private string[] getRow(X509Certificate2 cert)
		{
			// Cell order must match the designer's column order: name, issuer, fromDate, toDate,
			// hash. A second GetNameInfo argument of true selects the issuer instead of the
			// subject. The last cell, the SHA-1 hash as hex, is the key that Delete and View read
			// back.
			return new string[]
			{
				cert.GetNameInfo(X509NameType.SimpleName, false),
				cert.GetNameInfo(X509NameType.SimpleName, true),
				cert.NotBefore.ToShortDateString(),
				cert.NotAfter.ToShortDateString(),
				cert.GetCertHashString()

			};
		}

		/// <summary>
		/// Beállítja az oldalra vonatkozó változókat.
		/// Feltölti a grid-et.
		/// </summary>
		private void setTabPage()
		{
			// The single grid is detached from the page it sits on and its rows are cleared, so a
			// tab switch never shows or appends to the previous store's certificates.
			mCurrentTab.TabPage.Controls.Remove(dataGridView);
			
			dataGridView.Rows.Clear();

			//set current tab page
			mCurrentTab.TabPage = tabControl.SelectedTab;

			mCurrentTab.TabPage.Controls.Add(dataGridView);

			// setting page variables
			switch (mCurrentTab.TabPage.Name)
			{	
				// Cases match the designer-assigned Name of each TabPage; renaming a page without
				// updating this switch makes every visit to it throw NotSupportedException.
				// Example: selecting tabPageAddressBookEnc lists the AddressBook store filtered
				// for decryption use.
				case "tabPagePersonalSign":
					mCurrentTab.StoreName = StoreName.My;
                    mCurrentTab.X509KeyUsageFlags = X509StoreEx.X509KeyUsageType.X509KeyUsageSigner;
					break;

				case "tabPagePersonalAuth":
					mCurrentTab.StoreName = StoreName.My;
                    mCurrentTab.X509KeyUsageFlags = X509StoreEx.X509KeyUsageType.X509KeyUsageAuth;
					break;

				case "tabPagePersonalEnc":
					mCurrentTab.StoreName = StoreName.My;
                    mCurrentTab.X509KeyUsageFlags = X509StoreEx.X509KeyUsageType.X509KeyUsageDecryptor;
					break;

				case "tabPageAddressBookEnc":
					mCurrentTab.StoreName = StoreName.AddressBook;
                    mCurrentTab.X509KeyUsageFlags = X509StoreEx.X509KeyUsageType.X509KeyUsageDecryptor;
					break;

				case "tabPageIntermediate":
					mCurrentTab.StoreName = StoreName.CertificateAuthority;
                    mCurrentTab.X509KeyUsageFlags = X509StoreEx.X509KeyUsageType.X509KeyUsageNone;
					break;

				case "tabPageCa":
					mCurrentTab.StoreName = StoreName.Root;
                    mCurrentTab.X509KeyUsageFlags = X509StoreEx.X509KeyUsageType.X509KeyUsageNone;
					break;

				default:
					throw new NotSupportedException(mCurrentTab.TabPage.Name + " not supported yet!");
			}

			//fill the grid with the certificates
			fillGrid();
		}

		/// <summary>
		/// Delete button click event handler.
		/// Delete the selected certificates from store.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// MultiSelect is off, so at most one row is selected; its hash identifies the
			// certificate removed from the current tab's store.
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (row.Selected)
				{
					CertificateManagement.RemoveCert(Convert.ToString(row.Cells["hash"].Value), mCurrentTab.StoreName, StoreLocation.CurrentUser);
				}
			}
			// Rebuilds the grid from the store so the removed certificate disappears.
			setTabPage();
		}	

		/// <summary>
		/// Import button click event handler.
		/// </summary>
		private void btnImport_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.Filter = mCurrentTab.FileFilter;
				openFileDialog.Multiselect = false;
				openFileDialog.Title = mCurrentTab.TabPage.Text + " " + mLoc.import;
				if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					X509Certificate2 crt;
					// Personal-store imports are .pfx files and need the key password; cancelling
					// the prompt aborts the import.
					if (mCurrentTab.PrivateKeyOnly)
					{
						using (InputDialog inputDialog = new InputDialog(mLoc.key_password, mLoc.password, String.Empty, '*'))
						{
							if (inputDialog.ShowDialog(this) != DialogResult.OK) return;

							try
							{
								// PersistKeySet keeps the private key in the key store so the
								// installed certificate stays usable, and Exportable allows the
								// key to be exported again.
								crt = new X509Certificate2(openFileDialog.FileName, inputDialog.ResultText, X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
							}
							catch (CryptographicException ex)
							{
								// Only CryptographicException, such as from a wrong password or an
								// unreadable file, is reported here; other exceptions propagate.
								MessageBox.Show(this, ex.Message, mCurrentTab.TabPage.Text + " " + mLoc.import, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
						}
					}
					else
					{
						try
						{
							crt = new X509Certificate2(openFileDialog.FileName);
						}
						catch (CryptographicException ex)
						{
							MessageBox.Show(this, ex.Message, mCurrentTab.TabPage.Text + " " + mLoc.import, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
					}

                    // A personal-store import whose file carries no private key is rejected before
                    // any installation.
                    if (mCurrentTab.PrivateKeyOnly && crt.PrivateKey == null)
					{
						MessageBox.Show(this, mLoc.not_personal_key, mCurrentTab.TabPage.Text + " " + mLoc.import, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					bool imported = false;

					// Only the key-usage extension decides; a certificate without one is never
					// installed and ends in the invalid_collection message.
					foreach (X509Extension ext in crt.Extensions)
					{
						//find key usage extensin
						X509KeyUsageExtension usage = ext as X509KeyUsageExtension;
						if (usage != null)
						{
							// The allowed flags depend on both the key algorithm, derived from the
							// certificate's key OID, and the tab's usage type.
							X509KeyUsageFlags flags = X509StoreEx.GetKeyUsageFlag(X509StoreEx.GetKeyAlgoType(new Oid(crt.GetKeyAlgorithm())), mCurrentTab.X509KeyUsageFlags);

							// Accepts when the certificate's KeyUsages shares at least one bit
							// with the allowed flags and sets none outside them. Example: with
							// flags DigitalSignature|NonRepudiation, a certificate with only
							// DigitalSignature passes, while DigitalSignature|KeyEncipherment
							// fails on KeyEncipherment.
							if ((usage.KeyUsages & flags) > 0 && (usage.KeyUsages & ~flags) <= 0)
							{
                                
								CertificateManagement.InstallCert(crt, mCurrentTab.StoreName, StoreLocation.CurrentUser);

								setTabPage();

								imported = true;

								// Stops after the first key-usage extension that passes, so the
								// certificate is installed only once.
								break;
							}
						}
					}

					if (!imported)
					{
						MessageBox.Show(this, mLoc.invalid_collection, mCurrentTab.TabPage.Text + " " + mLoc.import, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}			
		}

		private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			displayCertificate();
		}

		/// <summary>
		/// Certificate view button click event handler.
		/// </summary>
		private void btnView_Click(object sender, System.EventArgs e)
		{
			displayCertificate();
		}

		/// <summary>
		/// Displays the selected certificate if any selected.
		/// </summary>
		private void displayCertificate()
		{
			X509Certificate2 crt = selectCertificate();

			if (crt != null)
			{
				X509UI.DisplayCertificate(this, crt);
			}
		}

		/// <summary>
		/// Returns the certificate of the first selected row, or null.
		/// </summary>
		/// <returns></returns>
		private X509Certificate2 selectCertificate()
		{
			// Reloads the certificate from the store by the row's hash instead of keeping objects
			// in the grid. Returns the first match, or null when no row is selected or the store
			// no longer holds a certificate with that hash.
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (row.Selected)
				{
					X509Certificate2Collection crts = CertificateManagement.GetCerts(Convert.ToString(row.Cells["hash"].Value), mCurrentTab.StoreName, StoreLocation.CurrentUser);

					if (crts.Count == 0) return null;

					X509Certificate2 crt = crts[0];

					if (crt == null) return null;

					return crt;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateManagementDialog));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPagePersonalSign = new System.Windows.Forms.TabPage();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.name = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.issuer = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.fromDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.toDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.hash = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tabPagePersonalAuth = new System.Windows.Forms.TabPage();
			this.tabPagePersonalEnc = new System.Windows.Forms.TabPage();
			this.tabPageAddressBookEnc = new System.Windows.Forms.TabPage();
			this.tabPageIntermediate = new System.Windows.Forms.TabPage();
			this.tabPageCa = new System.Windows.Forms.TabPage();
			this.pButtons = new System.Windows.Forms.Panel();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnView = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tabPagePersonalSign.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.pButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Controls.Add(this.tabPagePersonalSign);
			this.tabControl.Controls.Add(this.tabPagePersonalAuth);
			this.tabControl.Controls.Add(this.tabPagePersonalEnc);
			this.tabControl.Controls.Add(this.tabPageAddressBookEnc);
			this.tabControl.Controls.Add(this.tabPageIntermediate);
			this.tabControl.Controls.Add(this.tabPageCa);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// tabPagePersonalSign
			// 
			this.tabPagePersonalSign.Controls.Add(this.dataGridView);
			resources.ApplyResources(this.tabPagePersonalSign, "tabPagePersonalSign");
			this.tabPagePersonalSign.Name = "tabPagePersonalSign";
			this.tabPagePersonalSign.UseVisualStyleBackColor = true;
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.BackgroundColor = System.Drawing.Color.White;
			this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.name,
            this.issuer,
            this.fromDate,
            this.toDate,
            this.hash});
			resources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.GridColor = System.Drawing.Color.White;
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.RowTemplate.Height = 24;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellContentDoubleClick);
			// 
			// name
			// 
			resources.ApplyResources(this.name, "name");
			this.name.Name = "name";
			this.name.ReadOnly = true;
			// 
			// issuer
			// 
			resources.ApplyResources(this.issuer, "issuer");
			this.issuer.Name = "issuer";
			this.issuer.ReadOnly = true;
			// 
			// fromDate
			// 
			resources.ApplyResources(this.fromDate, "fromDate");
			this.fromDate.Name = "fromDate";
			this.fromDate.ReadOnly = true;
			// 
			// toDate
			// 
			resources.ApplyResources(this.toDate, "toDate");
			this.toDate.Name = "toDate";
			this.toDate.ReadOnly = true;
			// 
			// hash
			// 
			resources.ApplyResources(this.hash, "hash");
			this.hash.Name = "hash";
			this.hash.ReadOnly = true;
			// 
			// tabPagePersonalAuth
			// 
			resources.ApplyResources(this.tabPagePersonalAuth, "tabPagePersonalAuth");
			this.tabPagePersonalAuth.Name = "tabPagePersonalAuth";
			this.tabPagePersonalAuth.UseVisualStyleBackColor = true;
			// 
			// tabPagePersonalEnc
			// 
			resources.ApplyResources(this.tabPagePersonalEnc, "tabPagePersonalEnc");
			this.tabPagePersonalEnc.Name = "tabPagePersonalEnc";
			this.tabPagePersonalEnc.UseVisualStyleBackColor = true;
			// 
			// tabPageAddressBookEnc
			// 
			resources.ApplyResources(this.tabPageAddressBookEnc, "tabPageAddressBookEnc");
			this.tabPageAddressBookEnc.Name = "tabPageAddressBookEnc";
			this.tabPageAddressBookEnc.UseVisualStyleBackColor = true;
			// 
			// tabPageIntermediate
			// 
			resources.ApplyResources(this.tabPageIntermediate, "tabPageIntermediate");
			this.tabPageIntermediate.Name = "tabPageIntermediate";
			this.tabPageIntermediate.UseVisualStyleBackColor = true;
			// 
			// tabPageCa
			// 
			resources.ApplyResources(this.tabPageCa, "tabPageCa");
			this.tabPageCa.Name = "tabPageCa";
			this.tabPageCa.UseVisualStyleBackColor = true;
			// 
			// pButtons
			// 
			this.pButtons.BackColor = System.Drawing.SystemColors.Control;
			this.pButtons.Controls.Add(this.btnOk);
			this.pButtons.Controls.Add(this.btnView);
			this.pButtons.Controls.Add(this.btnDelete);
			this.pButtons.Controls.Add(this.btnImport);
			resources.ApplyResources(this.pButtons, "pButtons");
			this.pButtons.Name = "pButtons";
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			// 
			// btnView
			// 
			resources.ApplyResources(this.btnView, "btnView");
			this.btnView.Name = "btnView";
			this.btnView.UseVisualStyleBackColor = true;
			this.btnView.Click += new System.EventHandler(this.btnView_Click);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnImport
			// 
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Name = "btnImport";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// CertificateManagementDialog
			// 
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pButtons);
			this.Controls.Add(this.tabControl);
			this.MinimizeBox = false;
			this.Name = "CertificateManagementDialog";
			this.tabControl.ResumeLayout(false);
			this.tabPagePersonalSign.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.pButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Holds the state of the visible tab (its page, store and usage filter) and derives from
		/// the store whether imports expect a .pfx with a private key or a .cer.
		/// </summary>
		private class CurrentTab
		{
			private TabPage mTabPage;
			private StoreName mStoreName;
			private X509StoreEx.X509KeyUsageType mX509KeyUsageFlags;
            private LocalizedString mLoc;

			public CurrentTab(TabPage tabPage, StoreName storeName, X509StoreEx.X509KeyUsageType x509KeyUsageFlags)
			{
				mLoc = LocalizedString.Instance;
				mTabPage = tabPage;
				mStoreName = storeName;
				mX509KeyUsageFlags = x509KeyUsageFlags;

			}

			public CurrentTab(TabPage tabPage, StoreName storeName)
			{
				mLoc = LocalizedString.Instance;
                mTabPage = tabPage;
                mStoreName = storeName;
				mX509KeyUsageFlags = X509StoreEx.X509KeyUsageType.X509KeyUsageNone;
			}

			public TabPage TabPage
			{
				get {return mTabPage;}
				set {mTabPage = value;}
			}

			public StoreName StoreName
			{
				get {return mStoreName;}
				set {mStoreName = value;}
			}

            public X509StoreEx.X509KeyUsageType X509KeyUsageFlags
            {
                get { return mX509KeyUsageFlags; }
                set { mX509KeyUsageFlags = value; }
            }

			public string FileFilter
			{
				get 
				{
					// The value follows OpenFileDialog's description|pattern format: the personal
					// store takes .pfx files, and any other store takes .cer files.
					if (mStoreName == StoreName.My) // personal
					{
						return mLoc.private_cert + " (*.pfx)|*.pfx";
					}
					else
					{
						return mLoc.public_cert + " (*.cer)|*.cer";
					}
				}
			}

			public bool PrivateKeyOnly
			{
				get 
				{
					// True only for the personal store; it switches on the password prompt and the
					// private-key check during import, and it is the private-key option passed to
					// FindAll.
					if (mStoreName == StoreName.My) // personal
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
		}
	}
}
