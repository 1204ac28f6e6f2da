/*
 * Default schema view for an e-dossier: a thin wrapper around one docked EFileView. It hands that
 * view the session, dossier and icon caches, passes its menu, toolstrip and commands through, and
 * re-raises its model, file and acknowledgement events with itself as sender. Requests from the
 * inner view to edit metadata or rename a document are answered here with modal dialogs, and the
 * results flow back through the event arguments' Cancel and Title fields.
 */
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.XAdES
{
	public class DefaultEFileView : UserControl, ISchemaView
	{
		public event EventHandler ModelChangedEvent;
		public event EventHandler<FileChangeEventArgs> FileChangedEvent;
		public event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;
		private IContainer components;
		private EFileView eFileView1;

		/// <summary>
		/// Leaves the inner view without a session, dossier or icon caches.
		/// </summary>
		private DefaultEFileView()
		{
			InitializeComponent();
		}

		public DefaultEFileView(XSignSession xSignSession, ES3Dossier dossier, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32)
		{
			InitializeComponent();

			Dock = DockStyle.Fill;

			// Dossiers in this one namespace get a fixed schema name and have the flag set on the
			// inner view; other namespaces keep the inner view's defaults.
			if (dossier.XmlNameSpace == "http://www.e-cegjegyzek.hu/2014/e-cegeljaras#")
			{
				eFileView1.SchemaName = "e-Cégeljárás 2014 séma (Csak olvasható)";
				eFileView1.isOldCegeljaras = true;
			}

			eFileView1.FileIconCache16x16 = fileIconCache16x16;
			eFileView1.FileIconCache32x32 = fileIconCache32x32;
			eFileView1.Session = xSignSession;
			eFileView1.ES3Dossier = dossier;
			// Document and dossier metadata requests share one handler, since both carry
			// MetaDataEventArgs.
			eFileView1.EditingDocumentMetaData += eFileView1_EditMetaDataEvent;
			eFileView1.EditingDossierMetaData += eFileView1_EditMetaDataEvent;
			eFileView1.ModelChangedEvent += eFileView1_ModelChangedEvent;
			eFileView1.FileChangedEvent += eFileView1_FileChangedEvent;
			eFileView1.RenamingDocument += eFileView1_RenamingDocument;
			eFileView1.AcknowledgementCreateEvent += eFileView1_AcknowledgementCreateEvent;
		}

		public Control ThisControl
		{
			get { return this; }
		}

		public MenuStrip Menu
		{
			get { return eFileView1.Menu; }
		}

		public ToolStrip ToolStrip
		{
			get { return eFileView1.ToolStrip; }
		}

		public void Activate()
		{
			eFileView1.Activate();
		}

		public void RefreshView()
		{
			eFileView1.RefreshView();
		}

		private void eFileView1_ModelChangedEvent(object sender, EventArgs e)
		{
			OnModelChanged();
		}

		protected void OnModelChanged()
		{
			// Copying the delegate first means a handler removed between the check and the call
			// cannot cause a null reference.
			var handler = ModelChangedEvent;
			handler?.Invoke(this, EventArgs.Empty);
		}

		private void eFileView1_FileChangedEvent(object sender, FileChangeEventArgs e)
		{
			var handler = FileChangedEvent;
			// The same argument object is passed on, so a subscriber that fills in its fields is
			// answering the inner view's request.
			handler?.Invoke(this, e);
		}

		private void eFileView1_AcknowledgementCreateEvent(object sender, AcknowledgementCreateEventArgs e)
		{
			var handler = AcknowledgementCreateEvent;
			handler?.Invoke(this, e);
		}

		private void eFileView1_EditMetaDataEvent(object sender, MetaDataEventArgs e)
		{
			using (var dialog = new DossierMetaDataDialog(e.Type))
			{
				dialog.Title = e.Title;
				dialog.Metadata = e.MetaData;
				dialog.ReadOnly = e.ReadOnly;
				dialog.ObjectID = e.ObjectID;

				// The owner is the open form named MainForm; any result other than OK cancels the
				// edit and leaves e.Title unchanged.
				if (dialog.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
				{
					e.Cancel = true;
					return;
				}

				// Only the title is written back to the arguments here.
				e.Title = dialog.Title;
			}
		}

		private void eFileView1_RenamingDocument(object sender, RenameDocumentEventArgs e)
		{
			using (var dialog = new RenameDocumentDialog())
			{
				dialog.DocumentTitle = e.Title;
				// Any result other than OK cancels; the new title is copied back only when the
				// dialog is accepted.
				e.Cancel = (dialog.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK);

				if (!e.Cancel)
				{
					e.Title = dialog.DocumentTitle;
				}
			}
		}

		public void InsertDocFromScanner(string path)
		{
			eFileView1.InsertDocFromScanner(path);
		}

		#region Component Designer generated code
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

		private void InitializeComponent()
		{
			this.eFileView1 = new EFileView();
			this.SuspendLayout();
			// 
			// eFileView1
			// 
			this.eFileView1.Dock = DockStyle.Fill;
			this.eFileView1.FileIconCache16x16 = null;
			this.eFileView1.FileIconCache32x32 = null;
			this.eFileView1.Location = new System.Drawing.Point(0, 0);
			this.eFileView1.Name = "eFileView1";
			this.eFileView1.Size = new System.Drawing.Size(596, 400);
			this.eFileView1.TabIndex = 0;
			// 
			// DefaultEFileView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.eFileView1);
			this.Name = "DefaultEFileView";
			this.Size = new System.Drawing.Size(596, 400);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
