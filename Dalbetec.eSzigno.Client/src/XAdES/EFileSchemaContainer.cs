/*
 * Hosts one e-dossier as a view. Each public constructor gets an ES3Dossier (passed in, opened
 * from a file, or newly created), picks a schema view for it, and hands the view to InitInstance,
 * which builds the ViewInfo, wires the view's events and docks its control. Model changes mark the
 * ViewInfo as changed for both normal and backup saving, and file-change queries are answered from
 * that ViewInfo. Acknowledgement requests are re-raised with this container as sender. The
 * container disposes the dossier along with itself, including a dossier passed in by a caller.
 */
using Dalbetec.Common;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.XAdES
{
	public class EFileSchemaContainer : UserControl, IView
	{
		private XSignSession mXSignSession;
		private ViewInfo mInfo;
		/// <summary>
		/// The dossier this container owns; Dispose releases it.
		/// </summary>
		private ES3Dossier mDossier;
		private ISchemaView mSchemaView;
		private LocalizedString mLoc;
		private IContainer components;
		public event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;

		/// <summary>
		/// Sets up layout and the localized strings the other constructors use, so each of them
		/// chains to this one first.
		/// </summary>
		private EFileSchemaContainer()
		{
			InitializeComponent();
			mLoc = LocalizedString.Instance;
		}

		public EFileSchemaContainer(IWin32Window mainForm,
			XSignSession xSignSession,
			FileIconCache fileIconCache16x16,
			FileIconCache fileIconCache32x32,
			ES3Dossier dossier,
			IEnumerable<IEFileSchema> installedSchemas)
			: this()
		{
			mXSignSession = xSignSession;
			mDossier = dossier;
			var view = new DefaultEFileView(mXSignSession, mDossier, fileIconCache16x16, fileIconCache32x32);

			// An existing dossier always gets the default view; the installed schemas are not
			// consulted.
			InitInstance(view, null, string.Empty);
			view.RefreshView();
		}

		public EFileSchemaContainer(IWin32Window mainForm,
			XSignSession xSignSession,
			FileIconCache fileIconCache16x16,
			FileIconCache fileIconCache32x32,
			FileInfo file,
			IEnumerable<IEFileSchema> installedSchemas)
			: this()
		{
			mXSignSession = xSignSession;

			// Code after this call reads mDossier, so the work must have finished by the time the
			// dialog returns.
			ProgressDialog.ShowProgressDialog(mainForm, mLoc.e_dossier, (ao) =>
				{
					ao.PostProgressChanged(new ProgressChangedArgsEx(string.Format(mLoc.e_dossier_open, file.FullName), 0, ProgressLength.Unknown));
					mDossier = mXSignSession.OpenDossier(file.FullName);
				});

			ISchemaView v = null;
			var schemaNamespace = mDossier.XmlNameSpace;
			// The first installed schema whose namespace equals the dossier's creates the view;
			// with no match, or an empty list, the default view is used.
			foreach (var schema in installedSchemas)
			{
				if (schema.SchemaInfo.SchemaNamespace == schemaNamespace)
				{
					v = schema.CreateView(mXSignSession, mDossier, fileIconCache16x16, fileIconCache32x32);
					break;
				}
			}

			if (v == null)
			{
				v = new DefaultEFileView(mXSignSession, mDossier, fileIconCache16x16, fileIconCache32x32);
			}

			InitInstance(v, file, string.Empty);
			v.RefreshView();
		}

		public EFileSchemaContainer(IWin32Window mainForm,
			XSignSession xSignSession,
			FileIconCache fileIconCache16x16,
			FileIconCache fileIconCache32x32,
			IEFileSchema schema,
			MetaDataEventArgs dossierInitData)
			: this()
		{
			mXSignSession = xSignSession;

			ProgressDialog.ShowProgressDialog(mainForm, mLoc.e_dossier, (ao) =>
				{
					ao.PostProgressChanged(new ProgressChangedArgsEx(mLoc.e_dossier_create, 0, ProgressLength.Unknown));
					// Without a schema, the custom namespace is reset to empty strings before the
					// new dossier is made.
					if (schema != null)
						mXSignSession.SetCustomNamespace(schema.SchemaInfo.SchemaNamespace, schema.SchemaInfo.SchemaLocation);
					else
						mXSignSession.SetCustomNamespace("", "");
					mDossier = mXSignSession.NewDossier();
				});

			ISchemaView v = null;
			if (schema != null)
			{
				v = schema.CreateView(mXSignSession, mDossier, fileIconCache16x16, fileIconCache32x32);
			}
			else
			{
				v = new DefaultEFileView(mXSignSession, mDossier, fileIconCache16x16, fileIconCache32x32);
			}
			// The title passed here may be empty; the dossier's own title is set below.
			InitInstance(v, null, dossierInitData != null ? dossierInitData.Title : string.Empty);

			if (dossierInitData != null)
			{
				// mInfo exists only after InitInstance, so the default file name can be read from
				// it only here. Example: init data with an empty title gives the dossier the
				// document type's default file name.
				if (string.IsNullOrEmpty(dossierInitData.Title))
				{
					mDossier.Title = mInfo.DocumentType.DefaultFileName;
				}
				else
				{
					mDossier.Title = dossierInitData.Title;
				}
				// Metadata is replaced only when supplied; otherwise the new dossier keeps what it
				// was created with.
				if (dossierInitData.MetaData != null)
				{
					mDossier.MetaData = dossierInitData.MetaData;
				}
			}
			// Refreshing last lets the view show the title and metadata just applied.
			v.RefreshView();
		}

		private void InitInstance(ISchemaView schemaView, FileInfo file, string dossierTitle)
		{
			Dock = DockStyle.Fill;

			// file is null for a passed-in or new dossier, so the ViewInfo starts without a file.
			mInfo = new ViewInfo(FileTypes.EFile, file, dossierTitle, null, schemaView.Menu, schemaView.ToolStrip, this);

			schemaView.ModelChangedEvent += ModelChangedHandler;
			schemaView.FileChangedEvent += schemaView_FileChangedEvent;
			schemaView.AcknowledgementCreateEvent += schemaView_AcknowledgementCreateEvent;
			this.Controls.Add(schemaView.ThisControl);
			// Activate and InsertDocFromScanner go through this field, so neither can work before
			// InitInstance has run.
			mSchemaView = schemaView;
		}

		private void schemaView_AcknowledgementCreateEvent(object sender, AcknowledgementCreateEventArgs e)
		{
			var handler = AcknowledgementCreateEvent;
			handler?.Invoke(this, e);
		}

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The dossier is disposed on every construction path, including when it came from
				// a caller.
				if (mDossier != null)
				{
					mDossier.Dispose();
				}
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EFileSchemaContainer));
			this.SuspendLayout();
			// 
			// EFileSchemaContainer
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "EFileSchemaContainer";
			this.ResumeLayout(false);

		}
		#endregion

		public ViewInfo Info
		{
			get { return mInfo; }
		}

		/// <summary>
		/// Returns the title of the first document in the dossier.
		/// </summary>
		public string FirstDocumentsTitle
		{
			get
			{
				var docs = mDossier.GetDocuments();

				// An empty dossier yields null rather than an index error.
				if (docs.Count <= 0)
				{
					return null;
				}
				return docs[0].Title;
			}
		}

		public void Activate()
		{
			mSchemaView.Activate();
		}

		public void InsertDocFromScanner(string path)
		{
			mSchemaView.InsertDocFromScanner(path);
		}

		public void SaveData(FileInfo file, IAsyncOperation<ProgressChangedArgsEx> asyncOperation)
		{
			asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(string.Format(mLoc.e_dossier_save, file.FullName), 0, ProgressLength.Unknown));
			mDossier.Save(file.FullName);
		}

		public void SaveBackupData(DirectoryInfo backupDir)
		{
			// The backup goes into the given directory under the ViewInfo's backup file name,
			// apart from the user's own file.
			mDossier.Save(Path.Combine(backupDir.FullName, mInfo.BackupFileName));
		}

		private void ModelChangedHandler(object sender, EventArgs e)
		{
			// Both flags are set together, so a single change is pending for both the normal save
			// and the backup.
			mInfo.HasChanges = true;
			mInfo.HasBackupChanges = true;
		}

		private void schemaView_FileChangedEvent(object sender, FileChangeEventArgs e)
		{
			// Answers the inner view through the argument object with the current change state and
			// either the file path or null for a dossier not yet tied to a file.
			e.HasChange = mInfo.HasChanges;
			e.FilePath = null;
			if (mInfo.File != null)
			{
				e.FilePath = mInfo.File.FullName;
			}
		}
	}
}
