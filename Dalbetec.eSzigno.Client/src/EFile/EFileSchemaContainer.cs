/*
 * Hosts one dossier view inside a control that fills its parent. Each public constructor first
 * runs the private constructor, then gets a dossier (passed in, opened from a file, or newly
 * created), picks a schema view for it, wires that view in through InitInstance and refreshes it.
 * The dossier, the view and the ViewInfo are kept in fields shared by all later calls: model
 * changes mark the ViewInfo as changed, SaveData writes the dossier to a file, and Dispose
 * disposes the dossier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Dalbetec.XSign4Net;
using Dalbetec.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.Windows.Forms.ProgressDialog;
using Dalbetec.Common;

namespace Dalbetec.eSzigno.Client.EFile
{
	/// <summary>
	/// Az összes dokumentumséma tartalmat szolgáltató control ősosztálya.
	/// </summary>
	public class EFileSchemaContainer : UserControl, IView
	{
        public event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;
        
        /// <summary>
        /// Every public constructor chains here, so the designer setup runs and mLoc is set before
        /// the progress dialogs read their localized texts.
        /// </summary>
        private  EFileSchemaContainer()
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
        }
		/// <summary>
		/// Controls létrehozása új dokumentumhoz
		/// </summary>
		public EFileSchemaContainer(IWin32Window mainForm, 
			IXSignSession xSignSession, 
			FileIconCache fileIconCache16x16, 
			FileIconCache fileIconCache32x32, 
			IXSignDossier dossier, 
			IEnumerable<IEFileSchema> installedSchemas) : this()

		{
			this.mXSignSession = xSignSession;
			mDossier = dossier;
			// A dossier passed in by the caller always gets the default view, whatever schemas are
			// installed.
			ISchemaView schemaView = new DefaultEFileView(mXSignSession, mDossier, fileIconCache16x16, fileIconCache32x32);			
			InitInstance(schemaView, null);
            schemaView.RefreshView();	   		
		}


		/// <summary>
		/// Controls létrehozása meglévő dokumentumhoz
		/// </summary>
		public EFileSchemaContainer(IWin32Window mainForm, IXSignSession xSignSession, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32, FileInfo file, IEnumerable<IEFileSchema> installedSchemas) 
            : this()
		{

            ISchemaView schemaView;
			this.mXSignSession = xSignSession;

            // The dossier is opened inside the progress dialog's delegate, and mDossier is
            // assigned there; the schema matching below reads mDossier, so it relies on the
            // delegate having finished.
            ProgressDialog.ShowProgressDialog(mainForm, this.mLoc.e_dossier,
                delegate(IAsyncOperation<ProgressChangedArgsEx> ao) { // ReSharper disable AccessToModifiedClosure
                    ao.PostProgressChanged(new ProgressChangedArgsEx(
                           String.Format(mLoc.e_dossier_open, file.FullName), 0, ProgressLength.Unknown));
                    mDossier = mXSignSession.OpenDossier(file.FullName);
                    }); // ReSharper restore AccessToModifiedClosure

			//megnézzük az installed sémákat, és ha valamelyik sémajával azonos a fájl, akkor azt
			//használjuk megjelnítésre, egyébként csak egynszerű megjelenítést használunk
			schemaView = null;
			string currentSchemaNS = mDossier.XmlNameSpace;
			// The first installed schema whose namespace equals the dossier's namespace wins. If
			// two schemas share that namespace, the one that comes first in the enumeration is
			// used; if none match, the default view is used.
			foreach (IEFileSchema schema in installedSchemas)
			{
				if (schema.SchemaInfo.SchemaNamespace == currentSchemaNS )
				{
					schemaView = schema.CreateView(mXSignSession, mDossier, fileIconCache16x16, fileIconCache32x32);
					break;
				}
			}
			if (schemaView == null)
			{
                schemaView = new DefaultEFileView(mXSignSession, mDossier, fileIconCache16x16, fileIconCache32x32);
			}

			InitInstance(schemaView, file);
            schemaView.RefreshView();
		}

		/// <summary>
		/// Controls létrehozása meglévő dokumentum megnyitása nélkül
		/// </summary>
        public EFileSchemaContainer(IWin32Window mainForm, IXSignSession xSignSession, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32, IEFileSchema schema, MetaDataEventArgs dossierInitData) 
            : this()
		{
            ISchemaView schemaView;
            this.mXSignSession = xSignSession;

            // The namespace is set on the session before NewDossier is called, inside the same
            // delegate, so the new dossier is created with it. Without a schema, empty strings are
            // passed instead.
            ProgressDialog.ShowProgressDialog(mainForm,  this.mLoc.e_dossier,
                delegate(IAsyncOperation<ProgressChangedArgsEx> ao) { // ReSharper disable AccessToModifiedClosure
                    ao.PostProgressChanged(new ProgressChangedArgsEx(
                            mLoc.e_dossier_create, 0, ProgressLength.Unknown));
                    if (schema != null)
                    {
                        mXSignSession.SetCustomNamespace(schema.SchemaInfo.SchemaNamespace,
                                                         schema.SchemaInfo.SchemaLocation);
                    }
                    else
                    {
                        mXSignSession.SetCustomNamespace(String.Empty,
                                                         String.Empty);
                    }
                    mDossier = mXSignSession.NewDossier();
                }); // ReSharper restore AccessToModifiedClosure
			

			//ha van a sémához view, akkor azt használjuk, ha nincs, akkor az alapértelmezettet
            schemaView = null;
			if (schema != null)
			{
				schemaView = schema.CreateView(mXSignSession, mDossier, fileIconCache16x16, fileIconCache32x32);
			}
			else
			{
                schemaView = new DefaultEFileView(mXSignSession, mDossier, fileIconCache16x16, fileIconCache32x32);
			}


			// InitInstance has to run before the title is set, because the default title is read
			// from mInfo, which is only built there.
			InitInstance(schemaView, null);
			if (dossierInitData != null)
			{
				// A null or empty title falls back to the document type's default file name.
				// MetaData is only replaced when some is given, so null metadata leaves the new
				// dossier's own metadata as it is.
				if (String.IsNullOrEmpty(dossierInitData.Title ))
				{
					//ha nem volt megadva title, akkor az alapértelmezett filenév lesz
					mDossier.Title = mInfo.DocumentType.DefaultFileName;
				}
				else
				{
					mDossier.Title = dossierInitData.Title;
				}
				if (dossierInitData.MetaData != null)
				{
					mDossier.MetaData = dossierInitData.MetaData;
				}
			}

            schemaView.RefreshView();

		}
		/// <summary>
		/// Builds the ViewInfo from the view's own menu and tool strip, so the chosen schema
		/// decides which menu is shown. It then subscribes to the view's events and adds the view's
		/// control to this one. A null file marks a dossier that has not been saved yet.
		/// </summary>
		private void InitInstance(ISchemaView schemaView, FileInfo file)
		{
			this.Dock = DockStyle.Fill;
			//ez a schema dönti el, hogy milyen menü kell

			mInfo = new ViewInfo(FileTypes.EFile, file, null, 
				schemaView.Menu, schemaView.ToolStrip, this);
			schemaView.ModelChangedEvent += new EventHandler(ModelChangedHandler);
			schemaView.FileChangedEvent  += new EventHandler<FileChangeEventArgs>(schemaView_FileChangedEvent);
			schemaView.AcknowledgementCreateEvent += new EventHandler<AcknowledgementCreateEventArgs>(schemaView_AcknowledgementCreateEvent);
			this.Controls.Add(schemaView.ThisControl);
			mSchemaView = schemaView;
		}

		/// <summary>
		/// Raises the event again with this container as the sender, and only when someone has
		/// subscribed.
		/// </summary>
		void schemaView_AcknowledgementCreateEvent(object sender, AcknowledgementCreateEventArgs e)
		{
			if (AcknowledgementCreateEvent != null)
			{
				AcknowledgementCreateEvent(this, e);
			}
		}

		/// <summary>
		/// A nézet adatai
		/// </summary>
		public ViewInfo Info
		{
			get { return mInfo; }
		}

		/// <summary>
		/// A dokumentum nézet aktiválása
		/// </summary>
		public void Activate()
		{
			mSchemaView.Activate();
		}
        /// <summary>
        /// Dokumentum beszúrása (szkennerből)
        /// </summary>
        /// <param name="path"></param>
        public void InsertDocFromScanner(string path)
        {
            this.mSchemaView.InsertDocFromScanner(path);
        }
	    /// <summary>
		/// A kontrol adatainak mentése
		/// </summary>
		/// <param name="file">Mentendő fájl.</param>
        /// <param name="asyncOperation">A folyamat objektuma </param>
		public void SaveData(FileInfo file, IAsyncOperation<ProgressChangedArgsEx> asyncOperation)
		{
            // The progress length is unknown, so the dialog can only show that work is going on
            // while the file is saved.
            asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(
                    String.Format(mLoc.e_dossier_save, file.FullName), 0, ProgressLength.Unknown));
			mDossier.Save(file.FullName);
		}

		/// <summary>
		/// Változás a controlban.
		/// </summary>
		/// <param name="sender">Küldő objektum.</param>
		/// <param name="e">Argumentumok.</param>
		private void ModelChangedHandler(object sender, EventArgs e)
		{
			// Any change reported by the view sets the flag to true; nothing in this class sets it
			// back to false.
			mInfo.HasChanges = true;
		}

		/// <summary>
		/// Answers the view's question about the file by filling in the event args. It reports
		/// whether there are unsaved changes and the file path, which stays null for a dossier with
		/// no file yet.
		/// </summary>
		void schemaView_FileChangedEvent(object sender, FileChangeEventArgs e)
		{
			e.HasChange = mInfo.HasChanges;
			e.FilePath = null;
			if (mInfo.File != null){e.FilePath = mInfo.File.FullName;}
		}
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				//az XSign dossier objektumának eldobása
				if (mDossier != null){mDossier.Dispose();}
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EFileSchemaContainer));
			this.SuspendLayout();
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "EFileSchemaContainer";
			this.ResumeLayout(false);
		}

        #endregion

		private IXSignSession mXSignSession;
		
		private ViewInfo mInfo;

		/// <summary>
		/// Set by each public constructor, then used by SaveData and Dispose.
		/// </summary>
		private IXSignDossier mDossier;
		/// <summary>
		/// The schema view chosen at construction; Activate and InsertDocFromScanner pass their
		/// calls on to it.
		/// </summary>
		private ISchemaView mSchemaView;

	
        private LocalizedString mLoc; 

		private System.ComponentModel.IContainer components;

    }
}
